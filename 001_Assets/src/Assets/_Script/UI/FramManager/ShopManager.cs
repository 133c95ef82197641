/*
 * Static shop controller. OpenShopView toggles the AdUI_Shop window, resets page state and
 * remembers the NPC id; setPage fills ShopGrid through addItem with the NPC's stock (type 0) or
 * the buy-back list (type 1). Buy, BuyBack and Sale check money and bag space locally and send
 * requests to the server. AddToItemGetBackList and RemoveGetBackList edit the static buy-back list
 * and redraw. Sale and AddToItemGetBackList share tempItemGetback, so Info and price staged by
 * Sale ride along in the next added buy-back entry.
 */
using System.Collections.Generic;
using UnityEngine;
using LitJson;

public class ShopManager : MonoBehaviour
{
	#region PublicValue
	public struct ItemInfoStruct
	{
		public int ID;
		public int price;
		public int Maxpile;
		public string Icon;
		public string Name;
	}
	
	public struct ItemGetBackStruck
	{
		public int BuyBackId;
		public int ID;
		public int price;
		public string Name;
		public string Info;
		public int num;
	}
	
	private static  List<GameObject> ItemShopList = new List<GameObject>();
	/// <summary>
	/// Buy-back entries; init leaves this list alone, so entries persist across shop openings.
	/// Removal matches on BuyBackId.
	/// </summary>
	private static  List<ItemGetBackStruck> ItemGetBackList = new List<ItemGetBackStruck>();
	private static  List<ItemInfoStruct> itemInfoList = new List<ItemInfoStruct>();
	private static List<GameObject> PageBtnList = new List<GameObject>();
    /// <summary>
    /// One-based page; addItem shows indices (page-1)*PageItemMax through page*PageItemMax-1.
    /// </summary>
    private static int page = 1;
    private static bool showPageBtn = false;
    /// <summary>
    /// Last grid type given to setPage, 0 for NPC stock and 1 for buy-back; reused when the
    /// buy-back list changes.
    /// </summary>
    public static int PageType = 0;

	public static GameObject ShopWndObj = null;
    public static float test = 3;
    #endregion
	
	#region PrivateValue
	/// <summary>
	/// Items per page; at 999, page 1 covers indices 0 to 998.
	/// </summary>
	private	const int PageItemMax = 999;
	private static List<int> saleItemList;
	private static int npcid;
	/// <summary>
	/// Scratch entry partly filled by Sale and completed, added and reset by AddToItemGetBackList.
	/// </summary>
	private static ItemGetBackStruck tempItemGetback;
    private static float pagex = 130;
    private static float pagey = -150;
	#endregion
	
	/// <summary>
	/// Works as a toggle: an existing window is destroyed and nothing else runs. The grid is not
	/// filled here; setPage does that.
	/// </summary>
	public static void OpenShopView (int npcId = 209, int pwndid = 0)
	{
		if (ShopWndObj){
			GameObject.Destroy (ShopWndObj);
			return;
		}
		
		NpcManager.getInstance ().CloseNpcTalk (0);
		init ();
		npcid = npcId;
		GameObject temp;		
		temp = UIManager.AddUIPrefabObj ("Anchor_Center", "AdUI_Shop", "CloseWnd");
		ShopWndObj = temp;
		temp.GetComponent<BuyBackUpdate>().pWndId = pwndid;
		temp.GetComponent<DropItemUpdate>().type = 3;
		Transform but = temp.transform.FindChild("Buttons/Button_Buy");
		but.GetComponent<AdButtonUpdate>().InitButEvent();
		RefreshMoneyInfo();
	}

	public static void RefreshMoneyInfo()
	{
		// Updates the three currency labels only while the shop window exists.
		if(ShopWndObj!=null )
		{
			Transform trans = ShopWndObj.transform.FindChild("Title_Huobi");
			
			RoleManager.RoleMonyStruct roleMony = RoleManager.getInstance().GetRoleMOnyInfo();
			
			trans.FindChild("liquan").GetComponent<UILabel>().text = "礼券:"+roleMony.GiftNum;
			trans.FindChild("tongqian").GetComponent<UILabel>().text = DataManager.getInstance().ConvertString(roleMony.SilverNum);
			trans.FindChild("yuanbao").GetComponent<UILabel>().text = ""+ roleMony.GoldNum;
		}
	}
	
	//清理资源
	private static void init ()
	{
		showPageBtn = false;
		npcid = 0;
		saleItemList = new List<int> ();
		itemInfoList = new List<ItemInfoStruct> ();
		page = 1;
	}

	//添加商店物品
	private static void addItem (int npcid ,int type)
	{
		ClearPageItem ();
		Transform trans;
		if (type == 0) { //添加NPC店铺物品
			saleItemList = NpcManager.getInstance ().getSaleTable (npcid);
			for (int i = 0; i < saleItemList.Count; i++) {
				ItemInfoStruct itemInfoStruct;
				if (saleItemList [i] < 200000) {
					itemInfoStruct.Icon = EquipManager.getEquipInfo (saleItemList [i]).icon;
					itemInfoStruct.ID = EquipManager.getEquipInfo (saleItemList [i]).equipid;
					itemInfoStruct.Maxpile = 1;
					itemInfoStruct.Name = EquipManager.getEquipInfo (saleItemList [i]).equipname;					
					itemInfoStruct.price = EquipManager.getEquipInfo (saleItemList [i]).price;
				} else {
					itemInfoStruct.Icon = ItemManager.getItemInfoStruct (saleItemList [i]).Icon;
					itemInfoStruct.ID = ItemManager.getItemInfoStruct (saleItemList [i]).ID;
					itemInfoStruct.Maxpile = ItemManager.getItemInfoStruct (saleItemList [i]).Maxpile;
					itemInfoStruct.Name = ItemManager.getItemInfoStruct (saleItemList [i]).name;
					itemInfoStruct.price = ItemManager.getItemInfoStruct (saleItemList [i]).price;
				}
				itemInfoList.Add (itemInfoStruct);
			}
			
			int k = 0;
			for (int i = (page - 1) * PageItemMax; i < itemInfoList.Count; i++) {

				// Stops at the first index of the next page.
				if (i == page * PageItemMax)
					break;
				
				GameObject Clone;
				Clone = UIManager.AddUIPrefabObj ("ShopGrid", "AdItem_Shop");
				int price = itemInfoList[i].price;

				if(itemInfoList[i].Maxpile > 1){
					trans = Clone.transform.FindChild("Icon/Num");
					trans.GetComponent<UILabel>().text =""+itemInfoList[i].Maxpile;
						// Stackable items show the whole stack price, e.g. price 30 with Maxpile 5
						// shows 150.
						price = price * itemInfoList[i].Maxpile ;
				}

				Vector3 pos1 = Clone.transform.localPosition;
				pos1.z = -5;
				Clone.transform.localPosition = pos1;
				
				// Entries with ID 0 become blank slots with the collider off; only real entries
				// advance posindex k.
				if (itemInfoList[i].ID != 0) {
					Clone.GetComponent<ShopBtnItemUpdate> ().itemId = itemInfoList [i].ID;
					Transform trans1 = Clone.transform.FindChild("Icon/Name");
					trans1.GetComponent<UILabel>().text = itemInfoList[i].Name;
					
					Transform trans2 = Clone.transform.FindChild("Icon/jiaqian");
					trans2.GetComponent<UILabel>().text = "价格："+price;
					Clone.GetComponent<DropItemUpdate>().type = 3;
					Clone.GetComponent<DropItemUpdate>().iconid = itemInfoList[i].ID;
					Clone.GetComponent<DropItemUpdate>().posindex = k;
					k++;
				}
				else {
					for (int tempi = 0; tempi < Clone.transform.GetChildCount(); tempi++)
						Clone.transform.GetChild(tempi).gameObject.SetActive(false);
					Clone.collider.enabled = false;
				}
				
				Transform trans3 = Clone.transform.FindChild("Icon/Icon");
				
				// Ids strictly between 100000 and 200000 use the equipment icon path; all others
				// use the bag icon name.
				if(itemInfoList[i].ID > 100000 && itemInfoList[i].ID < 200000){
					AtlasManager.getInstance().ModifyZbIcon(trans3, itemInfoList [i].ID, "Null");
				}
				else{
					string iconname = IconManager.getInstance().GetbagIconName(itemInfoList [i].ID);
					trans3.GetComponent<UISprite>().spriteName = iconname;
				}
				ItemShopList.Add(Clone);
			}
		} 
		else if (type == 1) {
			int k = 0;
			for (int i = (page - 1) * PageItemMax; i < ItemGetBackList.Count; i++) {
				if (i == page * PageItemMax)
					break;
				
				GameObject Clone;
				Clone = UIManager.AddUIPrefabObj ("ShopGrid", "AdItem_Shop");
				Clone.GetComponent<ShopBtnItemUpdate> ().itemId = ItemGetBackList [i].ID;
				Clone.GetComponent<ShopBtnItemUpdate> ().type = 2;
				Clone.GetComponent<ShopBtnItemUpdate> ().BuyBackId = ItemGetBackList [i].BuyBackId;
				
				ItemManager.ItemInfoStruct iteminfo;
				iteminfo = new ItemManager.ItemInfoStruct();
				ItemManager.GetItemInfoByid (ItemGetBackList[i].ID, ref iteminfo);

				int price = ItemManager.getItemPrice(ItemGetBackList[i].ID);
				int num =	ItemGetBackList[i].num;
				Vector3 pos1 = Clone.transform.localPosition;
				pos1.z = -5;
				Clone.transform.localPosition = pos1;
				Clone.GetComponent<ShopBtnItemUpdate> ().Num = ItemGetBackList [i].num;
				// The full item price is stored here; the slot quarters it when building its card.
				Clone.GetComponent<ShopBtnItemUpdate> ().price = price;
				Transform trans1 = Clone.transform.FindChild("Icon/Name");
				// Only ids above 200000 get a count suffix, e.g. the name plus "x3" when num is 3.
				if (ItemGetBackList[i].ID > 200000)
				{
					trans1.GetComponent<UILabel>().text = ItemGetBackList[i].Name+( num>1?"x"+num:"");
				}else{
					trans1.GetComponent<UILabel>().text = ItemGetBackList[i].Name;
				}

				Transform trans2 = Clone.transform.FindChild("Icon/jiaqian");
				// price/4 is integer division before multiplying by num: price 10 and num 3 give
				// 2*3 = 6.
				trans2.GetComponent<UILabel>().text = "价格："+(int)(price /4)*num;
				Clone.GetComponent<DropItemUpdate>().type = 2;
				Clone.GetComponent<DropItemUpdate>().iconid = ItemGetBackList[i].ID;
				Clone.GetComponent<DropItemUpdate>().posindex = k;
				k++;
				
				Transform trans3 = Clone.transform.FindChild("Icon/Icon");
				if(ItemGetBackList[i].ID > 100000 && ItemGetBackList[i].ID < 200000){
					AtlasManager.getInstance().ModifyZbIcon(trans3, ItemGetBackList [i].ID, "Null");
				}
				else{
					string iconname = IconManager.getInstance().GetbagIconName(ItemGetBackList[i].ID);
					trans3.GetComponent<UISprite>().spriteName = iconname;
				}
			}
		}
	}

	/// <summary>
	/// 购买道具
	/// </summary>

	public static void Buy (int itemId) {

		// Compares the single-unit price with the silver held, and only equipment (ids below
		// 200000) needs a free bag slot. With a role window open, message 564 also carries the
		// looked-up partner id, where the player's own id or 999 become 0. Otherwise message 530
		// sends just the item id.
		int price = 0;
		if (itemId < 200000){
			price = EquipManager.getEquipInfo(itemId).price;
		}else{
			price = ItemManager.getItemInfoStruct(itemId).price;
		}
		if(price > RoleManager.getInstance().GetRoleMOnyInfo().SilverNum)
		{
			WarnInfoManager.getInstance().ShowWarnFram("铜钱不足");
			return;
		}

		if(itemId <200000 && BagManager.getInstance().GetBagCapaCity() < 1)
		{
			WarnInfoManager.getInstance().ShowWarnFram("背包容量不足");
			return;
		}

		if(RoleManager.getInstance().cWndObj != null )
		{
			int id = RoleManager.getInstance().GetLookupPartnerid();
			if(id == GlobalObject.gMySelfId || id == 999)
				id = 0;

			MusicEffectUpdate.PlayOneShotByID(1025);
			SocketSend.SendDataToServer ("d%d%d", 564, itemId, id);
		}else{
			MusicEffectUpdate.PlayOneShotByID(1031);
			SocketSend.SendDataToServer ("d%d", 530, itemId);
		}
	}

	/// <summary>
	/// 商店回购
	/// </summary>

	public static void BuyBack (int num, int price)
	{
		if(price > RoleManager.getInstance().GetRoleMOnyInfo().SilverNum)
		{
			WarnInfoManager.getInstance().ShowWarnFram("铜钱不足");
			return;
		}

		if(BagManager.getInstance().GetBagCapaCity() < 1)
		{
			WarnInfoManager.getInstance().ShowWarnFram("背包容量不足");
			return;
		}

		// The request is sent before local state changes. The first entry with this BuyBackId is
		// then removed and the current page type redrawn; with no match the list is unchanged.
		SocketSend.SendDataToServer ("d%d", 550, num);

		for (int i = 0; i < ItemGetBackList.Count; i++) {
			if (ItemGetBackList[i].BuyBackId == num){
				ItemGetBackList.Remove (ItemGetBackList[i]);
				UIManager.ClearTablelist ("ShopGrid");
				ClearPageItem ();
				addItem (npcid, PageType);
				return;
			}
		}
	}

	/// <summary>
	/// 出售物品
	/// </summary>

	public static void Sale (int posType, int pos, int itemId)
	{
		if (itemId < 200000) {
			tempItemGetback.Info = TooltipsManager.GetEquipTooltipNam(itemId, 0, 3, 1, 999, false);
			                                          
			tempItemGetback.Name = EquipManager.getEquipInfo(itemId).equipname;
			tempItemGetback.price = EquipManager.getEquipInfo(itemId).price;
		} else if (itemId > 200000 && itemId < 400000) {
			tempItemGetback.Name = ItemManager.getItemInfoStruct(itemId).name;
            tempItemGetback.price = ItemManager.getItemInfoStruct(itemId).price;
			ItemManager.ItemInfoStruct iteminfo;
			iteminfo = new ItemManager.ItemInfoStruct();
			iteminfo = ItemManager.getItemInfoStruct(itemId);
			tempItemGetback.Info += " [FF0000]" + iteminfo.name + "[-]\n";
			                
			tempItemGetback.Info += " [FF0000]说明:[-]\n";
			                        
			tempItemGetback.Info += " [002517]用途:[-]\n";
			                        
			tempItemGetback.Info += " [2200FF]价格: " + iteminfo.price;
		}else if (itemId > 400000){
			tempItemGetback.Name = MedicineManager.getInstance().GetDyName(itemId);
			tempItemGetback.price = MedicineManager.getInstance().GetDyPrice(itemId);
			tempItemGetback.Info += " [FF0000]" + tempItemGetback.Name + "[-]\n";
			tempItemGetback.Info += " [FF0000]说明:[-]\n";
			tempItemGetback.Info += " [002517]用途:[-]\n";
			tempItemGetback.Info += " [2200FF]价格: " + tempItemGetback.price;
		}
		SocketSend.SendDataToServer ("d%d%d", 529, posType, pos);
	}

	/// <summary>
	/// 设置多页
	/// </summary>

	public static void setPage (int pageNum, int type)
	{
		// Does nothing while the shop window is closed; otherwise records type and page, sets the
		// scroll bar value to 0 and redraws.
		if(ShopWndObj!=null)
		{
			PageType = type;
			page = pageNum;
			UIManager.ClearTablelist ("ShopGrid");

			Transform scrollbar = ShopWndObj.transform.FindChild("Scroll Bar");
			scrollbar.GetComponent<UIScrollBar>().scrollValue = 0;
			addItem (npcid, type);
		}
	}

	/// <summary>
	/// 添加回购残留物
	/// </summary>

	public static void AddToItemGetBackList (int buyBackId, int id, int num)
	{
		tempItemGetback.BuyBackId = buyBackId;
		tempItemGetback.ID = id;
		tempItemGetback.num = num;
		string name = string.Empty;
		if (id < 200000) {
			name = EquipManager.getEquipInfo(id).equipname;
		} else if (id > 200000 && id < 400000) {
			name = ItemManager.getItemInfoStruct(id).name;
		} else if (id < 500000) {
			name = MedicineManager.getInstance().GetDyName(id);
		} else {
            name = ItemManager.GetItemName(id);
		}
		tempItemGetback.Name = name;

		// An ID of 0 is not added, but the scratch entry is still reset below.
		if (tempItemGetback.ID != 0)
			ItemGetBackList.Add (tempItemGetback);

		// Clears the scratch fields so the next Sale starts from empty text; num is overwritten by
		// the next call.
		tempItemGetback.Info = string.Empty;
		tempItemGetback.Name = string.Empty;
		tempItemGetback.BuyBackId = 0;
        tempItemGetback.price = 0;
		tempItemGetback.ID = 0;

		// Redraws the grid when buy-back is showing; otherwise asks ShopView's BuyBackUpdate to
		// refresh.
		if (PageType == 1)
			setPage (page, PageType);
		
		if (PageType != 1) {
			GameObject Obj = GameObject.Find ("ShopView");
			if(Obj)
			Obj.GetComponent<BuyBackUpdate> ().BuyBackEvent ();
		}
	}

	/// <summary>
	/// 删除回购残留物
	/// </summary>

	public static void RemoveGetBackList (int num)
	{
		// Removes the first entry with this BuyBackId without any server request, then redraws the
		// current page type.
		for (int i = 0; i < ItemGetBackList.Count; i++) {
			if (ItemGetBackList [i].BuyBackId == num){
				ItemGetBackList.Remove (ItemGetBackList [i]);
				UIManager.ClearTablelist ("ShopTable");
				addItem (npcid, PageType);
				return;
			}
		}
	}

	/// <summary>
	/// 清除页面残留物
	/// </summary>

	public static void ClearPageItem ()
	{
		// Empties itemInfoList and destroys the page buttons and every ShopGrid child. Unity
		// defers Destroy to the end of the frame, so childCount stays fixed during the loop.
		// Expects an AdUI_Shop object in the scene.
		itemInfoList.Clear ();
		showPageBtn = false;
		for (int i = PageBtnList.Count-1; i >-1 ; i--) {
			GameObject.Destroy (PageBtnList[i]);
		}
		GameObject obj = GameObject.Find("AdUI_Shop");
		Transform trans = obj.transform.FindChild("ShopItem/ShopGrid");
		for(int i = 0; i < trans.childCount; i++){
			GameObject.Destroy(trans.GetChild(i).gameObject);
		}
	}
}
