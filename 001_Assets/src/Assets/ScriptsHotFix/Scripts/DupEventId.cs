//副本事件 (与其它进副本请求的第三参数 -4 相同)
public enum DupEventId { EnterStage = -4 }
