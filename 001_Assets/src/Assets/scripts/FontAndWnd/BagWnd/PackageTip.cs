//确认框类型 (AllWndEvent.SureEvent: 8服用丹药 26元宝消费 27扩建背包)
public enum PackageTip { kFuYao_Dy = 8, kXiaoFei_Gold = 26, kQueDing_kjbb = 27 }
