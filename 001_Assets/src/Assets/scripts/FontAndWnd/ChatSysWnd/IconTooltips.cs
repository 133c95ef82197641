/*
 * For type 1 icons, shows the item's name and the duplicate it drops from. A click stores that
 * duplicate's id in AutoFindWayManager and opens its map UI. Other types show an empty tooltip and
 * ignore clicks, and an itemid of 0 disables the tooltip.
 */
using UnityEngine;

public class IconTooltips : MonoBehaviour
{
	public int type = 0;
	public int itemid = 0;

	void OnTooltip(bool show)
	{
		if(itemid == 0)
			return;
		
		if (show)
		{
			string showstr = GetTipsText();
			MyTooltip.ShowDynamicText(showstr, string.Empty);
		}
		else
		{
			MyTooltip.ShowText(string.Empty);
		}
	}

	string GetTipsText()
	{
		string str = string.Empty;
		switch(type)
		{
		case 1:		
			int dataid = ItemManager.getItemDuplicate(itemid);			
			str = "[00FF00]"+ItemManager.GetItemName(itemid)+"[-]";
			str += "\n"+DuplicateManager.getInstance().GetDuplicateName(dataid)+"掉落";
			str += "\n[ADADAD]点击打开材料副本[-]";
			break;
		}
		return str;
	}


	void OnClick()
	{
		if(type == 1)
		{
			int dataid = ItemManager.getItemDuplicate(itemid);
			int mapid = DuplicateManager.getInstance().GetDuplicateInScene(dataid);			
			AutoFindWayManager.getInstance().DuplicatedId = dataid;
			DuplicateManager.getInstance().LoadDuplicateMapUI(mapid);
		}
	}
}
