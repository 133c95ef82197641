/*
 * Keeps a table of families loaded from text rows and answers two questions: the family name, and
 * whether the family fights at melee or ranged distance. GetPro finds the family of a fighter
 * placed by battle line and position by consulting the fight, partner, role and monster managers.
 * GetifLongDis then looks that family up in the table.
 */
using UnityEngine;
using System.Collections;

//门派管理器
public class FamilyManager : MonoBehaviour 
{
	public struct familyStru                                                               
	{
		public int id;
		public string name;
		public int longdis;
	}

	Hashtable mFamilytable = new Hashtable();


	private static FamilyManager familyMgr = new FamilyManager();
	public static FamilyManager getInstance()
	{
		return familyMgr;
	}
	//载入门派的文本信息
	public void LoadFamilyDataFromtxt(string[] headstr, string[] itemstr)
	{
		// A column missing from the row leaves id 0 or longdis 0, and a repeated id overwrites the
		// earlier entry.
		familyStru sStru = new familyStru();
		for (int i = 0; i < headstr.Length; i++)
		{
			if (i >= itemstr.Length) break;
			switch (headstr[i])
			{
				//headstr[i] => itemstr[i]
				case "id": sStru.id = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "name": sStru.name = itemstr[i]; break;
				case "long_distance": sStru.longdis = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
			}
		}
		mFamilytable[sStru.id] = sStru;
	}
	/// <summary>
	/// 获取门派名字
	/// </summary>
	public string GetFamilyName(int id)
	{
		// An unknown id returns this default text, not an empty string.
		string name = "不限";
		if (mFamilytable[id] != null)
		{
			name = ((familyStru)mFamilytable[id]).name;
		}
		return name;
	}
	// 获取法系是否为远程
	public bool GetifLongDis(int line,int pos)
	{
		int pid = GetPro(line, pos);


		bool isLongDis = false;
		// Only a longdis of exactly 1 counts as ranged; any other value, or an unknown family,
		// gives false.
		if (mFamilytable[pid] != null) isLongDis = ((familyStru)mFamilytable[pid]).longdis == 1 ? true : false;
		return isLongDis;
	}
	/// <summary>
	/// 获取门派id
	/// </summary>
	public int GetPro(int line,int pos)
	{
		int id = NewFightManager.getInstance().GetFightObjId(line);
		int typeid = PartnerManager.GetFightLinePosid(pos, id);
		int pid = 0;
		// A typeid of 999 takes the role path: the school comes from the player's own role when id
		// is the player's id, and otherwise from that fight role's info.
		if (typeid == 999)
		{
			pid = id == GlobalObject.gMySelfId ? RoleManager.getInstance().GetMyRoleSchool() : RoleManager.getInstance().GetFightRoleInfo(id).School;
		}
		else
		{
			int monsterid = 0;
			int battletype = NewFightManager.getInstance().GetCurrTeamType();
			if (battletype == (int)NewFightManager.BattleType.Npc || battletype == (int)NewFightManager.BattleType.Elite || battletype == (int)NewFightManager.BattleType.Boss)
			{
				if (line == 0)
				{
					pid = PartnerManager.GetPartnerInfo(typeid).FamilyID;

				}
				else
				{
					monsterid = MonsterManager.getInstatce().GetMoserIDByPos(battletype, pos);
					pid = MonsterManager.getInstatce().GetMonsterInfoStru(monsterid).FamilyID;
				}
			}
			else//PVP,PK
			{
				pid = PartnerManager.GetPartnerInfo(typeid).FamilyID;
			}
		}
		return pid;
	}
	// 获取门派是近战还是远程
	public string GetSchoolWjz(int id)
	{
		string str = "近战";
		if (mFamilytable[id] != null && ((familyStru)mFamilytable[id]).longdis == 1) str = "远程";
		return str;
	}
}
