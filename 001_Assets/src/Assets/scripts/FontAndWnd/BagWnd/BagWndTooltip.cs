/*
 * Handles one bag slot. Hover lights its Select highlight. ButBagItem either offers a paid
 * extension for a slot beyond capacity or opens the item tooltip. A left click anywhere except the
 * bag text or an occupied slot frame destroys the open bag menus. The static ClickSelect is shared
 * by every slot.
 */
using UnityEngine;
using System;

public class BagWndTooltip : MonoBehaviour
{
	public int itemid = 0;
	public int bagpos = 0;
	public GameObject Select;
	int defaultbag = 16;
	private static GameObject _ClickSelect;

	public void Clear()
	{
		itemid = 0;
	}

	public static GameObject ClickSelect 
	{
		get { return _ClickSelect; }
		// Turns the previous highlight off before turning the new one on; null on either side is
		// skipped.
		set 
		{
			if(null!=_ClickSelect) _ClickSelect.SetActive(false);
			_ClickSelect = value;
			if(null!=_ClickSelect) _ClickSelect.SetActive(true);
		}
	}

	void OnHover(bool show)
	{
		if(Select != null)
		{
			if(show)
				Select.SetActive(true);
			else
			{
				if(Select == ClickSelect)
					return;
				else
					Select.SetActive(false);
			}
		}
	}

	public void init(int pos)
	{
		itemid = 0;
	}


	void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			RaycastHit hit = UICamera.lastHit;
			if(hit.collider!=null)
			{
				if(hit.collider.name == "bagtext")
				{
					return;
				}
				if(hit.collider.transform.GetComponent<BagWndTooltip>()!=null)
				{
					if(hit.collider.name == "UIFrame" && hit.collider.transform.GetComponent<BagWndTooltip>().itemid!=0)
					{
						return;
					}
					Debug.Log(hit.collider.name);
				}
			}
			UnityEngine.Object.Destroy(GameObject.Find("Menu_Bag"));
			GameObject temp = GameObject.Find("Menu_Bag_LD");
			if(temp != null)
			{
				UnityEngine.Object.Destroy(temp);
			}
		}
	}

	void OnClick()
	{
	}

	void ButBagItem()
	{
		// Slot indexes are zero-based, so bagpos 16 with capacity 16 is the first slot outside the
		// bag.
		if(bagpos+1 > BagManager.getInstance().bagCapaCity)
		{			
			int yy = GetKjYuanbao();
			BagManager.getInstance().extendPos = bagpos;
			WarnInfoManager.getInstance().ShowWarnFram5("扩充背包需要金币"+yy,
					 (int)PackageTip.kQueDing_kjbb, string.Empty, yy, 0,	string.Empty, (int)PackageTip.kXiaoFei_Gold);
			return;
		}

		if(itemid == 0)
			return;

		BagItem bagitem = PropItem.GetItem((int)EUIType.WND_BAG,bagpos);
		if(bagitem != null)
		{
			ClickSelect = Select;
			int itemtype = bagitem.mPropStru.itemtype;

			if((int)BagItem.EItemType.eEquipment == itemtype)
			{
				BagManager.getInstance().LoadBagTooltips(this.transform.parent, itemid, bagpos, itemtype, 1);
			}
			else
			{
				string labeltext = this.transform.FindChild("Label/Label").GetComponent<UILabel>().text;
				// The stack count shown in the child label is passed on; an empty label counts as
				// 0.
				int dropCount = (labeltext == string.Empty) ? 0 : System.Convert.ToInt32(labeltext);
				BagManager.getInstance().LoadBagTooltips(this.transform.parent,itemid,bagpos,itemtype,dropCount);
			}
		}		
	}

	int GetKjYuanbao()
	{	
		int curr = BagManager.getInstance().bagCapaCity;
		int def = defaultbag;
		int cout = curr-def;
		int yuanbao = 0;
		// Sums 2*(i+1) for each index past defaultbag, from the first slot outside capacity up to
		// bagpos. For example, capacity 16 and bagpos 17 give i=0..1, so the cost is 2+4=6.
		for(int i=cout; i<=(bagpos-def); i++)
		{
			yuanbao += ((i+1)*2);
		}
		return yuanbao;
	}	
}
