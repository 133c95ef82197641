/*
 * Tab button that reloads page 1 of the buy list (page type 0) and shows str in the title label.
 */
using UnityEngine;

public class BuyBtnUpdate : MonoBehaviour
{
    //标题按钮文字
    public Transform textobj;
    //按钮文字
    public string str;

    void OnClick()
    {
        ShopManager.ClearPageItem();
        ShopManager.setPage(1, 0);
        textobj.GetComponent<UILabel>().text=str;
    }
}
