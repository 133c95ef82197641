//背包格子里的道具
public class BagItem
{
	public enum EItemType
	{
		eEquipment = 9,     //装备
	}

	public BagManager.PropStru mPropStru;

	public BagItem(int newpos, int oldpos, int iconid, string name)
	{
		// Only the position, id and name are set; num and qhgrade stay 0.
		mPropStru = new BagManager.PropStru();
		mPropStru.newpos = newpos;
		mPropStru.oldpos = oldpos;
		mPropStru.iconid = iconid;
		mPropStru.name = name;
	}
}
