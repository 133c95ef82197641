// Stand-in for the game server: 战斗：野外与剧情战斗、副本、精英副本、扫荡、组队、竞技场、世界 boss、试炼、回廊 (J38–J46).
public partial class World
{
	private bool HandleCombat(Session s, int cmd, Req r)
	{
		switch (cmd)
		{
		default:
			return false;
		}
	}
}
