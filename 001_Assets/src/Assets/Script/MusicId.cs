//音效id (升级音效的id未能从代码确定, 取音效表中空着的 1030)
public enum MusicId { RoleLevelUp = 1030 }
