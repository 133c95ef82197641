//副本类型: 只在野外和活动副本(世界BOSS)显示其他玩家
public enum DupType { NONE = 0, ASSERT = 9 }
