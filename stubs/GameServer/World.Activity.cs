// Stand-in for the game server: 活动、经济与设置：签到、礼包、点金、矿洞与挖宝、体力、VIP 与充值、聚宝盆、蟠桃园 (J53–J63).
public partial class World
{
	private bool HandleActivity(Session s, int cmd, Req r)
	{
		switch (cmd)
		{
		default:
			return false;
		}
	}
}
