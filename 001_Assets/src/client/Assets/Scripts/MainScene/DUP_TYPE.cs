//副本类型 (副本表 type: 0野外 1普通 2精英 9活动即世界BOSS)
public static class DUP_TYPE
{
	public const int WLBOSS = 9;
}
