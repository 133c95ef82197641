//角色窗口页签 (AdUI_RoleUpdate.currWndType: 1角色装备 7角色)
public enum RoleWndType { WORLE = 1, NEWCWND = 7 }
