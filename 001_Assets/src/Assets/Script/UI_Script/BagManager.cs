/*
 * Holds the client's copy of the bag as a map from slot position to item, filled one slot at a
 * time by SaveBagInfo and mirrored into PropItem. Every change calls refreshBag, which does
 * nothing until the window is open. When open, it builds the list of positions for the current
 * filter and draws one 24-slot page of it. The query methods scan the same map for ids, counts,
 * free slots and recommended equipment. DetoryBagdata clears everything back to a 16-slot empty
 * bag.
 */
using UnityEngine;
using System.Collections.Generic;

//背包管理类
public class BagManager : MonoBehaviour
{
	/// <summary>
	/// One occupied slot; the derived properties read the data tables each time they are accessed,
	/// not when the slot is stored.
	/// </summary>
	public class PropStru
	{
		public int newpos;          //背包位置
		public int oldpos;
		public int iconid;          //道具id
		public string name;         //图标名
		public int num;             //数量
		public int qhgrade;         //强化等级
		//表里的数据用时再取(进地图时背包先于数据表到达)
		public int itemtype { get { return iconid < 200000 ? (int)BagItem.EItemType.eEquipment : ItemManager.GetItemType(iconid); } }
		public int equippos { get { return Equip.pos; } }
		public int Maxlife { get { return Equip.maxlife; } }
		public int Physicattack { get { return Equip.wlattack; } }
		public int Physicdefense { get { return Equip.wldefense; } }
		public int Magicattack { get { return Equip.fsattack; } }
		public int Magicdefense { get { return Equip.fsdefense; } }
		/// <summary>
		/// Every equipment stat property goes through this lookup on each read.
		/// </summary>
		EquipManager.EquipInfoStruct Equip { get { return EquipManager.getEquipInfo(iconid); } }
	}

	//道具类型(item表type)
	public enum propType
	{
		SCJN = 4,       //生产技能书
		XWSCJN = 5,     //修为生产技能书
		AST_CARD = 6,   //装备碎片
		GIFT = 7,       //礼包
		TASK = 8,       //任务物品
	}

	/// <summary>
	/// With 48 positions and 24 per page, the unfiltered view has exactly 2 pages.
	/// </summary>
	private const int MaxBagNum = 48;   //背包最大格子数
	private const int PageNum = 24;     //每页格子数

	/// <summary>
	/// Slots at or beyond this position are drawn locked.
	/// </summary>
	public int bagCapaCity = 16;        //已开启的格子数
	public int extendPos = 0;           //要扩充到的位置
	public GameObject mBagTipsObj = null;
	/// <summary>
	/// refreshBag stores the filter even while the window is closed, so the next refresh reuses it.
	/// </summary>
	public static int currBagType = 0;  //0全部 1装备 2道具 3任务物品
	private static int mPage = 0;
	private int mPageNum = 1;
	private GameObject mBagWndObj = null;
	private Dictionary<int, PropStru> mBagTable = new Dictionary<int, PropStru>();

	private static BagManager bagMgr = new BagManager();
	public static BagManager getInstance()
	{
		return bagMgr;
	}

	//翻页
	public static int page
	{
		get { return mPage; }
		// Setting the page refreshes the window, and refreshBag clamps the value to the pages that
		// exist.
		set
		{
			mPage = value;
			getInstance().refreshBag(currBagType);
		}
	}

	/// <summary>
	/// 保存背包格子信息(itemid为0表示清空该格子)
	/// </summary>
	public void SaveBagInfo(int pos, int itemid, int num, int qhgrade)
	{
		// Clearing the old entry and its PropItem first means itemid 0 leaves the slot empty, and
		// a new item fully replaces the old one.
		mBagTable.Remove(pos);
		PropItem.ChangeItem(1, pos);
		if (itemid != 0)
		{
			PropStru stru = new PropStru();
			stru.newpos = stru.oldpos = pos;
			stru.iconid = itemid;
			stru.num = num;
			stru.qhgrade = qhgrade;
			stru.name = IconManager.getInstance().GetbagIconName(itemid);
			mBagTable[pos] = stru;
			PropItem.AddItem(1, pos, pos, itemid, stru.name);
			// The PropItem entry shares the same PropStru object as the table.
			PropItem.GetItem(1, pos).mPropStru = stru;
		}
		refreshBag(currBagType);
	}

	public void LoadBagWnd()
	{
		// A second call closes the window instead of opening another.
		if (mBagWndObj != null)
		{
			DestroyBagWnd();
			return;
		}
		mBagWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_Bag", "Button_Close", true, string.Empty);
		mPage = 0;
		refreshBag(0);
		UpdateBagProp();
	}

	public void DestroyBagWnd()
	{
		DestroyTipsWnd();
		if (mBagWndObj != null)
		{
			UIManager.DestroyCurrWnd(mBagWndObj.name, true);
			Destroy(mBagWndObj);
			mBagWndObj = null;
		}
	}

	public void DestroyTipsWnd()
	{
		Destroy(mBagTipsObj);
		mBagTipsObj = null;
	}

	//换线/退出时清空背包数据
	public void DetoryBagdata()
	{
		// ChangeItem is called for each key before Clear empties the map.
		foreach (int pos in mBagTable.Keys)
			PropItem.ChangeItem(1, pos);
		mBagTable.Clear();
		bagCapaCity = 16;
		mBagWndObj = null;
		mBagTipsObj = null;
		currBagType = 0;
		mPage = 0;
	}

	//刷新背包界面 type:0全部 1装备 2道具 3任务物品
	public void refreshBag(int type)
	{
		currBagType = type;
		if (mBagWndObj == null)
			return;
		List<int> poslist = new List<int>();
		for (int i = 0; i < MaxBagNum; i++)
		{
			// The "all" view lists every one of the 48 positions, including empty and locked ones;
			// the other filters list only occupied positions of a matching tab.
			if (type == 0 || (mBagTable.ContainsKey(i) && GetBagType(mBagTable[i].itemtype) == type))
				poslist.Add(i);
		}
		// Ceiling division with a floor of 1: 30 positions give (30+23)/24 = 2 pages, and 0
		// positions still give 1.
		mPageNum = Mathf.Max(1, (poslist.Count + PageNum - 1) / PageNum);
		// Clamping keeps the page valid after a filter change shrinks the list.
		mPage = Mathf.Clamp(mPage, 0, mPageNum - 1);
		Transform ptrans = mBagWndObj.transform.FindChild("BagItem");
		for (int i = 0; i < PageNum; i++)
		{
			int index = mPage * PageNum + i;
			// -1 marks a slot past the end of the list on the last page.
			SetBagItem(ptrans.FindChild("Item" + i), index < poslist.Count ? poslist[index] : -1);
		}
		mBagWndObj.transform.FindChild("page").GetComponent<UILabel>().text = (mPage + 1) + "/" + mPageNum;
	}

	int GetBagType(int itemtype)
	{
		if (itemtype == (int)BagItem.EItemType.eEquipment)
			return 1;
		// Equipment maps to tab 1, task items to tab 3, and every other type to tab 2.
		return itemtype == (int)propType.TASK ? 3 : 2;
	}

	void SetBagItem(Transform slot, int pos)
	{
		PropStru stru = null;
		// Position -1 or an empty position gives itemid 0 and the "Null" icon.
		if (pos >= 0 && mBagTable.ContainsKey(pos))
			stru = mBagTable[pos];
		int itemid = stru != null ? stru.iconid : 0;
		slot.GetComponent<BagWndTooltip>().itemid = itemid;
		slot.GetComponent<BagWndTooltip>().bagpos = pos;
		DropItemUpdate drop = slot.GetComponent<DropItemUpdate>();
		drop.type = 1;
		drop.posindex = pos;
		drop.SetIconid(itemid);
		slot.FindChild("Icon").GetComponent<UISprite>().spriteName = stru != null ? IconManager.getInstance().GetbagIconName(itemid) : "Null";
		// The count label is shown only when the stack holds more than 1.
		slot.FindChild("Label/Label").GetComponent<UILabel>().text = (stru != null && stru.num > 1) ? string.Empty + stru.num : string.Empty;
		// Position -1 is below any positive capacity, so unused slots are not drawn locked.
		slot.FindChild("Lock").gameObject.SetActive(pos >= bagCapaCity);
	}

	//刷新背包上的元宝铜钱
	public void UpdateBagProp()
	{
		if (mBagWndObj == null)
			return;
		RoleManager.RoleMonyStruct roleMony = RoleManager.getInstance().GetRoleMOnyInfo();
		Transform trans = mBagWndObj.transform.FindChild("Title_Huobi");
		trans.FindChild("yuanbao").GetComponent<UILabel>().text = string.Empty + roleMony.GoldNum;
		trans.FindChild("tongqian").GetComponent<UILabel>().text = DataManager.getInstance().ConvertString(roleMony.SilverNum);
	}

	//整理背包
	public void TidyBagEvent()
	{
		SocketSend.SendDataToServer("d%d", 535, 0);
	}

	//确认扩充背包
	public void KJBagEvent(int gold)
	{
		// Compares against the locally held gold before sending; extendPos must already hold the
		// target position.
		if (gold > RoleManager.getInstance().GetRoleMOnyInfo().GoldNum)
		{
			WarnInfoManager.getInstance().ShowWarnInfo("元宝不足!", 4);
			return;
		}
		SocketSend.SendDataToServer("d%d%d", 566, 1, extendPos);
	}

	/// <summary>
	/// 道具说明 pos为-1时是材料来源(前往副本)
	/// </summary>
	public void LoadBagTooltips(Transform ptrans, int itemid, int pos, int itemtype, int num)
	{
		DestroyTipsWnd();
		bool isequip = itemtype == (int)BagItem.EItemType.eEquipment;
		mBagTipsObj = UIManager.AddSinglePrefabObj(ptrans, isequip ? "AdTips_Equip" : "AdTips_Item");
		Transform trans = mBagTipsObj.transform;
		// The tips appear near the mouse, at z -50 in front of the slots.
		trans.localPosition = UIManager.GetWndPosbyMouse(trans) + new Vector3(0f, 0f, -50f);
		trans.GetComponent<ItemTipsUpdate>().SetItemProp(itemid, pos, itemtype, 0, num);
		if (isequip)
		{
			AtlasManager.getInstance().ModifyZbIcon(trans.FindChild("ItemIcon"), itemid, "Null");
			trans.FindChild("Name").GetComponent<UILabel>().text = EquipManager.GetEquipName(itemid);
			trans.FindChild("shuxing/shuxingAll").GetComponent<UILabel>().text = TooltipsManager.GetEquipTooltipNam(itemid, pos, 1, 0, 999, false);
		}
		else
		{
			trans.FindChild("ItemIcon").GetComponent<UISprite>().spriteName = IconManager.getInstance().GetbagIconName(itemid);
			trans.FindChild("Name").GetComponent<UILabel>().text = ItemManager.GetItemName(itemid) + (num > 1 ? " x" + num : string.Empty);
			trans.FindChild("shuxing/shuxingAll").GetComponent<UILabel>().text = TooltipsManager.getItemTips(itemid);
		}
		// pos -1 hides the equip and sell buttons and shows only the go-to-dungeon button.
		trans.FindChild("Button_ZB").gameObject.SetActive(pos != -1);
		trans.FindChild("Button_CS").gameObject.SetActive(pos != -1);
		trans.FindChild("Button_QWFB").gameObject.SetActive(pos == -1);
	}

	//第一个空格子, 背包满时返回10000
	public int GetCapacityPos()
	{
		// Only opened slots are searched; 10000 signals that none is free.
		for (int i = 0; i < bagCapaCity; i++)
		{
			if (!mBagTable.ContainsKey(i))
				return i;
		}
		return 10000;
	}

	//剩余空格子数
	public int GetBagCapaCity()
	{
		int num = 0;
		for (int i = 0; i < bagCapaCity; i++)
		{
			if (!mBagTable.ContainsKey(i))
				num++;
		}
		return num;
	}

	public void GetBagInfo(int pos, ref PropStru stru)
	{
		if (mBagTable.ContainsKey(pos))
			stru = mBagTable[pos];
	}

	public int getItemIdByPos(int pos)
	{
		return mBagTable.ContainsKey(pos) ? mBagTable[pos].iconid : 0;
	}

	public PropStru GetBagEquipInfobyid(int equipid)
	{
		foreach (PropStru stru in mBagTable.Values)
		{
			if (stru.iconid == equipid)
				return stru;
		}
		// When nothing matches, a new PropStru with iconid 0 is returned instead of null.
		return new PropStru();
	}

	//道具在背包中的位置, 没有返回999
	public int GetPropBagPos(int id)
	{
		// Returns the first match in dictionary enumeration order, which is not necessarily the
		// lowest position.
		foreach (PropStru stru in mBagTable.Values)
		{
			if (stru.iconid == id)
				return stru.newpos;
		}
		return 999;
	}

	public int GetPropNum(int id)
	{
		int num = 0;
		foreach (PropStru stru in mBagTable.Values)
		{
			if (stru.iconid == id)
				num += stru.num;
		}
		return num;
	}

	//背包中某属性某品级的丹药: id, 数量, 位置
	public void GetDyNumBygrade(int prop, int grade, ref int dyid, ref int num, ref int bagpos)
	{
		// For example, prop 2 and grade 3 give id 400000 + 14 + 3 = 400017.
		dyid = 400000 + prop * 7 + grade;
		num = GetPropNum(dyid);
		bagpos = GetPropBagPos(dyid);
	}

	/// <summary>
	/// 背包中该角色(999为主角)在该部位可穿的装备, 推荐其中需求等级最高的
	/// </summary>
	public void GetReCommandEquipId(int equippos, int partnerid, ref int equipid, ref int bagpos, ref List<int> list)
	{
		// 999 selects the main role; any other value is treated as a partner id.
		int school = partnerid == 999 ? RoleManager.getInstance().GetMyRoleSchool() : PartnerManager.GetPartnerFamilyid(partnerid);
		int grade = partnerid == 999 ? RoleManager.getInstance().GetMainRoleGrade() : PartnerManager.getPartnerLevel(partnerid);
		int maxgrade = -1;
		foreach (PropStru stru in mBagTable.Values)
		{
			if (stru.itemtype != (int)BagItem.EItemType.eEquipment || stru.equippos != equippos)
				continue;
			EquipManager.EquipInfoStruct einfo = EquipManager.getEquipInfo(stru.iconid);
			// proneed 0 means any school can wear it; a grade-30 character skips an item that
			// needs grade 40.
			if ((einfo.proneed != 0 && einfo.proneed != school) || einfo.gradeneed > grade)
				continue;
			list.Add(stru.newpos);
			// Every wearable item's position is appended to list, which is not cleared first.
			// Strict > keeps the first item found among equal levels, and equipid and bagpos stay
			// untouched when nothing fits.
			if (einfo.gradeneed > maxgrade)
			{
				maxgrade = einfo.gradeneed;
				equipid = stru.iconid;
				bagpos = stru.newpos;
			}
		}
	}
}
