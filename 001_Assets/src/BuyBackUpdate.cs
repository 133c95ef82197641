/*
 * Shop window tabs for buying and buying back. Each tab clears the page items and reloads page 1,
 * using page type 1 for buy-back and 0 for buying. It then passes false or true, respectively, to
 * ControlButtonState.
 */
using UnityEngine;

public class BuyBackUpdate : AllWndEvent
{

    // Use this for initialization
    void Start()
    {
        // cWndId is set when the component starts, before either tab handler runs.
        cWndId = 143;
    }

    /// <summary>
    /// 点击回购按钮
    /// </summary>
    public void BuyBackEvent()
    {
        ShopManager.ClearPageItem();
        ShopManager.setPage(1, 1);
        transform.FindChild("ShopItem").GetComponent<UIDraggablePanel>().Drag();
        ControlButtonState(false);
    }

    /// <summary>
    /// 点击购买按钮
    /// </summary>
    void BuyEvent()
    {
        ShopManager.ClearPageItem();
        ShopManager.setPage(1, 0);
        ControlButtonState(true);
    }

    /// <summary>
    /// 控制底部按钮状态
    /// </summary>
    public void ControlButtonState(bool gm)
    {
    }
}
