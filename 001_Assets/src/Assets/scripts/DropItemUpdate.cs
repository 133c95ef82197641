/*
 * Drop handler for drag-and-drop slots in the bag, equipment and shop windows. On a drop, it
 * compares its own type with the type on the DropItemUpdate of the object handed to OnDrop. It
 * turns that pair into a server request or a ShopManager call. Bag and equipment moves use one of
 * two message forms, picked by whether GetLookupPartnerid returns 999. SetIconid and Clear keep
 * iconid in step with the base class's dragid.
 */
using UnityEngine;

public class DropItemUpdate : DragBaseUpdate
{
    public int type;  //参考DragEnum
    public int posindex;
    public int iconid;
    private static BagItem mDraggedItem;
    //0背包物品 1已装备物品 2商城回购 3商城购买 4已经学习技能 5未学习技能 6快捷技能
    public static bool bRelease = false;

    /// <summary>
    /// Sets the shared DROP_SLEEP_TIME to 1 each time an instance starts, and uses the parent's
    /// child named "UISprite" as the drag visual when one exists.
    /// </summary>
    private void Start()
    {
        DragBaseUpdate.DROP_SLEEP_TIME = 1;
        if (transform.parent.FindChild("UISprite") != null)
        {
            dragObj = transform.parent.FindChild("UISprite").gameObject;
        }
    }

    private void OnDrop(GameObject frameobj)
    {
        // Type 9 slots ignore drops entirely.
        if (type == 9)
        {
            return;
        }
        if (frameobj.GetComponent<DropItemUpdate>() == null)
        {
            return;
        }
        // The dropped object's finDutTime must be true, otherwise the drop is ignored.
        if (!frameobj.GetComponent<DropItemUpdate>().finDutTime)
        {
            return;
        }

        if (frameobj == null)
        {
            return;
        }

        if (frameobj.GetComponent<DropItemUpdate>() == null)
        {
            mDraggedItem = null;
            return;
        }

        int targetpos = frameobj.GetComponent<DropItemUpdate>().posindex;
        int targettype = frameobj.GetComponent<DropItemUpdate>().type;
        int targetid = frameobj.GetComponent<DropItemUpdate>().iconid;
        // A result of 999 selects the main-role message form; any other value is sent in the
        // message as the id.
        int lookupid = RoleManager.getInstance().GetLookupPartnerid();
        //drop type 拖拽类型 0背包物品 1已装备物品 2商城回购 3商城购买 4已经学习技能 5未学习技能 6快捷技能
        if (targettype != type)
        {
            if (targettype == 0)
            {
                //拖动物品到背包
                int currCapacity = BagManager.getInstance().GetCapacityPos();
                // A capacity position of 10000 or more counts as a full bag, so the drop only
                // shows a warning.
                if (currCapacity >= 10000)
                {
                    WarnInfoManager.getInstance().ShowWarnInfo("背包已满!", 4);
                    mDraggedItem = null; return;
                }
                if (lookupid != 999)
                {
                    SocketSend.SendDataToServer("d%d%d%d", new object[] { 776, lookupid, targetpos, 0 });
                }
                else
                {
                    SocketSend.SendDataToServer("d%d%d%d", new object[] { 521, 2, targetpos, currCapacity });
                }
            }
            else if (targettype == 1)
            {
                //拖动物品到装备区
                if (type == 3)
                {
                    // When this slot is type 3, the pair becomes a sale using the item id from the
                    // dropped object's BagWndTooltip; otherwise the equip path below runs.
                    ShopManager.Sale(targettype, targetpos, frameobj.GetComponent<BagWndTooltip>().itemid);
                }
                else
                {
                    // ifProfession must accept targetid, or nothing is sent.
                    if (!RoleManager.getInstance().ifProfession(targetid))
                    {
                        mDraggedItem = null;
                        return;
                    }
                    int newpos = frameobj.GetComponent<DropItemUpdate>().posindex;
                    // Reads the item's equippos, which only the main-role form uses.
                    BagItem newItem = PropItem.GetItem(1, newpos);
                    //穿衣服
                    int equippos = (int)newItem.mPropStru.equippos;
                    if (lookupid != 999)
                    {
                        SocketSend.SendDataToServer("d%d%d%d", new object[] { 776, lookupid, targetpos, 1 });
                    }
                    else
                    {
                        SocketSend.SendDataToServer("d%d%d%d", new object[] { 521, 1, targetpos, equippos });
                    }
                }
            }
            else if (targettype == 2)
            {
                //拖动到商城回购
                if (type == 1)
                {
                    // Buy-back and buy act only when this slot is type 1; other pairs just clear
                    // mDraggedItem.
                    ShopBtnItemUpdate btnupt = frameobj.transform.GetComponent<ShopBtnItemUpdate>();
                    ShopManager.BuyBack(btnupt.Num, btnupt.price);
                }
            }
            else if (targettype == 3)
            {
                //购买商品(操作)
                if (type == 1)
                {
                    ShopManager.Buy(frameobj.GetComponent<ShopBtnItemUpdate>().itemId);
                }
            }
        }
        else   //同类交互
        {
            // Same-type drops send a request only between type-1 slots, and only when this slot's
            // index is below the bag capacity; isHit is cleared first.
            if (targettype == 1 && posindex < BagManager.getInstance().bagCapaCity)
            {
                BagWndUpdate.isHit = false;
                SocketSend.SendDataToServer("d%d%d%d", new object[] { 521, 3, targetpos, posindex });
            }
        }
        mDraggedItem = null;
    }

    /// <summary>
    /// Sets iconid and the base class's dragid together; Clear resets both to 0.
    /// </summary>
    public void SetIconid(int itemid = 0)
    {
        iconid = itemid;
        dragid = itemid;
    }

    /// <summary>
    /// 初始化设置
    /// </summary>
    public void init()
    {
    }

    /// <summary>
    /// 清空
    /// </summary>
    public void Clear()
    {
        dragid = 0;
        iconid = 0;
    }

}
