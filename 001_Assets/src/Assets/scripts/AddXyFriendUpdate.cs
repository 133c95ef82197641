/*
 * Clicking an empty slot (hyId 0 or a hidden icon) starts the bonding flow, but only while the
 * "add" marker is visible. Clicking any other slot highlights it among its siblings, records the
 * friend as selected and loads that friend's info.
 */
using UnityEngine;

//仙缘界面仙友格子: 点击选中仙友, 空格子点击缔结仙缘
public class AddXyFriendUpdate : MonoBehaviour
{
	public int hyId = 0;

	public void SetChiceState(bool chice)
	{
		transform.FindChild("ChoseBack").gameObject.SetActive(chice);
	}

	void OnClick()
	{
		if (hyId == 0 || !transform.FindChild("IconBack").gameObject.activeSelf)
		{
			if (transform.FindChild("add").gameObject.activeSelf)
			{
				XyManager.getInstance().ConnectXyEvent();
			}
			return;
		}
		foreach (AddXyFriendUpdate item in transform.parent.GetComponentsInChildren<AddXyFriendUpdate>())
		{
			item.SetChiceState(item == this);
		}
		XyManager.getInstance().selectfriendid = hyId;
		XyManager.getInstance().SetFriendXyInfo(hyId);
	}
}
