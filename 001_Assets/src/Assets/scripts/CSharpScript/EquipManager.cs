/*
 * Keeps two static lookup tables built from text data rows, both keyed by equipment id: one of
 * base equipment records and one of starting attribute records. Each loader is called once per row
 * with a header array and a value array and matches values to fields by header name, so column
 * order matters only for name and class. Every lookup reads these shared tables and falls back to
 * 0, an empty string or an untouched ref argument for an id that was never loaded, so rows must be
 * loaded before any query. getRoleEquipValue is the exception: it sums the stats of worn equipment
 * taken from RoleManager or PartnerManager.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//装备管理类
public class EquipManager : MonoBehaviour {
	/// <summary>
	/// One row of the base table. The trailing comments do not always match the source columns:
	/// need_level fills gradeneed, need_family fills proneed, place fills pos, value fills price
	/// and mat_en fills lastid.
	/// </summary>
	public struct EquipInfoStruct
	{
		public int equipid;			//id
		public int outer;           //Outer
		public string icon;         //Icon
		public int gradeneed;       //Gradeneed
		public int proneed;         //Proneed
		public int pos;             //Pos
		public int price;           //Price
		public int intensify;       //Intensify
		public int maxlife;         //Maxlife
		public int wlattack;        //Wlattack
		public int wldefense;       //Wldefense
		public int fsattack;        //Fsattack
		public int fsdefense;       //Fsdefense
		/// <summary>
		/// The grade fields mzgrade to bsgrade are filled from the ap, dp, pp, bp, crit, tenacity,
		/// wreck and slay columns, in that order.
		/// </summary>
		public int mzgrade;         //Mzgrade
		public int sbgrade;         //Sbgrade
		public int zjgrade;         //Zjgrade
		public int gdgrade;         //Gdgrade
		public int bjgrade;         //Bjgrade
		public int rxgrade;         //Rxgrade
		public int pjgrade;         //Pjgrade
		public int bsgrade;         //Bsgrade
		/// <summary>
		/// Read by GetJJID, and in two steps by GetJJGradeNeed, to reach the row of another
		/// equipment id.
		/// </summary>
		public int makeid;          //Makeid
		/// <summary>
		/// Filled from the mat_en column and used by GetScJnMatnum as the id whose row supplies the
		/// materials.
		/// </summary>
		public int lastid;          //Lastid
		/// <summary>
		/// Five material id and count pairs kept as separate fields. GetMatnum returns them in
		/// order 1 to 5, and any pair whose column is absent stays 0.
		/// </summary>
		public int mat1;            //Mat1
		public int num1;            //Num1
		public int mat2;            //Mat2
		public int num2;            //Num2
		public int mat3;            //Mat3
		public int num3;            //Num3
		public int mat4;            //Mat4
		public int num4;            //Num4
		public int mat5;            //Mat5
		public int num5;            //Num5
		public string equipname;    //Name
		public string desc;         //Desc
		public string function;     //Function
		/// <summary>
		/// Used as an index into the color list of setEquipNameColor, and it also changes equipname
		/// while the row is loading.
		/// </summary>
		public int equipClass;      //品质
	}
	/// <summary>
	/// One row of the starting attribute table. It is filled by LoadEquipInitDataFromtxt and
	/// returned whole by GetEquipInfoByid; any column not present stays 0.
	/// </summary>
	public struct EquipInitStruct
	{
		public int equipid;            //id
		public int str;            //str力量
		public int _int;            //int智力
		public int dex;            //dex敏捷
		public int con;            //con体质
		public int m_life;         //m_life生命
		public int phy_attack;     //phy_attack物理攻击
		public int phy_defend;     //phy_defend物理防御
		public int spe_attack;     //spe_attack法术攻击
		public int spe_defend;     //spe_defend法术防御
		public int ap;             //ap命中
		public int dp;             //dp闪避
		public int pp;             //pp穿透
		public int bp;             //bp格挡
		public int crit;           //crit致命
		public int tenacity;       //tenacity韧性
		public int wreck;          //wreck破击
		public int slay;           //slay必杀
	}

	//装备基础属性表
	private static Hashtable mEquipInfotable = new Hashtable();
	//装备出厂属性表
	private static Hashtable mEquipInittable = new Hashtable();
	/// <summary>
	/// 加载装备基础属性表
	/// </summary>
	public static void LoadEquipDataFromtxt(string[] headstr, string[] itemstr)
	{
		// A new struct for each row, so a column missing from headstr, or cut off by a short
		// itemstr, leaves its field at 0 or null.
		EquipInfoStruct einfo = new EquipInfoStruct();
		for (int i = 0; i < headstr.Length; i++)
		{
			// A row with fewer values than headers stops here instead of reading past the end of
			// itemstr, and the headers after that point are ignored.
			if (i >= itemstr.Length) break;
			// Header names not listed fall through the switch and are skipped.
			switch (headstr[i])
			{
				//headstr[i] => itemstr[i]
				case "id": einfo.equipid = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "name": einfo.equipname = itemstr[i]; break;
				case "set": einfo.outer = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "icon": einfo.icon = itemstr[i]; break;
				case "need_level": einfo.gradeneed = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "need_family": einfo.proneed = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "place": einfo.pos = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "value": einfo.price = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "intensify": einfo.intensify = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "m_life": einfo.maxlife = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "phy_attack": einfo.wlattack = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "phy_defend": einfo.wldefense = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "spe_attack": einfo.fsattack = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "spe_defend": einfo.fsdefense = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "ap": einfo.mzgrade = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "dp": einfo.sbgrade = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "pp": einfo.zjgrade = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "bp": einfo.gdgrade = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "crit": einfo.bjgrade = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "tenacity": einfo.rxgrade = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "wreck": einfo.pjgrade = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "slay": einfo.bsgrade = DataManager.getInstance().ConvertToInt(itemstr[i]); break;

				case "make": einfo.makeid = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				// mat_en fills lastid, not one of the five material fields.
				case "mat_en":einfo.lastid = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "mat_1": einfo.mat1 = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "num_1": einfo.num1 = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "mat_2": einfo.mat2 = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "num_2": einfo.num2 = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "mat_3": einfo.mat3 = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "num_3": einfo.num3 = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "mat_4": einfo.mat4 = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "num_4": einfo.num4 = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "mat_5": einfo.mat5 = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "num_5": einfo.num5 = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				// The misc column is stored as desc.
				case "misc": einfo.desc = itemstr[i]; break;
				case "function": einfo.function = itemstr[i]; break;
				// The color tag wraps whatever equipname holds at this moment. It only stays if
				// the name column comes before class; if name comes later, it overwrites the
				// tagged value with the plain name.
				case "class": einfo.equipClass = DataManager.getInstance().ConvertToInt(itemstr[i]);
					setEquipNameColor(einfo.equipClass, ref einfo.equipname); break;
			}
		}
		// Stored under the boxed int id. A repeated id replaces the earlier row, and a row without
		// an id column is stored under 0.
		mEquipInfotable[einfo.equipid] = einfo;
	}
	/// <summary>
	/// 加载装备出厂属性表
	/// </summary>
	public static void LoadEquipInitDataFromtxt(string[] headstr, string[] itemstr)
	{
		EquipInitStruct einfo = new EquipInitStruct();
		for (int i = 0; i < headstr.Length; i++)
		{
			if (i >= itemstr.Length) break;
			switch (headstr[i])
			{
				//headstr[i] => itemstr[i]
				case "id": einfo.equipid = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "str": einfo.str = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "int": einfo._int = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "dex": einfo.dex = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "con": einfo.con = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "m_life": einfo.m_life = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "phy_attack": einfo.phy_attack = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "phy_defend": einfo.phy_defend = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "spe_attack": einfo.spe_attack = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "spe_defend": einfo.spe_defend = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "ap": einfo.ap = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "dp": einfo.dp = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "pp": einfo.pp = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "bp": einfo.bp = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "crit": einfo.crit = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "tenacity": einfo.tenacity = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "wreck": einfo.wreck = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "slay": einfo.slay = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
			}
		}
		// Same keying rules as the base table: a later row with the same id wins, and a missing id
		// column gives key 0.
		mEquipInittable[einfo.equipid] = einfo;
	}

	public static void setEquipNameColor(int equipClass, ref string name)
	{
		// Adds a bracketed color tag around the name, using equipClass as an index into these five
		// hex colors. For example, class 2 and name Sword give "[2aabdb]Sword[-]". A class of 5 or
		// more leaves the name unchanged.
		string[] color = { "ffffff", "4ac740", "2aabdb", "b23ecf", "f1a616" };
		if (equipClass < color.Length)
		{
			name = "[" + color[equipClass] + "]" + name + "[-]";
		}
	}
	/// <summary>
	/// 获取装备的lastid
	/// </summary>
	public static int GetLastEquipid(int equipid)
	{
		int lastid = 0;
		// A Hashtable returns null for a missing key, and every lookup in this class uses that
		// null to detect an id that was never loaded.
		if (mEquipInfotable[equipid] != null)
		{
			lastid = ((EquipInfoStruct)mEquipInfotable[equipid]).lastid;
		}
		return lastid;
	}
	 /// <summary>
	 /// 获取装备升级材料和数量
	 /// </summary>
	public static void GetMatnum(int equipid, ref List<int> matlist, ref List<int> numlist)
	{
		// Appends and never clears: the five material ids go to matlist and their counts go to
		// numlist at matching indexes, after whatever the caller already had. An unknown id adds
		// nothing.
		if (mEquipInfotable[equipid] != null)
		{
			EquipInfoStruct eStru = (EquipInfoStruct)mEquipInfotable[equipid];
			matlist.Add(eStru.mat1);
			matlist.Add(eStru.mat2);
			matlist.Add(eStru.mat3);
			matlist.Add(eStru.mat4);
			matlist.Add(eStru.mat5);
			numlist.Add(eStru.num1);
			numlist.Add(eStru.num2);
			numlist.Add(eStru.num3);
			numlist.Add(eStru.num4);
			numlist.Add(eStru.num5);
		}
	}
	/// <summary>
	/// 获取升级材料和数量
	/// </summary>
	public static void GetScJnMatnum(int equipid, ref List<int> matlist, ref List<int> numlist)
	{
		// Two-step lookup: the lastid of equipid is resolved first, and the materials come from
		// that entry's row, not from equipid's own row.
		int scmat = GetLastEquipid(equipid);
		// If equipid is unknown or has no lastid, scmat is 0 and nothing is added unless a row was
		// stored under id 0.
		if (mEquipInfotable[scmat] != null)
		{
			EquipInfoStruct eStru = (EquipInfoStruct)mEquipInfotable[scmat];
			// The lastid item itself goes first with a count of 1, so on success each list grows
			// by six. For example, lastid 2001 gives matlist [2001, mat1..mat5] and numlist [1,
			// num1..num5].
			matlist.Add(scmat);
			matlist.Add(eStru.mat1);
			matlist.Add(eStru.mat2);
			matlist.Add(eStru.mat3);
			matlist.Add(eStru.mat4);
			matlist.Add(eStru.mat5);
			numlist.Add(1);
			numlist.Add(eStru.num1);
			numlist.Add(eStru.num2);
			numlist.Add(eStru.num3);
			numlist.Add(eStru.num4);
			numlist.Add(eStru.num5);
		}
	}

	 /// <summary>
	/// 获取装备第三种材料及数量
	 /// </summary>
	public static void GetJJMat3id(int equipid, ref int matid, ref int num)
	{
		// Only the third material pair is returned. For an unknown id, the caller's matid and num
		// keep the values they had before.
		if (mEquipInfotable[equipid] != null)
		{
			EquipInfoStruct eStru = (EquipInfoStruct)mEquipInfotable[equipid];
			matid = eStru.mat3;
			num = eStru.num3;
		}
	}
	/// <summary>
	/// 通过id找到名字
	/// </summary>
	public static string GetEquipName(int equipid)
	{
		string equipname = string.Empty;
		if (mEquipInfotable[equipid] != null)
		{
			// The returned name includes any color tag added during loading; an unknown id gives
			// an empty string.
			equipname = ((EquipInfoStruct)mEquipInfotable[equipid]).equipname;
		}
		return equipname;
	}
	/// <summary>
	/// 通过id查找属性
	/// </summary>
	public static void GetEquipInfoByid(int id, ref EquipInitStruct equipinfo)
	{
		// Reads the starting attribute table, not the base table, and leaves equipinfo untouched
		// when id has no row there.
		if(mEquipInittable[id] != null)
		{
			equipinfo = (EquipInitStruct)mEquipInittable[id];
		}
	}
	/// <summary>
	/// 通过装备的id找到佩戴的位置
	/// </summary>
	public static int GetEquippos(int id)
	{
		// This getter and the single-field getters after it return 0 for an unknown id, which
		// callers cannot tell apart from a stored 0.
		int pos = 0;
		if(mEquipInfotable[id] != null)
		{
			pos = ((EquipInfoStruct)mEquipInfotable[id]).pos;
		}
		return pos;
	}
	/// <summary>
	/// 通过装备的id找需要的门派
	/// </summary>
	public static int GetEquipProfession(int id)
	{
		int pro = 0;
		if (mEquipInfotable[id] != null)
		{
			pro = ((EquipInfoStruct)mEquipInfotable[id]).proneed;
		}
		return pro;
	}
	/// <summary>
	/// 通过id查价格
	/// </summary>
	public static int GetEquipPrice(int id)
	{
		int price = 0;
		if (mEquipInfotable[id] != null)
		{
			price = ((EquipInfoStruct)mEquipInfotable[id]).price;
		}
		return price;
	}
	/// <summary>
	/// 获取可以制作装备的id
	/// </summary>
	public static int GetJJID(int id)
	{
		int resultid = 0;
		if (mEquipInfotable[id] != null)
		{
			resultid = ((EquipInfoStruct)mEquipInfotable[id]).makeid;
		}
		return resultid;
	}
	/// <summary>
	/// 获取装备改造分级需求
	/// </summary>
	public static int GetJJGradeNeed(int id)
	{
		int resultid = 0;
		// Resolves the makeid of id first, then returns that made item's gradeneed; the result is
		// 0 if either step misses.
		int jjid = GetJJID(id);
		if(mEquipInfotable[jjid] != null)
		{
			resultid = ((EquipInfoStruct)mEquipInfotable[jjid]).gradeneed;
		}
		return resultid;
	}
	/// <summary>
	/// 通过装备类型获得装备id
	/// </summary>
	public static List<int> GetidByOuter(int settype)
	{
		List<int> idlist = new List<int>();
		// Scans the whole table, so the cost grows with the number of rows. Hashtable enumeration
		// order is unspecified, so the returned ids come in no set order.
		foreach (DictionaryEntry d in mEquipInfotable)
		{
			EquipInfoStruct kStru = (EquipInfoStruct)d.Value;
			if(kStru.outer == settype)
			{
				// The keys are the boxed int ids inserted by LoadEquipDataFromtxt, hence the
				// unboxing cast.
				idlist.Add((int)d.Key);
			}
		}
		return idlist;
	}
	/// <summary>
	/// 获取最大强化等级
	/// </summary>
	public static int GetIntensify(int equipid)
	{
		if(mEquipInfotable[equipid] != null)
		{
			return ((EquipInfoStruct)mEquipInfotable[equipid]).intensify;
		}
		return 0;
	}
	/// <summary>
	/// 获取装备改造加成属性
	/// </summary>
	public static int GetEquiptxtValue(int equipid, int prop)
	{
		int result = 0;
		if (mEquipInfotable[equipid] != null)
		{
			EquipInfoStruct kStru = (EquipInfoStruct)mEquipInfotable[equipid];
			// Maps a numeric property code to a stat field. For example, prop 3 returns bjgrade,
			// which was read from the crit column. Codes outside 1 to 13 give 0.
			switch (prop)
			{
				case 1: result = kStru.mzgrade; break;
				case 2: result = kStru.gdgrade; break;
				case 3: result = kStru.bjgrade; break;
				case 4: result = kStru.sbgrade; break;
				case 5: result = kStru.maxlife; break;
				case 6: result = kStru.wlattack; break;
				case 7: result = kStru.wldefense; break;
				case 8: result = kStru.zjgrade; break;
				case 9: result = kStru.bsgrade; break;
				case 10: result = kStru.fsattack; break;
				case 11: result = kStru.fsdefense; break;
				case 12: result = kStru.rxgrade; break;
				case 13: result = kStru.pjgrade; break;
			}
		}
		return result;
	}
	/// <summary>
	/// 获取装备属性
	/// </summary>
	public static EquipInfoStruct getEquipInfo(int EquipId)
	{
		EquipInfoStruct stru = new EquipInfoStruct();
		// Id 0 is treated as empty and always yields a default struct, even if a row was stored
		// under 0.
		if (EquipId != 0 && mEquipInfotable[EquipId] != null)
		{
            stru = (EquipInfoStruct)mEquipInfotable[EquipId];
        }  
		return stru;
	}
    /// <summary>
    /// 获取我的或队伍的装备属性值 wg 物理攻击  fg 法术功击 wf 物理防御 ff 法术防御 mz 命中 sb 闪避
    /// </summary>
    public static void getRoleEquipValue(int roleId, int partnerId, ref int wg, ref int fg, ref int wf, ref int ff, ref int mz, ref int sb, ref int sm)
    {
        // Adds to the ref totals instead of assigning them, so callers must start them at zero.
        // The own main role (partnerId 999 or the player's own id) reads RoleManager; the player's
        // own partners read GetPartnerEquipinfo; anyone else's data reads
        // GetOtherPartnerEquipinfo.
        if (roleId == GlobalObject.gMySelfId)           //自己的
        {
            if (partnerId == 999 || partnerId == GlobalObject.gMySelfId)
            {
                // Equipment slots are numbered 1 to 6 and stored at index slot minus 1; each
                // struct is filled by ref.
                RoleManager.EquipInfoStru[] equipStru = new RoleManager.EquipInfoStru[6];
                for (int i = 1; i < 7; i++)
                {
                    RoleManager.getInstance().GetEquipStruByid(i, ref equipStru[i - 1]);
                }

                foreach (RoleManager.EquipInfoStru stru in equipStru)
                {
                    // A slot with Equipid 0 counts as empty and adds nothing; sm collects each
                    // worn item's Maxlife.
                    if (stru.Equipid != 0)
                    {
                        wg += stru.Physicattack;
                        fg += stru.Magicattack;
                        wf += stru.Physicdefense;
                        ff += stru.Magicdefense;
                        mz += stru.Hitgrade;
                        sb += stru.Dodgegrade;
						sm += stru.Maxlife;
                    }
                }
            }
            else
            {
                // The player's own partner slots come back by value, with one call per slot.
                PartnerManager.EquipInfoStru[] equipStru = new PartnerManager.EquipInfoStru[6];
                for (int i = 1; i < 7; i++)
                {
                    equipStru[i - 1] = PartnerManager.GetPartnerEquipinfo(partnerId, i);
                }

                foreach (PartnerManager.EquipInfoStru stru in equipStru)
                {
                    if (stru.Equipid != 0)
                    {
                        wg += stru.Physicattack;
                        fg += stru.Magicattack;
                        wf += stru.Physicdefense;
                        ff += stru.Magicdefense;
                        mz += stru.Hitgrade;
                        sb += stru.Dodgegrade;
						sm += stru.Maxlife;
                    }
                }
            }
        }
        else//别人的
        {
            PartnerManager.EquipInfoStru[] equipStru = new PartnerManager.EquipInfoStru[6];
            for (int i = 1; i < 7; i++)
            {
                // roleId is not passed here; only partnerId and the slot select the data.
                equipStru[i-1] = PartnerManager.GetOtherPartnerEquipinfo(partnerId, i);
            }

            foreach (PartnerManager.EquipInfoStru stru in equipStru)
            {
                if (stru.Equipid != 0)
                {
                    wg += stru.Physicattack;
                    fg += stru.Magicattack;
                    wf += stru.Physicdefense;
                    ff += stru.Magicdefense;
                    mz += stru.Hitgrade;
                    sb += stru.Dodgegrade;
					sm += stru.Maxlife;
                }
            }
        }

    }
    /// <summary>
    /// 获取装备需求等级
    /// </summary>
    public static int getEquipNeedGrade(int equipId)
    {
        int needgrade = 0;
        if (mEquipInfotable[equipId] != null)
        {
            needgrade = ((EquipInfoStruct)mEquipInfotable[equipId]).gradeneed;
        }
        return needgrade;
    }
    /// <summary>
    /// 获取装备结构体
    /// </summary>
    public static void getEquipStru(int equipId,ref EquipInfoStruct stru)
    {
        if (mEquipInfotable[equipId] != null)
        {
            // Like getEquipInfo, but it leaves stru untouched for an unknown id and does not treat
            // id 0 specially.
            stru = (EquipInfoStruct)mEquipInfotable[equipId];
        }  
    }
}
