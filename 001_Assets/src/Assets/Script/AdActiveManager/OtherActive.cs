//加载类型 (LoadResUpdate.loadingtype 5 潘桃园)
public enum OtherActive { HOPE_CANYON = 5 }
