//世界BOSS id (AdUI_WBossUpdate.BossId)
public static class BossConst
{
	public const int DAOKANG = 9001;
	public const int XUANWU = 9002;
}
