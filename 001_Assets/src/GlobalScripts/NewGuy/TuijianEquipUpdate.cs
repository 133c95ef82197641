/*
 * init stores a bag slot, an equip slot and a partner id and fills the level, name and icon labels
 * for the item in that bag slot. OnClick plays sound 1025, sends one of two server messages built
 * from the stored values, then destroys the object two levels up.
 */
using UnityEngine;

public class TuijianEquipUpdate : MonoBehaviour {

	private int bagpos;
	private int mequippos;
	private int mpartnerid;

	void Start () {
	
	}

	public void init(int bagpos,int mequippos, int mpartnerid)
	{
		this.bagpos = bagpos;
		this.mequippos = mequippos;
		this.mpartnerid = mpartnerid;
		int itemid  = BagManager.getInstance().getItemIdByPos(bagpos);
		BagManager.PropStru mPropStru = new BagManager.PropStru();
		// The struct is filled through ref, and its qhgrade is shown as the level.
		BagManager.getInstance().GetBagInfo(bagpos, ref mPropStru);
		int level = mPropStru.qhgrade;

		string name1  = EquipManager.GetEquipName(itemid);
		string iconstr  = IconManager.getInstance().GetbagIconName(itemid);
		this.transform.FindChild("dengji").GetComponent<UILabel>().text = level+"级";
		this.transform.FindChild("Name").GetComponent<UILabel>().text = name1;
		this.transform.FindChild("ItemIcon").GetComponent<UISprite>().spriteName = iconstr;
	}

	void OnClick()
	{
		// Partner id 999 selects message 521 with the equip slot; any other id sends message 776
		// with the partner id and a fixed 1.
		if(mpartnerid != 999)
		{
            MusicEffectUpdate.PlayOneShotByID(1025);
			SocketSend.SendDataToServer("d%d%d%d",	776,mpartnerid,bagpos,1);
		}
		else
		{
            MusicEffectUpdate.PlayOneShotByID(1025);
            SocketSend.SendDataToServer("d%d%d%d", 521, 1, bagpos, mequippos);
		}
		// Removes transform.parent.parent, so this object must sit two levels below the object
		// that is to close.
		Destroy(transform.parent.parent.gameObject);
	}
}
