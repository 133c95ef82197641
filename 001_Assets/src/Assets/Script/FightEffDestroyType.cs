//特效销毁方式: 播完次数后销毁
public enum FightEffDestroyType { CIRCLE_DESTROY = 0 }
