/*
 * SetData stores the callback and loads the friend list. It destroys the menu with a warning when
 * the list is empty, and otherwise shows page 0. SetPage fills the five Item children and shows
 * the arrows only when there is a page in that direction. A click maps the item to a friend id,
 * invokes the callback and closes the menu.
 */
using UnityEngine;
using System.Collections.Generic;

//好友选择菜单(赠送礼物): 每页5个好友, 选中后回调
public class AdUI_DynMenu : MonoBehaviour
{
	public delegate void OnSelectFriend(int friendid);
	private OnSelectFriend mSelect;
	private List<int> mIdList = new List<int>();
	private int mPage = 0;
	private int mPageNum = 5;

	//type 0: 好友
	public void SetData(int type, OnSelectFriend select)
	{
		mSelect = select;
		mIdList = FriendManager.GetFriendsList();
		if (mIdList.Count == 0)
		{
			WarnInfoManager.getInstance().ShowWarnInfo("没有可以选择的好友!", 4);
			Destroy(gameObject);
			return;
		}
		mPage = 0;
		SetPage();
	}

	void SetPage()
	{
		for (int i = 0; i < mPageNum; i++)
		{
			Transform item = transform.FindChild("MenuList/Item" + (i + 1));
			// For example, page 1, slot 2 is list index 7.
			int index = mPage * mPageNum + i;
			item.gameObject.SetActive(index < mIdList.Count);
			if (index < mIdList.Count)
			{
				item.FindChild("Name").GetComponent<UILabel>().text = FriendManager.GetFriendName(mIdList[index]);
				item.FindChild("level").GetComponent<UILabel>().text = "Lv." + FriendManager.GetFriendGrade(mIdList[index]);
			}
		}
		transform.FindChild("Button_Left").gameObject.SetActive(mPage > 0);
		// With 7 friends, page 0 shows the right arrow because 5 < 7, and page 1 hides it because
		// 10 is not below 7.
		transform.FindChild("Button_Right").gameObject.SetActive((mPage + 1) * mPageNum < mIdList.Count);
	}

	void left()
	{
		mPage--;
		SetPage();
	}

	void right()
	{
		mPage++;
		SetPage();
	}

	//列表项 Item1~Item5 的点击
	void SelectEvent(GameObject item)
	{
		// "Item3".Substring(4) is "3", so on page 1 this picks index 1*5+3-1 = 7.
		mSelect(mIdList[mPage * mPageNum + int.Parse(item.name.Substring(4)) - 1]);
		Destroy(gameObject);
	}

	void Close()
	{
		Destroy(gameObject);
	}
}
