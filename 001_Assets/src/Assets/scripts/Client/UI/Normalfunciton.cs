//炼宝页签 (AdUI_LB.currWndType: 0强化 1进阶 2炼丹)
public enum Normalfunciton { Normalqhshow = 0 }
