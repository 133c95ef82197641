using UnityEngine;
/// <summary>
/// 操作物品列表的item
/// </summary>
public class ItemPageUpdate : MonoBehaviour
{
    /// <summary>
    /// 要显示的页面
    /// </summary>
    public int page;

    void OnClick()
    {

        // The current page type is kept, so paging stays within the buy or buy-back list.
        ShopManager.setPage(page, ShopManager.PageType);
    }
}
