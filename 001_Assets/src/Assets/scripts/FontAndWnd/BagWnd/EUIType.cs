//界面类型 (PropItem: 0角色装备 1背包)
public enum EUIType { WND_BAG = 1 }
