// Stand-in for the game server: 道具：背包、扩充、出售、NPC 商店与回购、随机商店 (J23–J27).
public partial class World
{
	private bool HandleItems(Session s, int cmd, Req r)
	{
		switch (cmd)
		{
		default:
			return false;
		}
	}
}
