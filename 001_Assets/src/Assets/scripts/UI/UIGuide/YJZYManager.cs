/*
 * Holds up to ten recommended players pushed by the server and sends friend requests to the
 * selected ones. loadYJZYUI opens or closes the window and fills all ten slots, padding with empty
 * entries; AddFriend requests each stored player whose id is in YjzyIDList, then clears the
 * selection.
 */
using UnityEngine;
using System.Collections.Generic;

//易结宗友: 推荐玩家一键加好友
public class YJZYManager : MonoBehaviour
{
	private const int MaxNum = 10;
	public int[] YjzyIDList = new int[MaxNum];     //选中的玩家
	private List<YjzyInfo> mYjzyList = new List<YjzyInfo>();
	private GameObject mYjzyWndObj = null;

	private static YJZYManager yjzyMgr = new YJZYManager();
	public static YJZYManager getInstance()
	{
		return yjzyMgr;
	}

	//保存推荐的玩家(服务器下发)
	public void SaveYjzyInfo(string name, int id, int sex, int level, int school)
	{
		// When the list is full the oldest entry goes, so an 11th arrival drops the first.
		if (mYjzyList.Count >= MaxNum)
			mYjzyList.RemoveAt(0);
		mYjzyList.Add(new YjzyInfo(name, id, sex, level, school));
	}

	public void loadYJZYUI()
	{
		if (mYjzyWndObj != null)
		{
			UIManager.DestroyCurrWnd(mYjzyWndObj.name, true);
			Destroy(mYjzyWndObj);
			mYjzyWndObj = null;
			return;
		}
		mYjzyWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_YJZY", "Button_Close", true, string.Empty);
		YjzyIDList = new int[MaxNum];
		for (int i = 0; i < MaxNum; i++)
		{
			YjzyInfo info = i < mYjzyList.Count ? mYjzyList[i] : new YjzyInfo(string.Empty, 0, 0, 0, 0);
			mYjzyWndObj.transform.FindChild("TeamBack" + (i + 1)).GetComponent<YjzyItemUpdate>().setInfo(info, i);
		}
	}

	//向选中的玩家发送好友申请
	public void AddFriend()
	{
		foreach (YjzyInfo info in mYjzyList)
		{
			// Id 0 is skipped because a fresh selection array is all zeros.
			if (info.id != 0 && System.Array.IndexOf(YjzyIDList, info.id) >= 0)
				SocketSend.SendDataToServer("d%d%s", 537, 1, info.mingz);
		}
		YjzyIDList = new int[MaxNum];
	}
}
