//窗口提示类型 (同 QhJjManager 装备位的 1)
public enum WndPorpType { ROLE_WND_EQUIP = 1 }
