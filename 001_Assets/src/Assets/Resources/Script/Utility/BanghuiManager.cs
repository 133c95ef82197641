using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;

public class BanghuiManager : MonoBehaviour {
	public delegate void OnXiangUpt();
	public delegate void OnSxLogUpt();
	public delegate void OnMyBhInfoUpt();
	public delegate void OnUptBhMember();
	public delegate void OnBhUpt();
	public delegate void OnBpEventUpt();
	
	/// <summary>
	/// Each event is raised only after the matching field or table has been written, so a handler
	/// always reads the new data. Every raise site checks for null, so having no subscribers is
	/// allowed.
	/// </summary>
	public event OnXiangUpt onXiangUpt;
	public event OnSxLogUpt onSxLogUpt;
	public event OnMyBhInfoUpt onMyBhInfoUpt;
	public event OnUptBhMember onUptMyBhMember;
	public event OnUptBhMember onUptOtherBhMember;
	public event OnUptBhMember onRemoveMyself;
	public event OnBhUpt onMyBhUpt;
	public event OnBhUpt onOtherBhUpt;
	public event OnBhUpt onListUpy;
	public event OnBpEventUpt onBpEventUpt;
	
	public struct MyselfBhStru
	{
		public int bhid;
		public int bhpost;
		public int bhgrade;
		public int bhranking;
		public int bhmnum;
		public int bhmaxnum;
		public int bhexp;
		public int upgradeexp;
		public string bhname;
		public string bzname;
		public string bhgonggao;
		public string bhxuanyan;
	}

	struct BhlistStru
	{
		public int sumpage;
		public int currpage;
		public int ranking;
		public int bhid;
		public int bhgrade;
		public int membernum;
		public int askfor;
		public string bhname;
		public string bzname;
	}

	public struct MemberStru
	{
		public int pro;
		public int userid;
		public int bhid;
		public int limits;
		public int sex;
		public int grade;
		public int ranking;
		public int contribution;
		public int sumcon;
		public int logintime;
		public int online;
		public string username;
	}
	
	public struct SxLogStru
	{
		public string name;
		public int type;
		public int time;
	}
	
	public struct BpEventStru
	{
		public int type;
		public string name;
		public string tName;
		public int canshu;
		public int time;
	}
	
	/// <summary>
	/// Orders members so that higher online values come first; within equal online values, higher
	/// limits come first. Example: (online 1, limits 1) sorts before (online 0, limits 5), and
	/// (online 1, limits 5) sorts before (online 1, limits 1).
	/// </summary>
	private class BpItemSort : IComparer<MemberStru>
    {
        public int Compare(MemberStru stru1, MemberStru stru2)
        {
			if(stru1.online == stru2.online)
			{
				return stru2.limits.CompareTo(stru1.limits);
			}
			else
			{
				return stru2.online.CompareTo(stru1.online);
			}
        }
    }
		
	public int SxTime;
	public int BpHuodong;
	public bool mCreateBhSucceed;
	public GameObject bpListObj;

	/// <summary>
	/// Holds at most this many rows on one page of the guild-list grid. LoadBanghuilist uses it to
	/// skip earlier pages, and LoadSingleBhinfo uses it to stop adding rows once the grid is full.
	/// </summary>
	private const int maxline = 14;
	
	/// <summary>
	/// Created once when the class loads, so every getInstance caller shares the same tables and
	/// flags.
	/// </summary>
	private static BanghuiManager banghuiManager = new BanghuiManager();

	private int[] _xiang = new int[3];
	/// <summary>
	/// Member caps by guild grade, indexed by bhgrade-1, so bhgrade must be 1 to 5. Example: grade
	/// 3 gives rs[2] = 24, and the row shows "membernum/24".
	/// </summary>
	private int[] rs = {20, 22, 24, 26, 30};
	
	public int[] xiang
	{
		get {return _xiang;}
		// Only assigning a whole new array raises onXiangUpt. Writing into the array that the
		// getter returns changes the data without raising the event.
		set {_xiang = value; if(onXiangUpt != null) onXiangUpt();}
	}
	
	/// <summary>
	/// Total page count from the most recent list entry; ChangePageShow and GetSumPage read it.
	/// </summary>
	int mSumPage = 1;
	MyselfBhStru mMyselfBh = new MyselfBhStru();
	MyselfBhStru mOtherBh = new MyselfBhStru();
	/// <summary>
	/// Both tables are keyed by the boxed int userid and hold MemberStru values. The first holds
	/// the player's own guild and the second holds the guild last viewed.
	/// </summary>
	private Hashtable mMemberTable = new Hashtable();
	private Hashtable mOtherMemberTable = new Hashtable();
	private List<BhlistStru> mBhBPlist = new List<BhlistStru>();
	/// <summary>
	/// Holds three fixed slots. A slot whose name is null or empty counts as free; see GetlogSort.
	/// </summary>
	public SxLogStru[] SxLog = new SxLogStru[3];
	private List<BpEventStru> BpEventList = new List<BpEventStru>();

	public static BanghuiManager getInstance()
	{
		return banghuiManager;
	}

	public MyselfBhStru getBhStru(bool isMine)
	{
		return isMine?mMyselfBh:mOtherBh;
	}

	public string getBhGongGao()
	{
		return mMyselfBh.bhgonggao;
	}

	public string getBhXuanYan()
	{
		return mMyselfBh.bhxuanyan;
	}
	
	public int getBhId()
	{
		return mMyselfBh.bhid;
	}

	public string askforBhName {get; set;}
	public GameObject askforObj {get; set;}
	public bool checkboxSq {get; set;}
	public int bhlistpage {get; set;}
	public int showotherbp {get; set;}
	public string mShowName {get; set;}
	
	/// <summary>
	/// Stores or updates one row of the guild list, then mirrors it into the bpListObj list window
	/// when that window is showing the same page. An entry for the player's own guild is never
	/// added to mBhBPlist and never drawn.
	/// </summary>
	public void SaveBanghuiInfo(int sumpage, int currpage, int ranking, string bhname, int bhid, string bzname, int bhgrade, int membernum, int askfor)
	{
		BhlistStru mybhlistStru = new BhlistStru ();
		mybhlistStru.askfor = askfor;
		mybhlistStru.bhgrade = bhgrade;
		mybhlistStru.bhid = bhid;
		mybhlistStru.bzname = bzname;
		mybhlistStru.currpage = currpage;
		mybhlistStru.membernum = membernum;
		mybhlistStru.ranking = ranking;
		mybhlistStru.bhname = bhname;
		mybhlistStru.sumpage = sumpage;
		mSumPage = sumpage;
		
		// JudgeBhExist already replaces a matching entry in place, so from here on isExit only
		// decides which UI refresh to run.
		bool isExit = JudgeBhExist(bhid, mybhlistStru);
		if(isExit)
		{
			if(!checkboxSq)
			{
				ModifyShowbhInfo(Convert.ToString (ranking), mybhlistStru);
			}
			else
			{
				// With the applied-only filter on, askfor 0 means the application was withdrawn,
				// so the filtered grid is rebuilt to drop that guild.
				if(askfor == 0)
				{
					LoadAllSqlist();
				}
			}
		}
		else
		{
			if(bhid != mMyselfBh.bhid)
				mBhBPlist.Add(mybhlistStru);
		}	
		
		if(bhid == mMyselfBh.bhid)
		{
			return;
		}
		
		//如果帮派列表联动 在帮派列表显示
		if(bpListObj)
		{
			AdUI_BpListUpt listScript = bpListObj.GetComponent<AdUI_BpListUpt>();
			if(currpage == listScript.page)
			{
				// When a row for this guild already exists, only its apply button is refreshed and
				// the method returns early, so onListUpy is not raised. If no row matches, control
				// falls through and a new row is added.
				if(isExit && mMyselfBh.bhid != bhid){
					for(int i=0; i<listScript.grid.childCount; i++)
					{
						Transform childTra = listScript.grid.GetChild(i);
						AdUI_BpListItemUpt itemScript = childTra.GetComponent<AdUI_BpListItemUpt>();
						if(itemScript.bhId == bhid)
						{
							itemScript.transform.FindChild("info/Button_SQ").GetComponent<AdButtonUpdate>().SetActiveState(askfor == 0 && mMyselfBh.bhid == 0);
							return;
						}
					}
				}
				GameObject itemObj = UIManager.AddSinglePrefabObj(listScript.grid, "AdUI_BpListItem");
				itemObj.GetComponent<AdUI_BpListItemUpt>().bhId = bhid;
				itemObj.GetComponent<AdUI_BpListItemUpt>().name = bhname;
				Transform tra = itemObj.transform.FindChild("info");
				tra.FindChild("sort").GetComponent<UILabel>().text = string.Empty + ranking;
				tra.FindChild("name").GetComponent<UILabel>().text = string.Empty + bhname;
				string bZ = DataManager.getInstance().GetStrbyByte(bzname, 6, 6, 1);
				tra.FindChild("bz").GetComponent<UILabel>().text = bZ;
				tra.FindChild("level").GetComponent<UILabel>().text = string.Empty + bhgrade;
				tra.FindChild("rs").GetComponent<UILabel>().text =  string.Empty + membernum + "/" + rs[bhgrade-1];
				// The apply button is active only when the player has not applied here (askfor 0),
				// has no guild (own bhid 0) and the guild is below its cap. Example: grade 2 with
				// 22 members gives 22 < 22, which is false, so the button is disabled.
				tra.FindChild("Button_SQ").GetComponent<AdButtonUpdate>().SetActiveState(askfor == 0 && mMyselfBh.bhid == 0 && membernum < rs[bhgrade-1]);
				listScript.grid.GetComponent<UIGrid>().repositionNow = true;
			}
			if(onListUpy != null)
			{
				onListUpy();
			}
		}
	}

	//根据bhname判断该帮会是否被我请求
	public bool ifAskfor(string bhname)
	{
		// Returns the askfor state of the first list entry whose name matches, and false when no
		// entry matches.
		foreach(BhlistStru bp in mBhBPlist)
		{
			if(bp.bhname == bhname)
			{
				return bp.askfor == 1;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Writes into the first free slot. When all three slots are taken, the entry is dropped and no
	/// event is raised; ClearSxLog frees the slots.
	/// </summary>
	public void SaveSxLog(string name, int type, int time)
	{
		SxLogStru sxStru;
		sxStru = new SxLogStru();
		sxStru.name = name;
		sxStru.type = type;
		sxStru.time = time;
		
		int i = GetlogSort();
		if(i != -1)
		{
			SxLog[i] = sxStru;
			if(onSxLogUpt != null) onSxLogUpt();
		}
	}

	private int GetlogSort()
	{
		for(int i = 0; i < SxLog.Length; i++)
		{
			SxLogStru stru = SxLog[i];
			if(string.IsNullOrEmpty(stru.name))
			{
				return i;
			}
		}
		return -1;
	}
	
	/// <summary>
	/// Only the id, name and post are set here. The remaining fields come from ShowLookupbhUI.
	/// </summary>
	public void MySelfBhInfo(int bhid, int bhpost, string bhname)
	{
		mMyselfBh.bhid = bhid;
		mMyselfBh.bhname = bhname;
		mMyselfBh.bhpost = bhpost;
		// mCreateBhSucceed is set by a successful CreateBhResult. This runs the window toggles
		// once, after the new guild id is known, and then clears the flag so later info updates do
		// not toggle again.
		if(mCreateBhSucceed)
		{
			CreateBhEvent();
			mCreateBhSucceed = false;
		}
		if(onMyBhInfoUpt != null)
		{
			onMyBhInfoUpt();
		}
	}

	/// <summary>
	/// BhListWnd and ShowMyselfBhUI each toggle their window: each destroys its window if it is
	/// open and opens it otherwise.
	/// </summary>
	private void CreateBhEvent()
	{
		BhListWnd();
		ShowMyselfBhUI();
	}
	
	public void ClearSxLog()
	{
		SxLog = new SxLogStru[3];
	}
	
	/// <summary>
	/// Unlike ClearBhAllData, this replaces the whole record, so the name, post and counters all
	/// reset. Other-guild data is left alone.
	/// </summary>
	public void ClearMyBhInfo()
	{
		BhSqManager.getInstance().ClearSQData();
		mMyselfBh = new MyselfBhStru();
		mMemberTable.Clear();
		mBhBPlist.Clear();
	}

	/// <summary>
	/// Any non-zero result is treated as success. The list window is destroyed and the guild window
	/// opened, and MySelfBhInfo later sees the flag.
	/// </summary>
	public void CreateBhResult(int result)
	{
		if(result != 0)
		{
			mCreateBhSucceed = true;
			GameObject bhlistwndobj = GameObject.Find("AdUI_BpList");
			if(bhlistwndobj)
			{
				Destroy(bhlistwndobj);
			}
			UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_Bp", string.Empty, true, string.Empty);
		}
	}
	
	public void ClearBanghuilist(int page)
	{
		UIManager.ClearGridlist("BanghuiGrid", true);
		ChangePageShow(page);
	}
	
	public void OpenBpList()
	{
		// A non-empty own guild name counts as membership, so the guild window opens; otherwise
		// the list window opens.
		if(mMyselfBh.bhname != null && mMyselfBh.bhname != string.Empty)
		{
			UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_Bp", string.Empty, true, string.Empty);
		}
		else
		{
			UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_BpList", string.Empty, true, string.Empty);
		}
	}
	
	/// <summary>
	/// Skips the first (page-1)*maxline entries. Example: page 2 skips entries 1 to 14.
	/// LoadSingleBhinfo then stops once the grid holds 14 rows, so later entries are ignored.
	/// </summary>
	public void LoadBanghuilist(int page)
	{
		UIManager.ClearGridlist("BanghuiGrid", true);
		int i=0;
		foreach(BhlistStru bhlist in mBhBPlist)
		{
			i++;
			if(i <= (page - 1) * maxline)
			{
				continue;
			}
			LoadSingleBhinfo(bhlist);
		}
		ChangePageShow(page);
	}

	/// <summary>
	/// Shows only guilds with a non-zero askfor on a single page and forces the page label and
	/// bhlistpage to 1/1, which matches GetSumPage returning 1 while checkboxSq is set.
	/// </summary>
	public void LoadAllSqlist()
	{
		UIManager.ClearGridlist("BanghuiGrid", true);
		for(int i=0; i<mBhBPlist.Count; i++)
		{
			BhlistStru bhlist = mBhBPlist[i];
			if(bhlist.askfor != 0)
			{
				LoadSingleBhinfo(bhlist);
			}
		}
		
		GameObject pageobj = GameObject.Find("BhPageLabel");
		if(pageobj)
		{
			pageobj.GetComponent<UILabel>().text = "1/1";
			bhlistpage = 1;
		}
	}
	
	/// <summary>
	/// Rows are named by the guild's ranking text, so a second call for the same ranking rewrites
	/// the existing row instead of adding one. ModifyShowbhInfo finds rows by the same name.
	/// </summary>
	private void LoadSingleBhinfo(BhlistStru bhlist)
	{	
		if(mMyselfBh.bhname == bhlist.bhname)
		{
			return;
		}
		
		GameObject parentObj = GameObject.Find("BanghuiGrid");
		if(parentObj != null)
		{
			// The grid is capped at maxline rows; entries beyond that are silently skipped.
			if(parentObj.transform.childCount >= maxline)
			{
				return;
			}
			
			GameObject tempObj = null;
			string bhName = Convert.ToString(bhlist.ranking);
			Transform childTransform = parentObj.transform.FindChild(bhName);
			
			if(childTransform)
			{//if already create the Item
				tempObj = childTransform.gameObject;
			}
			else
			{//else create the new Item
				GameObject tmepPrefab = Resources.Load("New_ItemBhlist") as GameObject;

				tempObj = NGUITools.AddChild(parentObj, tmepPrefab);
				Vector3 oldPos = tempObj.transform.localPosition;
				// Sets z to -1, keeping the spawned row's x and y and placing it at a fixed depth
				// in front of the grid.
				tempObj.transform.localPosition = new Vector3(oldPos.x, oldPos.y, -1f);
				tempObj.name = bhName;
				tempObj.tag = "UItag";
			}
			
			if(tempObj)
			{
				Transform childTrans = tempObj.transform.FindChild("BhBangpai");
				childTrans.gameObject.GetComponent<UILabel>().text = bhlist.bhname;
	
				childTrans = tempObj.transform.FindChild("BhBangzhu");
				childTrans.gameObject.GetComponent<UILabel>().text = bhlist.bzname;
	
				childTrans = tempObj.transform.FindChild("BhDengji");
				childTrans.gameObject.GetComponent<UILabel>().text = Convert.ToString(bhlist.bhgrade);
	
				childTrans = tempObj.transform.FindChild("Bhranking");
				childTrans.gameObject.GetComponent<UILabel>().text = Convert.ToString(bhlist.ranking);
	
				childTrans = tempObj.transform.FindChild("BhRenshu");
				childTrans.gameObject.GetComponent<UILabel>().text = Convert.ToString(bhlist.membernum);
	
				SetAskforText(tempObj, bhlist.askfor);
				tempObj.GetComponent<ItemBhUpdate>().bhname = bhlist.bhname;
			}
			parentObj.GetComponent<UIGrid>().repositionNow = true;
		}
	}

	/// <summary>
	/// Matches by name and, as a side effect, draws or refreshes that guild's row in the list grid.
	/// </summary>
	public bool JudgeCurrBhExit(string bhname)
	{
		for(int i=0; i<mBhBPlist.Count; i++)
		{
			BhlistStru bhlist = mBhBPlist[i];
			if(bhlist.bhname == bhname)
			{
				LoadSingleBhinfo(bhlist);
				return true;
			}
		}
		return false;
	}

	public int GetSqBhSumNum()
	{
		int count = 0;
		for(int i=0; i<mBhBPlist.Count; i++)
		{
			if(mBhBPlist[i].askfor != 0)
			{
				count++;
			}
		}
		return count;
	}

	public int GetSumPage()
	{
		// While the applied-only filter is on, LoadAllSqlist shows everything on one page, so the
		// total is reported as 1.
		if(checkboxSq)
		{
			return 1;
		}
		return mSumPage;
	}

	private void ChangePageShow(int page)
	{
		GameObject labelObj = GameObject.Find("MyBhPagelabel");
		if(labelObj)
		{
			labelObj.GetComponent<UILabel>().text = Convert.ToString(page) + "/" + Convert.ToString(mSumPage);
		}
		
		bhlistpage = page;
	}
	
	
	//进入帮派UI
	public void SaveBhMemberlist(int control, int bhid, int limits, int userid, string username, int sex, int pro, int grade, int ranking, int contri, int sumcon, int logintime, int sqtime, int online)
	{
		if(control == 0)
		{
			UIManager.ClearGridlistByname("BanghuiGrid", "ItemBhMember" + Convert.ToString(userid) );
			mMemberTable.Remove(userid);
			// onRemoveMyself runs before ClearMyBhInfo, so handlers can still read the old guild
			// record. onUptMyBhMember then runs after the tables are cleared.
			if(userid == GlobalObject.gMySelfId) {//我离开了帮派
				if(onRemoveMyself != null) onRemoveMyself();
				ClearMyBhInfo();
			}
			if(onUptMyBhMember != null) onUptMyBhMember();
		}
		else
		{
			MemberStru myStru;
			myStru = new MemberStru();
			myStru.userid = userid;
			myStru.bhid = bhid;
			myStru.contribution = contri;
			myStru.limits = limits;
			myStru.logintime = logintime;
			myStru.ranking = ranking;
			myStru.grade = grade;
			myStru.sex = sex;
			myStru.sumcon = sumcon;
			myStru.username = username;
			myStru.online = online;
			myStru.pro = pro;
			if(mMyselfBh.bhid == bhid)
			{
				mMemberTable[userid] = myStru;
				if(onUptMyBhMember != null) onUptMyBhMember();
			}
			else
			{
				mOtherMemberTable[userid] = myStru;
				if(onUptOtherBhMember != null) onUptOtherBhMember();
			}
		}
	}

	public void ClearOtherBhInfo()
	{
		mOtherMemberTable.Clear();
		mOtherBh = new MyselfBhStru();
	}
	
	public List<MemberStru> GetMyBhMember(bool isMine)
	{
		List<MemberStru> list = new List<MemberStru>();
		// Copies the table values into a new list and sorts it with BpItemSort. The tables
		// themselves are not reordered.
		Hashtable table = isMine?mMemberTable:mOtherMemberTable;
		foreach (DictionaryEntry myDE in table) {
			list.Add ((MemberStru)myDE.Value);
		}
		list.Sort(new BpItemSort());
		return list;
	}

	/// <summary>
	/// Returns own-guild members whose userid is not in BpHdManager's FinishId array, in Hashtable
	/// order with no sort applied.
	/// </summary>
	public List<MemberStru> GetBpRwList()
	{
		int[] fidlist = BpHdManager.getInstance().FinishId;
		List<MemberStru> list = new List<MemberStru>();
		Hashtable table = mMemberTable;
		foreach (DictionaryEntry myDE in table) {
			MemberStru itemStru = (MemberStru)myDE.Value;
			bool have = false;
			foreach(int id in fidlist)
			{
				if(id == itemStru.userid)
				{
					have = true;
					break;
				}
			}
			if(!have)
				list.Add((MemberStru)myDE.Value);
		}
		return list;
	}

	public string GetBhMemberName(int userid)
	{
		// The Hashtable indexer returns null for a missing key, so unknown ids give an empty
		// string here and 0 in GetBhMemberGrade.
		if(mMemberTable[userid] != null)
		{
			return ((MemberStru)mMemberTable[userid]).username;
		}
		return string.Empty;
	}

	public int GetBhMemberGrade(int userid)
	{
		if(mMemberTable[userid] != null)
		{
			return ((MemberStru)mMemberTable[userid]).grade;
		}
		return 0;
	}
	
	/// <summary>
	/// Returns the first member with this name in Hashtable enumeration order, or 0 when there is
	/// no match.
	/// </summary>
	public int GetIDByMemberName(string name)
	{
		foreach(DictionaryEntry de in mMemberTable)
		{
			if(de.Value != null)
			{
				MemberStru stru = (MemberStru)de.Value;
				if(stru.username == name)
				{
					return stru.userid;
				}
			}
		}
		return 0;
	}
	
	/// <summary>
	/// Resets list, filter and page state first. A player with a guild id then sends request 1026
	/// with the guild name and toggles the own-guild window; a player without one gets the list
	/// window.
	/// </summary>
	public void ShowBanghuiUI()
	{
		ClearBhData();
		if(mMyselfBh.bhid != 0)
		{
			SocketSend.SendDataToServer("d%s", 1026, mMyselfBh.bhname);
			ShowMyselfBhUI();
		}
		else
		{
			BhListWnd();
		}
	}
	
	/// <summary>
	/// For any post other than 5, the dismiss button is relabelled to the leave text and the
	/// declaration edit control is hidden. Post 1 also hides the notice edit control. The post is
	/// copied to MyBhUpdate.memberlimit for that script.
	/// </summary>
	private void ControlMemberLimits(GameObject parentObj)
	{
		if(mMyselfBh.bhpost != 5)
		{
			Transform childtra = parentObj.transform.FindChild("LeftWnd");
			childtra = childtra.FindChild("MyDissmissBh");
			childtra.gameObject.GetComponentInChildren<UILabel>().text = "退出帮会";
			childtra = parentObj.transform.FindChild("RightBottomWnd");
			childtra = GameObject.Find("ModifyXy").transform;
			childtra.gameObject.SetActiveRecursively(false);
			if(mMyselfBh.bhpost == 1){
				childtra = parentObj.transform.FindChild("RightTopWnd");
				childtra = GameObject.Find("ModifyGg").transform;
				childtra.gameObject.SetActiveRecursively(false);
			}
		}
		parentObj.GetComponent<MyBhUpdate>().memberlimit = mMyselfBh.bhpost;
	}

	/// <summary>
	/// Works as a toggle. When the window exists it is destroyed; otherwise it is created and
	/// filled. The fill order matters, because the labels, the member panel and the permission
	/// controls must exist before they are written.
	/// </summary>
	private void ShowMyselfBhUI()
	{
		GameObject myBhWnd = GameObject.Find("UI_MyBhWnd");
		if(myBhWnd)
		{
			Destroy(myBhWnd);
			UIManager.DestroyCurrWnd(myBhWnd.name, true);
		}
		else
		{
			myBhWnd = UIManager.AddUIPrefabObj("Anchor_Center", "UI_MyBhWnd", "CloseWnd", true, string.Empty);
			if(myBhWnd)
			{
				LoadMyBhInfo();
				BhMyMemberEvent();
				ControlMemberLimits(myBhWnd);
				Transform bhTra = myBhWnd.transform.FindChild("BanghuiWnd");
				Transform bhShenheTra = bhTra.FindChild("BhShenhe");
				// The BhShenhe section is visible only when GetIfBZ is true, that is when the post
				// is 5.
				if(!GetIfBZ()) {
					bhShenheTra.gameObject.active = false;
				}
				else {
					bhShenheTra.gameObject.active = true;
				}
				((bhTra.FindChild("Member")).GetComponent<LabelChangeBg>()).setSelect(true);
			}
		}
	}

	//打开帮派列表界面显示
	public void BhListWnd()
	{
		GameObject banghuilistwnd = GameObject.Find("UI_NewBhSq");
		if(banghuilistwnd)
		{
			Destroy(banghuilistwnd);
			UIManager.DestroyCurrWnd(banghuilistwnd.name, true);
		}
		else
		{
			SocketSend.SendDataToServer("d%d", 1025, 1);
			banghuilistwnd = UIManager.AddUIPrefabObj("Anchor_Center", "UI_NewBhSq", "CloseWnd", true, string.Empty);
			ControlOtherBhUI(banghuilistwnd);
		}
	}

	private void ControlOtherBhUI(GameObject parentobj)
	{
		if(parentobj == null) {
			return;
		}
        // A showotherbp value of 1 puts the list in view-only mode: the create button and the
        // applied-only checkbox are hidden.
        if(showotherbp == 1)
        {
            Transform tra = parentobj.transform.FindChild("Button_Create");
            tra.gameObject.SetActiveRecursively(false);
            tra = parentobj.transform.FindChild("BhsqCheckbox");
            tra.gameObject.SetActiveRecursively(false);
        }
	}
	
	/// <summary>
	/// Picks the target record by comparing names, not ids. Updating the player's own guild keeps
	/// its bhid and bhpost. Another guild's record is rebuilt from scratch, and since no bhid is
	/// set here, mOtherBh.bhid stays 0.
	/// </summary>
	public void ShowLookupbhUI(int bhid, string bhname, string bzname, int bhgrade, int bhranking, int bhrs, int bhmaxrs, int bhexp, int upgradeexp, string bhgg, string bhxy)
	{
		if(mMyselfBh.bhname == bhname)
		{
			mMyselfBh.bzname = bzname;
			mMyselfBh.bhgrade = bhgrade;
			mMyselfBh.bhranking = bhranking;
			mMyselfBh.bhmnum = bhrs;
			mMyselfBh.bhmaxnum = bhmaxrs;
			mMyselfBh.bhexp = bhexp;
			mMyselfBh.upgradeexp = upgradeexp;
			mMyselfBh.bhgonggao = bhgg;
			mMyselfBh.bhxuanyan = bhxy;
			if(onMyBhUpt != null) onMyBhUpt();
		}
		else
		{
			mOtherBh = new MyselfBhStru();
			mOtherBh.bhname = bhname;
			mOtherBh.bzname = bzname;
			mOtherBh.bhgrade = bhgrade;
			mOtherBh.bhranking = bhranking;
			mOtherBh.bhmnum = bhrs;
			mOtherBh.bhmaxnum = bhmaxrs;
			mOtherBh.bhexp = bhexp;
			mOtherBh.upgradeexp = upgradeexp;
			mOtherBh.bhgonggao = bhgg;
			mOtherBh.bhxuanyan = bhxy;
			if(onOtherBhUpt != null) onOtherBhUpt();
		}
	}
	
	public void ResolvingBh(int type)
	{
		// The message is built before any clearing, because it reads the guild and leader names. A
		// type of 1 replaces it with the leave message; every other type keeps the disband
		// message.
		string wnddesc = mMyselfBh.bhname + "帮派已被帮主" + mMyselfBh.bzname + "解散。";
		if(type == 1)
		{
			wnddesc = "你已退出帮派!";
		}
		WarnInfoManager.getInstance().ShowWarnInfo(wnddesc, 3);
		ClearBhAllData();
		// ClearMyBhInfo at the end replaces the whole record, so this post value does not survive
		// the call.
		mMyselfBh.bhpost = 5;
		GameObject myBhWnd = GameObject.Find("AdUI_Bp");
		if(myBhWnd != null)
		{
			Destroy(myBhWnd);
			UIManager.DestroyCurrWnd(myBhWnd.name, true);
		}
		ClearMyBhInfo();
	}
	
	//我的帮派
	private void LoadMyBhInfo()
	{
		GameObject labelObj = GameObject.Find("MyBhExp");
		labelObj.GetComponent<UILabel>().text = "帮会经验:  " + System.Convert.ToString(mMyselfBh.bhexp);
		
		labelObj = GameObject.Find("MyBhGrade");
		labelObj.GetComponent<UILabel>().text = "帮会等级:  " + System.Convert.ToString(mMyselfBh.bhgrade);
		
		labelObj = GameObject.Find("MyBhname");
		labelObj.GetComponent<UILabel>().text = "帮会名称:  " + mMyselfBh.bhname;
		
		labelObj = GameObject.Find("MyBhranking");
		labelObj.GetComponent<UILabel>().text = "帮会排名:  " + System.Convert.ToString(mMyselfBh.bhranking);
		
		labelObj = GameObject.Find("MyBz");
		labelObj.GetComponent<UILabel>().text = "帮主:  " + mMyselfBh.bzname;
		
		labelObj = GameObject.Find("MyMembersum");
		string memerstr = System.Convert.ToString(mMyselfBh.bhmnum) + "/" + System.Convert.ToString(mMyselfBh.bhmaxnum);
		labelObj.GetComponent<UILabel>().text = "帮会人数:  " + memerstr;

		ModifyBhGgXy(1, mMyselfBh.bhgonggao);
		ModifyBhGgXy(2, mMyselfBh.bhxuanyan);
	}

	/// <summary>
	/// Type 1 writes the notice label and type 2 writes the declaration label; any other type
	/// changes nothing. The [0000FF] prefix is an NGUI colour tag that turns the text after it
	/// blue.
	/// </summary>
	public void ModifyBhGgXy(int type, string text)
	{
		GameObject labelObj = null;
		if(type == 2)
		{
			labelObj = GameObject.Find("MyBhXy");
			labelObj.GetComponent<UILabel>().text = "帮会宣言:  [0000FF]" + text;
		}
		else if(type == 1)
		{
			labelObj = GameObject.Find("MyBhGg");
			labelObj.GetComponent<UILabel>().text = "帮会公告:  [0000FF]" + text;
		}
	}

	public void BhMyMemberEvent()
	{
		// Adds the member panel under UI_MyBhWnd and then draws one row per entry in mMemberTable.
		GameObject parentobj = UIManager.AddUIPrefabObj("UI_MyBhWnd", "NewBh_Member", string.Empty, false, string.Empty);
		if(parentobj)
		{
			foreach (DictionaryEntry myDE in mMemberTable)
			{
				MemberStru mstru = (MemberStru)myDE.Value;
				LoadMyBhMemberinfo(mstru);
			}
		}
	}

	public int GetBhFreePos()
	{
		// Returns the open member slots. Example: bhmaxnum 24 and bhmnum 20 give 4.
		return mMyselfBh.bhmaxnum - mMyselfBh.bhmnum;
	}

	//更新BhListGrid申请信息
	private void SetAskforText(GameObject currObj, int sq)
	{
		if(currObj)
		{
			Transform currTransform = currObj.transform.FindChild("Button_Shenqin");
			GameObject currBhQueren = currTransform.gameObject;
			// With showotherbp 0, a non-zero sq disables the apply button's collider, greys its
			// label and switches the second button to the withdraw text. An sq of 0 restores the
			// blue, clickable apply button and the view text. Any other showotherbp value simply
			// hides the apply button.
			if(showotherbp == 0)
			{
				currObj.GetComponent<ItemBhUpdate>().currstate = sq;
				Transform tempTransform = currObj.transform.FindChild("Button_Chakan");
				if(sq != 0)
				{
					currBhQueren.collider.enabled = false;
					currBhQueren.GetComponentInChildren<UILabel>().color = new Color(0.3f, 0.3f, 0.3f, 1f);
					currBhQueren.GetComponentInChildren<UILabel>().text ="申请中";
					tempTransform.gameObject.GetComponentInChildren<UILabel>().text = "撤销";
				}
				else
				{
					currBhQueren.collider.enabled = true;
					currBhQueren.GetComponentInChildren<UILabel>().color = new Color(0, 0, 1f, 1f);
					currBhQueren.GetComponentInChildren<UILabel>().text ="申请";
					tempTransform.gameObject.GetComponentInChildren<UILabel>().text = "查看";
				}
			}
			else
			{
				currBhQueren.SetActiveRecursively(false);
			}
		}
	}

	//我的帮派-成员列表
	private void ShowBhMemberList(MemberStru mstru)
	{

		// Adds a row to the lookup grid when it is open, and adds or updates the row in the
		// own-guild window, creating the member panel first if it is missing.
		GameObject membergridobj = GameObject.Find("New_BhChaK");
		if(membergridobj)
		{
			LoadMemberinfo(mstru);
		}
		GameObject myBhWnd = GameObject.Find("UI_MyBhWnd");
		if(myBhWnd)
		{
			if(!GameObject.Find("NewBh_Member"))
			{
				UIManager.AddUIPrefabObj("UI_MyBhWnd", "NewBh_Member", string.Empty, false, string.Empty);
			}
			LoadMyBhMemberinfo(mstru);
		}
	}

	private void LoadMyBhMemberinfo(MemberStru mstru)
	{
		GameObject parentObj = GameObject.Find("BanghuiMemberGrid");
		if(parentObj != null){
			GameObject tempObj = null;
			// Rows are named by userid, so repeated updates for the same member reuse one row
			// instead of adding duplicates.
			string bhName = "ItemMyBhMember" + Convert.ToString(mstru.userid);
			
			Transform childTransform = parentObj.transform.FindChild(bhName);
			if(childTransform)
			{//if already create the Item
				tempObj = childTransform.gameObject;
			}
			else {
				GameObject tmepPrefab = Resources.Load("ItemMyBhMember") as GameObject;

				tempObj = NGUITools.AddChild(parentObj, tmepPrefab);
				Vector3 oldPos = tempObj.transform.localPosition;
				tempObj.transform.localPosition = new Vector3(oldPos.x, oldPos.y, -1f);
				tempObj.GetComponent<BhuiMemberUpdate>().memberid = mstru.userid;
				tempObj.name = "ItemMyBhMember" + Convert.ToString(mstru.userid);
				tempObj.tag = "UItag";
			}
			
			if(tempObj)
			{
				parentObj.GetComponent<UIGrid>().repositionNow = true;
	
				Transform childTrans = tempObj.transform.FindChild("Membergrade");
				childTrans.gameObject.GetComponent<UILabel>().text = Convert.ToString(mstru.grade);
				
				childTrans = tempObj.transform.FindChild("Membername");
				childTrans.gameObject.GetComponent<UILabel>().text = mstru.username;
				
				childTrans = tempObj.transform.FindChild("MemberPro");
				childTrans.gameObject.GetComponent<UILabel>().text = GetMemberProfession(mstru.limits);
				
				childTrans = tempObj.transform.FindChild("Memberranking");
				childTrans.gameObject.GetComponent<UILabel>().text = Convert.ToString(mstru.ranking);
				
				childTrans = tempObj.transform.FindChild("Membergx");
				childTrans.gameObject.GetComponent<UILabel>().text = Convert.ToString(mstru.contribution);
				
				childTrans = tempObj.transform.FindChild("Membersumgx");
				childTrans.gameObject.GetComponent<UILabel>().text = Convert.ToString(mstru.sumcon);
				
				childTrans = tempObj.transform.FindChild("Memberlogintime");
				childTrans.gameObject.GetComponent<UILabel>().text = UIManager.GetTimeString(mstru.logintime);
	
				// Looks the row up again by its global name, which was set on creation, and
				// recolours every label in it.
				ControlOnlineState("ItemMyBhMember" + Convert.ToString(mstru.userid), mstru.online);
			}
		}
	}
	
	//控制在线状态
	void ControlOnlineState(string parentwnd, int state)
	{
		GameObject currObj = GameObject.Find(parentwnd);
		if(currObj)
		{
			UILabel[] labelarr = currObj.GetComponentsInChildren<UILabel>();
			for(int i=0; i<labelarr.Length; i++)
			{
				if(state != 0)
				{
					// A non-zero state counts as online and gives yellow labels; 0 gives white.
					labelarr[i].color = new Color(0.9f, 0.9f, 0f, 1f);
				}
				else
				{
					labelarr[i].color = new Color(1f, 1f, 1f, 1f);
				}
			}
		}
	}

	//我的帮派-显示成员列表
	private void LoadMemberinfo(MemberStru mstru)
	{
		// Always adds a new row and does not check for an existing one. Each template label is
		// found by its generic name and then renamed with the userid suffix, so the next
		// GameObject.Find for that name does not return a label that has already been filled.
		GameObject tmepPrefab = Resources.Load("Item_BhCk") as GameObject;
		if(tmepPrefab != null)
		{
			GameObject parentobj = GameObject.Find("MemberGrid");
			if(parentobj != null)
			{
				parentobj.GetComponent<UIGrid>().repositionNow = true;
				GameObject tempObj = NGUITools.AddChild(parentobj, tmepPrefab);
				tempObj.transform.localPosition = new Vector3(0f, 0f, -3f);
				tempObj.name = "ItemBhMember" + Convert.ToString(mstru.userid);
				tempObj.tag = "UItag";

				tempObj.GetComponent<ItemLookBh>().SetNameGrage(mstru.userid, mstru.grade, mstru.username);
				GameObject labelobj = GameObject.Find("BhDengji");
				labelobj.GetComponent<UILabel>().text = Convert.ToString(mstru.grade);
				labelobj.name = "Membergrade" + Convert.ToString(mstru.userid);
				
				labelobj = GameObject.Find("BhChengyuan");
				labelobj.GetComponent<UILabel>().text = mstru.username;
				labelobj.name = "Membername" + Convert.ToString(mstru.userid);
				
				labelobj = GameObject.Find("BhZhiwu");
				labelobj.GetComponent<UILabel>().text = GetMemberProfession(mstru.limits);
				labelobj.name = "MemberPro" + Convert.ToString(mstru.userid);
				
				labelobj = GameObject.Find("BhJingjipaiming");
				labelobj.GetComponent<UILabel>().text = Convert.ToString(mstru.ranking);
				labelobj.name = "Memberranking" + Convert.ToString(mstru.userid);
			}
		}
	}

	public void ClearBpEventList()
	{
		BpEventList.Clear();
	}

	/// <summary>
	/// Returns the live list rather than a copy, so changes made by the caller alter the stored
	/// event log.
	/// </summary>
	public List<BpEventStru> GetBpEventList()
	{
		return BpEventList;
	}
	
	//我的帮派-事件手记
	public void LoadMemberLog(int eventtype, string username, string aimname, int canshu, int time)
	{
		BpEventStru eventSru;
		eventSru = new BpEventStru();
		eventSru.type = eventtype;
		eventSru.name = username;
		eventSru.tName = aimname;
		eventSru.canshu = canshu;
		eventSru.time = time;
		BpEventList.Add(eventSru);
		if(onBpEventUpt != null) onBpEventUpt();
	}

	/// <summary>
	/// Returns the target's name for types 2, 3, 4, 6 and 7, the actor's name for type 5, and an
	/// empty string for any other type.
	/// </summary>
	private string GetEventname(int eventtype,string username, string aimname)
	{
		string desc = string.Empty;
		if(eventtype == 6) {
			desc = aimname;
		}else if(eventtype == 3 || eventtype == 4) {
			desc = aimname;
		}else if(eventtype == 2 || eventtype == 7) {
			desc = aimname;
		}else if(eventtype == 5) {
			desc = username;
		}
		return desc;
	}

	private string GetLogDescLabel(int eventtype, string username, int canshu)
	{
		string desc = string.Empty;
		if(eventtype == 1)
		{
			// Type 1 inserts the same canshu value into both the reputation and the experience
			// figures; for example, a canshu of 50 shows 50 for each.
			desc = "获得[0000FF]" + Convert.ToString(canshu) + "声望[-],为帮派贡献了[0000FF]" + Convert.ToString(canshu) + "经验[-]";
		}else if (eventtype == 6) {
			desc = "被[FF00BB]" + username + "[-]踢出帮会";
		}else if (eventtype == 3) {
			desc = "被降职为成员";
		}else if (eventtype == 4) {
			desc = "被提升为副帮主";
		}else if (eventtype == 2) {
			desc = "加入帮会";
		}else if (eventtype == 7) {
			desc = "离开帮会";
		}else if (eventtype == 5) {
			desc = "将帮主之位转让给了";
		}else if (eventtype == 0) {
			desc = "创建了帮会";
		}
		return desc;
	}

	private void LoadItemLog(string headname, string desclog, int times)
	{
		GameObject tmepPrefab = Resources.Load("New_Item_Dynamic") as GameObject;
		if(tmepPrefab != null)
		{
			GameObject parentobj = GameObject.Find("DynamicGrid");
			if(parentobj != null)
			{
				parentobj.GetComponent<UIGrid>().repositionNow = true;
				GameObject tempObj = NGUITools.AddChild(parentobj, tmepPrefab);
				tempObj.tag = "UItag";
				Vector3 oldPos = tempObj.transform.localPosition;
				tempObj.transform.localPosition = new Vector3(oldPos.x, oldPos.y, -1f);
				tempObj.GetComponent<ItemBhUpdate>().membername = headname;
				
				Transform tempTrans = tempObj.transform.FindChild("NameButton");
				tempTrans.gameObject.GetComponent<UILabel>().text = headname;
				
				tempTrans = tempObj.transform.FindChild("DescLabel");
				tempTrans.gameObject.GetComponent<UILabel>().text = desclog;
				
				tempTrans = tempObj.transform.FindChild("Desctime");
				// UIManager.GetTimeString turns the integer timestamp into the displayed text.
				tempTrans.gameObject.GetComponent<UILabel>().text = UIManager.GetTimeString(times);
			}
		}
	}

	public string GetMyBhName()
	{
		return mMyselfBh.bhname;
	}

	/// <summary>
	/// Returns true only when the player's post is 5, the same value GetMemberProfession labels 帮主.
	/// </summary>
	public bool GetIfBZ()
	{
		if(mMyselfBh.bhpost != 5) {
			return false;
		}
		else{
			return true;
		}
	}

	//点击成员交互菜单
	public void BhMenuEvent(string menuname, int userid)
	{
		// Destroys any menu already open under the same name, so at most one copy is shown.
		// Clicking the player's own row shows a warning and opens no menu.
		GameObject findObj = GameObject.Find(menuname);
		if(findObj)
		{
			Destroy(findObj);
		}

		if(GlobalObject.gMySelfId == userid)
		{
			WarnInfoManager.getInstance().ShowWarnInfo ("查看自己返回", 2);
			return;
		}
		GameObject parentobj = UIManager.AddUIPrefabObj("UI_MyBhWnd", menuname, string.Empty, false, string.Empty);
		if(parentobj)
		{
			Vector3 wndpos = UIManager.GetWndPosbyMouse(parentobj.transform);
			parentobj.transform.localPosition = wndpos;
			// Doubles the menu's x and y scale, places it at the mouse position and passes the
			// target userid to its script.
			parentobj.transform.localScale = new Vector3(2f, 2f, 1f);
			parentobj.GetComponent<ItemBhMenuUpdate>().memberid = userid;
		}
	}

	/// <summary>
	/// Resets the list and filter state and clears applications through BhSqManager. The own-guild
	/// record and the member tables are kept.
	/// </summary>
	public void ClearBhData()
	{
		BhSqManager.getInstance().ClearSQData();
		mBhBPlist.Clear();
		showotherbp = 0;
		bhlistpage = 1;
		mShowName = "Bh_MyMember";
		checkboxSq = false;
		mCreateBhSucceed = false;
	}
	
	/// <summary>
	/// Clears members and zeroes the own guild id while keeping the name and post, then runs
	/// ClearBhData.
	/// </summary>
	public void ClearBhAllData()
	{
		mMemberTable.Clear();
		mMyselfBh.bhid = 0;
		ClearBhData();
	}
	
	/// <summary>
	/// Replaces the first entry with a matching bhid in place, so a later call for the same guild
	/// overwrites rather than duplicates.
	/// </summary>
	bool JudgeBhExist(int bhid, BhlistStru bhlist)
	{
		for(int i=0; i<mBhBPlist.Count; i++)
		{
			if(mBhBPlist[i].bhid == bhid)
			{
				mBhBPlist[i] = bhlist;
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Finds the row by the ranking text, the same naming LoadSingleBhinfo uses, and updates only
	/// its apply-state buttons.
	/// </summary>
	private void ModifyShowbhInfo(string itemname, BhlistStru bhlist)
	{
		GameObject parentObj = GameObject.Find("BanghuiGrid");
		if(parentObj)
		{
			Transform currTransform = parentObj.transform.FindChild(itemname);
			if(currTransform != null)
			{
				SetAskforText(currTransform.gameObject, bhlist.askfor);
			}
		}
	}
	
	/// <summary>
	/// Labels limits 5, 4 and 1; any other value gives an empty string.
	/// </summary>
	private string GetMemberProfession(int profession)
	{
		string newStr = string.Empty;
		if(profession == 5)
		{
			newStr = "帮主";
		}
		else if(profession == 4)
		{
			newStr = "副帮主";
		}
		else if(profession == 1)
		{
			newStr = "帮众";
		}
		return newStr;
	}
}
