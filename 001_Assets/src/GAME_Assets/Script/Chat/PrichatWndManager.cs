/*
 * Opens the chat window on its private channel with the name box filled in, then marks that
 * friend's messages as read: the shine value is set to 0, the icon is refreshed, the offline entry
 * for id is removed and the chat UI is refreshed. A single instance is shared through a static
 * field.
 */
using UnityEngine;

//私聊: 打开聊天窗口的私聊频道并填入对方名字
public class PrichatWndManager : MonoBehaviour
{
	private static PrichatWndManager priChatMgr = new PrichatWndManager();
	public static PrichatWndManager getInstance()
	{
		return priChatMgr;
	}

	public void LoadPriChatWnd(string name, int id, int type)
	{
		GameObject chatObj = MainUIManager.getInstance().LoadChatWnd(false);
		SceneChatUpdate chat = chatObj.GetComponent<SceneChatUpdate>();
		chat.ShowPrivatechatChannel();
		chat.slNameInput.text = name;
		//已读离线消息
		FriendManager.ModifyFriendShine(id, 0);
		FriendManager.ControlIconShineByid(id);
		OutlineManager.getInstance().DestoryOutlineid(id);
		OutlineManager.getInstance().ModifyOutlineChatUI();
	}
}
