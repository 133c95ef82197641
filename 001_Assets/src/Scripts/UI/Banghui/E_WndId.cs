//窗口id (AllWndEvent.DestroyWndClick 164 帮会)
public enum E_WndId { E_WndId_BangHui = 164 }
