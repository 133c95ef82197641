/*
 * Keeps the trial ranking list and the player's own trial summary in static fields and writes them
 * into the trial ranking window. SaveSMSLRankingInfo stores one row, replacing any row with the
 * same rank, and records the player's own figures when the user id matches GlobalObject.gMySelfId;
 * it then redraws. loadSLPH replaces the open list windows, sends request 4371 and takes the
 * target window from DevilTrialManager. LoadRankingInfo returns at once while no window is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class TrialsTopManager : MonoBehaviour {

	public int CurrCheckpointsNum;//当前闯关数
	public int ToSurplusNum;//第几个
	public int CurrXXNum;//第几行
	public int RemainingCard;//剩余的卡牌
	public int NeedToFive;//达到需要的卡牌数
	public GameObject phWndObj;//界面对象

	public struct HeroesStru	//排行信息
	{
		public string name;
		public int id;
		public int sex;
		public int profession;
		public int grade;
		public int ranking;
		public int fightpower;

	};
	//enemylineup
	public struct MonsterStru
	{	public int result;//是否上阵
		public string sl_name;
		public int sl_level;
		public int sl_type;
		public int sl_id;
		public int sl_time;
		public int SD;
	}
	//主界面试炼排行
	public struct RankingStru{
		
		public int ranking;//玩家排行
		public string username;//玩家名字
		public int userid;//玩家id
		public int grade;//玩家等级
		public int sex;	//玩家性别 
		public int profession;//玩家职业
		public int maxpassnumber;//玩家最大通关数
		public int totalStarsnum;//总得星数
	};
	
	/// <summary>
	/// Instance returned by getInstance; all ranking data are static, so every instance shares the
	/// same lists.
	/// </summary>
	private static TrialsTopManager SlphMgr = new TrialsTopManager();
	
	static long mStarttime = 0;
	static long mRewStarttime = 0;
	static int mRewardtime =0;
	static int mChallengeId =0;
	static int MyRanking;
	static string mname = string.Empty;
	static int mlevel = 0;
	static int mmaxcgnumber =0;
	static int mnumStar = 0;
	static int ranking = 0;
	public static GameObject mSMSLWndObj = null;//试炼排行主界面
	
	static Hashtable mHeroesTable = new Hashtable();//排行信息、总人数
	static List<MonsterStru> mMonsterlist = new List<MonsterStru>();//阵型信息
	
	static Hashtable mHeroesRankList = new Hashtable();//主界面排行榜
	static List<RankingStru> mRankinglist = new List<RankingStru>();
	public static TrialsTopManager getInstance()
	{
		return SlphMgr;
	}
	
	
	public void SaveSMSLRankingInfo(int Rank,string username,int userid,int userGrade,int sex,int Profession,int MaxpassNum,int TotalNum){
		
		RankingStru userinfo;
		
		userinfo.ranking = Rank;
		userinfo.username = username;
		userinfo.userid = userid;
		userinfo.grade = userGrade;
		userinfo.sex = sex;
		userinfo.profession = Profession;
		userinfo.maxpassnumber = MaxpassNum;
		userinfo.totalStarsnum = TotalNum;
		// isNew becomes true when an entry with this rank already exists, and that entry is
		// overwritten. Only an unseen rank is appended, so the list holds at most one row per
		// rank.
		bool isNew = false;
		for(int i = 0 ; i<mRankinglist.Count ; ++i)
		{
			if(Rank == mRankinglist[i].ranking)
			{
				isNew =true;
				mRankinglist[i]  = userinfo;
			}
		}
		if(!isNew)
		{
			mRankinglist.Add(userinfo);
		} 
		
		// Only the player's own row updates the summary shown in text1.
		if(GlobalObject.gMySelfId == userid)
		{
			mname = username;
			mlevel = userGrade;
			mmaxcgnumber = MaxpassNum;
			mnumStar = TotalNum;
			MyRanking = Rank;
			
		}
		
		LoadRankingInfo();
	}
	
	
	static void LoadRankingInfo()
	{
		// Nothing is drawn until loadSLPH has set mSMSLWndObj.
		if(mSMSLWndObj == null)return;
		int MaxCheckpoints = 0;
		int rankLevle = 0;
		
		GameObject aditeam1 = mSMSLWndObj.transform.FindChild("AdItem_slph/List/text1").gameObject;
		if (aditeam1) {
			aditeam1.GetComponent<UILabel>().text = "试练者姓名："+ mname+ "  等级："+ mlevel +"  闯关数："+ mmaxcgnumber+
											"  总得星："+ mnumStar+ "  排行："+ MyRanking;
			
		}
		
		
		int j = 1;
		Transform listTran = mSMSLWndObj.transform.FindChild("Aditem_TrailList");
		
		// Slots are taken from Aditem_No20 downward, one per entry in list order: entry 0 uses
		// No20, entry 19 uses No1, and the loop stops after 20 entries.
		int tempnum = 20;
		for(int i=0; i<mRankinglist.Count; ++i)
		{
			if(tempnum < 1)break;
			if(i > 20)break;
			RankingStru rankInfo = mRankinglist[i];
			
			GameObject TrailList = listTran.FindChild("MidMessage/Aditem_No"+tempnum--).gameObject;
			if(TrailList == null)return;
			Transform TrailListTran = TrailList.transform;
			if(TrailListTran == null)return;
		
			j++;
		}
		
		
	}
	
	public void loadSLPH()
	{
		// When either window exists, both the previous list window and DevilTrialManager's window
		// are destroyed before a new list is added.
		if(phWndObj !=null || DevilTrialManager.getInstance().pWndObj != null){
			Destroy(phWndObj);
			Destroy(DevilTrialManager.getInstance().pWndObj);
			}
		phWndObj = UIManager.AddSinglePrefabObj("AdUI_Trail_list" , "AdItem_slph");
		
		// The list is drawn right after the request, using the rows already stored.
		SocketSend.SendDataToServer("d%d",4371,1);	
		mSMSLWndObj = DevilTrialManager.getInstance().SMMainWndObj;
		
		LoadRankingInfo();

	}
	
	
}
