/*
 * Handles one dy slot, and its dystate picks the behaviour. A kfy slot shows a description with
 * text and icon, and a ky slot shows a click prompt. FsDyEvent on a ky slot asks for confirmation
 * through ShowWarnFram5, passing bagpos. The texts are built from dygrade, dypos and the name from
 * UseDyManager, so SetDydata must run before a tooltip or click uses them. A dystate of 0 shows no
 * tooltip.
 */
using UnityEngine;
using System;

public class DyToolitip : MonoBehaviour
{
	public int bagpos = 0;
	public int dystate = 0;
	public int dygrade = 0;
	public int dypos = 0;

	void OnTooltip(bool show)
	{
		if(dystate == 0)
			return;
		
		if (show)
		{
			String showstr = String.Empty;
			if(dystate == (int)UseDyManager.DyState.kfy)
			{					
				showstr = GetDydescstring();
				MyTooltip.ShowTextAndIcon(showstr);
			}
			else if(dystate == (int)UseDyManager.DyState.ky)
			{
				showstr = GetFydescstr();
				MyTooltip.ShowDynamicText(showstr, string.Empty);
			}
		}
		else
		{
			// Hiding always clears through ShowDynamicText, whichever kind of tooltip was shown.
			MyTooltip.ShowDynamicText(string.Empty, string.Empty);
		}
	}


	void FsDyEvent()
	{
		if(dystate == (int)UseDyManager.DyState.ky)
		{
			int lookupid = RoleManager.getInstance().GetLookupPartnerid();
			// Nothing is asked when the lookup id is 0. The MAINROLE id uses the main role's name
			// instead of a partner name.
			if(lookupid != 0)
			{
				string namestr = string.Empty;
				if(lookupid != (int)PartnerManager.PartnerId.MAINROLE)
				{
					namestr = PartnerManager.GetPartnerName(lookupid);
				}
				else
				{
					namestr = RoleManager.getInstance().GetMainRoleName();
				}
				namestr += GetFsTime();
				namestr += "服食";
				namestr += GetDygrade();
				namestr += GetDyName();
				namestr += "丹,\n";
				namestr += GetDyName();
				namestr += GetNumStr();	
				namestr += ",确定服食?";
				WarnInfoManager.getInstance().ShowWarnFram5(namestr, (int)PackageTip.kFuYao_Dy, string.Empty, bagpos, 0, string.Empty, 0);
			}
		}
	}



	public void SetDydata(int grade,int pos)
	{
		dygrade = grade;
		dypos = pos;
	}


	string GetFydescstr()
	{
		string fyname = "[FF0000]点击服用";
		fyname += GetDygrade();
		fyname += GetDyName();
		fyname += "丹";
		fyname += "[-]";

		return fyname;
	}

	/// <summary>
	/// Gets the dydescstring.
	/// </summary>
	/// <returns>The dydescstring.</returns>
	string GetDydescstring()
	{
		string dyname = "[00FF00]"+GetDygrade();
		dyname += GetDyName();
		dyname += "丹";
		dyname += "[-]";
		dyname += "\n";
		dyname += GetDyName();
		dyname += GetNumStr();
		dyname += "\n";
		dyname += GetDesc();

		return dyname;
	}

	string GetFsTime()
	{
		string str = string.Empty;
		// An unmatched dypos yields an empty string, and GetDygrade does the same for an unmatched
		// grade.
		switch(dypos)
		{
		case (int)UseDyManager.FsPos.first:
			str = "第一次";
			break;
		case (int)UseDyManager.FsPos.second:
			str = "第二次";
			break;
		case (int)UseDyManager.FsPos.third:
			str = "第三次";
			break;
		case (int)UseDyManager.FsPos.fourth:
			str = "第四次";
			break;
		case (int)UseDyManager.FsPos.fifth:
			str = "第五次";
			break;
		case (int)UseDyManager.FsPos.sixth:
			str = "第六次";
			break;
		case (int)UseDyManager.FsPos.seventh:
			str = "第七次";
			break;
		case (int)UseDyManager.FsPos.eighth:
			str = "第八次";
			break;
		}
		return str;
	}

	string GetDygrade()
	{
		string str = string.Empty;
		switch(dygrade)
		{
		case (int)UseDyManager.DyType.level1:
			str = "一级";
			break;
		case (int)UseDyManager.DyType.level2:
			str = "二级";
			break;
		case (int)UseDyManager.DyType.level3:
			str = "三级";
			break;
		case (int)UseDyManager.DyType.level4:
			str = "四级";
			break;
		case (int)UseDyManager.DyType.level5:
			str = "五级";
			break;
		case (int)UseDyManager.DyType.level6:
			str = "六级";
			break;
		case (int)UseDyManager.DyType.level7:
			str = "七级";
			break;
		}
		return str;
	}

	string GetDyName()
	{
		string dyname = UseDyManager.getInstance().GetDyName();

		return dyname;
	}

	string GetDesc()
	{
		string str = string.Empty;
		str += "永久性增加";
		str += GetDyName();
		str += "的丹药. 服用次数越多, 效果越差.";
		return str;
	}

	string GetNumStr()
	{
		int[] num = new int[]{5,10,15,20,25,30,35,40};
		// The bonus comes from a table in steps of 5, indexed by dygrade minus dypos, so that
		// difference must stay in 0..7. For example, dygrade 3 and dypos 1 give num[2], which is
		// +15.
		string str = "+"+num[dygrade-dypos];
		return str;
	}
}
