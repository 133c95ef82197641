/*
 * SetNameId stores the name and id; a click on the local player's own id does nothing, any other
 * opens private chat with the name filled in.
 */
using UnityEngine;

//聊天里玩家名字的下划线链接: 点击转到私聊并填上名字
public class UnderlineUpdate : MonoBehaviour
{
	private string mName = string.Empty;
	private int mId;

	//type: 1我发的私聊 2收到的私聊, 链接只认名字
	public void SetNameId(string name, int id, int type)
	{
		mName = name;
		mId = id;
	}

	void OnClick()
	{
		if (mId == GlobalObject.gMySelfId)
		{
			return;
		}
		SceneChatUpdate chat = GameObject.Find("AdUI_Chat").GetComponent<SceneChatUpdate>();
		chat.ShowPrivatechatChannel();
		chat.slNameInput.text = mName;
	}
}
