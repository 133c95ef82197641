//提示类型 (CENTERSHOW 同 DuplicateManager 的"当前体力值不够" 2)
public enum WarnType { STR = 1, CENTERSHOW = 2 }
