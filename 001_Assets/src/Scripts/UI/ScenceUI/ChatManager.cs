/*
 * Keeps the last 100 chat messages in a static list, with unread counts for private and guild
 * chat. AddChatInfo stores each message and either shows it at once, if the chat window is open on
 * a matching channel, or counts it. ChangeChannel resets that channel's count and replays the
 * stored history for it.
 */
using UnityEngine;
using System.Collections.Generic;

//聊天记录与频道 频道:1系统(综合) 2世界 4帮派 16私聊
public class ChatManager : MonoBehaviour
{
	struct ChatStru
	{
		public int channel;
		public int sendid;
		public string sendname;
		public string content;
		public string tname;    //私聊对象
		public int recid;
	}

	private const int MaxChatNum = 100;
	private static List<ChatStru> mChatList = new List<ChatStru>();
	private static int mCurrChannel = 1;
	private static int mSlNum = 0;  //未读私聊
	private static int mBhNum = 0;  //未读帮派

	/// <summary>
	/// 收到聊天信息(服务器下发)
	/// </summary>
	public static void AddChatInfo(int channel, int sendid, string sendname, string content, string tname, int recid)
	{
		ChatStru stru;
		stru.channel = channel;
		stru.sendid = sendid;
		stru.sendname = sendname;
		stru.content = content;
		stru.tname = tname;
		stru.recid = recid;
		mChatList.Add(stru);
		// At 101 messages the oldest is dropped, keeping 100.
		if (mChatList.Count > MaxChatNum)
			mChatList.RemoveAt(0);

		// Channel 1 shows every channel; any other channel shows only its own messages.
		bool show = MainUIManager.getInstance().GetChatWndExist() && (mCurrChannel == 1 || mCurrChannel == channel);
		if (show)
			ShowChat(stru);
		else if (channel == 16 && sendid != GlobalObject.gMySelfId)
			mSlNum++;
		else if (channel == 4)
			mBhNum++;
		MainUIManager.getInstance().ModifyChatNumShow(mSlNum, mBhNum);
	}

	static void ShowChat(ChatStru stru)
	{
		// Channel 1 and any unknown channel get the system label.
		string channame = "[DDD509][系统][-]";
		switch (stru.channel)
		{
			case 2: channame = "[FFFFFF][世界][-]"; break;
			case 4: channame = "[00FF00][帮派][-]"; break;
			case 16: channame = "[D46FA6][私聊][-]"; break;
		}
		MainUIManager.getInstance().ShowChatInfo(channame, stru.sendname, stru.sendid, stru.content, stru.tname, stru.recid);
	}

	//切换频道, 清除该频道未读数
	public static void ChangeChannel(int channel)
	{
		if (channel == 16)
			mSlNum = 0;
		else if (channel == 4)
			mBhNum = 0;
		MainUIManager.getInstance().ModifyChatNumShow(mSlNum, mBhNum);
		ShowDefaultChannel(channel);
	}

	//显示频道的聊天记录
	public static void ShowDefaultChannel(int channel)
	{
		mCurrChannel = channel;
		MainUIManager.getInstance().ClearChatText();
		foreach (ChatStru stru in mChatList)
		{
			if (channel == 1 || stru.channel == channel)
				ShowChat(stru);
		}
	}

	public static void GetChatlogNum(ref int slnum, ref int bhnum)
	{
		slnum = mSlNum;
		bhnum = mBhNum;
	}

	/// <summary>
	/// Sets both counts to the values given rather than zeroing them.
	/// </summary>
	public static void ClearChatNum(int slnum, int bhnum)
	{
		mSlNum = slnum;
		mBhNum = bhnum;
	}

	public static void ClearChatlistData()
	{
		mChatList.Clear();
		mSlNum = 0;
		mBhNum = 0;
		mCurrChannel = 1;
	}

	//点击玩家名字弹出菜单
	public static GameObject ChatNameMenuEvent(string pwndname, int userid, string username)
	{
		GameObject menuObj = GameObject.Find("Menu_Friends");
		// Toggle: an existing menu is destroyed and null is returned instead of opening a new one.
		if (menuObj)
		{
			Destroy(menuObj);
			return null;
		}
		if (userid == GlobalObject.gMySelfId)
			return null;
		menuObj = UIManager.AddUIPrefabObj(pwndname, "Menu_Friends", string.Empty, false, string.Empty);
		menuObj.transform.localPosition = UIManager.GetWndPosbyMouse(menuObj.transform) + new Vector3(0, 0, -1);
		// Duty, grade and window id are passed as 0.
		menuObj.GetComponent<FriendsMenuUpdate>().SetNameGrade(username, userid, 0, 0, 0);
		return menuObj;
	}
}
