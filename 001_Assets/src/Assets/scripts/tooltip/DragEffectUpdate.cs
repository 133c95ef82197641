/*
 * Lets the player drag an item out of a slot and acts on where it is dropped. OnDrag stores the
 * slot's BagItem in a static field that all instances share and shows it on the cursor. OnDrop
 * reads the target's DropItemUpdate, then either sends a server request or calls ShopManager,
 * depending on the source and target types. It then clears the drag.
 */
using UnityEngine;

public class DragEffectUpdate : MonoBehaviour
{
	public int type;
	public int posindex;
	public int iconid;
	
	/// <summary>
	/// The field is static so the item lasts from the source slot's OnDrag to the OnDrop handler,
	/// and only one drag is held at a time.
	/// </summary>
	private static BagItem mDraggedItem = null;

	void OnDrag (Vector2 delta)
	{
		if(iconid == 0)
		{
			return;
		}

		BagItem item =PropItem.GetItem(type,posindex);
		// The null check keeps the first item of a drag, so later OnDrag calls don't replace it.
		if((item != null) && (item.mPropStru.iconid !=0) && (mDraggedItem == null))
		{
			mDraggedItem = item;
			UpdateCursor();
		}
	}
	void OnDrop(GameObject frameobj)
	{
		if(frameobj == null)
		{
			return;
		}
		// Dropping on an object without a DropItemUpdate cancels the drag.
		if(frameobj.GetComponent<DropItemUpdate>() == null)
		{
			mDraggedItem = null;
			UpdateCursor();
			
			return;
		}

		int pos = frameobj.GetComponent<DropItemUpdate>().posindex;
		int framtype = frameobj.GetComponent<DropItemUpdate>().type;
		int itemid = frameobj.GetComponent<DropItemUpdate>().iconid;
		int roleid = RoleManager.getInstance().GetLookupPartnerid();

		if(framtype!= type)
		{
			if(framtype ==0)
			{
				int capaopos = BagManager.getInstance().GetCapacityPos();
				// A capacity position of 10000 or more counts as a full bag, so the drop is
				// cancelled with a warning.
				if(capaopos >= 10000)
				{
					WarnInfoManager.getInstance().ShowWarnInfo("背包已满!", 4);
					mDraggedItem = null;
					UpdateCursor();
					
					return;
				}
				if( roleid != 999)
				{
					SocketSend.SendDataToServer("d%d%d%d", new object[]{776,roleid, pos, 0});
				}
				else
				{
						SocketSend.SendDataToServer("d%d%d%d", new object[]{521, 2, pos, capaopos});
				}
			}
			else if(framtype == 1)
			{
				if(type == 3)
				{
					ShopManager.Sale(framtype,pos,frameobj.GetComponent<BagWndTooltip>().itemid);
				}
				else
				{
					// If the target item fails the profession check, the drop is cancelled.
					if(!RoleManager.getInstance().ifProfession(itemid))
					{
						mDraggedItem = null;
						UpdateCursor();
					
						return;
					}
					int fpos = frameobj.GetComponent<DropItemUpdate>().posindex;
					BagItem ite = PropItem.GetItem(1,fpos);
					int equippos=(int)ite.mPropStru.equippos;
					if( roleid != 999)
					{
						SocketSend.SendDataToServer("d%d%d%d", new object[]{776,roleid,pos, 1});
					}
					else
					{
						SocketSend.SendDataToServer("d%d%d%d", new object[]{521, 1, pos, equippos});
					}
				}
			}
			else if(framtype == 2)
			{
				if(type == 1)
				{
					ShopBtnItemUpdate data =  ((Component)frameobj.transform).GetComponent<ShopBtnItemUpdate>();
					ShopManager.BuyBack(data.Num,data.price);
				}
			}
			else if(framtype == 3)
			{
				if(type == 1)
				{
					ShopManager.Buy(frameobj.GetComponent<ShopBtnItemUpdate>().itemId);
				}
			}
			
		}
		else
		{
			// For a drop between two slots of the same type, a move is sent only when both are
			// type 1 and this slot's index is below the bag capacity.
			if(framtype == 1)
			{
				if(posindex < BagManager.getInstance().bagCapaCity)
				{
					SocketSend.SendDataToServer("d%d%d%d", new object[]{521, 3, pos, posindex});
				}
			}
		}
		
		// Every path that does not return early ends here, with the drag cleared and the cursor
		// reset.
		mDraggedItem = null;
	UpdateCursor();
	}
	void UpdateCursor ()
	{
		if (mDraggedItem != null)
		{
			UIImageCursor.Set(mDraggedItem.mPropStru.name, new Vector3(60f, 60f, 0f));
		}
		else
		{
			UIImageCursor.Clear();
		}
	}
	public static void ClearDraggedItem()
	{
		mDraggedItem = null;
		UIImageCursor.ClearSprite();
	}
	public void OnClick()
	{
	
	}
}
