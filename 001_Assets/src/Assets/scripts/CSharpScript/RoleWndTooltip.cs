/*
 * SetWndPorp stores the equipment id, position, window type and partner before hover. OnTooltip
 * then shows that equipment's text and name, but only when showTip is on and the id is nonzero;
 * hiding passes empty strings.
 */
using UnityEngine;

//装备格悬停提示(角色界面、强化界面)
public class RoleWndTooltip : MonoBehaviour
{
	public bool showTip = true;
	private int mEquipid;
	private int mPos;
	private int mWndType;		//1自己的装备
	private int mPartnerid;

	public void SetWndPorp(int equipid, int pos, int wndtype, int partnerid)
	{
		mEquipid = equipid;
		mPos = pos;
		mWndType = wndtype;
		mPartnerid = partnerid;
	}

	void OnTooltip(bool show)
	{
		if (!showTip || mEquipid == 0)
		{
			return;
		}
		if (show)
		{
			MyTooltip.ShowDynamicText(TooltipsManager.GetEquipTooltipNam(mEquipid, mPos, 2, mWndType, mPartnerid, false), EquipManager.GetEquipName(mEquipid));
		}
		else
		{
			MyTooltip.ShowDynamicText(string.Empty, string.Empty);
		}
	}
}
