/*
 * Shows a shop tooltip for one entry and carries out the purchase from it. SetValue must run
 * first. It stores id, type, count, price, slot and currency, then fills the info, name, icon and
 * price labels. Later, buy() dispatches on the stored type to ShopManager or RandomShopManager and
 * then destroys the tooltip. Start replaces whatever object EquipTips.EquipTipsObj held, so only
 * the newest tooltip stays open.
 */
using System;
using UnityEngine;

public class AdTips_shop : AllWndEvent
{
    private int id;
    private int num;
    private int price;
    //是否元宝
    private bool isYb;
    //tips界面显示信息
    private string info = string.Empty;
    //1买，2回购，3随机商店
    private int type = 1;
    //随机商店第几格 回购第几格
    private int buyBackId;
    /// <summary>
    /// Random-shop slot display; when it is set, buy() blanks it after a type 3 purchase.
    /// </summary>
    public AdUI_RShopItemUpt rshopUpt;

    void Start()
    {
        // Destroying the previously registered tooltip before registering this one keeps at most
        // one tooltip alive through the shared static.
        UnityEngine.Object.Destroy(EquipTips.EquipTipsObj);
        EquipTips.EquipTipsObj = this.gameObject;
    }

    /// <summary>
    /// Inside this method "price" is the parameter, not the field. The field is set once from the
    /// argument. The recalculated values below change only the price label, while buy() uses the
    /// field.
    /// </summary>
    public void SetValue(int id, int type, int num, int price, int buyBackId = 0,bool isYb=false)
    {
        this.isYb = isYb;
        this.type = type;
        this.num = num;
        this.price = price;
        this.id = id;
        this.buyBackId = buyBackId;


        string shopname;
        string iconname;
        if (type == 3)
        {
            //刷宝商品(ItemUpdate)给的是道具id, 随机商店给的是第几格
            int newid = id >= RandomShopManager.getInstance().ShopItemId.Length ? id : RandomShopManager.getInstance().GetShopStru(RandomShopManager.getInstance().ShopItemId[id]).itemId;
            info = TooltipsManager.GetRandomShopTips(newid, false, true, price);
            shopname = ItemManager.GetItemName(newid) + (num >1 ? "x" + num : string.Empty);
            iconname = ItemManager.GetItemIconName(newid);
        }
        else
        {
            if (id < 200000)
            {
                //类型为2是回购界面,价格为四分之一
                info = TooltipsManager.GetEquipTooltipNam(id, 0, 5, 1, 999, false);
                shopname = EquipManager.GetEquipName(id);

                // Integer division: a price of 1000 shows 250 in buy-back, and a price of 3 shows
                // 0.
                price = type == 2 ? EquipManager.GetEquipPrice(id)/4 : EquipManager.GetEquipPrice(id);

            }
            else
            {
                //获取物品最大堆叠数
                int pileCount = ItemManager.getMaxpile(id);
                info = TooltipsManager.getItemTips(id);
                if (type == 2)
                {
                    shopname = ItemManager.GetItemName(id) + (num > 1 ? "x" + num : string.Empty);
                    //物品购买的价格×数量
                    price = price * num;
                }
                else
                {
                    shopname = ItemManager.GetItemName(id) + (pileCount > 1 ? "x" + pileCount : string.Empty);
                    //物品购买的价格×数量
                    price = ItemManager.getItemPrice(id);
                    // Outside buy-back an item is priced as a full stack: a unit price of 20 with
                    // a max pile of 99 shows 1980.
                    price = price * pileCount;
                }
            }
            iconname = ItemManager.GetItemIconName(id);
        }
        transform.FindChild("info").GetComponent<UILabel>().text = info;
        transform.FindChild("name").GetComponent<UILabel>().text = shopname;

        Transform iconTran = transform.FindChild("Icon/Icon");
        //判断是否来自商店的装备
        if (id > 100000 && id < 200000)
        {//根据评级显示特效
				AtlasManager.getInstance().ModifyZbIcon(iconTran,id,"Null");
        }
        else
        {
            iconTran.GetComponent<UISprite>().spriteName = iconname;
        }

        // isYb only picks the currency word; the amount shown is the same either way.
        if (isYb)
        {
            transform.FindChild("price").GetComponent<UILabel>().text = "价格:" + price + "元宝" ;
        }
        else
        {
            transform.FindChild("price").GetComponent<UILabel>().text = "价格:" + price + "铜钱";
        }
    }

    /// <summary>
    /// Type 1 sends only the id. Type 2 sends the buy-back slot and the stored price. Type 3 sends
    /// the id, the stored price and the currency flag.
    /// </summary>
    void buy()
    {
        //类型1为表示在购买界面点击购买
        if (type == 1)
        {
            ShopManager.Buy(id);
        }
        //类型为2表示在回購界面点击购买
        else if (type == 2)
        {
            ShopManager.BuyBack(buyBackId, price);
        }
        else if (type == 3)
        {
            RandomShopManager.getInstance().Buy(id, price, isYb);

            if (rshopUpt != null)//刷宝商品没有格子, 由服务器回的状态置灰
            {
                rshopUpt.id = 0;
                rshopUpt.icon.spriteName = "Null";
                rshopUpt.num.text = string.Empty;
                rshopUpt.name.text = string.Empty;
                rshopUpt.price.text = string.Empty;
            }
        }

        // The tooltip closes after the purchase call, whatever the type.
        UnityEngine.Object.Destroy(gameObject);
    }
}
