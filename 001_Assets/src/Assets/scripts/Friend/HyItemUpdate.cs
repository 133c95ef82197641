//好友列表的一行: 按钮同玩家菜单, 点过后行留在列表里
public class HyItemUpdate : FriendsMenuUpdate
{
	protected override void CloseMenu()
	{
	}
}
