/*
 * Tooltip for one refresh slot. It builds the text from itemid and uses the slot's "name" label as
 * the title, and hiding passes empty strings.
 */
using UnityEngine;

public class RaToolTipUpdate : MonoBehaviour
{
	public int itemid;
	public int pos=4;
	void OnTooltip(bool show)
	{
		if(itemid==0)
		{
			return;
		}
		if(show)
		{
			string tip=TooltipsManager.GetRandomShopTips(itemid,true,false,0);
			Transform mnametr=transform.FindChild("name");
			string titlename=mnametr.GetComponent<UILabel>().text;
			MyTooltip.ShowDynamicText(tip,titlename);
		}
		else
		{
			MyTooltip.ShowDynamicText(string.Empty,string.Empty);
		}
	}
}
