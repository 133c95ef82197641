// Stand-in for the game server: 角色：角色窗口、装备强化、炼丹、配方、丹药、培养、神通、伙伴、阵型、八卦 (J28–J37).
public partial class World
{
	private bool HandleCharacter(Session s, int cmd, Req r)
	{
		switch (cmd)
		{
		default:
			return false;
		}
	}
}
