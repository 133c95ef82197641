//VIP特权 (元宝炼丹, 未能确定, 取元宝进阶 7 的下一项)
public enum VipType { DQLD = 8 }
