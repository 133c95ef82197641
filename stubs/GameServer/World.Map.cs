// Stand-in for the game server: 世界：走路、地图、NPC 与任务、剧情、新手引导、打坐、蟠桃 (J9–J16).
public partial class World
{
	private bool HandleMap(Session s, int cmd, Req r)
	{
		switch (cmd)
		{
		default:
			return false;
		}
	}
}
