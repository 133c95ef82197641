//离开副本 (515 第三参数, 其余调用为 -4)
public enum LeaveType { Fight_Fail = -4 }
