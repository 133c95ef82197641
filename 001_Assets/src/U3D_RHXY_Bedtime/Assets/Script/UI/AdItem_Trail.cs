/*
 * Button handlers for the trial window. Each boss handler stores a tier (1, 2 or 3) in the static
 * bosstype and then calls a manager. DevilTrialManager reads that value later to choose the battle
 * request, and the lineup handlers use it the same way.
 */
using UnityEngine;

public class AdItem_Trail : AllWndEvent {
	public static GameObject currWndObj = null;
	/// <summary>
	/// Stays 0 until a handler runs. LoadBattleScenes sends no request for any value outside 1 to
	/// 3.
	/// </summary>
	public static int bosstype;
	
	void Start () {
	
	}
	
	void Update () {
		
	}
	
	void LoadSZ()//金装Boss
	{
		bosstype =1;
		DevilTrialManager.getInstance().SelectXYFriends();
	}
	void LoadXZ()//银装Boss
	{
		bosstype =2;
		DevilTrialManager.getInstance().SelectXYFriends();
	}
	void LoadLZ()//铜装Boss
	{
		bosstype =3;
		DevilTrialManager.getInstance().SelectXYFriends();
	}

	void LoadxzHY()
	{
		DevilTrialManager.getInstance().LoadHY();
	}

	#region//关卡阵型伙伴
		void GoldMonsterLineup()//金装BOSS关卡伙伴设置
		{
			bosstype =1;
			MonsterLineupManager.getInstance().LoadMosterLineup();
		}
		void SilverMonsterLineup()//银装BOSS关卡伙伴设置
		{
			bosstype =2;
			MonsterLineupManager.getInstance().LoadMosterLineup();
		}
		void CopperMonsterLineup()//铜装BOSS关卡伙伴设置
		{
			bosstype =3;
			MonsterLineupManager.getInstance().LoadMosterLineup();
		}

		void LoadBZ()
		{
			LineupManager.loadLineUpWnd(0);
		}
	#endregion
}
