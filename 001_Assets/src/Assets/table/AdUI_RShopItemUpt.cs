/*
 * Shows one random-shop slot. It reads its entry id from RandomShopManager.ShopItemId at index
 * sort, looks that entry up with GetShopStru, and fills the icon, price and name labels. It also
 * keeps the price, count and currency so the buy popup can use them. The slot refreshes once in
 * Start and again each time the ShopItemId array is reassigned. It unsubscribes from that event
 * when destroyed.
 */
using UnityEngine;

public class AdUI_RShopItemUpt : MonoBehaviour {
    /// <summary>
    /// Index into the ten-element ShopItemId array that this slot displays.
    /// </summary>
    public int sort;
    public int id;
    public UISprite icon;
    public UILabel price;
    public UILabel name;
    public UILabel num;

    /// <summary>
    /// Cached by OnItemIdUpt for the buy popup; these are left unchanged when the slot becomes
    /// empty.
    /// </summary>
    private int itemPrice;
    private int itemNum;
    private bool isYb;
    // Use this for initialization
    void Awake()
    {
        // Each child lookup must succeed, because GetComponent is called on the result directly.
        Transform Itemtr = transform.FindChild("Icon");
        icon = Itemtr.FindChild("Icon").GetComponent<UISprite>();
        price = Itemtr.FindChild("jiaqian").GetComponent<UILabel>();
        name = Itemtr.FindChild("Name").GetComponent<UILabel>();
        num = Itemtr.FindChild("Num").GetComponent<UILabel>();
    }
    void Start () {
        OnItemIdUpt();
        // The first refresh happens here; after that, the event drives every redraw.
        RandomShopManager.getInstance().onShopIdUpt += OnItemIdUpt;
	}

    void OnItemIdUpt()
    {
        id = RandomShopManager.getInstance().ShopItemId[sort];
        string IconName = "Null";
        // An id of 0 marks an empty slot, and every label is blanked.
        if (id != 0)
        {
            RandomShopManager.ShopStru ShopStruct = RandomShopManager.getInstance().GetShopStru(id);
            IconName = ItemManager.GetItemIconName(ShopStruct.itemId);
            icon.spriteName = IconName;
            // A positive gold price takes priority over the copper price. For example, price_yb 0
            // and price_tq 500 give a copper price of 500 with isYb false.
            if (ShopStruct.price_yb > 0)
            {
                price.text = "价格:" + ShopStruct.price_yb + "元宝";
                isYb = true;
                itemPrice = ShopStruct.price_yb;
            }
            else
            {
                isYb = false;
                price.text = "价格:" + ShopStruct.price_tq + "铜钱";
                itemPrice = ShopStruct.price_tq;
            }
            num.text=string.Empty;
            // The name is followed by "x" and the count with no space, so a count of 3 gives
            // "Namex3".
            name.text = ItemManager.GetItemName(ShopStruct.itemId) + "x" + ShopStruct.num;
            itemNum = ShopStruct.num;
        }
        else
        {
            icon.spriteName = "Null";
            price.text =string.Empty;
            num.text = string.Empty;
            name.text =string.Empty;
        }
    }
    void buy()
    {
        if(id==0)
        {
            return;
        }
        // Buying is also blocked while the icon's red channel is 0.
        if(icon.color.r==0)
        {
            return;
        }
        // The popup is parented two levels up and moved 400 units toward the camera in z.
        GameObject BuyObj = UIManager.AddSinglePrefabObj(transform.parent.parent, "AdTips_Shop");
        BuyObj.transform.localPosition += new Vector3(0, 0, -400.0f);
        BuyObj.GetComponent<AdTips_shop>().SetValue(sort, 3, itemNum, itemPrice, 0, isYb);
        BuyObj.GetComponent<AdTips_shop>().rshopUpt = this;
    }
	// Update is called once per frame
	void Update () 
	{
	}
    void OnDestroy()
    {
        // The manager is static and outlives this slot, so the handler has to be removed here.
        RandomShopManager.getInstance().onShopIdUpt -= OnItemIdUpt;
    }
}
