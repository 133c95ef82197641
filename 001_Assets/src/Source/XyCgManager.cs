/*
 * Keeps the challenge stage table, the stage completion flags and the nine-slot formation, and
 * draws them into the challenge, formation and team windows. Stage rows arrive one per call
 * through LoadXyCgDataFromtxt and are stored by gkbh. SaveXyCgData and SaveMyTeamLine receive
 * lists and redraw whichever windows are open, and SaveXylDesc updates the remaining-count label.
 * LoadCgWnd toggles the challenge window, and LoadChangeLineWnd replaces it with the formation
 * window. Windows are found by name or through cgWndObj, so drawing only happens while they exist.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class XyCgManager : MonoBehaviour{
	#region singelton
	/// <summary>
	/// The single shared instance, created when the class loads and returned by getInstance; all of
	/// this manager's state lives here.
	/// </summary>
	private static XyCgManager xyCgMgr = new XyCgManager();
	public static XyCgManager getInstance(){
		return xyCgMgr;
	}
	#endregion
	public int XyCgId { set; get; }
	/// <summary>
	/// XyLNum is shown by UpdateXyl and compared with a stage's needxl in ControlCGItem; GmXylNum
	/// sets the purchase cost in XyCgUpdate.
	/// </summary>
	public int XyLNum { set; get; }
	public int GmXylNum { set; get; }

	public struct cgStru
	{
		public int gkid;
		public int gkbh;
		public int lastgk;
		public int gkback;
		public int needxl;
		public int jumpgyb;
		public int needxygrade;
		public int monstertemid;
		public int dropitem;
		public string gkname;
		public string desc;
	}
	/// <summary>
	/// One formation slot. A roleid of 0 is empty, and 999 stands for the character itself. A type
	/// of 0 is the own side and any nonzero type is the selected friend's side, as the drawing code
	/// reads them.
	/// </summary>
	public struct lineStru
	{
		public int type;
		public int roleid;
	}
	/// <summary>
	/// Completion flags per stage, where 1 means passed; stage gkbh is at index gkbh-1.
	/// </summary>
	List<int> mCglist = new List<int> ();
	/// <summary>
	/// The formation slots last sent to SaveMyTeamLine, nine after each save.
	/// </summary>
	List<lineStru> mMyLinelist = new List<lineStru> ();
	/// <summary>
	/// Stage rows keyed by boxed gkbh; a missing key reads as null.
	/// </summary>
	Hashtable mGkInfotable = new Hashtable ();

	GameObject cgWndObj;

	public XyCgManager()
	{

	}

	/// <summary>
	/// Fills one row by matching each header to the column at the same index. Unknown headers are
	/// ignored, and headers beyond the row's length are dropped. The row is stored under its number
	/// column, so a repeated number replaces the earlier row and a row without a number lands under
	/// 0.
	/// </summary>
	public void LoadXyCgDataFromtxt(string[] headstr, string[] itemstr)
	{
		cgStru mTempinfo;
		mTempinfo = new cgStru();
		for (int j = 0; j < headstr.Length; j++)
		{
			if (j >= itemstr.Length)
			{
				break;
			}
			switch (headstr[j])
			{
				case "id":
				mTempinfo.gkid = DataManager.getInstance().ConvertToInt(itemstr[j]);
				break;
				case "name":
				mTempinfo.gkname= itemstr[j];
				break;
				case "number":
				mTempinfo.gkbh = DataManager.getInstance().ConvertToInt(itemstr[j]);
				break;
				case "ex_number":
				mTempinfo.lastgk = DataManager.getInstance().ConvertToInt(itemstr[j]);
				break;
				case "room":
				mTempinfo.gkback = DataManager.getInstance().ConvertToInt(itemstr[j]);
				break;
				case "cost":
				mTempinfo.needxl = DataManager.getInstance().ConvertToInt(itemstr[j]);
				break;
				case "gold_skip":
				mTempinfo.jumpgyb = DataManager.getInstance().ConvertToInt(itemstr[j]);
				break;
				case "need_level":
				mTempinfo.needxygrade = DataManager.getInstance().ConvertToInt(itemstr[j]);
				break;
				case "t_0":
				mTempinfo.monstertemid = DataManager.getInstance().ConvertToInt(itemstr[j]);
				break;
				case "item_0":
				mTempinfo.dropitem = DataManager.getInstance().ConvertToInt(itemstr[j]);
				break;
				case "misc":
				mTempinfo.desc= (itemstr[j]);
				break;
			}
		}
		mGkInfotable[mTempinfo.gkbh] = mTempinfo;
	}

	/// <summary>
	/// Returns a zeroed struct with null strings when gkbh is unknown; GetGKStruInfo below does the
	/// same.
	/// </summary>
	public cgStru GetGkDataStru(int gkbh)
	{
		cgStru mTempinfo = new cgStru ();
		if (mGkInfotable[gkbh] != null) {
			mTempinfo = (cgStru)mGkInfotable[gkbh];
		}
		return mTempinfo;
	}

	/// <summary>
	/// Leaves the ref arguments untouched when gkbh is unknown, so callers keep their initial
	/// values.
	/// </summary>
	public void GetGkData(int gkbh,ref int needxl,ref int needgrade,ref int dropitem,ref string desc)
	{
		if (mGkInfotable[gkbh] != null) {
			cgStru mTempinfo = (cgStru)mGkInfotable[gkbh];
			needxl = mTempinfo.needxl;
			needgrade = mTempinfo.needxygrade;
			dropitem = mTempinfo.dropitem;
			desc = mTempinfo.desc;
		}
	}
	public cgStru GetGKStruInfo(int gkbh)
	{
		cgStru mTempinfo = new cgStru ();
		if (mGkInfotable[gkbh] != null) {
			mTempinfo = (cgStru)mGkInfotable[gkbh];
		}
		return mTempinfo;
	}


	/// <summary>
	/// Replaces the challenge window with the formation window, hands it the stage number, labels
	/// the two players and then fills the slots through LoadZdLineInfo.
	/// </summary>
	public void LoadChangeLineWnd(int gkbh)
	{
		Destroy(GameObject.Find("UI_New_XYCG"));
		GameObject cgwnd = UIManager.AddUIPrefabObj("UI_New_XYPrevail", "UI_XyLine","Button_Close");
		cgwnd.GetComponent<XyChangeLineUpdate> ().gkbh = gkbh;
		//布局对象调整	偏移前置
		cgwnd.transform.localPosition = new Vector3 (0, 0, -10);
		//本人名字
		string name = RoleManager.getInstance().GetMainRoleName();
		Transform ptrans = cgwnd.transform.FindChild ("Player1");
		ptrans.GetComponent<UILabel> ().text = name;
		//好友名字
		int friendid = XyManager.getInstance().selectfriendid;
		name = RoleManager.getInstance().FindOtherRoleName(friendid);
		ptrans = cgwnd.transform.FindChild ("Player2");
		ptrans.GetComponent<UILabel> ().text = name;

		LoadZdLineInfo ();
	}
	
	/// <summary>
	/// Draws the shared formation into MyLine, the player's own partners into MyTeam1, and the
	/// selected friend's partners into MyTeam2 with type 1. Nothing happens if UI_XyLine is not
	/// open.
	/// </summary>
	public void LoadZdLineInfo()
	{
		GameObject zdobj = GameObject.Find ("UI_XyLine");
		if (zdobj) {
			LoadMyLineInfo (zdobj, "MyLine");
			List<int> linelist = PartnerManager.GetLineByid (GlobalObject.gMySelfId);
			SetGointoLine(zdobj,"MyTeam1",linelist,GlobalObject.gMySelfId);

			int id = XyManager.getInstance ().selectfriendid;
			linelist = PartnerManager.GetOtherPartnerlist (id);
			SetGointoLine(zdobj,"MyTeam2",linelist,id,1);
		}

	}

	/// <summary>
	/// Packs into slots from RoleObj1 upward each partner that is not 0 or 999 and not already in
	/// the formation under the same type, then blanks the remaining slots up to slot 4. Example:
	/// for [0, 12, 999, 15] with 12 already placed, 15 fills slot 1 with index 3, and slots 2 to 4
	/// are cleared.
	/// </summary>
	void SetGointoLine(GameObject pObj, string pwndname, List<int> linelist, int userid,int type = 0)
	{
		Transform itemback = pObj.transform.FindChild(pwndname);

		int n = 1;
		for (int j = 0; j < linelist.Count; ++j)
		{
			int pid = linelist[j];
			if (JudgePartnerInLine (type, pid))
				continue;
			if(pid != 0 && pid != 999)
			{
				Transform pItem = itemback.FindChild("RoleObj" + n);
				pItem.GetComponent<XyZdItemtooltip>().SetObjTypeId(j,true,type,pid);
				int iconid = PartnerManager.GetPartnerIconId(pid);
				pItem.GetComponent<UISprite>().spriteName = IconManager.getInstance().GetLineIconName(iconid, pid);	
				string name = PartnerManager.getName(pid);
				pItem = itemback.FindChild("Name" + n);
				pItem.GetComponent<UILabel>().text = name;
				int grade =0;
				grade = PartnerManager.GetPartnerNamegrade(userid,pid);
				pItem = itemback.FindChild("Level" + n);
				pItem.GetComponent<UILabel>().text = grade + "级";
				n++;
			}
		}
		for (int i = n; i < 5; i++)
		{
			Transform pItem = itemback.FindChild("RoleObj" + i);
			pItem.GetComponent<XyZdItemtooltip>().SetObjTypeId(i-1,true,type);
			pItem.GetComponent<UISprite>().spriteName = "Null";
			pItem = itemback.FindChild("Name" + i);
			pItem.GetComponent<UILabel>().text = string.Empty;
			pItem = itemback.FindChild("Level" + i);
			pItem.GetComponent<UILabel>().text = string.Empty;
		}
	}
	/// <summary>
	/// Draws each formation slot into cwndname plus its 1-based position. For 999 it shows the
	/// player's or the friend's own icon depending on type, for other ids their partner icon, and
	/// for 0 a blank. Every drawn slot is marked lineing.
	/// </summary>
	private void LoadMyLineInfo(GameObject pObj, string pwndname,bool ifdrag = true, string cwndname = "RoleObj")
	{
		Transform itemback = pObj.transform.FindChild(pwndname);
		for (int i = 0;i < mMyLinelist.Count;i++){
			lineStru mTempinfo = mMyLinelist[i];
			int j = i+1;
			Transform pItem = itemback.FindChild(cwndname + j);
			if (mTempinfo.roleid != 0){
				pItem.GetComponent<XyZdItemtooltip> ().SetObjTypeId (i, ifdrag, mTempinfo.type, mTempinfo.roleid);
				string headString = string.Empty;
				if (mTempinfo.roleid == 999) {
					if(mTempinfo.type != 0)
					{
						int friendid = XyManager.getInstance ().selectfriendid;
						headString = IconManager.getInstance().GetOtherLineIconName(friendid);
					}else{
						headString = IconManager.getInstance().GetLineIconName(999);
					}
				}else
				{
					int iconid = PartnerManager.GetPartnerIconId(mTempinfo.roleid);			
					headString = IconManager.getInstance().GetLineIconName(iconid, mTempinfo.roleid);
				}
				pItem.GetComponent<UISprite> ().spriteName = headString;
				
			}else{
				pItem.GetComponent<XyZdItemtooltip>().SetObjTypeId(i,ifdrag);
				pItem.GetComponent<UISprite>().spriteName = "Null";
			}
			
			pItem.GetComponent<XyZdItemtooltip>().lineing = true;
		}

	}

	/// <summary>
	/// Toggles the window: an open challenge window is destroyed and unregistered; otherwise a new
	/// one is added and filled.
	/// </summary>
	public void LoadCgWnd()
	{
		if (cgWndObj != null) {
			Destroy (cgWndObj);
			UIManager.DestroyCurrWnd(cgWndObj.name, true);
			cgWndObj = null;
		} else {
			cgWndObj = UIManager.AddUIPrefabObj ("Anchor_Center", "UI_New_XYPrevail","Button_Close");
			LoadCgData ();
		}
	}

	int GetNeedXyGrade(int gkbh)
	{
		int needxygrade = 0;
		if (mGkInfotable[gkbh] != null)
			needxygrade = ((cgStru)mGkInfotable[gkbh]).needxygrade;
		return needxygrade;
	}
	#region 关卡怪物
	/// <summary>
	/// Draws nine enemy slots from the monster team of stage gkbh, all as type 2; a zero id or a
	/// position past the end of the team list shows a blank.
	/// </summary>
	void LoadEnemyLineTeam(GameObject pObj,int gkbh)
	{
		//怪物
		string cwndname = "RoleObj";
		Transform itemback = pObj.transform.FindChild("EnemyTeam");
				
		int Gkteam = GetMonsterteam (gkbh);
		List<int> monsterline = MonsterteamManager.getInstance().GetMonsterteamInfo(Gkteam);
		for (int i = 0;i < 9;i++)
		{
			int j = i + 1;
			Transform pItem = itemback.FindChild(cwndname + j);
			if (monsterline.Count > i)
			{
				if (monsterline[i] != 0)
				{
					
					pItem.GetComponent<XyZdItemtooltip>().SetObjTypeId(i,false,2,monsterline[i]);
					int iconid = MonsterManager.getInstatce().GetIconId(monsterline[i]);
					string headString = IconManager.getInstance().GetLineIconName(iconid,monsterline[i]);
					pItem.GetComponent<UISprite>().spriteName = headString;
					
				}else
				{
					pItem.GetComponent<XyZdItemtooltip>().SetObjTypeId(i,false,2,0);
					pItem.GetComponent<UISprite>().spriteName = "Null";
				}
				
			}
			else
			{
				pItem.GetComponent<XyZdItemtooltip>().SetObjTypeId(i,false,2,0);
				pItem.GetComponent<UISprite>().spriteName = "Null";
			}
		}
	}
	#endregion

	
	/// <summary>
	/// Expects at least six completion flags. currcg ends up one past the last passed stage seen so
	/// far, so passed stages and the next one are opened and the stage after that gets mode 2.
	/// Example: flags [1,1,0,0,0,0] open stages 1 to 3, give stage 4 mode 2, and leave stages 5 and
	/// 6 in mode 0.
	/// </summary>
	void LoadCgData()
	{
		if(cgWndObj == null)
			return;

		string cwndname = "ChackPoint";
		int maxnum = 6;
		int currcg = 0;
		
		Transform tempsetransform = cgWndObj.transform.FindChild ("PassMap");
		for (int i = 0; i < maxnum; i++) {
			//通关了某一关，则当前位置为下一关
			if(mCglist[i] == 1)
				currcg = i + 1;
			
			int j = i + 1;
			Transform pItem = tempsetransform.FindChild (cwndname + j);
			if (mCglist [i] == 1 || i == currcg) {
				//显示可点击跳转标志
				Transform island_btn = pItem.FindChild("Into");
				// The Into button carries the 1-based stage number, which is the gkbh key of the
				// stage table.
				island_btn.GetComponent<CgItemUpdate>().gkbh = j;
				island_btn.localScale = new Vector3(51,55,1);
				UISprite pbackSprite = island_btn.GetComponent<UISprite>();
				pbackSprite.spriteName = "I_other_xy_a";
				//获取该关卡数据
				int needxl = GetGKStruInfo(j).needxl;
				string gkname = GetGKStruInfo(j).gkname;
				//控制当前Item显示界面
				ControlCGItem(pItem,1,needxl,gkname);

			}
			else if(i == currcg + 1) {
				//显示该格子已通关显示
				//控制当前Item显示界面
				ControlCGItem(pItem,2,0,string.Empty);
			}
			else {
				//隐藏通关显示，隐藏可点击显示
				ControlCGItem(pItem);
			}
		}

		tempsetransform = cgWndObj.transform.FindChild ("Team");
		// Member1 is the player and Member2 is the selected friend.
		ChangeMemberdata(tempsetransform,"Member1");

		int currfiendid = XyManager.getInstance ().selectfriendid;
		ChangeMemberdata(tempsetransform,"Member2",1,currfiendid);

		//控制方形按键开关
		tempsetransform = cgWndObj.transform.FindChild ("Button_LeftScene");
		tempsetransform.GetComponent<BtnChangeBg> ().btndisable (true);
		tempsetransform = cgWndObj.transform.FindChild ("Button_RightScene");
		tempsetransform.GetComponent<BtnChangeBg> ().btndisable (true);

		UpdateXyl ();
	}
//0无东西1蓝色柱2黑色柱
	void ControlCGItem(Transform ptrans,int bcg = 0,int needxy = 0,string gkname = "") {
		//黑线
		Transform itemback = ptrans.FindChild ("BlackLine");
		// Mode 1 shows the blue line and point, mode 2 the black line and point, and mode 0 only
		// the black point; any other value leaves all four as they were.
		switch (bcg)
		{
		case 0:
			ptrans.FindChild("BlackLine").gameObject.SetActive(false);
			ptrans.FindChild("BlueLine").gameObject.SetActive(false);
			ptrans.FindChild("BlackPoint").gameObject.SetActive(true);
			ptrans.FindChild("BluePoint").gameObject.SetActive(false);

			break;
		case 1:
			ptrans.FindChild("BlackLine").gameObject.SetActive(false);
			ptrans.FindChild("BlueLine").gameObject.SetActive(true);
			ptrans.FindChild("BlackPoint").gameObject.SetActive(false);
			ptrans.FindChild("BluePoint").gameObject.SetActive(true);
			break;
		case 2:
			ptrans.FindChild("BlackLine").gameObject.SetActive(true);
			ptrans.FindChild("BlueLine").gameObject.SetActive(false);
			ptrans.FindChild("BlackPoint").gameObject.SetActive(true);
			ptrans.FindChild("BluePoint").gameObject.SetActive(false);
			break;
		}

		itemback = ptrans.FindChild ("Name");
		itemback.GetComponent<UILabel> ().text = gkname;

		// Turns the name red when XyLNum is below the stage's cost; modes 0 and 2 pass a cost of
		// 0.
		if (XyLNum < needxy) {
			itemback.GetComponent<UILabel> ().color = new Color(1f,0f,0f,1f);
		}
	}
//仙缘令
	void UpdateXyl() {
		// Only updates the label while the challenge window is open.
		if (cgWndObj) {
			Transform itemback = cgWndObj.transform.FindChild ("PointOut");
			itemback.GetComponent<UILabel> ().text = "剩余仙缘令: " + XyLNum;
		}
	}
	/// <summary>
	/// Type 0 fills the slot from the player's own data with icon 999; any other type uses
	/// FriendManager data for roleid.
	/// </summary>
	void ChangeMemberdata(Transform ptrans,string cwndname,int type = 0,int roleid = 0) {
		Transform itemback = ptrans.FindChild (cwndname);
		Transform sonitem = itemback.FindChild ("Name");
		string roleName = string.Empty;
		string headString = string.Empty;
		int protype = 0;
		int grade = 0;
		if (type != 0) {
			roleName = FriendManager.GetFriendName(roleid);
			grade = FriendManager.GetFriendGrade(roleid);
			protype = FriendManager.GetFriendProfession(roleid);
			headString = IconManager.getInstance().GetOtherLineIconName ( roleid);
		} else {
			roleName = RoleManager.getInstance ().GetMainRoleName ();
			grade = RoleManager.getInstance ().GetMainRoleGrade ();
			protype = RoleManager.getInstance ().GetMyRoleSchool ();
			headString = IconManager.getInstance().GetLineIconName ( 999);
		}
		sonitem.GetComponent<UILabel> ().text = roleName;

		sonitem = itemback.FindChild ("Level");
		sonitem.GetComponent<UILabel> ().text = "LV."+ grade;

		string recordString = FamilyManager.getInstance ().GetFamilyName (protype);
		sonitem = itemback.FindChild ("Vocation");
		sonitem.GetComponent<UILabel> ().text = recordString;


		sonitem = itemback.FindChild ("Icon");
		sonitem.GetComponent<UISprite> ().spriteName = headString;




	}

	/// <summary>
	/// Replaces the flags with the list parsed by DataManager and redraws the challenge window if
	/// it is open.
	/// </summary>
	public void SaveXyCgData(string datastring)
	{
		mCglist.Clear();
		mCglist = DataManager.getInstance().TypeSixToTwelve(datastring);
		LoadCgData();
	}

	public int GetgkBack(int gkbh)
	{
		// Returns 0 for an unknown gkbh, as GetgkId and GetMonsterteam also do.
		int nextgk = 0;
		if (mGkInfotable[gkbh] != null)
			nextgk = ((cgStru)mGkInfotable[gkbh]).gkback;
		return nextgk;
	}

	public int GetgkId(int gkbh)
	{
		int gkid = 0;
		if (mGkInfotable[gkbh] != null)
			gkid = ((cgStru)mGkInfotable[gkbh]).gkid;
		return gkid;
	}

	public bool JudgeIfFinish(int gkbh)
	{
		bool iffinish = false;
		// gkbh is 1-based, so stage 3 reads index 2; a gkbh of 0 or one past the end of the list
		// throws ArgumentOutOfRangeException.
		if (mCglist [gkbh - 1] == 1)
			iffinish = true;
		return iffinish;
	}

	public int GetMonsterteam(int gkbh)
	{
		int monsterteam = 0;
		if (mGkInfotable[gkbh] != null)
			monsterteam = ((cgStru)mGkInfotable[gkbh]).monstertemid;
		return monsterteam;
	}


	bool JudgePartnerInLine(int type,int pid)
	{
		// True when the formation already holds pid under the same type.
		for (int i = 0; i < mMyLinelist.Count; i++) {
			lineStru temp = mMyLinelist[i];
			if (temp.roleid == pid && temp.type == type)
				return true;
		}
		return false;
	}

	public void SaveMyTeamLine(int roleid,int friendid, List<int> linelist)
	{
		#region 存储阵型
		// linelist is read as nine pairs of type and roleid, so it needs at least 18 entries. For
		// example, [0,999,1,999,0,12] makes the player, the friend and partner 12 the first three
		// slots. Afterwards the formation window and the MyTeam view of UI_New_XYCG are redrawn if
		// they are open.
		mMyLinelist.Clear();
		int n = 0;
		for (int i = 0; i < 9; i ++) {
			lineStru teasd;
			teasd.type = linelist[n];
			teasd.roleid = linelist[n+1];
			mMyLinelist.Add(teasd);
			n = n + 2;
		}
		LoadZdLineInfo();	
		#endregion

		GameObject KKK = GameObject.Find ("UI_New_XYCG");
		if (KKK != null) {
			LoadMyLineInfo (KKK, "MyTeam");
		}

	}
	
	public void GetXyTeamLine(ref List<lineStru> currline)
	{
		// Hands out the stored list itself, so changes made by the caller change the formation.
		currline = mMyLinelist;
	}

	public int JudgePartnerExist(int type) //玩家不是999
	{
		// Returns the index of the first slot with this type whose roleid is not 999, counting
		// empty slots, or -1 if there is none. Example: slots [(0,999),(0,0)] with type 0 give 1.
		int name = -1;
		for (int i = 0; i < mMyLinelist.Count; i++) {
			lineStru temp = mMyLinelist[i];
			if (temp.type == type && temp.roleid != 999)
			{
				name = i;
				break;
			}
		}
		return name;
	}

	public List<string> GetLineMemberId()
	{
		// Builds model names in slot order and skips empty slots. For 999 it adds the player's or
		// the friend's prefab depending on type, and for partners it adds monster_ plus the icon
		// id.
		List<string> Namelist = new List<string> ();
		//对本地自己的列表进行查看
		for (int i = 0; i < mMyLinelist.Count; i++) {
			lineStru temp = mMyLinelist[i];
			if (temp.roleid != 0)
			{
				if (temp.roleid == 999){//1获取自己的信息-预加载形象模型
					string tempstring = string.Empty;
					int pf = 0;
					int sex = 0;
					if (temp.type == 0) {
						pf = RoleManager.getInstance().GetMyRoleSchool();	
						sex = RoleManager.getInstance().GetMainRoleSex();
						tempstring = RoleManager.getInstance().GetPrefabname(pf,sex);
						Namelist.Add(tempstring);
					} else {
						int friendid = XyManager.getInstance().selectfriendid;
						pf = FriendManager.GetFriendProfession(friendid);
						sex = FriendManager.GetFriendSex(friendid);
						tempstring = RoleManager.getInstance().GetPrefabname(pf,sex);
						Namelist.Add(tempstring);
					}
				} else {//2获取伙伴信息-预加载伙伴模型
					int iconid = PartnerManager.GetPartnerIconId(temp.roleid);
					Namelist.Add("monster_" + iconid);
				}
			}
		}
		return Namelist;
	}

	public void SaveXylDesc(int roleid, int buynum, int xlnum)
	{
		// Stores the remaining and purchase counts and refreshes the remaining-count label.
		XyLNum = xlnum;
		GmXylNum = buynum;
		UpdateXyl ();
	}
}
