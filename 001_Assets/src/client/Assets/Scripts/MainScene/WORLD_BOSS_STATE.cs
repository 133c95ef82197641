//世界BOSS状态 (MonsterManager.UpdateWBossMove 2 战斗中)
public static class WORLD_BOSS_STATE
{
	public const int FIGHT = 2;
}
