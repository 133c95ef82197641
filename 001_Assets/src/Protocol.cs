//战斗/练功协议
public class Protocol
{
	public const int C2S_BeginWar = CommandID.FIGHT_MONSTERCONDITIONF;	//遇怪开战
	public const int C2S_MeditationRespond = CommandID.ROLE_MADITATION;	//练功 1开始 0结束

	public enum BATTLE_TYPE { Battle_Monster_Scene = 0, Battle_BossWorld_Scene = 9 }	//NewFightManager.FightType: 9世界BOSS
}
