//提示类型 (ShowWarnInfo 4 只显示内容)
public enum RedCodeType { ONLYCONTENT = 4 }
