/*
 * Static store of role records keyed by role id in a Hashtable, plus a single money record for the
 * player. Roles are added with AddRoleInfoToList, read by FindRoleName and removed by DelRoleInfo.
 */
using System.Collections;
using System.Collections.Generic;

public class AllRoleInfo : UnityEngine.MonoBehaviour 
{
	private struct RoleInfoStruct
	{ 
		public int			ID;							
		public string		Name;
		public int			Sex;
		public int			School;
		public int			VIPGrade; 
		public int			Grade;
		public int			Exp;
		public int			UpGradeExp;
		public int			Power;
		public int			Spiritforce;
		public int			Method;
		public int			Constitution;
		public int			Life;
		public int			MapId;
		public int			PosX;
		public int			PosY;
	}

	/// <summary>
	/// Holds only the player's own money; ModifyRoleMonyInfo overwrites all three amounts at once.
	/// </summary>
	private struct RoleMonyStruct
	{ 
		public int			GoldNum;
		public int			GiftNum;
		public int			SilverNum;
	}

	//角色表	 ID | RoleInfoStruct
	private static Hashtable				gAllRoleTable = new Hashtable();
	
	//玩家自身金钱信息
	private static RoleMonyStruct gRoleMony;

	//添加单个人物
	//id：			角色ID
	//name：		名字
	//sex：			性别
	//school：		门派
	//grade；		级别
	public static void AddRoleInfoToList(int id, string name, int sex, int school,int vipgrade,int grade
		                          ,int exp, int upgradeexp, int power, int spiritforce, int method, int constitution, int life, int mapid, int posx, int posy)
	{
		RoleInfoStruct tempinfostruct  = new RoleInfoStruct();
		tempinfostruct.ID 				= id;
		tempinfostruct.Name 			= name;
		tempinfostruct.Sex 				= sex;
		tempinfostruct.School 			= school;
		tempinfostruct.VIPGrade 		= vipgrade; //vip等级
		tempinfostruct.Grade 			= grade; //级别
		tempinfostruct.Exp 				= exp; //经验
		tempinfostruct.UpGradeExp 		= upgradeexp; //升级经验
		tempinfostruct.Power 			= power; //力量
		tempinfostruct.Spiritforce 		= spiritforce; //精力
		tempinfostruct.Method 			= method; //根骨
		tempinfostruct.Constitution 	= constitution; //体力
		tempinfostruct.Life 			= life; //活力
		tempinfostruct.MapId 			= mapid; //地图ID
		tempinfostruct.PosX 			= posx; //坐标X
		tempinfostruct.PosY 			= posy; //坐标Y
		try
		{
			// Hashtable.Add throws on an existing key; a duplicate id leaves the stored entry in
			// place and shows a warning instead.
			gAllRoleTable.Add(id, tempinfostruct);
		}
		catch
		{
			WarnInfoManager.getInstance().ShowWarnInfo("userName already exists.",1);
		}
	}
	
	//金钱信息
	public static void ModifyRoleMonyInfo(int gold,int gift,int silver)
	{
		gRoleMony.GoldNum = gold;
		gRoleMony.GiftNum = gift;
		gRoleMony.SilverNum = silver;
	}
	
	
	//查找指定角色名字
	public static string FindRoleName(int id)
	{
		// The Hashtable indexer gives null for an unknown id, so the method returns null;
		// otherwise the boxed struct is unboxed to read the name.
		object info = gAllRoleTable[id];
		if (info == null)
			return null;
		return ((RoleInfoStruct)info).Name;
	}
	
	//删除指定角色
	public static void DelRoleInfo(int id)
	{
		// Removing an unknown id does nothing.
		gAllRoleTable.Remove(id);
	}
}
