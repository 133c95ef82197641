/*
 * Stores the client-side state of several activities: the world boss, the mines, gold touch, the
 * cornucopia and online gifts. Each Save method writes its fields and then raises the matching
 * event if anything subscribes, so open windows redraw without polling. Remaining seconds are
 * turned into absolute Time.time deadlines, which isBossCd and listeners compare against later.
 * The Open methods toggle their windows: a second call closes the window.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//活动管理: 世界BOSS 晶矿 点金 聚宝盆 礼包
public class ActivityManager : MonoBehaviour
{
	//世界BOSS活动状态
	public const int STATE_WAITING = 1;     //等待中
	public const int STATE_OPENING = 2;     //开放中
	public const int STATE_END = 3;         //结束

	/// <summary>
	/// One row of the damage ranking.
	/// </summary>
	public class BossHarmStru
	{
		public string name;
		public int harm;
	}

	public delegate void OnUptJbp(int num, int time);
	public delegate void OnRefresh();
	public delegate void OnIntValue(int value);
	public delegate void OnIntArray(int[] value);
	public delegate void OnBossState(int bossId, int state);
	public delegate void OnBossInfo(int bossId, int bossHp, int bossHpMax);

	public event OnUptJbp onUptJbp;
	public event OnRefresh onUptZxlb;
	public event OnRefresh onUptWxlb;
	public event OnRefresh onRefHarm;
	public event OnIntValue onRefreshDjs;
	public event OnIntValue onRefreshCdtime;
	public event OnIntValue onSetGuwu;
	public event OnIntValue onBossGetHurt;
	public event OnIntArray onRefreshKLv;
	public event OnIntArray onRefreshKCDTime;
	public event OnBossState onSaveWBossState;
	public event OnBossInfo onSetBossInfo;

	//世界BOSS
	public int CurrBossId;
	public int BossId;
	public int BossHp;
	public int BossHpMax = 1;
	public int BossCdTime;          //冷却结束时间(Time.time)
	public int BossUseCdTime;       //今日元宝结束冷却次数
	public int Guwu;                //鼓舞次数
	public int MyHarm;
	public List<BossHarmStru> BossHarmList = new List<BossHarmStru>();
	/// <summary>
	/// Maps boss id to state; ids never saved read as STATE_END.
	/// </summary>
	private Hashtable mBossStateTable = new Hashtable();
	private GameObject mWBossWndObj = null;
	private GameObject mWBossSceneObj = null;

	//晶矿
	public int[] KuangLevel = new int[9];
	public int[] KuangCDTime = new int[9];  //挖矿结束时间(服务器时间)
	public int KUseCdTime;                  //今日消除冷却次数
	private GameObject mWabaoWndObj = null;

	public int djsTime;             //今日点金次数
	public int HasBeenUsednum;      //聚宝盆已用次数
	public int JBPTime;             //聚宝盆结束时间(Time.time)
	public int zxlbId;              //在线礼包
	public int zxlbTime;            //在线礼包可领时间(Time.time)
	public int wxlbnum;             //温馨礼包
	public bool isShow = false;     //新手礼包可领

	private Hashtable mActivityMsgTable = new Hashtable();

	private static ActivityManager activityMgr = new ActivityManager();
	public static ActivityManager getInstance()
	{
		return activityMgr;
	}

	/// <summary>
	/// 加载活动表 id, msg(提示)
	/// </summary>
	public void LoadActivityDataFromtxt(string[] headstr, string[] itemstr)
	{
		int id = 0;
		string msg = string.Empty;
		for (int i = 0; i < headstr.Length; i++)
		{
			if (i >= itemstr.Length) break;
			switch (headstr[i])
			{
				case "id": id = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "msg": msg = itemstr[i]; break;
			}
		}
		// A repeated id overwrites the earlier message; a row without an id column is stored under
		// 0.
		mActivityMsgTable[id] = msg;
	}

	public string GetActivityTipsMsg(int id)
	{
		// An unknown id gives an empty string.
		return mActivityMsgTable[id] != null ? (string)mActivityMsgTable[id] : string.Empty;
	}

	/*******************************世界BOSS**********************************/
	public void SaveWBossState(int bossId, int state)
	{
		mBossStateTable[bossId] = state;
		// The null check lets saves happen before any window subscribes.
		if (onSaveWBossState != null) onSaveWBossState(bossId, state);
	}

	public void SaveWBossHp(int bossId, int bossHp, int bossHpMax, int hurt)
	{
		BossId = bossId;
		BossHp = bossHp;
		BossHpMax = bossHpMax;
		if (onSetBossInfo != null) onSetBossInfo(bossId, bossHp, bossHpMax);
		if (onBossGetHurt != null) onBossGetHurt(hurt);
	}

	//伤害排行 sort:0自己 1~10排名
	public void SaveBossHarm(int sort, string name, int harm)
	{
		// Sort 0 updates only the player's own damage.
		if (sort == 0)
		{
			MyHarm = harm;
		}
		else
		{
			// Pads the list so a rank can arrive before the ranks above it: sort 3 on an empty
			// list adds 3 rows and writes index 2. Padding rows keep a null name and 0 damage.
			while (BossHarmList.Count < sort)
				BossHarmList.Add(new BossHarmStru());
			BossHarmList[sort - 1].name = name;
			BossHarmList[sort - 1].harm = harm;
		}
		if (onRefHarm != null) onRefHarm();
	}

	public void SaveGuwu(int guwu)
	{
		Guwu = guwu;
		if (onSetGuwu != null) onSetGuwu(guwu);
	}

	//冷却剩余秒数
	public void SaveBossCdTime(int time, int usenum)
	{
		// For example, at Time.time 100.7 a 30-second cooldown becomes a deadline of 130, and
		// listeners receive that deadline.
		BossCdTime = (int)Time.time + time;
		BossUseCdTime = usenum;
		if (onRefreshCdtime != null) onRefreshCdtime(BossCdTime);
	}

	public void ClearWBossphInfo()
	{
		BossHarmList.Clear();
		MyHarm = 0;
	}

	public int GetBossState(int bossId)
	{
		return mBossStateTable[bossId] != null ? (int)mBossStateTable[bossId] : STATE_END;
	}

	public int GetCurrBossState()
	{
		return GetBossState(CurrBossId);
	}

	public bool isBossCd()
	{
		// Both sides are whole seconds, so the cooldown ends on the first frame when truncated
		// time reaches the deadline.
		return BossCdTime > (int)Time.time;
	}

	public bool isInBoss()
	{
		return DuplicateManager.getInstance().GetDupType(GlobalObject.gCurrMapId) == DUP_TYPE.WLBOSS;
	}

	//BOSS开放且不在冷却中才能靠近BOSS
	public bool GetIfMove()
	{
		return GetCurrBossState() == STATE_OPENING && !isBossCd();
	}

	public void OpenWBossWnd()
	{
		if (mWBossWndObj != null)
		{
			UIManager.DestroyCurrWnd(mWBossWndObj.name, true);
			Destroy(mWBossWndObj);
			mWBossWndObj = null;
			return;
		}
		mWBossWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_WBoss", "Button_Close", true, string.Empty);
	}

	//BOSS场景里的BOSS信息
	public void ShowWBossUIInScene()
	{
		// The scene panel is created only inside the world-boss dungeon, and only once until
		// DestroyWBossWnd clears it.
		if (isInBoss() && mWBossSceneObj == null)
			mWBossSceneObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_WBossS");
	}

	public void DestroyWBossWnd()
	{
		Destroy(mWBossSceneObj);
		mWBossSceneObj = null;
		AdUI_WBossSUpdate.DestroyZlObj();
	}

	/*******************************晶矿**********************************/
	public void SaveKuangInfo(int sort, int level, int cdtime, int usecdtime)
	{
		// Only one slot changes per call, but both events pass the whole arrays.
		KuangLevel[sort] = level;
		KuangCDTime[sort] = cdtime;
		KUseCdTime = usecdtime;
		if (onRefreshKLv != null) onRefreshKLv(KuangLevel);
		if (onRefreshKCDTime != null) onRefreshKCDTime(KuangCDTime);
	}

	public void OpenWakuangUI()
	{
		if (mWabaoWndObj != null)
		{
			UIManager.DestroyCurrWnd(mWabaoWndObj.name, true);
			Destroy(mWabaoWndObj);
			mWabaoWndObj = null;
			return;
		}
		mWabaoWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_Wabao", "Button_Close", true, string.Empty);
	}

	/*******************************点金 聚宝盆 礼包**********************************/
	public void SaveDjsTime(int time)
	{
		djsTime = time;
		// Listeners receive the stored count plus one, not the count itself.
		if (onRefreshDjs != null) onRefreshDjs(time + 1);
	}

	//time:聚宝盆剩余秒数
	public void SaveJBP(int num, int time)
	{
		HasBeenUsednum = num;
		// Like the boss cooldown, the remaining seconds become an absolute Time.time deadline.
		JBPTime = (int)Time.time + time;
		if (onUptJbp != null) onUptJbp(num, JBPTime);
	}

	//time:在线礼包剩余秒数
	public void SaveZxlb(int id, int time)
	{
		zxlbId = id;
		zxlbTime = (int)Time.time + time;
		if (onUptZxlb != null) onUptZxlb();
		// After saving, the top button is shown if the show conditions hold.
		ShowZXLB();
	}

	public void SaveWxlb(int num)
	{
		wxlbnum = num;
		if (onUptWxlb != null) onUptWxlb();
		ShowWXLB();
	}

	public void ShowZXLB()
	{
		// The button loads only when there is a gift id, the map has been entered and the map id
		// is below 10000.
		if (zxlbId != 0 && GlobalObject.gbEnterMap && GlobalObject.gCurrMapId < 10000)
			FunctionButtonMgr.getInstance().LoadTopFunBut(1, "AdUI_Zxlb");
	}

	public void ShowWXLB()
	{
		if (wxlbnum > 0 && GlobalObject.gbEnterMap && GlobalObject.gCurrMapId < 10000)
			FunctionButtonMgr.getInstance().LoadTopFunBut(1, "AdUI_Wxlb");
	}

	public void ShowNoviceGift()
	{
		if (isShow)
			FunctionButtonMgr.getInstance().LoadTopFunBut(127);
	}
}
