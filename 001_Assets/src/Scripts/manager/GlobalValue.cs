//全局值
public class GlobalValue
{
	//功能按钮id (查看玩家菜单 1-5, 其余同窗口id)
	public enum FunctionType
	{
		/// <summary>
		/// Values 1–5 and 101 onward share one number space, so a new member must not reuse an
		/// existing number; C# accepts a duplicate value silently.
		/// </summary>
		Ft_SeeInfo = 1,
		Ft_Chat = 2,
		Ft_AddFriend = 3,
		Ft_AddBlacklist = 4,
		Ft_Pk = 5,
		Ft_Bag = 101,
		Ft_Role = 102,
		Ft_Lineup = 106,
		Ft_Friend = 108,
		Ft_EliteCopy = 110,
		Ft_Jjc = 112,
		Ft_SystemMessage = 113,
		Ft_Mediation = 114,
		Ft_Lb = 117,
		Ft_BaGua = 121,
		Ft_Task = 123,
		Ft_BBS = 127,
		Ft_Music = 130,
		Ft_WaBao = 135,
		Ft_DianJin = 136,
		Ft_Boss = 137,
		Ft_MrRw = 146,
		Ft_TouTao = 147,
		Ft_Banghui = 164
	}
	//引导图标飞向 (NewHandManager: 2右上 3左下)
	public enum IconMoveType { UpleftLeft = 1, UpRightRight = 2, LowLeft = 3, LowRight = 4 }
}
