/*
 * Finds Chat_Info by name and, when it exists, shows or hides its children through MainChatUpdate.
 */
using UnityEngine;

//主界面信息区: 功能按钮展开时收起聊天信息, 收回时再显示
public static class ControlInfoUpdate
{
	public static void SetChatWndShow(bool show)
	{
		GameObject chatobj = GameObject.Find("Chat_Info");
		if (chatobj != null)
		{
			chatobj.GetComponent<MainChatUpdate>().ShowChatInfo(show);
		}
	}
}
