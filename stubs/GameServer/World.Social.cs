// Stand-in for the game server: 社交：聊天、好友、礼物与祝福、查看与切磋、仙缘、奖励邮件 (J17–J22).
public partial class World
{
	private bool HandleSocial(Session s, int cmd, Req r)
	{
		switch (cmd)
		{
		default:
			return false;
		}
	}
}
