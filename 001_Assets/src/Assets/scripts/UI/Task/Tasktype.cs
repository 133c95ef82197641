//任务类型 (任务表 type)
public enum Tasktype { MainTask = 0, BranchTask = 1, EliteTask = 2 }
