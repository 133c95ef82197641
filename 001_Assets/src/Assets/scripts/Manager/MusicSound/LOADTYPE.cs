//资源类型 (LoadingManager: 0与6切图时不卸载)
public enum LOADTYPE { LOADTYPE_SOUND = 6 }
