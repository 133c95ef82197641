// Stand-in for the game server: 帮会：列表、创建与申请、我的帮会、审核、公告与日志、上香、帮会任务 (J47–J52).
public partial class World
{
	private bool HandleGuild(Session s, int cmd, Req r)
	{
		switch (cmd)
		{
		default:
			return false;
		}
	}
}
