/*
 * ShowRollInfo keeps only the newest mMaxLine messages and writes them, oldest first, to the
 * RollText label; ShowChatInfo shows or hides every direct child.
 */
using UnityEngine;
using System.Collections.Generic;

//主界面聊天信息(Chat_Info): 滚动显示最近几条聊天, 可收起
public class MainChatUpdate : MonoBehaviour
{
	private List<string> mRollList = new List<string>();
	private int mMaxLine = 3;

	public void ShowChatInfo(bool show)
	{
		foreach (Transform child in transform)
		{
			child.gameObject.SetActive(show);
		}
	}

	//点击打开聊天窗口
	void OnClick()
	{
		MainUIManager.getInstance().LoadChatEvent();
	}

	public void ShowRollInfo(string showtext)
	{
		mRollList.Add(showtext);
		// With 3 kept, a fourth message evicts the first, so messages 2 to 4 are shown.
		if (mRollList.Count > mMaxLine)
		{
			mRollList.RemoveAt(0);
		}
		transform.FindChild("RollText").GetComponent<UILabel>().text = string.Join("\n", mRollList.ToArray());
	}
}
