//活动操作 (加好友, 同 537 的类型1)
public enum NetActiveLink { ADDHY_XY = 1 }
