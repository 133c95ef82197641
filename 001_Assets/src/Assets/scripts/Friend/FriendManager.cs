/*
 * Keeps the friend, blacklist and stranger records pushed by the server in one static list, and
 * builds the friend window from it. AddFriendToList inserts or updates by id and DelFriendFromList
 * removes, and both redraw the list only while the window is open with no child page over it.
 * Lookups go through GetFriend, which returns an unsaved empty record on a miss, so getters on an
 * unknown id yield 0, empty strings or false instead of failing. The open window, its child page
 * and the last drawn list type are shared static state: LoadFriendsUI opens or closes the window,
 * LoadAllFriendToList rebuilds rows for one type, and LoadChildWnd swaps the list for a sub-page.
 */
using UnityEngine;
using System.Collections.Generic;

//好友管理类: 好友 陌生人 黑名单 仙缘
public class FriendManager : MonoBehaviour
{
	/// <summary>
	/// A class, not a struct: GetFriend hands back the stored object itself, so writes such as the
	/// one in ModifyFriendShine change the list entry in place.
	/// </summary>
	public class FriendStru
	{
		public int id;
		public int type;            //1好友 3黑名单 4陌生人
		public string name = string.Empty;
		public int grade;
		public int sex;
		public int profession;
		public int likeability;     //亲密度
		public int onlinesign;      //0离线 1在线
		public int xytype;          //仙缘关系 0无 1仙缘 3仙侣
		public int xytime;          //缔结仙缘的时间
		public int helpnum;         //今日剩余助战次数
		public int shine;           //有未读私聊
	}

	/// <summary>
	/// Rows per page for the Xy pages; ShowXyItem slices the list by it and ShowCanConnectFriends
	/// divides by it to count pages.
	/// </summary>
	private const int XyPageItem = 6;
	/// <summary>
	/// Recomputed by ShowCanConnectFriends and never below 1, even with no candidates.
	/// </summary>
	public static int CanConXyPageNum = 1;      //可缔结仙缘好友页数
	private static List<FriendStru> mFriendList = new List<FriendStru>();
	private static GameObject mFriendWndObj = null;
	private static GameObject mChildWndObj = null;
	/// <summary>
	/// Type of the list last drawn, so RefreshFriendWnd redraws the same tab; the online-only flag
	/// is not kept, and a refresh draws with it off.
	/// </summary>
	private static int mCurrType = 1;

	/// <summary>
	/// 保存好友信息(服务器下发)
	/// </summary>
	public static void AddFriendToList(int type, int id, string name, int grade, int profession, int sex, int likeability, int onlinesign, int xytype, int xytime, int helpnum)
	{
		// A miss comes back as a new record with id 0, which marks it as not yet stored; it is
		// added once its id is set.
		FriendStru stru = GetFriend(id);
		if (stru.id == 0)
		{
			stru.id = id;
			mFriendList.Add(stru);
		}
		stru.type = type;
		stru.name = name;
		stru.grade = grade;
		stru.profession = profession;
		stru.sex = sex;
		stru.likeability = likeability;
		stru.onlinesign = onlinesign;
		stru.xytype = xytype;
		stru.xytime = xytime;
		stru.helpnum = helpnum;
		RefreshFriendWnd();
	}

	//删除好友
	public static void DelFriendFromList(int id)
	{
		// On an unknown id GetFriend returns an object that is not in the list, so Remove finds
		// nothing and the list is unchanged.
		mFriendList.Remove(GetFriend(id));
		RefreshFriendWnd();
	}

	/// <summary>
	/// Only drops the references to the window and child page; the objects themselves are not
	/// destroyed here.
	/// </summary>
	public static void ClearFriendsList()
	{
		mFriendList.Clear();
		mFriendWndObj = null;
		mChildWndObj = null;
	}

	static void RefreshFriendWnd()
	{
		// A child page hides the list, and redrawing would destroy it through LoadChildWnd(null),
		// so a refresh waits until the list is showing.
		if (mFriendWndObj != null && mChildWndObj == null)
			LoadAllFriendToList(mCurrType, false);
	}

	static FriendStru GetFriend(int id)
	{
		foreach (FriendStru stru in mFriendList)
		{
			if (stru.id == id)
				return stru;
		}
		// Not added to the list, so fields written on it are lost.
		return new FriendStru();
	}

	static FriendStru GetFriendByName(string name, int type)
	{
		foreach (FriendStru stru in mFriendList)
		{
			if (stru.name == name && stru.type == type)
				return stru;
		}
		// Unlike GetFriend, this returns null on a miss, which GetIfMyselfFriend and
		// GetIfBlacklist test for.
		return null;
	}

	static List<int> GetIdList(int type, bool onlyxy)
	{
		List<int> list = new List<int>();
		foreach (FriendStru stru in mFriendList)
		{
			if (stru.type == type && (!onlyxy || stru.xytype != 0))
				list.Add(stru.id);
		}
		return list;
	}

	public static List<int> GetFriendsList()
	{
		return GetIdList(1, false);
	}

	public static List<int> getAllFriendId()
	{
		return GetIdList(1, false);
	}

	public static List<int> GetXyFriendsList()
	{
		return GetIdList(1, true);
	}

	public static int GetXyFriendsNum()
	{
		return GetXyFriendsList().Count;
	}

	public static FriendStru GetFriendInfoStru(int id)
	{
		return GetFriend(id);
	}

	public static void GetFriendInfoByid(int id, ref FriendStru stru)
	{
		stru = GetFriend(id);
	}

	public static string GetFriendName(int id)
	{
		return GetFriend(id).name;
	}

	public static int GetFriendGrade(int id)
	{
		return GetFriend(id).grade;
	}

	public static int GetFriendProfession(int id)
	{
		return GetFriend(id).profession;
	}

	public static int GetFriendSex(int id)
	{
		return GetFriend(id).sex;
	}

	public static int GetFriendlikeability(int id)
	{
		return GetFriend(id).likeability;
	}

	public static void GetFrienNameGrade(int id, out string name, out int sex, out int grade)
	{
		FriendStru stru = GetFriend(id);
		name = stru.name;
		sex = stru.sex;
		grade = stru.grade;
	}

	public static bool GetIfOnline(int id)
	{
		return GetFriend(id).onlinesign != 0;
	}

	public static bool GetFriendIfXy(int id)
	{
		return GetFriend(id).xytype != 0;
	}

	public static int getXyTime(int id)
	{
		return GetFriend(id).xytime;
	}

	//是否还有助战次数
	public static bool HasSurplusTime(int id)
	{
		return GetFriend(id).helpnum > 0;
	}

	public static bool GetIfFriendByid(int id)
	{
		return GetFriend(id).type == 1;
	}

	public static bool GetIfMyselfFriend(string name)
	{
		return GetFriendByName(name, 1) != null;
	}

	public static bool GetIfBlacklist(string name)
	{
		return GetFriendByName(name, 3) != null;
	}

	//仙缘好友的亲密度总和
	public static int GetFriendsQmdNum()
	{
		int qmd = 0;
		foreach (FriendStru stru in mFriendList)
		{
			if (stru.type == 1 && stru.xytype != 0)
				qmd += stru.likeability;
		}
		return qmd;
	}

	//好友界面
	public static void LoadFriendsUI()
	{
		// A second call closes: the window leaves the window record, is destroyed, and both
		// references are cleared.
		if (mFriendWndObj != null)
		{
			UIManager.DestroyCurrWnd(mFriendWndObj.name, true);
			Destroy(mFriendWndObj);
			mFriendWndObj = null;
			mChildWndObj = null;
			return;
		}
		mFriendWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_HY", "Button_Close", true, string.Empty);
		LoadAllFriendToList(1, false);
	}

	/// <summary>
	/// 显示好友列表 type:1好友 3黑名单 4陌生人, onlyonline只显示在线的
	/// </summary>
	public static void LoadAllFriendToList(int type, bool onlyonline)
	{
		if (mFriendWndObj == null)
			return;
		// Removes any child page and shows HyList again before the rows are rebuilt.
		LoadChildWnd(null);
		mCurrType = type;
		Transform grid = mFriendWndObj.transform.FindChild("HyList/HyGrid");
		UIManager.ClearGridlist(grid);
		foreach (FriendStru stru in mFriendList)
		{
			if (stru.type != type || (onlyonline && stru.onlinesign == 0))
				continue;
			GameObject item = UIManager.AddSinglePrefabObj(grid, "AdItem_Hy");
			// ControlIconShineByid finds the row again by this name.
			item.name = "Hy_" + stru.id;
			// NGUI color tag: the first color for online, gray when offline, applied to both name
			// and level.
			string colorflag = stru.onlinesign != 0 ? "[d2af78]" : "[aaaaaa]";
			item.transform.FindChild("name").GetComponent<UILabel>().text = colorflag + stru.name;
			item.transform.FindChild("level").GetComponent<UILabel>().text = colorflag + stru.grade + "级";
			item.transform.FindChild("zhiye").GetComponent<UILabel>().text = FamilyManager.getInstance().GetFamilyName(stru.profession);
			item.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = IconManager.getInstance().GetRole80FangIcon(stru.profession, stru.sex);
			item.transform.FindChild("Shine").gameObject.SetActive(stru.shine != 0);
			// Duty 0 and window id 113 are handed to the row's menu, which passes the window id on
			// to the detail view.
			item.GetComponent<FriendsMenuUpdate>().SetNameGrade(stru.name, stru.id, 0, stru.grade, 113);
		}
	}

	//好友界面里的子页面
	static GameObject LoadChildWnd(string prefab)
	{
		Destroy(mChildWndObj);
		mChildWndObj = null;
		if (prefab != null)
			mChildWndObj = UIManager.AddSinglePrefabObj(mFriendWndObj.transform, prefab);
		// The list is visible only while no child page is loaded.
		mFriendWndObj.transform.FindChild("HyList").gameObject.SetActive(prefab == null);
		return mChildWndObj;
	}

	//魔灵池抽奖
	public static void loadMLZCJ()
	{
		LoadChildWnd("AdUI_MLZCJ");
	}

	//魔灵池兑换
	public static void loadMLZDH()
	{
		LoadChildWnd("AdUI_MLZDH");
	}

	//仙缘
	public static void LoadXyhdWnd()
	{
		XyManager.getInstance().LoadXyChildWnd(LoadChildWnd("AdUI_XY"));
	}

	//私聊未读标记
	public static void ModifyFriendShine(int id, int shine)
	{
		// On an unknown id this writes to a throwaway record.
		GetFriend(id).shine = shine;
	}

	public static void ControlIconShineByid(int id)
	{
		// GameObject.Find searches the whole scene and finds only active objects, so nothing
		// happens while the window is closed.
		GameObject item = GameObject.Find("Hy_" + id);
		if (item != null)
			item.transform.FindChild("Shine").gameObject.SetActive(GetFriend(id).shine != 0);
	}

	//可缔结仙缘的好友
	public static bool ShowCanConnectFriends(GameObject wndobj, int page)
	{
		List<int> list = new List<int>();
		foreach (FriendStru stru in mFriendList)
		{
			if (stru.type == 1 && stru.xytype == 0)
				list.Add(stru.id);
		}
		// Ceiling division: 13 candidates give (13 + 5) / 6 = 3 pages, and 0 candidates still give
		// 1.
		CanConXyPageNum = Mathf.Max(1, (list.Count + XyPageItem - 1) / XyPageItem);
		ShowXyItem(wndobj.transform.FindChild("HyGrid"), list, page);
		wndobj.GetComponent<ConnectXyUpdate>().SetPageButtonState();
		// True when at least one friend with xytype 0 exists.
		return list.Count > 0;
	}

	//选择仙缘好友
	public static bool ShowxyFriends(GameObject wndobj, int page)
	{
		List<int> list = GetXyFriendsList();
		ShowXyItem(wndobj.transform.FindChild("ClipWnd/HyGrid"), list, page);
		// Each row's button is pointed at InviteFriend instead of the function set on its prefab.
		foreach (UIButtonMessage msg in wndobj.transform.FindChild("ClipWnd/HyGrid").GetComponentsInChildren<UIButtonMessage>())
			msg.functionName = "InviteFriend";
		return list.Count > 0;
	}

	static void ShowXyItem(Transform grid, List<int> list, int page)
	{
		UIManager.ClearGridlist(grid);
		// page is 1-based: page 2 covers list indices 6 to 11, cut short at the end of the list.
		for (int i = (page - 1) * XyPageItem; i < list.Count && i < page * XyPageItem; i++)
		{
			FriendStru stru = GetFriend(list[i]);
			GameObject item = UIManager.AddSinglePrefabObj(grid, "AdItem_XzHy");
			item.GetComponent<XzhyUpdate>().hyid = stru.id;
			item.transform.FindChild("name").GetComponent<UILabel>().text = stru.name;
			item.transform.FindChild("level").GetComponent<UILabel>().text = stru.grade + "级";
			item.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = IconManager.getInstance().GetRole80FangIcon(stru.profession, stru.sex);
		}
	}
}
