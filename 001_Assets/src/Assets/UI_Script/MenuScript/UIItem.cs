/*
 * Base class for NGUI bag slots that handles double-click and drag-and-drop. The item being
 * dragged is kept in the static mDraggedItem, shared by every slot, so a drag that starts on one
 * slot can finish on another. The item under the pointer is found from UICamera.lastHit: the index
 * of the hit UIPropSlot is looked up in the PropItem type 1 table. Moves and equips are sent to
 * the server; the local tables are not changed here.
 */
using UnityEngine;

public abstract class UIItem : MonoBehaviour {

	static BagItem mDraggedItem,mNullItem;
	
	protected abstract BagItem observedItem{get;}
	private BagItem mItem;
	public UIWidget background;
	string mText = string.Empty;
	public UISprite icon;
	public UILabel label;
	public AudioClip grabSound;
	public AudioClip placeSound;
	public AudioClip errorSound;
	
	void OnTooltip (bool show)
	{
	}
	
	void OnClick ()
	{
	}

	void OnDoubleClick ()
	{
		BagItem item = GetHitclassObj();
		if(item!=null){
			int oType = item.mPropStru.itemtype;
			// Only items whose itemtype is 1 react, sending their bag position together with their
			// equippos.
			if(oType == 1){
				int pos = item.mPropStru.newpos;
				int oldpos = (int)item.mPropStru.equippos;
				SocketSend.SendDataToServer("d%d%d%d", 521,1,pos,oldpos);
			}
		}
	}
	
	void OnDrag (Vector2 delta)
	{
		BagItem item = GetHitclassObj();
		if(item != null){
			NGUITools.PlaySound(placeSound);
			// Only the first drag event of a gesture captures the item. The cursor image appears
			// only when the item's oldpos is within the bag capacity.
			if(mDraggedItem == null){
				mDraggedItem = item;
				if(item.mPropStru.oldpos < BagManager.getInstance().bagCapaCity){
					mDraggedItem = item;
					UpdateCursor();
				}
			}
			
		}
	}
	
	void OnDrop(GameObject frameobj)
	{
		if(frameobj == null){
			return;
		}
		if(frameobj.GetComponent<UIPropSlot>()==null){
			return;
		}
		int index = frameobj.GetComponent<UIPropSlot>().index;
		// A drop onto a slot at or beyond the bag capacity cancels the drag without sending
		// anything.
		if(index >= BagManager.getInstance().bagCapaCity){
			mDraggedItem = null; 
			UpdateCursor();
			return;
		}
		GameObject go = GetHitObject();
		if(go!=null){
			int oldindex = go.GetComponent<UIPropSlot>().index;
			// The source index comes from the slot under lastHit. The swap is sent only when that
			// slot is within capacity, but the drag is cleared either way.
			if(oldindex <BagManager.getInstance().bagCapaCity ){
			SocketSend.SendDataToServer("d%d%d%d", 521,3,index,oldindex);
			}
			mDraggedItem = null; 
			UpdateCursor();
		}
	}
	void OnDrop(int index){
		if(index == -1){ //背包以外拖动
			NGUITools.PlaySound(placeSound);
			return;
		}
		if(index>=BagManager.getInstance().bagCapaCity){
			//提示需要扩充背包
			WarnInfoManager.getInstance().ShowWarnInfo("请扩建背包",2);
			return;
		}
		BagItem item = PropItem.GetItem(1,index);
		if(mDraggedItem == item){
			NGUITools.PlaySound(errorSound);
		}else if(item !=null){
			NGUITools.PlaySound(grabSound);
		}
		// The swap is sent even when the target holds the dragged item itself; only the sound
		// differs. mDraggedItem is expected to be set by this point.
		SocketSend.SendDataToServer("d%d%d%d", 521,3,mDraggedItem.mPropStru.oldpos,index);
		mDraggedItem = null;
		UpdateCursor();
	}
	
	void UpdateCursor ()
	{
		if(mDraggedItem != null){
			UIImageCursor.Set(mDraggedItem.mPropStru.name, new Vector3(40f,40f,0f));
		}
		else
		{
			UIImageCursor.Clear();
		}
	}
	
	BagItem GetHitclassObj(){
		RaycastHit hit = UICamera.lastHit;
		if(hit.collider)
		{
			GameObject hitObj = hit.collider.gameObject;
			if(hitObj != null && hitObj.GetComponent<UIPropSlot>()!=null){
				int index = hitObj.GetComponent<UIPropSlot>().index;
				return PropItem.GetItem(1,index);
			}
		}
		return null;
	}
	GameObject GetHitObject(){
		GameObject hitObj = null;
		RaycastHit hit = UICamera.lastHit;
		if(hit.collider)
		{	
			hitObj = hit.collider.gameObject;
		}
		return hitObj;

	}
	int GetHitIndex()
	{
		int index = -1;
		RaycastHit hit = UICamera.lastHit;
		if(hit.collider)
		{
			GameObject hitObj = hit.collider.gameObject;
			if(hitObj != null && hitObj.GetComponent<UIPropSlot>()!=null){
				index = hitObj.GetComponent<UIPropSlot>().index;
			}
		}
		return index;
	}
	
	/// <summary>
	/// Resets the shared drag state for the whole class. The cursor image is not cleared here.
	/// </summary>
	public static void ClearDraggedItem()
	{
		mDraggedItem = null;
	}
}
