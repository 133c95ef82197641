/*
 * Player menu that SetNameGrade fills with a name, id, duty, grade and source window id, on which
 * every button handler acts. Handlers close through CloseMenu, which HyItemUpdate overrides to
 * keep the row, and then open a private chat, request details, send a friend or blacklist request,
 * or raise a confirm box.
 */
using UnityEngine;

//玩家菜单(仙缘好友/英雄榜/帮派成员): 私聊、查看详情、加好友、黑名单, 帮派里任命和踢出
public class FriendsMenuUpdate : AllWndEvent
{
	private string mName = string.Empty;
	private int mId;
	private int mDuty;		//帮派职位
	private int mGrade;
	private int mWndId;		//打开菜单的窗口, 查看详情关闭后回到它

	public void SetNameGrade(string name, int id, int duty, int grade, int wndid)
	{
		mName = name;
		mId = id;
		mDuty = duty;
		mGrade = grade;
		mWndId = wndid;
		transform.FindChild("Name").GetComponent<UILabel>().text = name;
	}

	//菜单点过即关; 好友列表的行(HyItemUpdate)不关
	protected virtual void CloseMenu()
	{
		DestroyWndClick();
	}

	void SendChat()
	{
		// 1 when the id is in FriendManager's list and 2 otherwise, since an unknown id yields an
		// empty name.
		int leibie = FriendManager.GetFriendName(mId) == string.Empty ? 2 : 1;
		PrichatWndManager.getInstance().LoadPriChatWnd(mName, mId, leibie);
		CloseMenu();
	}

	void InquireDetail()
	{
		CloseMenu();
		if (mId == GlobalObject.gMySelfId)
		{
			WarnInfoManager.getInstance().ShowWarnInfo("不需要查看自己的详情!", 4);
			return;
		}
		CheckRoleManger.getInstance().pWndId = mWndId;
		CheckRoleManger.getInstance().SetCheckRoleId(mId);
		SocketSend.SendDataToServer("d%d", 582, mId);
	}

	void AddFriend()
	{
		CloseMenu();
		if (FriendManager.GetIfMyselfFriend(mName))
		{
			WarnInfoManager.getInstance().ShowWarnInfo("[AA00BB]" + mName + "[-]已是你的好友!", 4);
			return;
		}
		// The second value, 1 here and 3 in AddBlacklist, matches the friend and blacklist types
		// of FriendStru.
		SocketSend.SendDataToServer("d%d%s", 537, 1, mName);
	}

	void AddBlacklist()
	{
		CloseMenu();
		if (FriendManager.GetIfBlacklist(mName))
		{
			WarnInfoManager.getInstance().ShowWarnInfo("[AA00BB]" + mName + "[-]已加入黑名单!", 4);
			return;
		}
		SocketSend.SendDataToServer("d%d%s", 537, 3, mName);
	}

	//删除好友(有仙缘的先解除)
	void DelFriend()
	{
		CloseMenu();
		WarnInfoManager.getInstance().ShowWarnFram5("确定删除好友[AA00BB]" + mName + "[-]?", 24, string.Empty, mId, 0, string.Empty, 0);
	}

	//帮派: 任命职位
	void SetPost()
	{
		GameObject postwnd = UIManager.AddSinglePrefabObj(transform.parent, "AdUI_BpRMZW");
		postwnd.GetComponent<AdUI_BpRMZW>().Set(mId, mDuty, mGrade);
		// Calls DestroyWndClick directly rather than CloseMenu, so it closes even from a
		// HyItemUpdate row.
		DestroyWndClick();
	}

	//帮派: 踢出
	void KickoutBp()
	{
		DestroyWndClick();
		WarnInfoManager.getInstance().ShowWarnFram5("确定将[AA00BB]" + mName + "[-]踢出帮派?", 38, string.Empty, mId, 0, string.Empty, 0);
	}
}
