/*
 * Holds process-wide static tables of partner data. These are config rows parsed from text tables
 * (partner definitions, prestige thresholds), server-sent stats and equipment for the player's own
 * partners and for other roles, and per-user lineups of slot ids where 0 is an empty slot and 999
 * is the main role. Store methods such as SavePlayerPartnerInfo, SavePartnerEquipment and
 * LoadParnterToList write into these tables and then push refreshes to other managers and to any
 * open window. Most getters return a default struct, 0 or an unchanged ref argument when a key is
 * missing, though several unbox directly and throw instead. While NewFightManager reports
 * FightStartPrepare, stats updates are dropped and lineups go to a separate fight table that
 * GetDefenseId and GetLineAllPrefabname read. UI builders walk these tables to fill UILabel and
 * UISprite children looked up by name.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Every member is static, so one shared state serves the whole game; deriving from MonoBehaviour
/// lets the static methods call Instantiate and Destroy unqualified.
/// </summary>
public class PartnerManager : MonoBehaviour {

    private static Dictionary<string, int> cv;
    /// <summary>
    /// One row of the partner config table, built by LoadPartnerDataFromtxt; any field whose column
    /// is absent stays 0 or null. Stage comes from the "partner" column and is both the group key
    /// in the recruit list and the key into mPrestige.
    /// </summary>
    public struct PartnerInfoStruct
    {
        public int ID;
        public int Stage;
		public int Sex;
		public int Power;
		public int Spiritforce; 	
		public int Method; 		
		public int Constitution; 	
		
		public int FamilyID;
        public int vip;
        public int needplot;
        public int money;
        public int icon;  
		
		public string Name;
		public string FamilyName;
		
		public int Skillid;
		public int life;
        public int need_level;
        public string atlas70;
        public string icon70;
        public string atlas80;
        public string icon80;
        public string atlas200;
        public string icon200;
        public string atlas322;
        public string icon322;     
    }
	/// <summary>
	/// Live stats of one owned partner as sent through SavePlayerPartnerInfo. State 0 entries are
	/// left out of the lineup list, and State 1 is what inTeam reports as 3 and gerMyPartnerNum
	/// counts.
	/// </summary>
	public struct PlayerPartnerStru
	{
		public int Id;
		public int State;
        public int Grade;                           //   玩家阶层
		public int Exp;	                          //     当前经验
		public int UpdateExp;	                //   升级经验
		public int Power;                  //     力量
		public int Spiritforce;	          //   灵力
		public int Method;	                   //    法术
		public int Constitution;	      //   体质
		public int Maxlife; 	             //     生命
		public int AttackPhy;	             //    物理攻击
		public int DefensePhy;	             //    物理防御
		public int AttackMagic;	             //    法术攻击
		public int DefenseMagic;	         //    法术防御
		public int HitGrade;	             //    命中等级
		public int DodgeGrade;	             //    闪避等级
		public int WardGrade;	             //    格挡等级
		public int ParryGrade;	             //    招架等级
		public int CritGrade;	             //    暴击等级
		public int ToughGrade;	             //    坚韧等级
		public int WreckGrade;	             //    破击等级
		public int CRIGrade;                 //    爆伤等级
        public int zdl;
	}
	
	/// <summary>
	/// Stats of one equipped item, stored per slot position under a partner id in the equipment
	/// tables.
	/// </summary>
	public struct EquipInfoStru{
		public int Equipid;			 
		public int Strengthengrade;	
		public int Needgrade;
		public int Maxlife;		
		public int Physicattack;	
		public int Physicdefense;	
		public int Magicattack;	
		public int Magicdefense;	
		
		public int Hitgrade;          // 命中等级
		public int Dodgegrade;        // 闪避等级
		public int Wardgrade;         // 格挡等级
		public int Parrygrade;        // 招架等级
		public int Critgrade;         // 暴击等级
		public int Toughgrade;        // 坚韧等级
		public int Wreckgrade;        // 破击等级
		public int Crigrade;          // 爆伤等级		
	}
	
    /// <summary>
    /// One prestige table row keyed by Level; LoadPrestigeDataFromtxt fills only Level and
    /// Prestige, so Price stays 0 here.
    /// </summary>
    public struct PrestigeStru
    {
        public int Level;
        public int Prestige;
        public int Price;
    }

    /// <summary>
    /// Partner id to PartnerInfoStruct. Values are boxed structs, so changing a local copy does not
    /// change the table; an entry must be reassigned to update it.
    /// </summary>
    private static Hashtable mPartnerInfoTable = new Hashtable();
    /// <summary>
    /// Prestige level to PrestigeStru, the threshold table read by GetShowZmGrade, getmPrestige,
    /// getNextPre and getGradePre.
    /// </summary>
    private static Hashtable mPrestige = new Hashtable();
    /// <summary>
    /// Partner id to PlayerPartnerStru for the player's own partners.
    /// </summary>
    private static Hashtable mMyPartnerInfo = new Hashtable();
	/// <summary>
	/// User id to an inner Hashtable of partner id to PlayerPartnerStru, one inner table per other
	/// role, created on that role's first update.
	/// </summary>
	private static Hashtable mOtherRolePartnerInfo = new Hashtable();
	/// <summary>
	/// User id to a List&lt;GameObject&gt; of fight objects indexed by lineup position; this class
	/// reads and destroys these lists but does not fill them.
	/// </summary>
	private static Hashtable mFightPartnerObj = new Hashtable();
	private static Hashtable mMaxLifetable = new Hashtable();
	/// <summary>
	/// User id to a List&lt;GameObject&gt; of name labels indexed by lineup position, repositioned
	/// by UpdatePartnerNameUI.
	/// </summary>
	private static Hashtable mPartnerNameObj = new Hashtable();

    private static int mMainRolePos = 0;
    
	/// <summary>
	/// User id to a List&lt;int&gt; of lineup slot ids, where 0 is empty and 999 is the main role;
	/// most readers index it with positions 0 to 8.
	/// </summary>
	private static Hashtable mLineUptable = new Hashtable();
	/// <summary>
	/// Same shape as mLineUptable but filled only while a fight is being prepared; its keys other
	/// than the player's id identify the opponent.
	/// </summary>
	private static Hashtable mFightLinetable = new Hashtable();
	/// <summary>
	/// Own equipment: partner id (999 for the main role) to an inner Hashtable of slot position to
	/// EquipInfoStru.
	/// </summary>
	private static Hashtable mEquipmentTable = new Hashtable();
	/// <summary>
	/// Equipment of a viewed role, keyed by partner id alone with no user id, so it holds one
	/// role's data at a time until ClearOtherRolePartnerdata empties it.
	/// </summary>
	private static Hashtable mOtherRoleEquipTable = new Hashtable();
    /// <summary>
    /// Lineup ids sorted by level followed by other active partners, built by InitPartnerSort and
    /// read by AddParternToRoleWnd and getPartnerList.
    /// </summary>
    private static List<int> mPartnerSortid = new List<int>();
    /// <summary>
    /// Every loaded partner id, re-sorted with pComparer after each config row; ShowCanZmPartner
    /// builds its groups in this order.
    /// </summary>
    private static List<int> mPartnerStateidlist = new List<int>();

    /// <summary>
    /// VIP level to partner id; a later config row with the same vip value replaces the earlier id.
    /// </summary>
    private static Hashtable mVipPartnerTable = new Hashtable();
    /// <summary>
    /// Role grade each lineup slot needs before it unlocks, by slot index, read by
    /// SetLineupClosepos. A slot is locked while its entry exceeds the main role grade: at grade
    /// 15, index 0 (10) is open and index 2 (20) is locked, and an entry of 0 is never above a
    /// non-negative grade.
    /// </summary>
    private static int[] mOpenPosgrade = new int[] { 10, 70, 20, 50, 0, 60, 80, 0, 90 };
    /// <summary>
    /// Called once per data row with the shared header row. Columns are matched by header name, so
    /// their order does not matter and unknown headers are ignored. A row without an id column is
    /// stored under ID 0, and a repeated id replaces the table entry but is appended to the id list
    /// again.
    /// </summary>
    public static void LoadPartnerDataFromtxt(string[] headstr, string[] itemstr)
    {
        PartnerInfoStruct pastru = new PartnerInfoStruct();
        for (int i = 0; i < headstr.Length; i++)
        {
            // A row shorter than the header ends parsing here, leaving the remaining fields at
            // their defaults.
            if (i >= itemstr.Length)
            {
                break;
            }
            switch (headstr[i])
            {
                case "id":
                    pastru.ID = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "name":
                    pastru.Name = itemstr[i];
                    break;
                case "icon":
                    pastru.icon = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "partner":
                    pastru.Stage = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "cash":
                    pastru.money = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "life":
                    pastru.life = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "sex":
                    pastru.Sex = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "str":
                    pastru.Power = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "int":
                    pastru.Spiritforce = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "dex":
                    pastru.Method = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "con":
                    pastru.Constitution = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "family_id":
                    // Parsed with Convert.ToInt32 rather than ConvertToInt, so an empty or
                    // non-numeric cell throws FormatException instead of going through the
                    // DataManager conversion.
                    pastru.FamilyID = System.Convert.ToInt32(itemstr[i]);
                    break;
                case "family_name":
                    pastru.FamilyName = itemstr[i];
                    break;
                // The defend_skill column is recognised but its value is discarded.
                case "defend_skill":
                    break;
                case "skill":
                    pastru.Skillid = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "need_level":
                    pastru.need_level = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "atlas_70":
                    pastru.atlas70 = itemstr[i];
                    break;
                case "icon_70":
                    pastru.icon70 = itemstr[i];
                    break;
                case "atlas_80":
                    pastru.atlas80 = itemstr[i];
                    break;
                case "icon_80":
                    pastru.icon80 = itemstr[i];
                    break;
                case "atlas_200":
                    pastru.atlas200 = itemstr[i];
                    break;
                case "icon_200":
                    pastru.icon200 = itemstr[i];
                    break;
                case "atlas_322":
                    pastru.atlas322 = itemstr[i];
                    break;
                case "icon_322":
                    pastru.icon322 = itemstr[i];
                    break;
                // The registration below uses pastru.ID as parsed so far, so the id column must
                // come before vip in the header; a vip of 0 means the partner is not a VIP reward.
                case "vip":
                    pastru.vip = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    if (pastru.vip != 0)
                    {
                        mVipPartnerTable[pastru.vip] = pastru.ID;
                    }
                    break;
                case "need_plot":
                    pastru.needplot = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
            }
        }
        // The list is re-sorted after every row, so loading n rows sorts n times.
        mPartnerStateidlist.Add(pastru.ID);
        mPartnerInfoTable[pastru.ID] = pastru;
        mPartnerStateidlist.Sort(new pComparer());
    }

    /// <summary>
    /// Reads a row by position, with level first and prestige threshold second; a row with fewer
    /// than two cells throws IndexOutOfRangeException, and a repeated level replaces the earlier
    /// row.
    /// </summary>
    public static void LoadPrestigeDataFromtxt(string[] itemstr)
    {
        PrestigeStru pastru = new PrestigeStru();
        pastru.Level = DataManager.getInstance().ConvertToInt(itemstr[0]);
        pastru.Prestige = DataManager.getInstance().ConvertToInt(itemstr[1]);
        mPrestige[pastru.Level] = pastru;
    }

    /// <summary>
    /// Returns one more than the highest level whose threshold prevalue reaches, with a minimum of
    /// 1. With thresholds 1:100, 2:300 and 3:600, a value of 350 qualifies for levels 1 and 2 and
    /// yields 3, so the list also shows the next stage not yet reached. Enumeration order does not
    /// matter because Math.Max keeps the largest result.
    /// </summary>
    private static int GetShowZmGrade(int prevalue)
    {
        int retgrade = 1;
        foreach (DictionaryEntry de in mPrestige)
        {
            PrestigeStru pastru = (PrestigeStru)de.Value;
            if (prevalue >= pastru.Prestige)
            {
                retgrade = Math.Max(retgrade, pastru.Level + 1);
            }
        }
        return retgrade;
    }

    /// <summary>
    /// Rebuilds the recruit grid. It walks mPartnerStateidlist and starts a new group prefab
    /// whenever a partner's Stage rises above the current group's; a lower or equal Stage stays in
    /// the current group, so grouping depends on the list order. Each group fills RoleBack slots
    /// from 1 and hides the unused ones. One extra group named 999 then lists the VIP partners the
    /// player's VIP level allows. The updateani argument is not read here.
    /// </summary>
    public static void ShowCanZmPartner(bool updateani = true)
    {
        bool isFistItem = true;
        int sort = 0;
        int warstage = 0;
        GameObject lastwarParent = null;
        int rolePre = RoleManager.getInstance().GetRolePreGrade(GlobalObject.gMySelfId);
        int showgrade = GetShowZmGrade(rolePre);
      
        UIManager.ClearGridlist("ZMGrid", true);
        for (int i = 0; i < mPartnerStateidlist.Count; i++)
        {
            int partnerid = mPartnerStateidlist[i];
            PartnerInfoStruct temppstru = (PartnerInfoStruct)mPartnerInfoTable[partnerid];
            // Partners with Stage 99 or higher never appear in the stage groups.
            if (temppstru.Stage >= 99)
            {
                continue;
            }
            // Unboxing a missing prestige level throws NullReferenceException, so every Stage
            // below 99 needs a row in the prestige table.
            PrestigeStru prestru = (PrestigeStru)mPrestige[temppstru.Stage];
            // Only stages up to the value from GetShowZmGrade are shown, so stages beyond the next
            // unreached one stay hidden.
            if (temppstru.Stage <= showgrade)
            {
                int roleshenwang = RoleManager.getInstance().GetRolePreGrade(GlobalObject.gMySelfId);
                Color zmcolor = new Color();
                zmcolor = roleshenwang >= prestru.Prestige ? Color.white : Color.red;
                // Before a new group is created, the previous one has its unused slots hidden. The
                // group is named 100 plus its Stage, shows its prestige requirement in red while
                // the player's prestige is below it, and slot numbering restarts at 1.
                if (warstage < temppstru.Stage)
                {
                    ControlItemActive(lastwarParent, sort);
                    int warlistid = 100 + temppstru.Stage;
                    lastwarParent = LoadZmPartnerItem(warlistid);
                    
                    Transform hasZmTrans = lastwarParent.transform.FindChild("shengwang");
                    hasZmTrans.GetComponent<UILabel>().text = "声望: " + prestru.Prestige;
                    hasZmTrans.GetComponent<UILabel>().color = RoleManager.getInstance().GetRolePreGrade(GlobalObject.gMySelfId) < prestru.Prestige ? Color.red : Color.white;
                    warstage = temppstru.Stage;
                    sort = 1;
                }

                // This is only null before any group exists, for example with a Stage of 0 or
                // less, since warstage starts at 0 and no group is created; such partners are
                // skipped.
                if (lastwarParent == null)
                {
                    continue;
                }
                // The slot type tells ZMItemBtnUpdate the entry's status: inTeam gives 0 (not
                // owned), 1 (owned) or 3 (owned with State 1), and 2 marks a partner whose
                // prestige is not yet met. When nothing is chosen, the first such locked partner
                // gets the selection highlight.
                if (roleshenwang >= prestru.Prestige)
                {
                    int inteam = inTeam(temppstru.ID);
                    ChangeZmPartnerItem(lastwarParent, temppstru.Name, temppstru.ID, temppstru.Stage, sort, inteam, temppstru.money, zmcolor);
                }
                else
                {
                    ChangeZmPartnerItem(lastwarParent, temppstru.Name, temppstru.ID, temppstru.Stage, sort, 2, temppstru.money, zmcolor);
                    if (ZMManager.getInstance().choicePartnerId == 0 && isFistItem)
                    {
                        Transform temptrans = lastwarParent.transform.FindChild("RoleBack" + sort);
                        temptrans.GetComponent<ZMItemBtnUpdate>().SetChioce(true);
                        isFistItem = false;
                    }
                }

                sort++;
            }
        }
        // Hides the unused slots of the last stage group, which the loop above only does when a
        // following group starts.
        ControlItemActive(lastwarParent, sort);
        //vip
        int myVip = VipManager.getInstance().currLevel;
        int vipSort = 1;
        GameObject vipTParent = null;
        foreach (DictionaryEntry de in mVipPartnerTable)
        {
            int vipgrade = (int)de.Key;
            if (myVip >= vipgrade)
            {
                int vipPartnerId = (int)de.Value;
                PartnerInfoStruct temppstru = (PartnerInfoStruct)mPartnerInfoTable[vipPartnerId];
                if (vipTParent == null)
                {
                    vipTParent = LoadZmPartnerItem(999);
                }
                int inteam = inTeam(temppstru.ID);
                ChangeZmPartnerItem(vipTParent, temppstru.Name, temppstru.ID, temppstru.Stage, vipSort, inteam, temppstru.money, Color.white);
                vipSort++;              
            }
        }
        if (vipTParent != null)
        {
            ControlItemActive(vipTParent, vipSort++);
        }
    }
    public static void reSortZMPartnerList()
    {
        mPartnerStateidlist.Sort(new pComparer());
    }
    
    /// <summary>
    /// Hides slots RoleBack&lt;sort&gt; to RoleBack3 of a group. After one filled slot sort is 2,
    /// so slots 2 and 3 are hidden; with sort 4 nothing is hidden.
    /// </summary>
    private static void ControlItemActive(GameObject pobj,int sort)
    {
        if (pobj == null)
        {
            return;
        }
        for (int i = sort; i < 4; i++)
        {
            Transform temptrans = pobj.transform.FindChild("RoleBack" + i);
            temptrans.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Fills one slot of a group: it registers the id and type on ZMItemBtnUpdate, then sets name,
    /// family, owned level and icon. The Level and jiage labels are found on the group, not the
    /// slot, so each call overwrites them and the last slot filled decides what they show.
    /// </summary>
    private static void ChangeZmPartnerItem(GameObject pobj, string name, int partnerid, int grade, int sort,int type,int price, Color color)
    {
        Transform temptrans = pobj.transform.FindChild("RoleBack" + sort);
        temptrans.GetComponent<ZMItemBtnUpdate>().SetId(partnerid, type, 1);
        string familyname = FamilyManager.getInstance().GetFamilyName(GetPartnerFamilyid(partnerid));
        Transform infoTrans = temptrans.FindChild("name_zhiye");
        infoTrans.GetComponent<UILabel>().text = name +" "+ familyname;
        // The passed color is replaced with red when the partner's need_level is above the main
        // role grade. getPartnerInfo unboxes directly and throws for an id missing from the
        // config.
        color = getPartnerInfo(partnerid).need_level > RoleManager.getInstance().GetMainRoleGrade()? Color.red : color;
        infoTrans.GetComponent<UILabel>().color = color;

        infoTrans = pobj.transform.FindChild("Level");
        infoTrans.GetComponent<UILabel>().text = "等级. " + grade; 
        infoTrans.GetComponent<UILabel>().color = RoleManager.getInstance().GetMainRoleGrade() < grade ? Color.red : Color.white;
        //money
        infoTrans = pobj.transform.FindChild("jiage");
        infoTrans.GetComponent<UILabel>().text = "铜钱: " + price;
        infoTrans.GetComponent<UILabel>().color = RoleManager.getInstance().GetRoleMOnyInfo().SilverNum < price? Color.red : Color.white;
        infoTrans = temptrans.FindChild("level");
        infoTrans.GetComponent<UILabel>().color = color;
        // The owned level is shown only for types 1 and 3; not-owned (0) and locked (2) slots get
        // an empty level text.
        if (type != 0 && type != 2)
        {
            infoTrans.GetComponent<UILabel>().text = "lv." + getPartnerLevel(partnerid);
        }
        else
        {
            infoTrans.GetComponent<UILabel>().text = string.Empty;
        } 
        
        infoTrans = temptrans.FindChild("Icon");
        int iconid = GetPartnerIconId(partnerid);
        infoTrans.GetComponent<UISprite>().spriteName = IconManager.getInstance().GetLineIconName(iconid, partnerid);
        // Restores the highlight on the partner already chosen in ZMManager, since the grid was
        // rebuilt from scratch.
        if (ZMManager.getInstance().choicePartnerId == partnerid)
        {
            temptrans.GetComponent<ZMItemBtnUpdate>().SetChioce(true);
        }
    }

    /// <summary>
    /// The numeric object name (100 plus Stage, or 999 for the VIP group) is how each group is
    /// identified afterwards.
    /// </summary>
    private static GameObject LoadZmPartnerItem(int swgrade)
    {
        GameObject zmgrid = GameObject.Find("ZMGrid");
        GameObject pobj = UIManager.AddSinglePrefabObj(zmgrid.transform, "AdUI_ZMListItem");
        pobj.name = string.Empty + swgrade;
        return pobj;
    }
    
	/// <summary>
	/// The main role id 999 or the player's own user id resolves to the player's school; an id
	/// missing from the config gives 0.
	/// </summary>
	public static int GetPartnerFamilyid(int partnerid){
        if (partnerid == 999 || partnerid == GlobalObject.gMySelfId)
        {
            return RoleManager.getInstance().GetMyRoleSchool();
        }
        int familyid = 0;
        if (mPartnerInfoTable[partnerid] != null)
        {
            familyid = ((PartnerInfoStruct)mPartnerInfoTable[partnerid]).FamilyID;
        }
        return familyid;
	}
	
	/// <summary>
	/// Types 1 to 4 pick the 70, 80, 200 and 322 atlas and icon pairs. Any other type, or an
	/// unknown id, leaves both ref arguments unchanged, so the caller's initial values act as the
	/// fallback.
	/// </summary>
	public static void GetAtlasName(int partnerid, int type, ref string atlasname, ref string iconName){
		if (mPartnerInfoTable[partnerid] != null){
			PartnerInfoStruct temppstru = (PartnerInfoStruct)mPartnerInfoTable[partnerid];
			switch(type){
			case 1:
				atlasname = temppstru.atlas70;	
				iconName = temppstru.icon70;
				break;
			case 2:
				atlasname = temppstru.atlas80;
				iconName = temppstru.icon80;
				break;
			case 3:
				atlasname = temppstru.atlas200;
				iconName = temppstru.icon200;
				break;
			case 4:
				atlasname = temppstru.atlas322;
				iconName = temppstru.icon322;
				break;
			}		
		}
	}
	
	/// <summary>
	/// Stores one partner's stats. While a fight is being prepared the update is ignored entirely.
	/// For the player the entry is replaced and the recruit list, role data and team info are
	/// refreshed. For another user the inner table is created on first use and a partner button is
	/// loaded, and in both cases the fighting value display is updated.
	/// </summary>
	public static void SavePlayerPartnerInfo(int userid,int partnerid,int state,int grade,int exp, int updateexp
											,int power,int spiritforce,int method,int constitution,int maxlife,int attackphy
											,int defensephy,int attackmagic,int defensemagic,int hitgrade,int dodgegrade,int wardgrade
											,int parrygrade,int critgrade,int toughgrade,int wreckgrade,int crigrade, int zdl
											)
	{
        if (NewFightManager.getInstance().FightStartPrepare)
        {
            return;
        }
		PlayerPartnerStru tempstru = new PlayerPartnerStru();
		tempstru.Id = partnerid;
		tempstru.State = state;
        tempstru.Grade = grade;
		tempstru.Exp = exp;	
		tempstru.UpdateExp = updateexp;
		tempstru.Power = power;
		tempstru.Spiritforce = spiritforce;
		tempstru.Method = method;
		tempstru.Constitution = constitution;
		tempstru.Maxlife = maxlife;
		tempstru.AttackPhy = attackphy;
		tempstru.DefensePhy = defensephy;
		tempstru.AttackMagic = attackmagic;
		tempstru.DefenseMagic = defensemagic;
		tempstru.HitGrade = hitgrade;
		tempstru.DodgeGrade = dodgegrade;
		tempstru.WardGrade = wardgrade;
		tempstru.ParryGrade = parrygrade;
		tempstru.CritGrade = critgrade;
		tempstru.ToughGrade = toughgrade;
		tempstru.WreckGrade = wreckgrade;
		tempstru.CRIGrade = crigrade;
        tempstru.zdl = zdl;
		if (userid == GlobalObject.gMySelfId)
		{	
			mMyPartnerInfo[partnerid] = tempstru;
            ZMManager.getInstance().UpdateZmPartner(false);
            RoleManager.getInstance().UpdateRoleData(userid, partnerid);
            LineupManager.UpdateTeamInfo();
		}
		else
		{
			if (mOtherRolePartnerInfo[userid] != null)
			{
				Hashtable temptable = (Hashtable)mOtherRolePartnerInfo[userid];
				temptable[partnerid] = tempstru;
                mOtherRolePartnerInfo[userid] = temptable;
			}
			else
			{
                Hashtable temptable = new Hashtable();
				temptable[partnerid] = tempstru;
                mOtherRolePartnerInfo[userid] = temptable;
            }
            CheckRoleManger.getInstance().LoadPartnerButton(userid, partnerid, grade);
		}
        MainUIManager.getInstance().UpdateFighting();
	}
	
	/// <summary>
	/// Returns a copy, or an all-zero struct when the partner is not owned; check Id to tell these
	/// apart.
	/// </summary>
	public static PlayerPartnerStru GetMyPartnerInfo(int partnerid){
		PlayerPartnerStru tempstru = new PlayerPartnerStru();
		if (mMyPartnerInfo[partnerid] != null){
			tempstru = (PlayerPartnerStru)mMyPartnerInfo[partnerid];
		}
		return tempstru;
	}
	
	/// <summary>
	/// Counts stored partners of another role only; the player's own partners are never in this
	/// table.
	/// </summary>
	public static int GetCurrRolePartnerNum(int userid){
		int num = 0;
		if (mOtherRolePartnerInfo[userid] != null){
			Hashtable temptable = (Hashtable)mOtherRolePartnerInfo[userid];
			num = temptable.Count;
		}
		return num;
	}
	
	/// <summary>
	/// Stores the item in a partner's slot, mapping partner id 0 to the main role key 999. An
	/// equipid of 0 is stored like any other and clears the slot in the role window. The player's
	/// equipment also refreshes the role window (only when it is in normal mode and showing this
	/// partner), the QhJj UI (only in the two LB window modes) and the role data; another role's
	/// equipment goes to the shared viewed-role table.
	/// </summary>
	public static void SavePartnerEquipment(int roleid, int partnerid, int pos, int equipid, int qhgrade, int zbxqgrade
											,int maxlife,int wlattack, int wldefense, int fsattack, int fsdefense
                                            ,int mzgrade,int sbgrade, int zzgrade,int gdgrade,int bjgrade,int rxgrade
                                            ,int pjgrade,int bsgrade)
	{
		// Declared without new, so C# requires every field to be assigned before the struct is
		// stored; a field added to EquipInfoStru must also be assigned here.
		EquipInfoStru tempstru;
		tempstru.Equipid = equipid;
		tempstru.Strengthengrade = qhgrade;
        tempstru.Needgrade = zbxqgrade;
		tempstru.Maxlife = maxlife;
        tempstru.Physicattack = wlattack;
        tempstru.Physicdefense = wldefense;
        tempstru.Magicattack = fsattack;
        tempstru.Magicdefense = fsdefense;
        tempstru.Hitgrade = mzgrade;
        tempstru.Dodgegrade = sbgrade;
        tempstru.Wardgrade = zzgrade;
        tempstru.Parrygrade = gdgrade;
        tempstru.Critgrade = bjgrade;
        tempstru.Toughgrade = rxgrade;
        tempstru.Wreckgrade = pjgrade;
        tempstru.Crigrade = bsgrade;       
		
		// A fresh table is used only when the partner has no equipment yet; otherwise the existing
		// inner table is reused and its slot replaced.
		Hashtable temptable = new Hashtable();
		if (roleid == GlobalObject.gMySelfId)
		{
            partnerid = partnerid != 0 ? partnerid : 999;
			if (mEquipmentTable[partnerid] != null)
			{
				temptable = (Hashtable)mEquipmentTable[partnerid];				
			}
			temptable[pos] = tempstru;
			mEquipmentTable[partnerid] = temptable;
            GameObject roleparent = GameObject.Find("AdUI_Role");
            GameObject rolewnd = null;
            if (roleparent && AdUI_RoleUpdate.currWndType == (int)RoleManager.OpenWndType.NormalType)
            {
                rolewnd = RoleManager.getInstance().cWndObj;
            }
            if (rolewnd != null && RoleManager.getInstance().GetLookupPartnerid() == partnerid)
            {
                if (equipid != 0)
                {
                    RoleManager.getInstance().ClearPosEquipment(rolewnd, pos, equipid, partnerid, true);
                }
                else
                {
                    RoleManager.getInstance().ClearPosEquipment(rolewnd, pos, 0, partnerid, true);
                }
            }
            if (AdUI_LB.currWndType == (int)LBManager.OpenWndType.Colorful || AdUI_LB.currWndType == (int)LBManager.OpenWndType.CruWnd)
            {
                QhJjManager.getInstance().UpdateCurrUI();
            }
            RoleManager.getInstance().UpdateRoleData(roleid, partnerid);
		}
		else
        {
            partnerid = partnerid != 0 ? partnerid : 999;
			if (mOtherRoleEquipTable[partnerid] != null)
			{
				temptable = (Hashtable)mOtherRoleEquipTable[partnerid];				
			}
			temptable[pos] = tempstru;
			mOtherRoleEquipTable[partnerid] = temptable;
			CheckRoleManger.getInstance().LoadLookupEquip(roleid, partnerid, pos, equipid);
		}
	}
	
	/// <summary>
	/// Returns 0 when the partner or slot has no stored equipment.
	/// </summary>
	public static int GetOtherRoleEquipId(int partnerid, int pos)
	{
		int equipId = 0;
		if (mOtherRoleEquipTable[partnerid] != null){
			Hashtable temptable = (Hashtable)mOtherRoleEquipTable[partnerid];
			if (temptable[pos] !=null)
			{
				equipId = ((EquipInfoStru)temptable[pos]).Equipid;
			}
		}
		
		return equipId;
	}
	
	/// <summary>
	/// Searches every slot of every own partner and returns the first match in Hashtable
	/// enumeration order. When nothing matches, the result is the last entry examined, or a default
	/// struct if no equipment is stored, so callers compare its Equipid with the requested id.
	/// </summary>
	public static EquipInfoStru GetEquipInfobyid(int equipid)
	{
		EquipInfoStru eqstru = new EquipInfoStru();
		foreach (DictionaryEntry de in mEquipmentTable)
		{					
			Hashtable temptable = (Hashtable)de.Value;
			foreach (DictionaryEntry de1 in temptable)
			{					
				eqstru = (EquipInfoStru)de1.Value;
				if (eqstru.Equipid == equipid)
				{
					return eqstru;
				}
			}
		}		
		return eqstru;
	}
	
	/// <summary>
	/// Returns a default struct when the partner or slot is missing; partner ids must already use
	/// the 999 mapping.
	/// </summary>
	public static EquipInfoStru GetOtherPartnerEquipinfo(int partnerid,int pos)
	{
		EquipInfoStru eqstru = new EquipInfoStru();
		if (mOtherRoleEquipTable[partnerid] != null)
		{
			Hashtable temptable = (Hashtable)mOtherRoleEquipTable[partnerid];
			if (temptable[pos] !=null)
			{
				eqstru = (EquipInfoStru)temptable[pos];
			}
		}
		
		return eqstru;	
	}
	
	public static EquipInfoStru GetPartnerEquipinfo(int partnerid,int pos)
	{
		EquipInfoStru eqstru = new EquipInfoStru();
		if (mEquipmentTable[partnerid] != null)
		{
			Hashtable temptable = (Hashtable)mEquipmentTable[partnerid];
			if (temptable[pos] !=null)
			{
				eqstru = (EquipInfoStru)temptable[pos];
			}
		}
		
		return eqstru;	
	}
	
	/// <summary>
	/// Leaves both ref arguments unchanged when the partner or slot is missing.
	/// </summary>
	public static void GetPartnerEquipid(int partnerid,int pos,ref int equipid, ref int qhgrade)
	{
		if (mEquipmentTable[partnerid] != null)
		{					
			Hashtable temptable = (Hashtable)mEquipmentTable[partnerid];
			if (temptable[pos] !=null)
			{
				EquipInfoStru eqstru = (EquipInfoStru)temptable[pos];
				equipid = eqstru.Equipid;
				qhgrade = eqstru.Strengthengrade;
			}
		}
	}
	
	/// <summary>
	/// Instantiates the RoleObj prefab from Resources and places it at the given x and y with z set
	/// to -2.
	/// </summary>
	private static GameObject CreatePartnerObj(int id, float posX, float posY){
		GameObject pPartner = (GameObject)Instantiate(Resources.Load("RoleObj"), Vector3.zero, Quaternion.identity);
		Vector3 newPos = new Vector3(posX, posY, -2);
		pPartner.transform.position = newPos;	
		return pPartner;		
	}
	
	/// <summary>
	/// Moves every name label 0.4 units above the fight object at the same lineup position. The
	/// player's labels follow the attacker side and all other users follow the defender side. Each
	/// label list must have at least nine entries.
	/// </summary>
	public static void UpdatePartnerNameUI()
	{
		foreach (DictionaryEntry de in mPartnerNameObj) {
			int userid = (int)de.Key;
			List<GameObject> temploist = (List<GameObject>)de.Value;
			for (int i = 0; i<9; i++) {
				// Unity's bool conversion is false for destroyed objects, so positions whose label
				// was destroyed are skipped.
				if (temploist[i]) {
					GameObject tempParent = GetPartnerObj( 0, i);
					if (userid != GlobalObject.gMySelfId){
						tempParent = GetPartnerObj( 1, i);
					}
					if (tempParent){
						Vector3 temppos = tempParent.transform.position;
						temppos.y += 0.4f;
						temploist[i].transform.position = temppos;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Attack type 0 selects the player's objects and any other value selects the defender from
	/// GetDefenseId. That user must have a list in mFightPartnerObj with an entry at pos.
	/// </summary>
	public static GameObject GetPartnerObj(int attacktype,int pos)
	{
		GameObject Ppartner = null;
		int userid = GlobalObject.gMySelfId;
		if (attacktype != 0){
			userid = GetDefenseId();
		}
		List<GameObject> templist = (List<GameObject>)mFightPartnerObj[userid];
		if (templist[pos] != null){
			Ppartner = templist[pos];
		}
		return Ppartner;
	}
	
	/// <summary>
	/// During fight preparation the lineup only goes into the fight table and no UI is touched.
	/// Otherwise it replaces the stored lineup and reloads the lineup window if AdUI_BZ exists. The
	/// list is stored by reference, so the caller's later changes to it show up in the tables.
	/// </summary>
	public static void LoadParnterToList(int userid, List<int> partnerlist)
	{
        if (NewFightManager.getInstance().FightStartPrepare)
        {
            mFightLinetable[userid] = partnerlist;
            return;
        }
        mLineUptable[userid] = partnerlist;
        GameObject bzwnd = GameObject.Find("AdUI_BZ");
        if (bzwnd)
        {
            LoadLineUpUI();
        }
        LineupManager.UpdateBzZDL();
        MainUIManager.getInstance().UpdateFighting();
	}
	
	/// <summary>
	/// An unknown id returns a fixed placeholder name instead of throwing.
	/// </summary>
	public static string GetPartnerName(int id)
	{
		if (mPartnerInfoTable[id] == null) {
			return "新游";	
		}
		return ((PartnerInfoStruct)mPartnerInfoTable[id]).Name;
	}
    /// <summary>
    /// Attack type 0 reads the player's lineup; otherwise it reads the defender's, and it returns 0
    /// when there is no defender.
    /// </summary>
    public static int GetAllMaxLife(int attacktype, int pos)
    {
        int maxlife = 0;
        if (attacktype == 0)
        {
            maxlife = GetPartnerMaxLife(GlobalObject.gMySelfId, pos);
        }
        else
        {
            int defenseid = GetDefenseId();
            if (defenseid != 0)
            {
                maxlife = GetPartnerMaxLife(defenseid, pos);
            }
        }
        return maxlife;
    }
    /// <summary>
    /// The partner entry must exist, since unboxing a missing entry throws; for another user the
    /// inner table must exist as well.
    /// </summary>
    public static int GetPartnerNamegrade(int userid, int partnerid)
    {
        PlayerPartnerStru tempstru;
        int retgrade = 0;
        if (userid != GlobalObject.gMySelfId)
        {
            Hashtable temptable = (Hashtable)mOtherRolePartnerInfo[userid];
            tempstru = (PlayerPartnerStru)temptable[partnerid];
            retgrade = tempstru.Grade;
        }
        else
        {
            tempstru = (PlayerPartnerStru)mMyPartnerInfo[partnerid];
            retgrade = tempstru.Grade;
        }
        return retgrade;
    }
	/// <summary>
	/// Resolves the slot to an id. An empty slot gives 0, the main role gives the role life from
	/// RoleManager, and a partner gives its stored Maxlife. For another user the inner table and
	/// the partner entry must exist, while for the player a missing partner gives 0.
	/// </summary>
	private static int GetPartnerMaxLife(int userid, int pos)
	{
		int maxlife = 0;
		int lineupid = GetLineupPosid(pos,userid);
		if (lineupid == 0){
			return 0;
		}
		if (lineupid == 999){
			if(userid == GlobalObject.gMySelfId)
			{
                maxlife = RoleManager.getInstance().GetMainRoleLife();
			}else{
				maxlife = RoleManager.getInstance().GetOtherRoleLife(userid);
			}
			
		}else{
			PlayerPartnerStru tempstru;
			if (userid != GlobalObject.gMySelfId)
			{
				Hashtable temptable = (Hashtable)mOtherRolePartnerInfo[userid];
				tempstru = (PlayerPartnerStru)temptable[lineupid];
				maxlife = tempstru.Maxlife;
			}
			else 
			{
				if (mMyPartnerInfo[lineupid] != null){				
					tempstru = (PlayerPartnerStru)mMyPartnerInfo[lineupid];
					maxlife = tempstru.Maxlife;
				}			
			}	
		}
		return maxlife;
	}
    /// <summary>
    /// Does nothing in the helper (XyWnd) mode. Otherwise it walks all nine entries of
    /// mOpenPosgrade against IconBack1 to IconBack9 and shows or hides each slot's unlock icon. A
    /// LockTipsUpdate is added on first use and told the slot index, whether it is locked, and the
    /// grade needed.
    /// </summary>
    private static void SetLineupClosepos()
    {
        if (AdUI_BZUpdate.currWndType == (int)AdUI_BZUpdate.OpenWndType.XyWnd)
        {
            return;
        }
        GameObject temppobj = null;
        GameObject bzParent = AdUI_BZUpdate.currWndObj;
        int rolegrade = RoleManager.getInstance().GetMainRoleGrade();
        for (int i = 0; i < mOpenPosgrade.Length; i++)
        {
            int pos = i + 1;
            string parentname = "IconBack/IconBack" + pos;
            temppobj = bzParent.transform.FindChild(parentname).gameObject;
            if (temppobj)
            {
                Transform temptrans = temppobj.transform.FindChild("Icon");
                UISprite iconsp = temptrans.GetComponent<UISprite>();
                Transform locktrans = temppobj.transform.FindChild("bg_Lock");
                if (mOpenPosgrade[i] > rolegrade)
                {
                    temppobj.transform.FindChild("Icon_Unlock").gameObject.SetActive(false);
                    if(!locktrans.GetComponent<LockTipsUpdate>())
                    {
                        locktrans.gameObject.AddComponent<LockTipsUpdate>();
                    }
                    locktrans.GetComponent<LockTipsUpdate>().SetProp(i, true, mOpenPosgrade[i]);
                }
                else
                {
                    temppobj.transform.FindChild("Icon_Unlock").gameObject.SetActive(true);
                    if (!locktrans.GetComponent<LockTipsUpdate>())
                    {
                        locktrans.gameObject.AddComponent<LockTipsUpdate>();
                    }
                    locktrans.GetComponent<LockTipsUpdate>().SetProp(i, false, 0);
                }
            }
        }
    }
    /// <summary>
    /// Fills the nine main lineup slots from the player's lineup. Filled slots show the partner's
    /// or main role's icon and are registered with LineupManager. In the two friend modes, the
    /// first empty slot instead shows one helper friend: the FriendId argument in UiType1, or
    /// XyStart.friendId in UiType2. Later empty slots get the "Null" sprite.
    /// </summary>
    public static void LoadLineupData(GameObject pwndobj, int type = 0,int FriendId =0)
    {
        bool bFriend = false;
        for (int pos = 0; pos < 9; pos++)
        {            
            int tpos = pos + 1;
            Transform temptrans = pwndobj.transform.FindChild("IconBack" + tpos);
            if (temptrans != null)
            {
                Transform icontrans = temptrans.FindChild("Icon");
                UISprite iconsp = icontrans.GetComponent<UISprite>();
                int lineupid = GetLineupPosid(pos, GlobalObject.gMySelfId);
                if (lineupid != 0)
                {
                    string typename = string.Empty;
                    int rightId = lineupid;
                    if (lineupid != 999)
                    {
                        rightId = GetPartnerIconId(lineupid);
                        typename = GetPartnerName(lineupid);
                    }
                    else
                    {
                        typename = RoleManager.getInstance().GetMainRoleName();
                    }
                    
                    string iconname = IconManager.getInstance().GetLineIconName(rightId, lineupid);
                    iconsp.spriteName = iconname;
                    LineupManager.AddItem((int)LineupManager.ItemType.LineType, pos, lineupid, iconname);
                    // In either friend mode, the own slots get a drag id of 0.
                    if (type == (int)LineupManager.ItemType.UiType1 || type == (int)LineupManager.ItemType.UiType2)
                    {
                        temptrans.GetComponent<LineDragUpdate>().dragid = 0;
                    }
                }
                else if (type == (int)LineupManager.ItemType.UiType1 && !bFriend)
                {
                    if (!bFriend)
                    {
                        string typename = string.Empty;
                        int rightId = FriendId;
                        lineupid = FriendId;;
                        typename = FriendManager.GetFriendName(FriendId);
                        string iconname = IconManager.getInstance().GetOtherLineIconName(FriendId,0);
                        iconsp.spriteName = iconname;
                        LineupManager.AddItem((int)LineupManager.ItemType.XyType, pos, FriendId, iconname);
                        bFriend = true;                       
                        // The continue skips the common ChangeLienupItem below, which would
                        // otherwise reset this slot to LineType.
                        ChangeLienupItem(temptrans.gameObject, lineupid, (int)LineupManager.ItemType.XyType,pos);
                        temptrans.FindChild("Icon_Unlock/bg2").GetComponent<UISprite>().spriteName = "B_panel_icon2";  
                        continue;
                    }
                }
                else if (type == (int)LineupManager.ItemType.UiType2  && !bFriend)
                {
                    if (!bFriend)
                    {
                        string typename = string.Empty;
                        FriendId = XyStart.friendId;
                        int rightId = XyStart.friendId;
                        lineupid = XyStart.friendId;;
                        typename = FriendManager.GetFriendName(FriendId);
                        string iconname = IconManager.getInstance().GetOtherLineIconName(FriendId, 0);
                        iconsp.spriteName = iconname;
                        LineupManager.AddItem((int)LineupManager.ItemType.XyType, pos, FriendId, iconname);
                        bFriend = true;    
                        ChangeLienupItem(temptrans.gameObject, lineupid, (int)LineupManager.ItemType.XyType,pos, true);
                        temptrans.FindChild("Icon_Unlock/bg2").GetComponent<UISprite>().spriteName = "B_panel_icon2";  
                        continue;
                    }
                }
                else
                {
                    iconsp.spriteName = "Null";
                }
                // Own and empty slots are both registered as LineType, which also gives them the
                // normal background.
                ChangeLienupItem(temptrans.gameObject, lineupid, (int)LineupManager.ItemType.LineType,pos);
            }
        }
        // Order is refreshed first, and team info is updated after every slot is registered.
        LineupItem.refreshOrder();
        LineupManager.UpdateTeamInfo();
    }
	/// <summary>
	/// Lock state is applied before the data so icons land on correctly shown slots. Lineup data is
	/// loaded only in the main window mode, and the list of spare partners is refreshed in every
	/// mode.
	/// </summary>
	public static void LoadLineUpUI()
	{
        SetLineupClosepos();

		if (AdUI_BZUpdate.currWndType == (int)AdUI_BZUpdate.OpenWndType.MianWnd)
		{
			GameObject temppobj = AdUI_BZUpdate.currWndObj;
            temppobj = temppobj.transform.FindChild("IconBack").gameObject;
            LoadLineupData(temppobj); 
		}
		refreshTreamList();
	}
    /// <summary>
    /// Resets the eight list slots to empty ListType entries. It then packs owned partners that are
    /// neither in the lineup nor in State 0 into the slots from index 0, in Hashtable enumeration
    /// order. A partner beyond the available IconBack children is skipped because the lookup
    /// returns null, and the index does not advance.
    /// </summary>
    public static void refreshTreamList()
    {
        GameObject bzParent = GameObject.Find("AdUI_BZ");
        if (!bzParent)
        {
            return;
        }
        bzParent = bzParent.transform.FindChild("LeftBack/IconBack").gameObject;
        bool candrop = false;
        // List slots accept drops only in the main window mode.
        if (AdUI_BZUpdate.currWndType == (int)AdUI_BZUpdate.OpenWndType.MianWnd)
        {
            candrop = true;
        }
        for (int pos = 0; pos < 8; pos++)
        {
            Transform temptrans = bzParent.transform.FindChild("IconBack" + (pos + 1).ToString());
            temptrans.GetComponent<LineDragUpdate>().canDrop = candrop;
            if (temptrans != null)
            {
                Transform icontrans = temptrans;
                ChangeLienupItem(temptrans.gameObject, 0, (int)LineupManager.ItemType.ListType,pos);
                icontrans = temptrans.FindChild("Icon");
                UISprite iconsp = icontrans.GetComponent<UISprite>();
                iconsp.spriteName = "Null";
            }
        }
      
        int i = 0;
        foreach (DictionaryEntry de in mMyPartnerInfo)
        {
            
            int partnerkey = (int)de.Key;
            
            if (GetInLineup(partnerkey))
            {
                continue;
            }

            if (de.Value != null)
            {
				PlayerPartnerStru pastru = (PlayerPartnerStru)de.Value;
                if (pastru.State == 0)
                {
                    continue;
                }
                Transform temptrans = bzParent.transform.FindChild("IconBack" + (i + 1).ToString());
                if (temptrans != null)
                {
                    Transform icontrans = temptrans;
					ChangeLienupItem(temptrans.gameObject, pastru.Id, (int)LineupManager.ItemType.ListType,i);
                    icontrans = temptrans.FindChild("Icon");
                    UISprite iconsp = icontrans.GetComponent<UISprite>();
					int iconid = GetPartnerIconId(pastru.Id);
                    string iconname = IconManager.getInstance().GetLineIconName(iconid, pastru.Id);
                    iconsp.spriteName = iconname;
					
                    LineupManager.AddItem((int)LineupManager.ItemType.ListType, i, pastru.Id, iconname);
                    i++;
                }
            }
        }
    }
    /// <summary>
    /// Reloads the main lineup slots from AdUI_BZUpdate.currWndObj in one of the friend modes, with
    /// the helper's id.
    /// </summary>
    public static void LoadXyLineUpUI(int XyFriendId,int type)
    {
        GameObject temppobj = GameObject.Find("AdUI_BZ");
        temppobj = AdUI_BZUpdate.currWndObj.transform.FindChild("IconBack").gameObject;
        LoadLineupData(temppobj, type, XyFriendId);
    }
    /// <summary>
    /// Checks all nine slots of the player's lineup. A player with no stored lineup reads 0 in
    /// every slot, so an id of 0 returns true whenever a slot is empty or no lineup exists.
    /// </summary>
    public static bool GetInLineup(int id)
    {
		for (int pos = 0; pos < 9; pos++){
			if(GetLineupPosid(pos, GlobalObject.gMySelfId) == id){
				return true;
			}
		}
		return false;
    }
	/// <summary>
	/// The count includes the main role (999) as well as partners.
	/// </summary>
	public static int GetLineupPartnerNum()
	{
		int num = 0;
		for (int pos = 0; pos < 9; pos++){
			if(GetLineupPosid(pos, GlobalObject.gMySelfId) != 0){
				num ++;
			}
		}
		return num;
	}
    /// <summary>
    /// Sets the drag component's type, id and index, and always sets its place to UiType1. The slot
    /// background changes only for LineType, which is why the helper slot, passed as XyType, has
    /// its background set by the caller.
    /// </summary>
    private static void ChangeLienupItem(GameObject obj, int id, int type, int index, bool isFriend =false)
    {
        if (obj)
		{
			obj.GetComponent<LineDragUpdate>().type = type;
			obj.GetComponent<LineDragUpdate>().id = id;
            obj.GetComponent<LineDragUpdate>().index = index;
			obj.GetComponent<LineDragUpdate>().place = (int)LineupManager.ItemType.UiType1;
            if (type == (int)LineupManager.ItemType.LineType)
            {
                if (isFriend)
                {
                    obj.transform.FindChild("Icon_Unlock/bg2").GetComponent<UISprite>().spriteName = "B_panel_icon2";
                }
                else
                {
                    obj.transform.FindChild("Icon_Unlock/bg2").GetComponent<UISprite>().spriteName = "B_panel_icon0";  
                }
            }
		}
    }
    /// <summary>
    /// Leaves pastru unchanged when the partner is not owned, unlike the overload that returns a
    /// zeroed struct.
    /// </summary>
    public static void GetMyPartnerInfo(int pid, ref PlayerPartnerStru pastru)
    {
        if (mMyPartnerInfo[pid] != null)
        {
            pastru = (PlayerPartnerStru)mMyPartnerInfo[pid];
        }
    }
	/// <summary>
	/// Returns 0 when the user has no lineup; pos must be within the stored list.
	/// </summary>
	public static int GetLineupPosid(int pos, int userid)
	{
		List<int> templist = (List<int>)mLineUptable[userid];
		if (templist != null){
			return templist[pos];
		}
		return 0;
	}
    public static int GetFightLinePosid(int pos, int userid)
    {
        List<int> templist = (List<int>)mFightLinetable[userid];
        if (templist != null)
        {
            return templist[pos];
        }
        return 0;
    }
    /// <summary>
    /// Returns the stored list itself, not a copy, so changes to the result change the lineup; an
    /// unknown user gets a new empty list.
    /// </summary>
    public static List<int> GetLineByid(int userid)
    {
        List<int> LineList = new List<int>();
        if (mLineUptable[userid] != null)
        {
            LineList = (List<int>)mLineUptable[userid];
        }
        return LineList;
    }

	/// <summary>
	/// Returns the last key in the fight table that is not the player's id, or 0 when there is
	/// none. With more than one other user, the id returned depends on Hashtable order.
	/// </summary>
	public static int GetDefenseId()
	{
		int tuserid = 0;
		foreach (DictionaryEntry de in mFightLinetable) {
			if ((int)de.Key != GlobalObject.gMySelfId){
				tuserid = (int)de.Key;
			}
		}
		return tuserid;
	}
	
	/// <summary>
	/// Lists a prefab name for every filled fight slot of every user, in table order and with
	/// duplicates kept. The main role uses the player's own school and sex when openFight is set,
	/// and otherwise the fight role info of the user whose lineup contains it. Partners map to
	/// "monster_" plus their config icon id, and empty slots are skipped.
	/// </summary>
	public static List<string> GetLineAllPrefabname()
	{
		List<string> templist = new List<string>();
		int career = 0;
		int sex = 0;
		string prefabname = string.Empty;
		foreach (DictionaryEntry de in mFightLinetable) {
			int tuserid = (int)de.Key;
			List<int> tempinfo = (List<int>)de.Value;
			for(int i=0;i<tempinfo.Count;i++){
				int objid = tempinfo[i];
				if (objid == 999){
                    if (NewFightManager.getInstance().openFight)
                    {
                        career = RoleManager.getInstance().GetMyRoleSchool();
                        sex = RoleManager.getInstance().GetMainRoleSex();
                    }
                    else
                    {
                        RoleManager.RoleInfoStruct fightstru = RoleManager.getInstance().GetFightRoleInfo(tuserid);
                        career = fightstru.School;
                        RoleManager.RoleInfoStruct sexstru = RoleManager.getInstance().GetFightRoleInfo(tuserid);
                        sex = sexstru.Sex;
                    }
                    
					prefabname = RoleManager.getInstance().GetPrefabname(career,sex);
					templist.Add(prefabname);
				}else if( objid != 0){
                    int temptype = GetPartnerIconId(objid);
					templist.Add("monster_" + temptype);
				}
			}
		}
		return templist;
	}
    /// <summary>
    /// Destroys the fight object at one position, unless it is the main role object, and always
    /// destroys the name label there. The list entries keep their destroyed references, which Unity
    /// then treats as null.
    /// </summary>
    public static void DestroyPartnerByPos(int attacktype, int pos)
    {
        GameObject Ppartner = null;
        int userid = GlobalObject.gMySelfId;
        if (attacktype != 0)
        {
            userid = GetDefenseId();
        }
        List<GameObject> templist = (List<GameObject>)mFightPartnerObj[userid];
        if (RoleManager.getInstance().GetMainRoleObj() != templist[pos])
        {
            Destroy(templist[pos]);
        }
        templist = (List<GameObject>)mPartnerNameObj[userid];
        Destroy(templist[pos]);
    }

	/// <summary>
	/// Destroys all name labels and all fight objects except the main role object, then clears both
	/// tables so later lookups start empty.
	/// </summary>
	public static void DestroyAllPartner()
	{
	    foreach (DictionaryEntry de in mPartnerNameObj) {
			List<GameObject> templist = (List<GameObject>)de.Value;
			for(int i=0;i<templist.Count;i++)
			{
					GameObject parent = templist[i];
					Destroy(parent);
					parent = null;
			}
	    }
		if (mPartnerNameObj != null){
			mPartnerNameObj.Clear();
		}
        foreach (DictionaryEntry de in mFightPartnerObj) {
			List<GameObject> templist = (List<GameObject>)de.Value;
			for(int i=0;i<templist.Count;i++)
			{
                if (RoleManager.getInstance().GetMainRoleObj() != templist[i])
                {
                    Destroy(templist[i]);
                }
			}
	    }
		if (mFightPartnerObj != null){
			mFightPartnerObj.Clear();
		}
	}
	
	/// <summary>
	/// Clears own stats, other roles' stats and own equipment. Config, prestige, lineups and the
	/// viewed-role equipment are kept.
	/// </summary>
	public static void ClearPartnerdata()
	{
	   if (mMyPartnerInfo != null){
			mMyPartnerInfo.Clear();
		}
		if (mOtherRolePartnerInfo != null){
			mOtherRolePartnerInfo.Clear();
		}
		if (mEquipmentTable != null){
			mEquipmentTable.Clear();
		}
	}
	
	public static void ClearOtherRolePartnerdata(){
        if (mOtherRoleEquipTable != null)
        {
            mOtherRoleEquipTable.Clear();
        }
    }
    /// <summary>
    /// Forgets one other role's partner stats; its equipment in mOtherRoleEquipTable stays.
    /// </summary>
    public static void DestoryRolePartnerdata(int roleid)
    {
        mOtherRolePartnerInfo.Remove(roleid);
    }

    /// <summary>
    /// Clears both the normal and the fight lineups.
    /// </summary>
    public static void ClearLineUpInfo()
    {
        mLineUptable.Clear();
        ClearFightline();
    }
    public static void ClearFightline()
    {
        mFightLinetable.Clear();
    }
    /// <summary>
    /// Sorts grades in descending order and moves the ids in step. Only a strictly smaller grade
    /// swaps, so equal grades keep their order. Grades [3,9,5] with ids [a,b,c] become [9,5,3] and
    /// [b,c,a]. idArray must be at least as long as gradeArray.
    /// </summary>
    public static void BubbleSort(int[] gradeArray, int[] idArray)
    {
        for (int i = 0; i < gradeArray.Length; ++i)
        {
            for (int j = 0; j < gradeArray.Length - 1 - i; ++j)
            {
                if (gradeArray[j] < gradeArray[j + 1])
                {
                    Swap(ref gradeArray[j], ref gradeArray[j + 1]);
                    Swap(ref idArray[j], ref idArray[j + 1]);
                }
            }
        }
    }
    private static void Swap(ref int left, ref int right)
    {
        int swap = left;
        left = right;
        right = swap;
    }

    public static bool GetifMyParter(int id)
    {
        if (mMyPartnerInfo[id] != null)
            return true;
		else
			return false;
    }

    /// <summary>
    /// An unknown partner returns 1, not 0.
    /// </summary>
    public static int getPartnerExp(int id)
    {
        PlayerPartnerStru pStru;
        if (mMyPartnerInfo[id] != null){
            pStru = (PlayerPartnerStru)mMyPartnerInfo[id];
            return pStru.Exp;
        }
        return 1;
    }

    public static int getPartnerExpUp(int id)
    {
        PlayerPartnerStru pStru;
        if (mMyPartnerInfo[id] != null){
            pStru = (PlayerPartnerStru)mMyPartnerInfo[id];
            return pStru.UpdateExp;
        }
        return 1;
    }

    /// <summary>
    /// An unknown partner returns 1 as its level.
    /// </summary>
    public static int getPartnerLevel(int id)
    {
        PlayerPartnerStru pStru;
        if (mMyPartnerInfo[id] != null){
            pStru = (PlayerPartnerStru)mMyPartnerInfo[id];
            return pStru.Grade;
        }
        return 1;
    }
    /// <summary>
    /// Rebuilds mPartnerSortid in two parts and returns early when the player has no lineup. The
    /// first part is every lineup slot sorted by level, with the main role given 9999 so it comes
    /// first; empty slots rank at level 1 through getPartnerLevel. The second part is owned
    /// partners outside the lineup with State 1, sorted by grade.
    /// </summary>
    public static void InitPartnerSort() 
    {
        int i = 0;
        List<int> tList = (List<int>)mLineUptable[GlobalObject.gMySelfId];
        if (tList == null) {
            return;
        }

        mPartnerSortid.Clear();

        int[] gradeList = new int[tList.Count];
        int[] idList = new int[tList.Count];
        i = 0;
        for (; i < tList.Count;i++ )
        {
            if (tList[i] == 999)
            {
                gradeList[i] = 9999;
            }
            else
            {
                gradeList[i] = getPartnerLevel(tList[i]);
            }
            idList[i] = tList[i];
        }
        BubbleSort(gradeList, idList);
        i = 0;
        for (; i < idList.Length; i++)
        {
            mPartnerSortid.Add(idList[i]);
        }

        // The second part uses fixed nine-entry arrays, so unused entries stay at id 0 and grade 0
        // and sort to the end; getPartnerList later strips these zero ids.
        gradeList = new int[9];
        idList = new int[9];
        i = 0;
        foreach (DictionaryEntry de in mMyPartnerInfo)
        {
            int partnerkey = (int)de.Key;
            bool find = false;
            for (int j = 0; j < tList.Count;j++ )
            {
                if (tList[j] == partnerkey)
                {
                    find = true;
                }
            }
            if (find == true)
            {
                continue;
            }
            if (inTeam(partnerkey) != 3)
            {
                continue;
            }
            PlayerPartnerStru pStru = (PlayerPartnerStru)de.Value;
            gradeList[i] = pStru.Grade;
            idList[i] = partnerkey;
            i++;
        }
        BubbleSort(gradeList, idList);
        i = 0;
        for (; i < idList.Length; i++)
        {
            mPartnerSortid.Add(idList[i]);
        }
		mPartnerStateidlist[0] = 102;
		mPartnerStateidlist[1] = 101;

    }

    /// <summary>
    /// Creates one entry per id in mPartnerSortid under either the role window or the LB window,
    /// skipping empty slots, the main role and ids not owned by the player. Entries are numbered
    /// from 1. InitPartnerSort must run first, and the stats always come from the player's own
    /// partners, whatever roleid is passed.
    /// </summary>
    public static void AddParternToRoleWnd(int roleid, bool isRoleWnd = true)
    {
        GameObject ppanrent = null;
        if (isRoleWnd == true)
        {
            if (roleid != GlobalObject.gMySelfId)
            {
                ppanrent = RoleManager.getInstance().mRoleWndObj;
            }
            else
            {
                ppanrent = RoleManager.getInstance().mRoleWndObj;
            }
        }
        else
        {
            ppanrent = LBManager.getInstance().mLBWndObj;
        }
        int sort = 1;
        for (int i = 0; i < mPartnerSortid.Count; i++)
        {
            int partnerkey = mPartnerSortid[i];
            if (partnerkey == 0 || partnerkey == 999)
            {
                continue;
            }
            if (mMyPartnerInfo[partnerkey] != null)
            {
                PlayerPartnerStru temppstru = (PlayerPartnerStru)mMyPartnerInfo[partnerkey];
                string name = PartnerManager.GetPartnerName(partnerkey);
                AllObjBaseClass.CreateParterIns(roleid, temppstru.Id, name, "Lv." + temppstru.Grade, sort++, ppanrent);
            }
        }
    }
    /// <summary>
    /// Removes zero ids in place, walking backwards so each removal does not shift entries not yet
    /// visited. It returns the live list.
    /// </summary>
    public static List<int> getPartnerList()
    {
        for (int i = mPartnerSortid.Count - 1; i >= 0; i--)
        {
            int tpid = mPartnerSortid[i];
            if (tpid == 0)
            {
                mPartnerSortid.RemoveAt(i);
            }
        }
        return mPartnerSortid;
    }

    /// <summary>
    /// Returns the prestige threshold of the partner's stage, or 0 for an unknown partner; a stage
    /// missing from the prestige table throws.
    /// </summary>
    public static int getmPrestige(int id)
    {
        int retPre = 0;
        if (mPartnerInfoTable[id] != null)
        {
            PartnerInfoStruct pPartner = (PartnerInfoStruct)mPartnerInfoTable[id];
            retPre = ((PrestigeStru)mPrestige[pPartner.Stage]).Prestige;
        }
        return retPre;
    }

    /// <summary>
    /// Returns a default struct for an unknown id, whereas getPartnerInfo and the single-field
    /// getters below unbox directly and throw.
    /// </summary>
    public static PartnerInfoStruct GetPartnerInfo(int id)
    {
        PartnerInfoStruct pPartner = new PartnerInfoStruct();
        if (mPartnerInfoTable[id] != null)
        {
            pPartner = (PartnerInfoStruct)mPartnerInfoTable[id];   
        }
        return pPartner;
    }

    public static int getConstitution(int id)
    {
        return ((PartnerInfoStruct)mPartnerInfoTable[id]).Constitution;
    }

    public static string getFamilyName(int id)
    {
        int familyid = GetPartnerFamilyid(id);
        string rname = FamilyManager.getInstance().GetFamilyName(familyid);
        return rname;
    }

    /// <summary>
    /// An owned partner gives its live Maxlife; otherwise the config life is used, which throws for
    /// an id that is not in the config.
    /// </summary>
    public static int getMyLife(int id)
    {
        if (mMyPartnerInfo[id] == null)
        {
            return ((PartnerInfoStruct)mPartnerInfoTable[id]).life;
        }
        return ((PlayerPartnerStru)mMyPartnerInfo[id]).Maxlife;
    }

    public static int getMethod(int id)
    {
        return ((PartnerInfoStruct)mPartnerInfoTable[id]).Method;
    }

    public static string getSkillDesc(int id)
    {
        PartnerInfoStruct pP = (PartnerInfoStruct)mPartnerInfoTable[id];
        return FightSkillManager.getInstance().GetSkillDesc(pP.Skillid);
    }

    public static string getName(int id)
    {
        if (mPartnerInfoTable[id] == null)
        {
            return string.Empty;    
        }
        return ((PartnerInfoStruct)mPartnerInfoTable[id]).Name;
    }

    public static int getPower(int id)
    {
        return ((PartnerInfoStruct)mPartnerInfoTable[id]).Power;
    }

    public static string getSkillName(int id)
    {
        if (mPartnerInfoTable[id] == null)
        {
            return string.Empty;    
        }
        PartnerInfoStruct pP = (PartnerInfoStruct)mPartnerInfoTable[id];
        return FightSkillManager.getInstance().GetSkillNmae(pP.Skillid);
    }

    public static int getSpiritforce(int id)
    {
        return ((PartnerInfoStruct)mPartnerInfoTable[id]).Spiritforce;
    }
    public static int getMoney(int id)
    {
        return ((PartnerInfoStruct)mPartnerInfoTable[id]).money;
    }

    /// <summary>
    /// Returns 0 when the partner is not owned, 3 when it is owned with State 1, and 1 for any
    /// other state. ShowCanZmPartner passes this value as the slot type, alongside its own 2 for
    /// locked partners.
    /// </summary>
    public static int inTeam(int id)
    {
        if (mMyPartnerInfo[id] == null)
        {
            return 0;
        }
        if (((PlayerPartnerStru)mMyPartnerInfo[id]).State == 1)
        {
            return 3;
        }
        return 1;
    }
	
	/// <summary>
	/// Counts owned partners with State 1, leaving out the keys 0 and 999.
	/// </summary>
	public static int gerMyPartnerNum()
	{
		int num = 0;
		foreach (DictionaryEntry de in mMyPartnerInfo)
		{	
            PlayerPartnerStru pStru = (PlayerPartnerStru)de.Value;
			int partnerKey = (int)de.Key;
			if (partnerKey != 0 && partnerKey != 999 && pStru.State == 1)
			{
				num ++;
			}
		}
		return num;
	}
	
    /// <summary>
    /// Checks levels 1 to Count-1 in order and returns the first threshold above pre, or the last
    /// one checked if none is above. With levels 0:0, 1:100, 2:300 and 3:600 (Count 4), a pre of
    /// 350 returns 600, and a pre of 700 also returns 600. Levels must be numbered without gaps,
    /// since a missing level throws when unboxed.
    /// </summary>
    public static int getNextPre(int pre)
    {
        int ret = 0;
        for (int i = 1; i < mPrestige.Count; i++)
        {
            ret = ((PrestigeStru)mPrestige[i]).Prestige;
            if (pre < ret)
            {
                return ret;
            }
        }
        return ret;
    }

    /// <summary>
    /// Returns the threshold of the level above grade; that level must exist in the table.
    /// </summary>
    public static int getGradePre(int grade)
    {
        return ((PrestigeStru)mPrestige[grade+1]).Prestige;
    }

    /// <summary>
    /// Returns 0 for an id missing from the config, which includes the main role unless 999 is
    /// configured.
    /// </summary>
    public static int GetPartnerIconId(int partnerid)
    {
        
        int iconid = 0;
        if (mPartnerInfoTable[partnerid] != null)
        {
            iconid = ((PartnerInfoStruct)mPartnerInfoTable[partnerid]).icon;
        }
        return iconid;
    }
    /// <summary>
    /// Builds a three-line tooltip of name, grade and family name, using [RRGGBB]...[-] color tags.
    /// Type 0 is the main role, 1 the helper from XyStart.friendId, 2 a monster (name only, with
    /// grade 0 and family 0), and 9 an owned partner. Any other type gives an empty name.
    /// </summary>
    public static string GetPartnerTooltip(int partnerid,int type)
    {
        string tooldesc = string.Empty;
        int grade = 0;
        int askill = 0;
        string skillname = string.Empty;
        int phylife = 0;
        int powerinterval = 0;
        int spiritinterval = 0;
        int methodinterval = 0;
        int constitutioninterval = 0;
        if (type == 0)
        {
            tooldesc = RoleManager.getInstance().GetMainRoleInfo().Name;
            grade = RoleManager.getInstance().GetMainRoleInfo().Grade;
            askill = RoleManager.getInstance().GetMainRoleInfo().School;
            RoleManager.RoleInfoStruct fightstru = RoleManager.getInstance().GetMainRoleInfo();
            skillname = MyRoleWnd.Getjineng(askill);
            phylife = fightstru.Life;
            RoleManager.RoleInfoStruct powerangestru = RoleManager.getInstance().GetMainRoleInfo();
            powerinterval = powerangestru.Power;
            RoleManager.RoleInfoStruct spiritangestru = RoleManager.getInstance().GetMainRoleInfo();
            spiritinterval = spiritangestru.Spiritforce;
            RoleManager.RoleInfoStruct methodangestru = RoleManager.getInstance().GetMainRoleInfo();
            methodinterval = methodangestru.Method;
            RoleManager.RoleInfoStruct constangestru  = RoleManager.getInstance().GetMainRoleInfo();
            constitutioninterval = constangestru.Constitution;
        }else if(type == 1){
            tooldesc = FriendManager.GetFriendName(XyStart.friendId);
            grade = FriendManager.GetFriendGrade(XyStart.friendId);
            askill = FriendManager.GetFriendProfession(XyStart.friendId);
        }else if(type == 2){
            tooldesc = MonsterManager.getInstatce().GetMonsterName(partnerid);
        }
        else if (type == 9)
        {
            tooldesc = GetPartnerName(partnerid);
            grade = GetMyPartnerInfo(partnerid).Grade;
            askill = GetPartnerFamilyid(partnerid);
            skillname = getSkillName(partnerid);
            phylife = GetMyPartnerInfo(partnerid).Maxlife;
            powerinterval = GetMyPartnerInfo(partnerid).Power;
            spiritinterval = GetMyPartnerInfo(partnerid).Spiritforce;
            methodinterval = GetMyPartnerInfo(partnerid).Method;
            constitutioninterval = GetMyPartnerInfo(partnerid).Constitution;
        }
        string strres = "  [FF0000]" + tooldesc + "[-]";
        strres += " \n[00FFFF]等级:[-] " + grade;
        strres += " \n职业: " + FamilyManager.getInstance().GetFamilyName(askill);
        return strres;
    }
    /// <summary>
    /// Returns the stored partner ids of one role in Hashtable order, or an empty list for an
    /// unknown role.
    /// </summary>
    public static List<int> GetOtherPartnerlist(int userid)
    {
        List<int> partnerlist = new List<int>();
        if (mOtherRolePartnerInfo[userid] != null)
        {
            Hashtable temptable = (Hashtable)mOtherRolePartnerInfo[userid];
            foreach (DictionaryEntry de in temptable)
            {
                PlayerPartnerStru tempstru = (PlayerPartnerStru)de.Value;
                partnerlist.Add(tempstru.Id);
            }
        }
        return partnerlist;
    }
    /// <summary>
    /// Leaves partnerstru unchanged for an unknown role. For a known role without this partner,
    /// unboxing the missing entry throws.
    /// </summary>
    public static void GetOtherPartnerStru(int userid, int partnerid, ref PlayerPartnerStru partnerstru)
    {
        if (mOtherRolePartnerInfo[userid] != null)
        {
            Hashtable temptable = (Hashtable)mOtherRolePartnerInfo[userid];
            partnerstru = (PlayerPartnerStru)temptable[partnerid];
        }
    }
	
	/// <summary>
	/// The player's own user id is mapped to the main role key 999, and the partner and slot must
	/// both be stored. Only the item name, strengthening grade and the five base stats that are
	/// non-zero are listed; the rating stats are not included.
	/// </summary>
	public static string getPartnerEquipTip(int partnerId,int pos)
	{
		partnerId = partnerId == GlobalObject.gMySelfId ? 999 : partnerId;
		EquipInfoStru eqstru  = new PartnerManager.EquipInfoStru();
		Hashtable temptable = (Hashtable)mEquipmentTable[partnerId];
		eqstru = (EquipInfoStru)temptable[pos];		
		int ePid = eqstru.Equipid;
		int qhGrade = eqstru.Strengthengrade;
		int maxlife = eqstru.Maxlife;
		int wlattack = eqstru.Physicattack;
		int wldefense = eqstru.Physicdefense;
		int fsattack = eqstru.Magicattack;
		int fsdefense = eqstru.Magicdefense;
		
		string tooldesc = string.Empty;
		tooldesc += " [FF0000]" + EquipManager.GetEquipName(ePid) + "[-]\n";
		if (qhGrade != 0){
			tooldesc += " [00FFFF]强化等级: " + Convert.ToString(qhGrade) +"级[-]\n";
		}
		if (maxlife != 0){
			tooldesc += " [FFAA00]生命上限: +" + Convert.ToString(maxlife) + "[-]\n";
		}
		if (wlattack != 0){
			tooldesc += " [FFAA00]物理攻击: +" + Convert.ToString(wlattack) + "[-]\n";
		}
		if (wldefense != 0){
			tooldesc += " [FFAA00]物理防御: +" + Convert.ToString(wldefense) + "[-]\n";
		}
		if (fsattack != 0){
			tooldesc += " [FFAA00]法术攻击: +" + Convert.ToString(fsattack) + "[-]\n";
		}
		if (fsdefense != 0){
			tooldesc += " [FFAA00]法术防御: +" + Convert.ToString(fsdefense) + "[-]\n";
		}
		return tooldesc;
	}
	
	public static string getOtherPartnerEquipTip(int roldId, int partnerId,int pos)
	{
		// The viewed role's own id is mapped to 999 to match the key SavePartnerEquipment uses for
		// its main role; the slot must be stored.
		partnerId = partnerId == roldId  ? 999 : partnerId;
		EquipInfoStru eqstru  = new PartnerManager.EquipInfoStru();
		Hashtable temptable = (Hashtable)mOtherRoleEquipTable[partnerId];
		eqstru = (EquipInfoStru)temptable[pos];		
		int ePid = eqstru.Equipid;
		int qhGrade = eqstru.Strengthengrade;
		int maxlife = eqstru.Maxlife;
		int wlattack = eqstru.Physicattack;
		int wldefense = eqstru.Physicdefense;
		int fsattack = eqstru.Magicattack;
		int fsdefense = eqstru.Magicdefense;
		
		string tooldesc = string.Empty;
		tooldesc += " [FF0000]" + EquipManager.GetEquipName(ePid) + "[-]\n";
		if (qhGrade != 0){
			tooldesc += " [00FFFF]强化等级: " + Convert.ToString(qhGrade) +"级[-]\n";
		}
		if (maxlife != 0){
			tooldesc += " [FFAA00]生命上限: +" + Convert.ToString(maxlife) + "[-]\n";
		}
		if (wlattack != 0){
			tooldesc += " [FFAA00]物理攻击: +" + Convert.ToString(wlattack) + "[-]\n";
		}
		if (wldefense != 0){
			tooldesc += " [FFAA00]物理防御: +" + Convert.ToString(wldefense) + "[-]\n";
		}
		if (fsattack != 0){
			tooldesc += " [FFAA00]法术攻击: +" + Convert.ToString(fsattack) + "[-]\n";
		}
		if (fsdefense != 0){
			tooldesc += " [FFAA00]法术防御: +" + Convert.ToString(fsdefense) + "[-]\n";
		}
		return tooldesc;	
	}
	
    public static PartnerInfoStruct getPartnerInfo(int partnerId)
    {
        return (PartnerInfoStruct)mPartnerInfoTable[partnerId];
    }
   public static EquipInfoStru getOtherPartnerEquip(int roldId, int partnerId, int pos)
   {
      // Uses the same 999 mapping with no fallback, so a missing partner or slot throws.
      partnerId = partnerId == roldId ? 999 : partnerId;
      EquipInfoStru eqstru = new PartnerManager.EquipInfoStru();
      Hashtable temptable = (Hashtable)mOtherRoleEquipTable[partnerId];
      eqstru = (EquipInfoStru)temptable[pos];
      return eqstru;
   }
    /// <summary>
    /// The main role's id in lineups and equipment tables; Partner_Type below gives the same value.
    /// </summary>
    public enum PartnerId { MAINROLE = 999 }
    public enum Partner_Type { pm_Player = 999 }   //主角在伙伴表中的id
    //取得角色整张图(主角按门派性别)
    public static string getRoleIcon(int id)
    {
        // The main role, whether given as 999 or as the player's user id, uses an image chosen by
        // school and sex; any other id asks IconManager by id with school and sex set to 0.
        if (id == (int)PartnerId.MAINROLE || id == GlobalObject.gMySelfId)
        {
            return IconManager.getInstance().GetRoleImg(RoleManager.getInstance().GetMyRoleSchool(), RoleManager.getInstance().GetMainRoleSex());
        }
        return IconManager.getInstance().GetRoleImg(0, 0, id);
    }
}
