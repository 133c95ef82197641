//好友分类 (537 的类型: 1好友 3黑名单)
public enum E_FriendLabel { enLabelFriend = 1, enLabelBlackList = 3 }
