/*
 * Keeps the role data for the player's own character, other players and fight participants, spawns
 * and removes their scene GameObjects, and fills the role window, money labels and equipment slots
 * from that data. Server records arrive through AddRoleInfoToList and AddMapRoleToList.
 * loadSingleRole then hands off to CreatePlayerRole, which instantiates a prefab only when its
 * resource is already loaded. Visibility is shared state: isHide, currRoleShowNum and
 * maxSceneRoleNum gate how many other roles are active around mMainRoleObj. Callers reach the one
 * static instance through getInstance, and much of the UI code assumes cWndObj and mRoleWndObj
 * have been created by the window-loading methods first.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
//角色管理类
public class RoleManager
{
	//角色与宠物信息数据结构//ID、姓名、性别、职业、VIP等级、等级、经验、升级经验、元气、灵力、身法、体质、生命上限、物攻、物防、法攻、法防、命中、闪避、招架、格档、暴击、忍性、破击、必杀、前置总等级、可见等级值、检测时角色X坐标位置、Y坐标位置
	public struct RoleInfoStruct{public int ID; public string Name; public int Sex; public int School; public int VIPGrade; public int Grade; public int Exp; 
		public int UpGradeExp; public int Power; public int Spiritforce; public int Method; public int Constitution; public int Life; public int Physicattack;
		public int Physicdefense; public int Magicattack; public int Magicdefense; public int Hitgrade; public int Dodgegrade; public int Wardgrade;
		public int Parrygrade; public int Critgrade; public int Toughgrade; public int Wreckgrade; public int Crigrade; public int PreGrade; public int SeeValue; 
		/// <summary>
		/// PosX and PosY are scene coordinates; AddMapRoleToList fills them by dividing server
		/// integers by 1000, and a pair of zeros is later read by loadSingleRole as no position at
		/// all.
		/// </summary>
		public int mlz; public int zdl;public float PosX; public float PosY; }
	//元宝、礼金、铜钱数量数结构
	public struct RoleMonyStruct {	public int GoldNum; public int GiftNum; public int SilverNum;}
	//装备信息数据结构//图档ID、强化登记、需求等级
	public struct EquipInfoStru{	public int Equipid; public int Strengthengrade; public int Needgrade;public int Maxlife; public int Physicattack; public int Physicdefense; public int Magicattack;
		/// <summary>
		/// One EquipInfoStru is stored per body slot in mEquipmentTable; getEquipTipByPos reads
		/// only the id, strengthen grade and the first five stat fields after it when building a
		/// tooltip.
		/// </summary>
		public int Magicdefense;
		public int Hitgrade;
		public int Dodgegrade;
		public int Wardgrade;
		public int Parrygrade;
		public int Critgrade;
		public int Toughgrade;
		public int Wreckgrade;
		public int Crigrade;}

    /// <summary>
    /// Rows parsed by LoadRoleDataFromtxt, keyed by their id column; player roles are looked up
    /// with the key school * 10 + sex, so school 2 and sex 1 read row 21.
    /// </summary>
    private Hashtable roleTable = new Hashtable();
    /// <summary>
    /// Atlas and sprite names at four display sizes plus a height stored in thousandths, which
    /// GetHeight divides by 1000.
    /// </summary>
    public struct RoleStu
    {
        public int id;
        public string atlas_70;
        public string icon_70;
        public string atlas_80;
        public string icon_80;
        public string atlas_200;
        public string icon_200;
        public string atlas_322;
        public string icon_322;
        public int height;
    }
	//主角，玩伴，战斗角色等信息存储列表
	private Hashtable mOtherRoleInfoTable = new Hashtable();
	/// <summary>
	/// Filled instead of the other tables while NewFightManager reports FightStartPrepare;
	/// GetFightRoleInfo reads it.
	/// </summary>
	private Hashtable mFightRoleInfoTable = new Hashtable();
	/// <summary>
	/// Maps role id to its spawned GameObject, including the main role under its own id.
	/// HideOtherRole destroys objects without removing their keys, so entries may hold destroyed
	/// objects, which Unity's overloaded comparison reports as null.
	/// </summary>
	private Hashtable mRoleObjTable = new Hashtable();
	//记录上保存的角色装备数据//key值 ：P表 pos, value:类型 H表 EquipInfoStru
	private Hashtable mEquipmentTable = new Hashtable();
	//元宝、礼金、铜钱信息结构
	private RoleMonyStruct mRoleMony;
	//主角的信息结构
	private RoleInfoStruct mMyselfInfo = new RoleInfoStruct();
	//主角本身
	private GameObject mMainRoleObj = null;

    /// <summary>
    /// Centre of the spawn area; callers add a random offset of up to 0.2 on each axis, giving x in
    /// [-1.1, -0.7] and y in [-0.4, 0.0].
    /// </summary>
    private Vector3 mDefultPos = new Vector3(-0.9f, -0.2f, -0.1f);

	//S表对象位置表
    private System.Collections.Hashtable rolePosTable = new Hashtable();

	//加载回调
	public delegate void OnRefTili();
	/// <summary>
	/// onSetMoney receives the gold amount as a plain string and the silver amount already
	/// formatted by DataManager.ConvertString.
	/// </summary>
	public delegate void OnSetMoney(string yb, string tq);

    /// <summary>
    /// Raised by the MainRolePhyPower setter and by RefTili; it carries no value, so listeners read
    /// MainRolePhyPower themselves.
    /// </summary>
    public event OnRefTili onRefTili;
    public event OnSetMoney onSetMoney;

	/// <summary>
	/// Raw value from the server; MainRolePhyPower adds the buffer bonus on read, but the main UI
	/// label shows this raw number over mMaxPower.
	/// </summary>
	int mPhyPower = 0; //体力
	int mMaxPower = 500; //最大体力

	/// <summary>
	/// mLookupRoleId and mLookupPartnerId record what the role window currently shows, with 999
	/// meaning the role itself rather than a partner. UpdateRoleData and SaveRoleEquipment refresh
	/// only when they match.
	/// </summary>
	int mLookupRoleId = 0; //查看 角色ID
	int mLookupPartnerId = 0; //查看宠物ID

	/// <summary>
	/// Created when the type initialises; getInstance always returns this object, although the
	/// public constructor lets other instances exist.
	/// </summary>
	static RoleManager roleWndMgr = new RoleManager();
	
	/// <summary>
	/// mRoleWndObj is the outer role window. cWndObj is the child page inside it, which
	/// LoadRoleBToRoleWnd, LoadRoleLabel and LoadNewRoleCWnd replace.
	/// </summary>
	public GameObject mRoleWndObj = null;
	public GameObject cWndObj = null;

	//当前查看的角色ID
	public int CurrRoleId;
	//构造函数
	public RoleManager(){}

    /// <summary>
    /// Filled by SetRoleSrcScenePos; loadSingleRole uses its x and y for the main role when coming
    /// back from a map whose id is above 10000.
    /// </summary>
    public Vector3 SrcScenePos { get; set; }

    public Vector3 SrcCameraPos { get; set; }

    /// <summary>
    /// Main role position used by loadSingleRole while the current map id is above 10000.
    /// </summary>
    public static Vector3 vFubRolePos = new Vector3(-0.8f, -0.2f, -1f);

    //获取实例
	public static RoleManager  getInstance(){
		return roleWndMgr;
	}

	//角色数据操作
	public void AddRoleInfoToList(int id, string name, int sex, int school, int vipgrade, int grade, int exp, int upgradeexp, int power,
		int spiritforce, int method, int constitution, int life, int physicattack, int physicdefense, int magicattack, int magicdefense,
		int hitgrade, int dodgegrade, int wardgrade, int parrygrade, int critgrade, int toughgrade, int wreckgrade, int crigrade, int pregrade, int seevalue,int mlz,int zdl)
	{
		// Position is zeroed here on purpose, so a later spawn without AddMapRoleToList gets a
		// random point near mDefultPos.
		RoleInfoStruct roleinfo = new RoleInfoStruct();
		roleinfo.ID = id;
		roleinfo.Name = name;
		roleinfo.Sex = sex;
		roleinfo.School = school;
		roleinfo.VIPGrade = vipgrade;
		roleinfo.Grade = grade;
		roleinfo.Exp = exp;
		roleinfo.UpGradeExp = upgradeexp;
		roleinfo.Power = power;
		roleinfo.Spiritforce = spiritforce;
		roleinfo.Method = method;
		roleinfo.Constitution = constitution;
		roleinfo.Life = life;
		roleinfo.Physicattack = physicattack;
		roleinfo.Physicdefense = physicdefense;
		roleinfo.Magicattack = magicattack;
		roleinfo.Magicdefense = magicdefense;
		roleinfo.Hitgrade = hitgrade;
		roleinfo.Dodgegrade = dodgegrade;
		roleinfo.Wardgrade = wardgrade;
		roleinfo.Parrygrade = parrygrade;
		roleinfo.Critgrade = critgrade;
		roleinfo.Toughgrade = toughgrade;
		roleinfo.Wreckgrade = wreckgrade;
		roleinfo.Crigrade = crigrade;
		roleinfo.PreGrade = pregrade;
		roleinfo.SeeValue = seevalue;
		roleinfo.PosX = 0.0f;
		roleinfo.PosY = 0.0f;
        roleinfo.mlz = mlz;
        roleinfo.zdl = zdl;
		// While a fight is being prepared, the record goes only to the fight table and the id is
		// registered with the fight manager; the main-role record and the scene UI are left
		// untouched.
		if (NewFightManager.getInstance().FightStartPrepare)
		{
			NewFightManager.getInstance().AddFightObjId(id);
			mFightRoleInfoTable[id] = roleinfo;
		}
		else
		{
			// Outside a fight, other players replace their entry whole; the player's own id
			// replaces mMyselfInfo and triggers the refresh chain below.
			if (id != GlobalObject.gMySelfId) // 不是自己主角的情况，保存朋友信息
				mOtherRoleInfoTable[id] = roleinfo;
			else
			{
				mMyselfInfo = roleinfo;
				GameObject objlevel = GameObject.Find("leveltext");
				if (objlevel != null)
				{
					// The label shows the raw grade number, for example "25".
					objlevel.GetComponent<UILabel>().text = "" + (roleinfo.Grade);
				}

                // The default partner id 999 makes this reload the role window only when that
                // window is showing the main role itself.
                UpdateRoleData(id);
                LineupManager.UpdateSw();
				TaskManager.getInstance().ShowAcceptTaskinfo();
				IntimateManager.getInstance().UpdateIntimateWnd();
                ZMManager.getInstance().UpdateSwTq();

                MainUIManager.getInstance().UpdateMyRoleInfo();
				IntimateManager.getInstance().UpdateIntimateWnd();
                // SeeValue drives the one-off server notice in UpdateXygrade.
                UpdateXygrade(seevalue);
			}
			// Runs for own and other players alike, so any open check window for this id and the
			// fighting display stay current.
			CheckRoleManger.getInstance().LoadRoleInfoWnd(id);         
            MainUIManager.getInstance().UpdateFighting();            
		}
	}

    /// <summary>
    /// The first value seen is stored without sending anything. Later, only a strictly higher value
    /// sends the fixed message and becomes the new baseline. For example 3, 3, 5, 4 sends once, at
    /// 5, and keeps 5.
    /// </summary>
    private int mXyGrade = 0;
    private void UpdateXygrade(int xygrade)
    {
        if (mXyGrade == 0)
        {
            mXyGrade = xygrade;
        }
        else
        {
            if (xygrade > mXyGrade)
            {
                SocketSend.SendDataToServer("d%d", new object[] { 561, 2 });
                mXyGrade = xygrade;
            }
        }
    }

	/// <summary>
	/// Records the main role's world position and the camera's local position; does nothing when no
	/// main role exists yet. CameraManager.mainCameraObj must be set by then.
	/// </summary>
	public void SetRoleSrcScenePos()
	{
		if(mMainRoleObj)
		{
			SrcScenePos = mMainRoleObj.transform.position;	
			GameObject legameobj = CameraManager.getInstance().mainCameraObj;	
			SrcCameraPos = legameobj.transform.localPosition;
		}
	}

    /// <summary>
    /// Reloads the role window through MyRoleWnd only when this exact role and partner pair is the
    /// one being viewed.
    /// </summary>
    public void UpdateRoleData(int roleid, int partnerid = 999)
	{		
		if (mLookupRoleId == roleid && mLookupPartnerId == partnerid)
            MyRoleWnd.LoadRoleData(roleid, partnerid, null);                              
	}
	
	/// <summary>
	/// For an unknown id the ref arguments keep whatever values the caller passed in, so callers
	/// should initialise them.
	/// </summary>
	public void GetRolePropValue(int roleid, ref int lil, ref int linl, ref int shenf, ref int tiz)
	{
		if (roleid == GlobalObject.gMySelfId)
		{
			lil = mMyselfInfo.Power;
			linl = mMyselfInfo.Spiritforce;
			shenf = mMyselfInfo.Method;
			tiz = mMyselfInfo.Constitution;
		}
		else if (mOtherRoleInfoTable[roleid] != null)
		{
			RoleInfoStruct roleinfo = (RoleInfoStruct)mOtherRoleInfoTable[roleid];
			lil = roleinfo.Power;
			linl = roleinfo.Spiritforce;
			shenf = roleinfo.Method;
			tiz = roleinfo.Constitution;
		}
	}
	
	public RoleInfoStruct GetMainRoleInfo()
	{
		return mMyselfInfo;
	}

    public int GetMyRoleSchool()
	{
		return mMyselfInfo.School;
	}
	
	public int GetMySeeValue()
	{
		return mMyselfInfo.SeeValue;
	}
	
	//取其他角色的等级
	public int GetRolePreGrade(int roleid)
	{
		// Returns 0 when the id is neither the main role nor a known other role.
		int ret = 0;
		if (roleid == GlobalObject.gMySelfId)
		{
			ret = mMyselfInfo.PreGrade;
		}
		else if (mOtherRoleInfoTable[roleid] != null)
		{
			ret = ((RoleInfoStruct)mOtherRoleInfoTable[roleid]).PreGrade;
		}
		return ret;
	}
	
	//获取非主角玩家角色的职业流派种类
	public int GetOtherRoleSchool(int userid)
	{
		if (userid == GlobalObject.gMySelfId)
			return GetMyRoleSchool();
		else
		{
			int school = 0;
			if (mOtherRoleInfoTable[userid] != null)
			{
				school = ((RoleInfoStruct)mOtherRoleInfoTable[userid]).School;
			}
			return school;
		}
	}
	
	/// <summary>
	/// Only roles already known from AddRoleInfoToList are updated; for an unknown id the struct
	/// built here is discarded. PreGrade is overwritten with the map id, and positions are scaled
	/// down, so -900 becomes -0.9.
	/// </summary>
	public void AddMapRoleToList(int Id, int mapid, int posx, int posy)
	{
		RoleInfoStruct roleinfo = new RoleInfoStruct();
		roleinfo.ID = Id;
		if (mOtherRoleInfoTable[Id] != null)
		{
			roleinfo = (RoleInfoStruct)mOtherRoleInfoTable[Id];
			roleinfo.ID = Id;
			roleinfo.PreGrade = mapid;
			roleinfo.PosX = posx / 1000.0f;
			roleinfo.PosY = posy / 1000.0f;
			mOtherRoleInfoTable[Id] = roleinfo;
            if (GlobalObject.gbEnterMap && !isHide)
            {
                // CreatePlayerRole keeps an existing object's current position when it replaces
                // it, so for a role already on screen the new coordinates only update the stored
                // record.
                loadSingleRole(Id, roleinfo.Sex, roleinfo.School, true, roleinfo.PosX, roleinfo.PosY);
                UpdateSceneRole();
            }
		}
	}
	
    /// <summary>
    /// Only ever activates a role. It turns on a hidden role whose move target is within the
    /// platform show area of the main role, and counts it without checking maxSceneRoleNum.
    /// mMainRoleObj must exist, since its position is read.
    /// </summary>
    public void SingleRoleMoveUpd(GameObject moveObj, Vector3 aimpos)
    {
        if (moveObj == mMainRoleObj)
            return;
        float areasize = ControlPlatform.GetShowArea();
        if (!moveObj.activeSelf && Vector3.Distance(mMainRoleObj.transform.position, aimpos) <= areasize)
        {
            currRoleShowNum++;
            moveObj.SetActive(true);
        }
    }

    /// <summary>
    /// Resets the counter and rechecks every spawned role. Hashtable order is unspecified, so when
    /// more than maxSceneRoleNum roles are in range, which ones get counted first is not fixed.
    /// </summary>
    public void UpdateSceneRole()
    {
        if (isHide)
            return;
        currRoleShowNum = 0;
        foreach (DictionaryEntry role in mRoleObjTable)
        {
            GameObject roleobj = (GameObject)role.Value;
            if (roleobj != null)
            {
                ControlRoleHide(roleobj);
            }
        }
    }

    /// <summary>
    /// The main role is skipped and not counted. Once currRoleShowNum reaches the limit, further
    /// objects keep whatever active state they had.
    /// </summary>
    private void ControlRoleHide(GameObject obj)
    {
        float areasize = ControlPlatform.GetShowArea();
        if (mMainRoleObj != null && mMainRoleObj != obj && currRoleShowNum < maxSceneRoleNum)
        {
            if (Vector3.Distance(mMainRoleObj.transform.position, obj.transform.position) > areasize)
            {
                obj.SetActive(false);
            }
            else
            {
                obj.SetActive(true);
                currRoleShowNum++;
            }
        }
    }
	
    /* 体力值由 玩家属性/价格/购买次数  影响，必须从服务器取值 */
    /// <summary>
	/// public property MainRolePhyPower.
	/// 主角体力值
	/// </summary>
	public int MainRolePhyPower
	{
		// Reads include the BufferManager bonus for situation type 1 on top of the stored value;
		// writes store the raw value only.
		get
		{
			int bufTariLi = BufferManager.getInstance ().GetSituationtime (1);
			return mPhyPower + bufTariLi;
		}
		set
		{
			// Stored first so the label refresh and then the event listeners all see the new
			// value.
			mPhyPower = value;
            ModifyPhyPower();
            if (onRefTili != null)
            {
                onRefTili();
            }
		}
	}

    /// <summary>
    /// Raises the refresh event without changing any value, for callers that changed data
    /// elsewhere.
    /// </summary>
    public void RefTili()
    {
        if (onRefTili != null)
        {
            onRefTili();
        }
    }
	
	//修改体力
	public void ModifyPhyPower ()
	{
		//刷新界面关联
		GameObject obj = GameObject.Find ("Role_Info");
		if(obj)
		{
			// Displays raw power over maximum, for example "120/500"; the team power label below
			// sums the lineup through GetSumZDL.
			Transform tran = obj.transform.FindChild ("Bar_TLZ/Tilizhi");
			string str = "" + mPhyPower + "/" + mMaxPower;
			tran.GetComponent<UILabel> ().text = str;

			tran = obj.transform.FindChild ("SumZdl");
            int zdl = GetSumZDL(GlobalObject.gMySelfId);
            tran.GetComponent<UILabel>().text = "队伍战力: " + zdl.ToString();
		}
	}
	
	//重置主角位置
	public void SetMainRoleFightPos(Vector3 currpos)
	{
		if(mMainRoleObj)
		{
			mMainRoleObj.transform.position = currpos;
		}
	}
	
	//改变角色动画状态
	public void ChangeMainRoleAin(String aniname)
	{
		if(mMainRoleObj)
		{
			mMainRoleObj.GetComponent<RoleUpdate >().DoCurrAim(aniname);
		}
	}
	
	public void StopMainRoleMove()
	{
		if(mMainRoleObj)
		{
			mMainRoleObj.GetComponent<RoleUpdate>().StopRoleMove();
			MusicEffectUpdate.StopZoulu();
		}
	}
	
	//获取主角对象
	public GameObject GetMainRoleObj()
 	{
		return mMainRoleObj;
	}
	
	/// <summary>
	/// The position is recorded even when no object exists, so a later ShowOtherRole respawns the
	/// role where it was last seen. z is derived from y through GetRolePosZ, as on every spawn
	/// path.
	/// </summary>
	public void RoleMoveEvent(int roleid, Vector3 pos)
	{
        rolePosTable[roleid] = pos;
        GameObject moveObj = RoleManager.getInstance().GetOtherRoleObj(roleid);
        if (moveObj != null)
        {
            pos.z = AllObjBaseClass.GetRolePosZ(pos.y);
            moveObj.GetComponent<RoleUpdate>().MoveRole(pos, 3, false, 0);
        }
	}
	
	//====角色精灵对象操作====//
    public GameObject GetOtherRoleObj(int roleid)
	{
		// Returns null for ids with no entry.
		return (GameObject)mRoleObjTable[roleid];
	}
	//获取主角的生命
	public int GetMainRoleLife()
	{
		return mMyselfInfo.Life;
	}
	
	public int GetOtherRoleLife(int id)
	{
		if (mOtherRoleInfoTable[id] == null)
		{
			return 0;
		}
		return ((RoleInfoStruct)mOtherRoleInfoTable[id]).Life;
	}
	
	public int GetMainRoleGrade()
	{
		return mMyselfInfo.Grade;
	}

	public int GetMainRoleExp()
	{
		return mMyselfInfo.Exp;
	}

	public int GetMainRoleUpExp()
	{
		return mMyselfInfo.UpGradeExp;
	}
	
	public int GetOtherRoleGrade(int id)
	{
		if (mOtherRoleInfoTable[id] == null)
		{
			return 0;
		}
		return ((RoleInfoStruct)mOtherRoleInfoTable[id]).Grade;
	}
	//角色与宠物人物形象LOAD到自定义窗体	pwndobj可为null

    public void LoadRoleToWnd(GameObject pwndobj, int roleid, int partnerid)
	{
        // The pwndobj argument is replaced by mRoleWndObj, so the value passed in is not used.
        // cWndObj must already hold a page with RoleBack and RoleIcon children.
        int sex = 0;
		int school = 0;
        pwndobj = mRoleWndObj;
		Transform ParentRoleIcon=getInstance().cWndObj.transform.FindChild("RoleBack") ;
        Transform cobjTrans = ParentRoleIcon.FindChild("wndroleobj");
		//先清除所有子项
		if(cobjTrans!=null)
		{
			GameObject.Destroy(cobjTrans.gameObject);
        }
		
		Transform taskicon = getInstance().cWndObj.transform.FindChild("RoleIcon");
        // If no atlas lookup below matches, the sprite uses this default atlas with an empty
        // sprite name.
        string atlasname="Ad_I6";
        string iconname = string.Empty;
        int iconID = PartnerManager.GetPartnerIconId(partnerid);
		if (roleid == GlobalObject.gMySelfId)
		{
			if (partnerid == 999)
			{
				sex =mMyselfInfo.Sex;
				school = mMyselfInfo.School;
				// The own role's icon row key is school * 10 + sex, with size type 3.
				int currsex = school * 10 + sex;
                getInstance().GetAtlasName(currsex, 3, ref atlasname, ref iconname);
			}
			else
			{
                PartnerManager.GetAtlasName(partnerid, 3, ref atlasname, ref iconname);
			}
		}
		else
		{
			if (partnerid == 999)
			{				
				school = getInstance().GetOtherRoleSchool(roleid);
				sex = getInstance().GetOtherRoleSex(roleid);
				int currsex = school * 10 + sex;
                getInstance().GetAtlasName(currsex, 3, ref atlasname, ref iconname);
			}
			else
			{
                // The icon name taken from AtlasManager is passed by ref into
                // PartnerManager.GetAtlasName, which can replace it.
                iconname = AtlasManager.getInstance().GetAtlasStru(iconID).icon_200;
                PartnerManager.GetAtlasName(partnerid, 3, ref atlasname, ref iconname);
			}
		}
        UIAtlas sprameLight = AtlasManager.getInstance().GetResAtlasObj(atlasname);
        taskicon.GetComponent<UISprite>().atlas = sprameLight;
        taskicon.GetComponent<UISprite>().spriteName = iconname;
	}

	//装载预设的prefab obj	loadname:为空没赋值，使用 profession, rolesex拼凑名称，不为空，使用直接传入的loadname装载对象
	public GameObject LoadSingleRoleObj(int profession, int rolesex, string loadname="")
	{
		// An empty loadname builds the bundle name from the two numbers, so profession 2 and sex 1
		// give "role_21_a.unity3d". If that resource is not loaded, the "role_10_a.unity3d"
		// resource is used instead.
		if(loadname==string.Empty)
		{
			loadname = "role_"+ profession + rolesex + "_a.unity3d";
		}
		object obj = LoadingManager.getInstance().GetResObj(loadname);
        if (obj == null)
            obj = LoadingManager.getInstance().GetResObj("role_10_a.unity3d");
		GameObject loadobj =  (GameObject)GameObject.Instantiate((GameObject)obj);
		if(loadobj!=null)
		{
            // Every direct child of the prefab is expected to carry a PackedSprite, which is
            // pointed at the main camera.
            for (int i = 0; i < loadobj.transform.childCount; i++)
            {
                Transform renderTrans = loadobj.transform.GetChild(i);
                renderTrans.GetComponent<PackedSprite>().RenderCamera = CameraManager.getInstance().mainCameraObj.camera;
            }
            // x and y are scaled by the platform resolution ratio and z stays 1. The shadow, the
            // "Roletag" tag, RoleUpdate and a fixed-size BoxCollider are added to every role.
            float ratio = ControlPlatform.GetResolutionRatio();
			loadobj.transform.localScale = new Vector3(ratio,ratio,1);
			ObjManager.getInstance().AddShadowToObj(loadobj, 0);
			loadobj.tag = "Roletag";
			loadobj.AddComponent<RoleUpdate>();
			BoxCollider boxcollider=loadobj.AddComponent<BoxCollider>();
			boxcollider.size = new Vector3(0.25F,0.4F,0.1F);
			loadobj.GetComponent<RoleUpdate>().PlayCurrAim("wait");
		}
		return loadobj;
	}
	
	//创建角色
    private void CreatePlayerRole(int roleid, int rolesex, int profession, float posX, float posY)
	{
        // Other players are not spawned inside a duplicate map whose type is neither ASSERT nor
        // NONE; the main role is always spawned.
        if (roleid != GlobalObject.gMySelfId)
        {
            int dupType = DuplicateManager.getInstance().GetDupType(GlobalObject.gCurrMapId);
            if (dupType != (int)DupType.ASSERT && dupType != (int)DupType.NONE)
            {
                return;
            }
        }
        GameObject loadobj = LoadSingleRoleObj(profession, rolesex, string.Empty);
        if(loadobj)
        {           
			loadobj.GetComponent<RoleUpdate>().PlayCurrAim("wait");
            Vector3 movepos = new Vector3(posX, posY, 0.0f);
            // When the role already has an object, the new one takes over that object's current
            // position and the old one is destroyed, so recreating a role never makes it jump.
            if (mRoleObjTable[roleid] != null)
            {
                GameObject roleobj = (GameObject)mRoleObjTable[roleid];
                if (roleobj != null)
                {
                    movepos = roleobj.transform.position;
                    GameObject.Destroy((GameObject)mRoleObjTable[roleid]);
                }
            }
            movepos.z = AllObjBaseClass.GetRolePosZ(movepos.y);
			loadobj.GetComponent<RoleUpdate>().mRoleId = roleid;

            loadobj.gameObject.transform.position = movepos; 
			mRoleObjTable[roleid] = loadobj;
            // Both tables are updated together so position lookups and object lookups agree for
            // this id.
            rolePosTable[roleid] = movepos;

			//---------------------------
            //设置角色的名字显示
            String roleName =string.Empty;
            if (GlobalObject.gMySelfId == roleid)
            {
                // The main role's own collider is disabled and the object is named "Mainrole".
                // Other roles are named by their id string, so they can be found by name.
                loadobj.GetComponent<BoxCollider>().enabled = false;
                mMainRoleObj = loadobj;
				//--主角氛围
				loadobj.name = "Mainrole";
				RoleManager.RoleInfoStruct info=getInstance().GetMainRoleInfo();
				roleName= info.Name;
            }
            else
            {
				//--其他人
				loadobj.name = Convert.ToString (roleid);
                roleName = FindOtherRoleName(roleid);
            }

			// Parenting the name label makes it follow the role; it is destroyed along with the
			// role object.
			GameObject roleNameObj = AllObjBaseClass.CreateSceneRoleName(roleName, loadobj.transform.position, roleid);
			roleNameObj.transform.parent = loadobj.transform;

		}
	}
	//-------------------------

	//钱信息处理 银元元宝
	public void ModifyRoleMonyInfo(int gold, int gift, int silver) {
		// The amounts are stored before any listener runs, so handlers calling GetYuanBaoNum or
		// GetTongQianNum see the new values.
		mRoleMony.GoldNum = gold;
		mRoleMony.GiftNum = gift;
		mRoleMony.SilverNum = silver;

		//跨界面关联
		if (onSetMoney != null)
        {
            onSetMoney(string.Empty + gold,DataManager.getInstance().ConvertString(silver));
        }
		UpdateMainUIMony();
		BaGManager.getInstance().UpdateYBTongQian();
		BagManager.getInstance().UpdateBagProp ();
		//刷新商店钱币
		ShopManager.RefreshMoneyInfo();
		ZMManager.getInstance ().UpdateSwTq ();
    }

	//修改能保存的钱
	public void UpdateMainUIMony()
	{
		GameObject obj = GameObject.Find ("Role_Info");
		if(obj)
		{
			Transform tran = obj.transform.FindChild ("YuanBao");
			tran.GetComponent<UILabel> ().text = DataManager.getInstance().ConvertString(mRoleMony.GoldNum);
			tran = obj.transform.FindChild ("TongQian");
			tran.GetComponent<UILabel> ().text =  DataManager.getInstance().ConvertString(mRoleMony.SilverNum);
		}
	}
	//获取铜钱数
	public int GetTongQianNum()
	{
		return mRoleMony.SilverNum;
	}
	
	//获取元宝数
	public int GetYuanBaoNum()
	{
		return mRoleMony.GoldNum;
	}
	
	//获取礼金数
	public int GetLiQuan()
	{
		// Adds gold and gift together, so 100 gold and 30 gift give 130.
		return mRoleMony.GoldNum + mRoleMony.GiftNum;
	}
    public RoleMonyStruct GetRoleMOnyInfo()
    {
        return mRoleMony;
    }

    //获取主角名称
	public String GetMainRoleName()
	{
		return mMyselfInfo.Name;
	}
	
	//获取主角性别
	public int GetMainRoleSex()
	{
		return mMyselfInfo.Sex;
	}
	
	//获取战斗角色（目标）的信息
	public RoleInfoStruct GetFightRoleInfo(int id)
	{
		// Returns a default struct, with zero numbers and a null Name, when the id is not in the
		// fight table.
		RoleInfoStruct roleinfo = new RoleInfoStruct();
		if (mFightRoleInfoTable[id] != null)
		{
			roleinfo = (RoleInfoStruct)mFightRoleInfoTable[id];
		}
		return roleinfo;
	}
	
	//获取非主角角色信息
	public RoleInfoStruct GetOtherRoleInfo(int userid)
	{
		RoleInfoStruct roleinfo = new RoleInfoStruct();
		if (mOtherRoleInfoTable[userid] != null)
		{
			roleinfo = (RoleInfoStruct)mOtherRoleInfoTable[userid];
		}
		return roleinfo;
	}
	
	//获取其他角色的性别
	public int GetOtherRoleSex(int id)
	{
		if (mOtherRoleInfoTable[id] == null)
		{
			return 0;
		}
		return ((RoleInfoStruct)mOtherRoleInfoTable[id]).Sex;
	}
	
	public string FindOtherRoleName(int id)
	{
		if (mOtherRoleInfoTable[id] == null)
		{
			// Unknown ids get a fixed placeholder name instead of null, so name labels always have
			// text.
			return "新游";
		}
		return ((RoleInfoStruct)mOtherRoleInfoTable[id]).Name;
	}
	
	//判断角色是否存在
	private bool IfRoleExist(int id)
	{
		if (mOtherRoleInfoTable[id] == null)
		{
			return false;
		}
		return true;
	}

    /// <summary>
    /// THe number of showing role on the scene.
    /// </summary>
    public int maxSceneRoleNum = 40;//场景上最可见的角色数量
    private int currRoleShowNum = 0;
	//设置单个角色的创建
    public void CreateSceneRole()
    {
        if (!isHide)
        {
            foreach (DictionaryEntry role in mOtherRoleInfoTable)
            {
                int roleid = (int)role.Key;
                RoleInfoStruct roleinfo = (RoleInfoStruct)role.Value;
                loadSingleRole(roleid, roleinfo.Sex, roleinfo.School, true, roleinfo.PosX, roleinfo.PosY);
            }
        }
        loadSingleRole(mMyselfInfo.ID, mMyselfInfo.Sex, mMyselfInfo.School, false);		
    }
	
	/// <summary>
	/// Other roles need a stored record or nothing is spawned; the own id always spawns the main
	/// role from mMyselfInfo.
	/// </summary>
	public void CreateSingleRole(int roleid)
	{
		if (roleid != GlobalObject.gMySelfId)
		{
			if (mOtherRoleInfoTable[roleid] != null) {
				RoleInfoStruct roleinfo = (RoleInfoStruct)mOtherRoleInfoTable[roleid];
				loadSingleRole(roleid, roleinfo.Sex, roleinfo.School, true, roleinfo.PosX, roleinfo.PosY);
			}
		}
		else
		{
			loadSingleRole(mMyselfInfo.ID, mMyselfInfo.Sex, mMyselfInfo.School, false);
		}
	}
	
	//根据数据加载单个角色
    private void loadSingleRole(int roleid, int rolesex, int profession, bool btransmit=true, float xpos=0.0f, float ypos=0.0f)
	{
		// A position within 0.00001 of (0,0) counts as unset and is replaced by a random point
		// within 0.2 of mDefultPos.
		if (Mathf.Abs(xpos)<0.00001f && Mathf.Abs(ypos)<0.00001f)
        {
			xpos = UnityEngine.Random.Range(mDefultPos.x - 0.2f, mDefultPos.x + 0.2f);
			ypos = UnityEngine.Random.Range(mDefultPos.y - 0.2f, mDefultPos.y + 0.2f);
		}

        //在副本时角色的位置处理
        if (!btransmit)
        {
            // Main role only: on a map id above 10000 it is placed at vFubRolePos; when the
            // previous map id was above 10000 it returns to SrcScenePos. Otherwise the given or
            // random position stands.
            if (GlobalObject.gCurrMapId > 10000)
            {
                xpos = vFubRolePos.x;
                ypos = vFubRolePos.y;
            }
            else if (GlobalObject.gOldMapId > 10000)
            {
                xpos = SrcScenePos.x;
                ypos = SrcScenePos.y;
            }
        }

		//图档资源加载方式 unity3D，资源已加载才创建角色
		string loadname= "role_" + profession + rolesex + "_a.unity3d";
		// Unlike LoadSingleRoleObj there is no fallback resource here: if the bundle for this
		// profession and sex is not loaded, no role is created.
		object resobj = LoadingManager.getInstance().GetResObj(loadname);
		if(resobj != null)
		{
 			CreatePlayerRole(roleid, rolesex, profession, xpos, ypos);
		}
	}
	
	//创建默认模型角色
    private void CreateDefaultRole(int roleid, int rolesex, int profession, float posX, float posY)
	{
        // Dividing by 10000 is non-zero for map ids of 10000 and above, where only the main role
        // gets a default model.
        if (GlobalObject.gCurrMapId / 10000 != 0 && roleid != GlobalObject.gMySelfId)
            return;
		GameObject loadobj = (GameObject)GameObject.Instantiate (Resources.Load("Ad_NpcDefault") );
		
		if(loadobj)
		{
            GameObject.Destroy((GameObject)mRoleObjTable[roleid]);
            // The default prefab is scaled by these fixed numbers rather than by the resolution
            // ratio. Its BoxCollider must come from the prefab, since none is added here.
            loadobj.transform.localScale = new Vector3(0.218F, 0.376F, 1);
			loadobj.AddComponent<RoleUpdate>();			
		
            Vector3 movepos = new Vector3(posX, posY, 0.0f);
            movepos.z = AllObjBaseClass.GetRolePosZ(movepos.y);		
            loadobj.gameObject.GetComponent<RoleUpdate>().mRoleId = roleid;
            loadobj.gameObject.transform.position = movepos;
            mRoleObjTable[roleid] = loadobj;

			//---------------------------
			//设置角色的名字显示
			String  rolename =string.Empty;
			// 如果是自己
			if(GlobalObject.gMySelfId == roleid)
			{				
				loadobj.GetComponent<BoxCollider>().enabled = false;
                mMainRoleObj = loadobj;
				//--主角氛围
				loadobj.name = "Mainrole";
				RoleManager.RoleInfoStruct info=getInstance().GetMainRoleInfo();
				rolename= info.Name;
			}
			else
			{
				//--其他人
				loadobj.name = Convert.ToString (roleid);
				rolename = getInstance().FindOtherRoleName(roleid);					
			}
			
			GameObject namelabelobj = AllObjBaseClass.CreateSceneRoleName(rolename, loadobj.transform.position, roleid);
			namelabelobj.transform.parent = loadobj.transform;

		}
	}
	
    /// <summary>
    /// Clears the data records only; spawned objects stay in mRoleObjTable.
    /// </summary>
    public void DestroyOtherRole()
    {
        mOtherRoleInfoTable.Clear();
    }

    //销毁场景角色
    public void DeleteAllSceneRole()
    {
        // Destroys every spawned object, including the main role's, then empties both the object
        // and data tables and resets the visible count.
        foreach (DictionaryEntry role in mRoleObjTable)
        {
            GameObject roleobj = (GameObject)role.Value;
            GameObject.Destroy(roleobj);
            roleobj = null;
        }
        currRoleShowNum = 0;
        mRoleObjTable.Clear();
        this.DestroyOtherRole();
    }
	
	//销毁单个场景角色
    public void DeleteSceneRole(int id)
    {
		// Removes both the object and the data record for one id and closes any check window open
		// for it.
		if (mRoleObjTable[id] != null) {
			GameObject roleobj = (GameObject)mRoleObjTable[id];
			GameObject.Destroy(roleobj);
			roleobj = null;
			mRoleObjTable.Remove(id);
		}
		mOtherRoleInfoTable.Remove(id);
        CheckRoleManger.getInstance().DestroyCheckWnd(id);
    }
	
	
	//刷新角色名称UI（可废弃）
	public void UpdateRoleNameUI()
	{
	}

    /// <summary>
    /// The ref argument is left unchanged for an unknown id.
    /// </summary>
    public void GetRoleInfo(int roleid, ref RoleInfoStruct role)
    {
        if (roleid == GlobalObject.gMySelfId)
        {
            role = mMyselfInfo;
        }
        else if (mOtherRoleInfoTable[roleid] != null)
        {
            role = (RoleInfoStruct)mOtherRoleInfoTable[roleid];
        }
    }

    //装备//概括保存角色装备信息（装备ID、强化登记、需要等级，生命上限，物理攻击、物理防御、法术攻击、法术防御、命中、闪避、招架、格挡、暴击、韧性、破击、必杀）
	public void SaveRoleEquipment(int roleid, int pos, int equipid, int qhgrade, int zbxqgrade, int maxlife, int wlattack, int wldefense,
		int fsattack, int fsdefense, int mzgrade, int sbgrade, int zzgrade, int gdgrade, int bjgrade, int rxgrade, int pjgrade, int bsgrade)
    {
        // Overwrites whatever was stored for this slot. Note that the roleid argument does not
        // select a table: all saves go to the one main-role equipment table.
        EquipInfoStru equipinfo;
        equipinfo.Equipid = equipid;
        equipinfo.Strengthengrade = qhgrade;
        equipinfo.Needgrade = zbxqgrade;
        equipinfo.Maxlife = maxlife;
        equipinfo.Physicattack = wlattack;
        equipinfo.Physicdefense = wldefense;
        equipinfo.Magicattack = fsattack;
        equipinfo.Magicdefense = fsdefense;
        equipinfo.Hitgrade = mzgrade;
        equipinfo.Dodgegrade = sbgrade;
        equipinfo.Wardgrade = zzgrade;
        equipinfo.Parrygrade = gdgrade;
        equipinfo.Critgrade = bjgrade;
        equipinfo.Toughgrade = rxgrade;
        equipinfo.Wreckgrade = pjgrade;
        equipinfo.Crigrade = bsgrade;
        mEquipmentTable[pos] = equipinfo;

        GameObject roleobj = GameObject.Find("AdUI_Role");

        // Slot icons are refreshed only while the role window is open on the WORLE page; otherwise
        // mRoleWndObj is cleared so no slot UI is touched.
        if (roleobj && AdUI_RoleUpdate.currWndType == (int)RoleWndType.WORLE)
        {
            mRoleWndObj = RoleManager.getInstance().cWndObj;
        }
        else
        {
            mRoleWndObj = null;
        }
		//同步装备信息到 当前查看角色/　宠物　上
        if (mRoleWndObj != null && mLookupPartnerId == 999)//指向自己主角
        {
            if (equipid != 0)
                RoleManager.getInstance().ClearPosEquipment(mRoleWndObj, pos, equipid, 999, true);
            else
                RoleManager.getInstance().ClearPosEquipment(mRoleWndObj, pos, 0, 999, true);
        }
	}

    public void LoadRoleEquipment(int roleid, int partnerid, GameObject parentwndobj)
    {
        if (parentwndobj == null)
            return;
        // The lookup ids are recorded only when viewing the player's own role, so mLookupRoleId
        // stays on the own id while another player is viewed.
        if (roleid == GlobalObject.gMySelfId)
        {
            mLookupRoleId = roleid;
            mLookupPartnerId = partnerid;
        }
        
        int CurrCount = 0;

        // Slots are numbered 1 to 6. Other players' items come from PartnerManager without drag
        // support, own partners' from GetPartnerEquipid, and the main role's from mEquipmentTable.
        for (int i = 1; i < 7; ++i) //这里只有6个格子
        {
            if (roleid != GlobalObject.gMySelfId)
            {
                int goodsid = PartnerManager.GetOtherRoleEquipId(partnerid, i);
                if (goodsid != 0)
                    ClearPosEquipment(parentwndobj, i, goodsid, partnerid, false);
                else
                    ClearPosEquipment(parentwndobj, i, 0, partnerid, false);
            }
            else
            {
                if (partnerid != 999)
                {
                    int equipid = 0;
                    int strgrade = 0;
                    PartnerManager.GetPartnerEquipid(partnerid, i, ref equipid, ref strgrade);
                    if (equipid != 0)
                        ClearPosEquipment(parentwndobj, i, equipid, partnerid);
                    else
                        ClearPosEquipment(parentwndobj, i, 0, partnerid);

                    if (equipid != 0)
                        CurrCount++;
                }
                else
                {
                    if (mEquipmentTable[i] != null)
                    {
                        EquipInfoStru equipinfo = (EquipInfoStru)mEquipmentTable[i];
                        ClearPosEquipment(parentwndobj, i, equipinfo.Equipid, partnerid);
                        if (equipinfo.Equipid != 0)
                            CurrCount++;
                    }
                    else
                        ClearPosEquipment(parentwndobj, i, 0, partnerid);
                }
            }
        }
        // The one-key dress button is hidden whenever another player is being viewed.
        if (roleid != GlobalObject.gMySelfId)
            SetOneKeyButState(false);
    }

    private void SetOneKeyButState(bool show)
    {
        if (cWndObj.transform.FindChild("OnekeyDress") != null)
            cWndObj.transform.FindChild("OnekeyDress").gameObject.SetActive(show);
    }

    public void ClearPosEquipment(GameObject pwndobj, int pos, int equipid, int partnerid = 999, bool ifdrag = true)
    {        
        // The pwndobj argument is replaced by a lookup of "AdUI_Role"; slots are found under
        // cWndObj as "Equip_Back/Equip" plus the slot number, so slot 3 is "Equip_Back/Equip3".
        pwndobj = GameObject.Find("AdUI_Role");

        String uititle = "Equip" + Convert.ToString(pos);
        Transform cobjTrans = getInstance().cWndObj.transform.FindChild("Equip_Back/" + uititle);
        Vector3 boxSize = new Vector3(1, 1, 1);
        if (cobjTrans != null)
        {
            bool recommond = false;
            string currbg_icon = "Null";
            if (equipid != 0)
                IconManager.getInstance().GetbagIconName(equipid);

            else
            {
                // For an empty slot on the player's own window, a non-empty recommended list from
                // BagManager shows the add sprite and enlarges the click box to 3.5 by 3.
                if (AdUI_RoleUpdate.currRoleId == GlobalObject.gMySelfId)
                {
                    recommond = true;
                    int oldid = 0;
                    int suitid = 0;
                    List<int> listnew = new List<int>();
                    BagManager.getInstance().GetReCommandEquipId(pos, partnerid, ref oldid, ref suitid, ref listnew);
                    if (listnew.Count > 0)
                    {
                        currbg_icon = "B_title_add";
                        boxSize = new Vector3(3.5F, 3, 1);
                    }
                    
                }
            }
            
            Transform taskicon = cobjTrans.FindChild("Icon");
            AtlasManager.getInstance().ModifyZbIcon(taskicon, equipid, currbg_icon);
            taskicon.gameObject.GetComponent<UISprite>().GetComponent<BoxCollider>().size = boxSize;
            taskicon.GetComponent<EquipTips>().equipid = equipid;
            taskicon.GetComponent<EquipTips>().pos = pos;

            taskicon.GetComponent<RoleWndTooltip>().SetWndPorp(equipid, pos, (int)WndPorpType.ROLE_WND_EQUIP, partnerid);

            PropItem.AddItem(0, pos, pos, equipid, currbg_icon);
            // An empty own slot shown with drag enabled while viewing the main role drops its
            // entry from mEquipmentTable, so later lookups treat the slot as unset.
            if (ifdrag&& mLookupPartnerId==999&&recommond)
                mEquipmentTable.Remove(pos);
        }
        // Recounts filled slots after the change: all six filled hides the one-key button, so 4 of
        // 6 keeps it shown.
        int  equipCount = 0;
        for(int i=1;i<7;++i)
        {
            if (partnerid != 999)
            {
                int nowequipid = 0;
                int nowstrgrade = 0;
                PartnerManager.GetPartnerEquipid(partnerid, i, ref nowequipid, ref nowstrgrade);
                if (nowequipid != 0)
                    equipCount++;
            }
            else
            {
                if (mEquipmentTable[i] != null)
                {
                    if (((EquipInfoStru)mEquipmentTable[i]).Equipid != 0)
                        equipCount++;
                }
            }
        }
        if (equipCount >= 6)
            SetOneKeyButState(false);
        else
            SetOneKeyButState(true);
    }

    /// <summary>
    /// The player's own id is normalised to 999 so the rest of the class can test for the main role
    /// with one value.
    /// </summary>
    public void setLookupPartnerId(int partnerId)
    {
        if (partnerId == GlobalObject.gMySelfId)
        {
            mLookupPartnerId = 999;
        }
        else
        {
            mLookupPartnerId = partnerId;
        }
    }
	
    /// <summary>
    /// 加载单角色(重载)
    /// </summary>
    /// <param name="roleid"></param>
	public void LoadRoleBToRoleWnd(int roleid)
	{
		// Replaces the current child page with a fresh AdItem_Role page; the roleid argument does
		// not change what is loaded.
		if(cWndObj)
		{	
            UnityEngine.Object.Destroy(cWndObj);
		}
        GameObject legameobj = UIManager.AddSinglePrefabObj("AdUI_Role", "AdItem_Role");
		cWndObj= legameobj;
	}	

    /// <summary>
    /// 创建角色窗口
    /// </summary>
    /// <param name="roleid"></param>
    /// <param name="type"></param>
    /// <param name="isMyself"></param>
    /// <returns></returns>
    public GameObject LoadRoleWnd(int roleid, int type, bool isMyself = true)
    {
		// When the LB window exists, the page type is forced to NEWCWND and islb allows the new
		// attribute page to load at the end.
		bool islb = false;
		if(LBManager.getInstance().mLBWndObj)
		{
			AdUI_RoleUpdate.currWndType = (int)RoleWndType.NEWCWND;  //使用新版子菜单
			islb = true;
		}
    	// Works as a toggle. If the window is already open, it is destroyed and mRoleWndObj
    	// becomes null, so the method returns null and LoadNewRoleCWnd exits early.
    	if (mRoleWndObj != null)
        {
            GameObject.Destroy(mRoleWndObj);
            UIManager.DestroyCurrWnd(mRoleWndObj.name, true);
            mRoleWndObj = null;
        }
        else
        {
            #region 如果这里为第一次加载板则不在此处处理
			//取五个宠物的编队信息（服务器原因）
			PartnerManager.InitPartnerSort();
            CurrRoleId = roleid;
            mRoleWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_Role", "Button_Close", true, string.Empty);
            mRoleWndObj.GetComponent<AdUI_RoleUpdate>().pWndId = CheckRoleManger.getInstance().pWndId;

			// 如果不是主角加载
			//------------
			Transform buttontran = mRoleWndObj.transform.FindChild("Buttons");
			// Both extra buttons are hidden for other players. For the own role, each is hidden
			// until its guide function opens, but an active guide pointing at the matching window
			// id shows it again.
			if(isMyself==false)
			{
				buttontran.FindChild("Button_DY").gameObject.SetActive(false);
				buttontran.FindChild("Button_PY").gameObject.SetActive(false);
			}
			else
			{
				bool guide = NewHandManager.getInstance().ChildFunOpen(1043);
				if(guide==false)
				{
					buttontran.FindChild("Button_DY").gameObject.SetActive(false);
				}
				guide = NewHandManager.getInstance().ChildFunOpen(1041);
				if(guide==false)
				{
					buttontran.FindChild("Button_PY").gameObject.SetActive(false);
				}
				if(NewHandManager.mCurrGuideId != 0)
				{
					int guideid = NewHandManager.getInstance().GetGuideWndId(NewHandManager.mCurrGuideId);
					if(guideid == 1043)
					{
						((Transform)buttontran.FindChild("Button_DY")).gameObject.SetActive(true);
					}
					else if(guideid == 1041)
					{
						((Transform)buttontran.FindChild("Button_PY")).gameObject.SetActive(true);
					}
				}
			}

			// Runs only on first open, after CurrRoleId is set, because LoadRoleData reads it.
			LoadRoleData(mRoleWndObj, isMyself);
            
            #endregion

        }
		//添加类型
		if(type == (int)RoleWndType.NEWCWND && islb)
		{
			LoadNewRoleCWnd();
		}
        return mRoleWndObj;
    }

    public void OpenRoleWnd(int roleid, int type)
    {
        // Falls back to finding the window by name, and does nothing if there is none.
        if (mRoleWndObj == null)
            mRoleWndObj = GameObject.Find("AdUI_Role");

        if (mRoleWndObj == null)
            return;

        // Types 1 and 3 to 6 open their page; type 2 and any other value do nothing. Pages opened
        // through the other managers use CurrRoleId where they take an id.
        switch (type)
        {
            case 1:
                LoadRoleBToRoleWnd(CurrRoleId);
                break;
            case 2:
                break;
            case 3:
                QhJjManager.getInstance().LoadQhMainUI();
                break;
            case 4:
                QhJjManager.getInstance().LoadJjUI();
                break;
            case 5:
                PyPropManager.getInstance().LoadPyWnd(CurrRoleId);
                break;
            case 6:
                //坐骑选择wnd
                UseDyManager.getInstance().LoadUseDyUI();
                break;
        }
    }
	
	//角色分页签LABEL //用于刷新自己的基本数据
	public void LoadRoleLabel()
	{
		// Same page replacement as LoadRoleBToRoleWnd, followed by the static button selection on
		// AdUI_RoleUpdate.
		GameObject legameobj = getInstance().cWndObj;
		if(legameobj)
		{
			UnityEngine.Object.Destroy(legameobj);
		}
		
		GameObject cobj = UIManager.AddSinglePrefabObj("AdUI_Role", "AdItem_Role");
		getInstance().cWndObj= cobj;
		AdUI_RoleUpdate.selectBtn();
	}
	
	//读取UI信息//isMySelf表示是否是自己要查看的装备信息
	public void LoadRoleData(GameObject roleWndObj, bool isMySelf=true)
    {
        // The header uses the main record for the own id and the other-role lookups otherwise; an
        // unknown other id shows the placeholder name and "Lv.0".
        mRoleWndObj = roleWndObj;
        //----初始化----//
        if (CurrRoleId == GlobalObject.gMySelfId)
        {
            AllObjBaseClass.CreateParterIns(CurrRoleId, 999, mMyselfInfo.Name, "Lv." + mMyselfInfo.Grade, 0, mRoleWndObj);
        }
        else
        {
            string rolename = getInstance().FindOtherRoleName(CurrRoleId);
            int roleGrade = getInstance().GetOtherRoleGrade(CurrRoleId);
            AllObjBaseClass.CreateParterIns(CurrRoleId, 999, rolename, "Lv." + roleGrade, 0, mRoleWndObj);            
        }

        //取宠物列表
        if ( isMySelf )
        {
            PartnerManager.AddParternToRoleWnd(CurrRoleId, true);
        }

        //保存当前类型方便后面给宠物保存当前类型
        int currtype = AdUI_RoleUpdate.currWndType;

        // Re-runs the click setup of the partner button indexed by AdUI_RoleUpdate.currBtn, or of
        // button 0 when that child does not exist.
        Transform childbuttontran = roleWndObj.transform.FindChild( "PartnerButtonWnd/PartnerList/Ad_Item_RoleChose" + AdUI_RoleUpdate.currBtn );
        if (childbuttontran)
        {
            childbuttontran.GetComponent<AdButtonUpdate>().InitButEvent();
        }
        else
        {
            roleWndObj.transform.FindChild("PartnerButtonWnd/PartnerList/Ad_Item_RoleChose" + 0).GetComponent<AdButtonUpdate>().InitButEvent();
        }


        //刷新自己数据
        getInstance().OpenRoleWnd(GlobalObject.gMySelfId,(int)RoleWndType.WORLE);
		AdUI_RoleUpdate.currWndType = currtype;
        roleWndObj.GetComponent<AdUI_RoleUpdate>().ClickSaveBtn();  //对自己主角进行初始化  
    }


    //加载其他角色数据
	public void LoadOtherRoleInfo(GameObject wndobj,int roleid)
	{
		//----初始化----//
		int otherGrade = GetOtherRoleGrade(roleid);
		String otherrolename = FindOtherRoleName(roleid);
        MyRoleWnd.ChangeRoleData(roleid, 999, wndobj);
        AllObjBaseClass.CreateParterIns(roleid, 999, otherrolename, "Lv." + otherGrade, 0, wndobj);         
    }
	
	//根据身体位置取EquipinfoStru结构数据
	public void GetEquipStruByid(int pos, ref EquipInfoStru equipinfo)
	{
		// The ref argument is left unchanged when the slot has no entry.
		if (mEquipmentTable[pos] != null)
		{
			equipinfo = (EquipInfoStru)mEquipmentTable[pos];
		}
	}
	//根据职业区分装备的使用职业
	public bool ifProfession(int equipid)
	{
		// Uses the viewed role: a non-own lookup id is treated as a partner id for the family
		// lookup. A required profession of 0 accepts any school; a mismatch shows a warning and
		// returns false.
		int school = 0;
		if (mLookupRoleId != GlobalObject.gMySelfId)
		{
			school = PartnerManager.GetPartnerFamilyid(mLookupRoleId);
		}
		else
		{
			school = getInstance().GetMyRoleSchool();
		}
		int needschool = EquipManager.GetEquipProfession(equipid);
		if (school != needschool && needschool != 0)
		{
            WarnInfoManager.getInstance().ShowWarnInfo("穿戴职业不符", (int)RedCodeType.ONLYCONTENT);
			return false;
		}
		return true;
	}

    //检测某角色是否可以穿戴该装备(roleid=999 则表示自己)
    public bool ifProfession(int roleid,int equipid)
    {
        int school = 0;
        // Here 999 stands for the main role and any other value for a partner id. After the
        // profession check, the level must reach gradeneed, so level 30 against a need of 35 warns
        // and returns false.
        if (roleid != 999)
        {
            school = PartnerManager.GetPartnerFamilyid(roleid);
        }
        else
        {
            school = getInstance().GetMyRoleSchool();

        }
        int needschool = EquipManager.GetEquipProfession(equipid);
        if (school != needschool && needschool != 0)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("穿戴职业不符", (int)RedCodeType.ONLYCONTENT);
            return false;
        }
        int level = (roleid == 999) ? GetMainRoleGrade() : PartnerManager.getPartnerLevel(roleid);
        int needLevel = EquipManager.getEquipInfo(equipid).gradeneed;
        if (level < needLevel)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("等级不够", (int)RedCodeType.ONLYCONTENT);
            return false;
		}
        return true;
    }

    //改变指定角色的动作表现
    public void ChangeRoleAni(int roleid, int aniid)
    {		
        // Unknown ids and unlisted animation ids are ignored. The level-up case passes -1, so
        // PlayUpGradeEff plays only the effect, without guide or sound.
        GameObject roleobj = (GameObject)mRoleObjTable[roleid];
        if (roleobj != null)
        {
            switch (aniid)
            {
                case (int)AniIdType.WAIT:
                    roleobj.GetComponent<RoleUpdate>().DoCurrAim("wait");
                    break;

                case (int)AniIdType.SITDOWN:
                    roleobj.GetComponent<RoleUpdate>().DoCurrAim("sitdown");
                    break;

                case (int)AniIdType.LEVELUP_EFFECT:
                    {
                        PlayUpGradeEff(roleid, "xianyuanshenji", -1);
                        break;
                    }
            }
        }
    }

    //获取当前查看角色ID
    public int GetLookupRoleid()
	{
		return mLookupRoleId;
	}
	//获取当前查看同伴ID
	public int GetLookupPartnerid()
	{
		return mLookupPartnerId;
	}
	//根据表里的人物ID得到人物输出的前半部分
	public string GetPrefabname(int profession, int rolesex)
	{		
		// Builds a name from the same pieces as the bundle names, so profession 2 and sex 1 give
		// "role_21_f".
		return "role_" + profession + rolesex + "_f";		
	}

    /// <summary>
    /// 取现在悟灵值
    /// </summary>
    /// <returns></returns>
    public int getMLZ()
    {
        return mMyselfInfo.mlz;
    }
    /// <summary>
    /// 取装备位置信息,人物属性下
    /// </summary>
    /// <param name="pos"></param>
    /// <returns></returns>
    public string getEquipTipByPos(int pos)
    {
        EquipInfoStru equipinfo;
        // On the own role the slot must have an entry, because unboxing a missing entry into the
        // struct throws. Any other role delegates to PartnerManager with the viewed partner id.
        if (CurrRoleId == GlobalObject.gMySelfId)
            equipinfo = (EquipInfoStru)mEquipmentTable[pos];
        else
            return PartnerManager.getPartnerEquipTip(mLookupPartnerId,pos);
        int equipid = equipinfo.Equipid;
        int qhgrade = equipinfo.Strengthengrade;
        int maxlife = equipinfo.Maxlife;
        int wlattack = equipinfo.Physicattack;
        int wldefense = equipinfo.Physicdefense;
        int fsattack = equipinfo.Magicattack;
        int fsdefense = equipinfo.Magicdefense;

        string info = string.Empty;

        // Lines use NGUI colour markup, [RRGGBB]text[-]. Zero values are skipped, so a slot with
        // no strengthen grade and only 120 life gives the name line plus one life line.
        info += " [FF0000]" + EquipManager.GetEquipName(equipid) + "[-]\n";
        if (qhgrade != 0)
            info += " [00FFFF]强化等级: " + Convert.ToString(qhgrade) + "级[-]\n";

        if (maxlife != 0)
            info += " [FFAA00]生命上限: +" + Convert.ToString(maxlife) + "[-]\n";

        if (wlattack != 0)
            info += " [FFAA00]物理攻击: +" + Convert.ToString(wlattack) + "[-]\n";

        if (wldefense != 0)
            info += " [FFAA00]物理防御: +" + Convert.ToString(wldefense) + "[-]\n";

        if (fsattack != 0)
            info += " [FFAA00]法术攻击: +" + Convert.ToString(fsattack) + "[-]\n";

        if (fsdefense != 0)
            info += " [FFAA00]法术防御: +" + Convert.ToString(fsdefense) + "[-]\n";

        return info;
    }

    public int getZdl(int roleId,int partnerId)
    {
        int rangValue=0;
        if(roleId==GlobalObject.gMySelfId)
        {
            // A partner id of 999, or one equal to the role id, means the role itself. For another
            // player the role needs an entry in mOtherRoleInfoTable, since unboxing a missing one
            // throws.
            if (partnerId == 999 || partnerId == roleId)
            {
                rangValue = GetMainRoleInfo().zdl;
            }
            else
            {
                rangValue = PartnerManager.GetMyPartnerInfo(partnerId).zdl;
            }
        }
        else
        {
            if (partnerId == 999 || partnerId == roleId)
            {
                rangValue = ((RoleInfoStruct)mOtherRoleInfoTable[roleId]).zdl;
            }
            else
            {
                PartnerManager.PlayerPartnerStru partnerinfo = new PartnerManager.PlayerPartnerStru();
                PartnerManager.GetOtherPartnerStru(roleId, partnerId, ref partnerinfo);
                rangValue = partnerinfo.zdl;
            }
        }
        return rangValue;
    }

    /// <summary>
    /// 队伍zdl
    /// </summary>
    /// <param name="roleid"></param>
    /// <returns></returns>
    public int GetSumZDL(int roleid)
    {
        // Sums getZdl over the lineup ids and skips zero entries, so a lineup of [a, 0, b] adds
        // the values for a and b.
        int sumzdl = 0;
        List<int> lineList = PartnerManager.GetLineByid(roleid);
        for (int i = 0; i < lineList.Count; ++i)
        {
            if (lineList[i] != 0)
            {
                sumzdl += getZdl(roleid, lineList[i]);
            }
        }
        return sumzdl;
    }

    /// <summary>
    /// 加载角色属性界面
    /// </summary>
    public void LoadNewRoleCWnd()
    {
        // The page type is set even when no window exists. The child page is rebuilt only when it
        // is not already AdItem_Juese, and nothing happens when cWndObj is null.
        AdUI_RoleUpdate.currWndType = (int)RoleWndType.NEWCWND;

        if (mRoleWndObj == null)
            return;
        
        if (cWndObj)
        {
            if (cWndObj.name != "AdItem_Juese")
            {
                UnityEngine.Object.Destroy(cWndObj);
                cWndObj = UIManager.AddSinglePrefabObj(mRoleWndObj.transform, "AdItem_Juese");
            }
            SetNewRoleCWnd(cWndObj.transform);
        }
    }

    /// <summary>
    /// 取属性的值设置给新界面，
    /// </summary>
    /// <param name="trans"></param>
    private void SetNewRoleCWnd(Transform trans)
    {
        bool showWuGongShuxing = true;
        int roleid = AdUI_RoleUpdate.getCurrRoleId();
        int partnerid = AdUI_RoleUpdate.getPartnerId();
        string currName;
        int currLevel = 0, currExp = 0, currUpExp = 0, currZdl = 0;
        int currPower = 0, currSpiri = 0, currSfa = 0, currTizhi = 0;
        int currWg = 0, currWf = 0, currFg = 0, currFf = 0;
        int currBj = 0, currSb = 0, currZj = 0, currGedang = 0, currMiz = 0;
        int currRenxing = 0, currPoji = 0, currLife = 0;

        string curratname = "Null";
        string currpngname = "Null";

        // Four sources feed the same locals: own main role, own partner, another player's main
        // role, and another player's partner. Each keeps "Null" atlas names when no lookup
        // matches.
        if (roleid == GlobalObject.gMySelfId)
        {
            if (partnerid == 999)
            {
                showWuGongShuxing = showWg(GetMyRoleSchool());
                currName = GetMainRoleName();
                int school = GetMyRoleSchool();
                int sex = GetMainRoleSex();
                int type = school * 10 + sex;
                getInstance().GetAtlasName(type, (int)RoleShowType.FULLBODYHUGE, ref curratname, ref currpngname);
                currLevel = GetMainRoleGrade();
                currExp = GetMainRoleExp();
                currUpExp = GetMainRoleUpExp();
                currZdl = getZdl(roleid, partnerid);
                RoleInfoStruct rsi = GetMainRoleInfo();
                currPower = rsi.Power;
                currSpiri = rsi.Spiritforce;
                currSfa = rsi.Method;
                currTizhi = rsi.Constitution;
                currWf = rsi.Physicattack;
                currWg = rsi.Physicdefense;
                currFf = rsi.Magicattack;
                currFg = rsi.Magicdefense;
                currMiz = rsi.Hitgrade;
                currSb = rsi.Dodgegrade;
                currZj = rsi.Wardgrade;
                currGedang = rsi.Parrygrade;
                currBj = rsi.Critgrade;
                currRenxing = rsi.Toughgrade;
                currPoji = rsi.Wreckgrade;
                currLife = rsi.Life;
            }
            else
            {
                showWuGongShuxing = showWg(PartnerManager.GetPartnerFamilyid(partnerid));
                currName = PartnerManager.getName(partnerid);
                int icon = PartnerManager.GetPartnerIconId(partnerid);
                PartnerManager.GetAtlasName(partnerid, (int)PartnerShowType.FULLBODYHUGE, ref curratname, ref currpngname);
                currLevel = PartnerManager.getPartnerLevel(partnerid);
                currExp = PartnerManager.getPartnerExp(partnerid);
                currUpExp = PartnerManager.getPartnerExpUp(partnerid);
                currZdl = getZdl(roleid, partnerid);
                PartnerManager.PlayerPartnerStru mp = PartnerManager.GetMyPartnerInfo(partnerid); 
                currPower = mp.Power;
                currSpiri = mp.Spiritforce;
                currSfa = mp.Method;
                currTizhi = mp.Constitution;
                currWf = mp.AttackPhy;
                currWg = mp.DefensePhy;
                currFf = mp.AttackMagic;
                currFg = mp.DefenseMagic;
                currMiz = mp.HitGrade;
                currSb = mp.DodgeGrade;
                currZj = mp.WardGrade;
                currGedang = mp.ParryGrade;
                currBj = mp.CritGrade;
                currRenxing = mp.ToughGrade;
                currPoji = mp.WreckGrade;
                currLife = mp.Maxlife;
            }
        }
        else
        {
            if (partnerid == 999)
            {
                RoleInfoStruct roleinfo = new RoleInfoStruct();
                // GetRoleInfo leaves the zeroed struct as it is for an unknown id, so the page
                // then shows zeros and a null name.
                GetRoleInfo(roleid, ref roleinfo);
                showWuGongShuxing = showWg(roleinfo.School);
                GetRoleInfo(roleid, ref roleinfo);
                currName = roleinfo.Name;
                int school = roleinfo.School;
                int sex = roleinfo.Sex;
                int type = school * 10 + sex;
                getInstance().GetAtlasName(type, (int)RoleShowType.FULLBODYHUGE, ref curratname, ref currpngname);
                currLevel = roleinfo.Grade;
                currExp = roleinfo.Exp;
                currUpExp = roleinfo.UpGradeExp;
                currZdl = getZdl(roleid, partnerid);
                currPower = roleinfo.Power;
                currSpiri = roleinfo.Spiritforce;
                currSfa = roleinfo.Method;
                currTizhi = roleinfo.Constitution;
                currWf = roleinfo.Physicattack;
                currWg = roleinfo.Physicdefense;
                currFf = roleinfo.Magicattack;
                currFg = roleinfo.Magicdefense;
                currMiz = roleinfo.Hitgrade;
                currSb = roleinfo.Dodgegrade;
                currZj = roleinfo.Wardgrade;
                currGedang = roleinfo.Parrygrade;
                currBj = roleinfo.Critgrade;
                currRenxing = roleinfo.Toughgrade;
                currPoji = roleinfo.Wreckgrade;
                currLife = roleinfo.Life;
            }
            else
            {
                showWuGongShuxing = showWg(PartnerManager.GetPartnerFamilyid(partnerid));
                currName = PartnerManager.getName(partnerid);
                int icon = PartnerManager.GetPartnerIconId(partnerid);
                PartnerManager.GetAtlasName(partnerid, (int)PartnerShowType.FULLBODYHUGE, ref curratname, ref currpngname);
                PartnerManager.PlayerPartnerStru ppinfo = new PartnerManager.PlayerPartnerStru();
                PartnerManager.GetOtherPartnerStru(roleid, partnerid, ref ppinfo);
                currLevel = ppinfo.Grade;
                currExp = ppinfo.Exp;
                currUpExp = ppinfo.UpdateExp;
                currZdl = getZdl(roleid, partnerid);
                currPower = ppinfo.Power;
                currSpiri = ppinfo.Spiritforce;
                currSfa = ppinfo.Method;
                currTizhi = ppinfo.Constitution;
                currWf = ppinfo.AttackPhy;
                currWg = ppinfo.DefensePhy;
                currFf = ppinfo.AttackMagic;
                currFg = ppinfo.DefenseMagic;
                currMiz = ppinfo.HitGrade;
                currSb = ppinfo.DodgeGrade;
                currZj = ppinfo.WardGrade;
                currGedang =  ppinfo.ParryGrade;
                currBj = ppinfo.CritGrade;
                currRenxing = ppinfo.ToughGrade;
                currPoji = ppinfo.WreckGrade;
                currLife = ppinfo.Maxlife;
            }
        }

        UIAtlas roleicon = AtlasManager.getInstance().GetResAtlasObj(curratname);
        trans.FindChild("roleback").GetComponent<UISprite>().atlas = roleicon;
        trans.FindChild("roleback").GetComponent<UISprite>().spriteName = currpngname;
        trans.FindChild("shuxing/topname/name").GetComponent<UILabel>().text = currName;
        trans.FindChild("shuxing/topname/level").GetComponent<UILabel>().text = "" + currLevel;
        trans.FindChild("shuxing/topname/exp").GetComponent<UILabel>().text = currExp + "/" + currUpExp;
        trans.FindChild("shuxing/topname/zhanli").GetComponent<UILabel>().text = "" + currZdl;
        trans.FindChild("shuxing/xiantianshuxing/shuzhi/liliang").GetComponent<UILabel>().text = "" + currPower;
        trans.FindChild("shuxing/xiantianshuxing/shuzhi/lingli").GetComponent<UILabel>().text = "" + currSpiri;
        trans.FindChild("shuxing/xiantianshuxing/shuzhi/shenfa").GetComponent<UILabel>().text = "" + currSfa;
        trans.FindChild("shuxing/xiantianshuxing/shuzhi/tizhi").GetComponent<UILabel>().text = "" + currTizhi;
        trans.FindChild("shuxing/houtianshuxing/shuzhi/baoji").GetComponent<UILabel>().text = "" + currBj;
        trans.FindChild("shuxing/houtianshuxing/shuzhi/duoshan").GetComponent<UILabel>().text = "" + currSb;
        trans.FindChild("shuxing/houtianshuxing/shuzhi/fafang").GetComponent<UILabel>().text = "" + currFg;
        trans.FindChild("shuxing/houtianshuxing/shuzhi/gedang").GetComponent<UILabel>().text = "" + currGedang;
        trans.FindChild("shuxing/houtianshuxing/shuzhi/mingzhong").GetComponent<UILabel>().text = "" + currMiz;
        trans.FindChild("shuxing/houtianshuxing/shuzhi/renxing").GetComponent<UILabel>().text = "" + currRenxing;
        // Only one attack value is shown: families for which showWg returns false show the fagong
        // label and the fg title, all others the wugong label and the wg title; the unused label
        // is blanked.
        if (!showWuGongShuxing)
        {
            trans.FindChild("shuxing/houtianshuxing/shuzhi/fagong").GetComponent<UILabel>().text = "" + currFf;
            trans.FindChild("shuxing/houtianshuxing/shuzhi/wugong").GetComponent<UILabel>().text = "";
            trans.FindChild("shuxing/houtianshuxing/gongji").GetComponent<UISprite>().spriteName = "b_title_fg";
        }
        else
        {
            trans.FindChild("shuxing/houtianshuxing/shuzhi/wugong").GetComponent<UILabel>().text = "" + currWf;
            trans.FindChild("shuxing/houtianshuxing/shuzhi/fagong").GetComponent<UILabel>().text = "";
            trans.FindChild("shuxing/houtianshuxing/gongji").GetComponent<UISprite>().spriteName = "b_title_wg";
        }
        trans.FindChild("shuxing/houtianshuxing/shuzhi/wufang").GetComponent<UILabel>().text = "" + currWg;
        trans.FindChild("shuxing/houtianshuxing/shuzhi/zhaojia").GetComponent<UILabel>().text = "" + currZj;
        trans.FindChild("shuxing/houtianshuxing/shuzhi/life").GetComponent<UILabel>().text = "" + currLife;
    }

    public bool showWg(int familyId)
    {
        // Family ids 3 to 6 return false and all others, including 0, return true.
        if (familyId == 4 || familyId == 5 || familyId == 6 || familyId == 3)
            return false;
        return true;
    }
    
    /// <summary>
    /// 升级特效
    /// </summary>
    private bool mIfUpGrade = false;
    public void UpGradeUser(int userid ,int grade)
    {
        if (userid == GlobalObject.gMySelfId)
        {
            // On maps above 10000 the effect is deferred: the flag stays set and nothing else
            // runs, including the task refresh below.
            mIfUpGrade = true;
            if (GlobalObject.gCurrMapId > 10000)
                return;
        }        
        string effectname = GlobalObject.gMySelfId == userid ? "9000011" : "9000011";
        PlayUpGradeEff(userid, effectname,grade);
        if (userid == GlobalObject.gMySelfId)
        {
            TaskManager.getInstance().ShowAcceptTaskinfo();
        }
    }

    /// <summary>
    /// 升级中的特效
    /// </summary>
    public void ControlUpGradeEff()
    {
        // Plays the deferred effect with the default grade 0, which makes PlayUpGradeEff read the
        // current grade.
        if(!mIfUpGrade)
            return;

        PlayUpGradeEff(GlobalObject.gMySelfId, "9000011");
    }

    /// <summary>
    /// currrolegrade=0 升级后为取当前玩家等级，否则取传入的等级（处理新手引导指引升级）
    /// </summary>
    /// <param name="userid"></param>
    /// <param name="effname"></param>
    /// <param name="currgrade"></param>
    public void PlayUpGradeEff(int userid, string effname,int currgrade=0)
    {
        // Nothing happens before the map is entered, or for other roles while hidden. Those early
        // returns keep mIfUpGrade set for the own role.
        if (!GlobalObject.gbEnterMap)
            return;
        GameObject roleObj = null;
        if (userid == GlobalObject.gMySelfId)
            roleObj = RoleManager.getInstance().GetMainRoleObj();
        else 
        {
            if (isHide)
                return;
            roleObj = RoleManager.getInstance().GetOtherRoleObj(userid);
        }

        if (roleObj == null)
            return;
        // The effect is attached at the role's origin and named "shengji"; its removal is left to
        // the CIRCLE_DESTROY type passed to the effect loader.
        GameObject effObj = FightSkillManager.getInstance().LoadEffectRes(effname, Vector3.zero, 1, (int)FightEffDestroyType.CIRCLE_DESTROY);
        if (effObj != null)
        {
            effObj.name = "shengji";
            effObj.transform.parent = roleObj.transform;
            effObj.transform.localPosition = Vector3.zero;
        }

        if (userid == GlobalObject.gMySelfId&&currgrade!=-1)
        {
            // currgrade 0 means read the current grade, so with Grade 25 the guide check gets 25;
            // -1 skips this whole block.
            int currRoleGrade = (currgrade == 0) ? RoleManager.getInstance().GetMainRoleInfo().Grade : currgrade;
            NewHandManager.getInstance().GradeGuideJudge(currRoleGrade);
            mIfUpGrade = false;

            MusicEffectUpdate.PlayOneShotByID((int)MusicId.RoleLevelUp);//升级音效
        }
    }

    /// <summary>
    /// 从txt中解析roletable的数据
    /// </summary>
    /// <param name="headstr"></param>
    /// <param name="itemstr"></param>
    public void LoadRoleDataFromtxt(string[] headstr, string[] itemstr)
	{

        RoleStu rs = new RoleStu();
        // Columns are matched by header name, so their order does not matter. Unknown headers are
        // ignored, and the loop stops when the row has fewer cells than headers.
        for (int i = 0; i < headstr.Length; i++)
        {
            if (i >= itemstr.Length)
                break;
            switch (headstr[i])
            {
                case "id":
                    rs.id = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "atlas_70":
                    rs.atlas_70 = itemstr[i];
                    break;
                case "icon_70":
                    rs.icon_70 = itemstr[i];
                    break;
                case "atlas_80":
                    rs.atlas_80 = itemstr[i];
                    break;
                case "icon_80":
                    rs.icon_80 = itemstr[i];
                    break;
                case "atlas_200":
                    rs.atlas_200 = itemstr[i];
                    break;
                case "icon_200":
                    rs.icon_200 = itemstr[i];
                    break;
                case "atlas_322":
                    rs.atlas_322 = itemstr[i];
                    break;
                case "icon_322":
                    rs.icon_322 = itemstr[i];
                    break;
                case "height":
                    rs.height = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                default:
                    break;
            }
        }
        // A repeated id overwrites the earlier row, and a row without an id column is stored under
        // key 0.
        this.roleTable[rs.id] = rs;
	}
    ///<summary>
    ///获取atlas的值
    ///</summary>
    public void GetAtlasName(int id, int type, ref string AtlasName, ref string IconName) {
        // An unknown id or an unlisted type leaves both ref arguments unchanged, so callers pass
        // in their defaults.
        if (this.roleTable[id] != null)
        {
            RoleStu targetRs = (RoleStu)roleTable[id];
            switch (type)
            {
                case (int)RoleAtlasType.SMALL:
                    AtlasName = targetRs.atlas_70;
                    IconName = targetRs.icon_70;
                    break;
                case (int)RoleAtlasType.NORMAL:
                    AtlasName = targetRs.atlas_80;
                    IconName = targetRs.icon_80;
                    break;
                case (int)RoleAtlasType.BIG1:
                    AtlasName = targetRs.atlas_200;
                    IconName = targetRs.icon_200;
                    break;
                case (int)RoleAtlasType.FULLBODYHUGE:
                    AtlasName = targetRs.atlas_322;
                    IconName = targetRs.icon_322;
                    break;
                default:
                    break;
            }
        }
    }
    //获得高度
    public void GetHeight(int id, ref float height)
    {
        if (this.roleTable[id] != null)
        {
            RoleStu targetRs = (RoleStu)roleTable[id];
            // Stored in thousandths, so 1500 becomes 1.5; an unknown id leaves the argument
            // unchanged.
            height = targetRs.height;
            height = height / 1000;
        }
    }




    /// <summary>
    /// While true, UpdateSceneRole, AddMapRoleToList spawning, CreateSceneRole for other roles and
    /// other roles' level effects are all skipped.
    /// </summary>
    public bool isHide = false;

    public void HideOtherRole()
    {
        // Destroys every spawned object except the main role but keeps the keys, so
        // CreatePlayerRole later sees null and uses the given position instead of the old
        // object's.
        foreach (DictionaryEntry role in mRoleObjTable)
        {
            GameObject roleobj = (GameObject)role.Value;
            if (roleobj == mMainRoleObj)
            {
            }
            else
            {
                GameObject.Destroy(roleobj);
            }
        }
        this.isHide = true;
    }

    public void destoryotherrole()
    {
        // Destroys the same objects as HideOtherRole but leaves isHide unchanged.
        foreach (DictionaryEntry role in mRoleObjTable)
        {
            GameObject roleobj = (GameObject)role.Value;
            if (roleobj == mMainRoleObj)
            {
            }
            else
            {
                GameObject.Destroy(roleobj);
            }
        }
    }

    ///数量最多的在ShowOtherRole(int number=40)中设置
    public void ShowOtherRole(int number = 40)
    {
        // Clears current objects, sets the limit, then spawns other roles from the data table at
        // their last known position, stopping after number roles; with 55 known roles and 40 as
        // the limit, the first 40 in table order appear.
        HideOtherRole();
        maxSceneRoleNum = number;
        int num = 0;
        foreach (DictionaryEntry role in mOtherRoleInfoTable)
        {
            int roleid = (int)role.Key;
            RoleInfoStruct roleinfo = (RoleInfoStruct)role.Value;
            Vector3 movePos = new Vector3(roleinfo.PosX, roleinfo.PosY, 0.0f);
            if (rolePosTable[roleid] != null)
                movePos = (Vector3)rolePosTable[roleid];
            loadSingleRole(roleid, roleinfo.Sex, roleinfo.School, true, movePos.x, movePos.y);
            num++;
            if (num >= maxSceneRoleNum)
                break;
        }
        this.isHide = false;
    }

    //设置主角重置点（新手流程）
    public void SetRoleResetPos()
    {
        if (mMainRoleObj != null)
        {
            // The new point is random within 0.2 of mDefultPos. It is sent to the server scaled by
            // 1000 and truncated toward zero, so -0.857 becomes -857.
            float currX = UnityEngine.Random.Range(mDefultPos.x - 0.2f, mDefultPos.x + 0.2f);
            float currY = UnityEngine.Random.Range(mDefultPos.y - 0.2f, mDefultPos.y + 0.2f);
            Vector3 pos = new Vector3(currX, currY, 0.0f);
            pos.z = AllObjBaseClass.GetRolePosZ(pos.y);
            mMainRoleObj.transform.position = pos;
            SocketSend.SendDataToServer("d%d%d", new object[] { 516, (int)(pos.x * 1000f), (int)(pos.y * 1000f) });
        }
    }
    public enum OpenWndType { NormalType = 1 }   //AdUI_RoleUpdate.currWndType: 1角色装备
}
