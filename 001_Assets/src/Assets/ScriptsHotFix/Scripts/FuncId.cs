//功能id (与其它进副本请求的第二参数 -10 相同)
public enum FuncId { StoryLine = -10 }
