/*
 * Holds a bag position picked in a chooser. Each clicked ChoseItemUpdate copies its bagpos onto
 * the ChoseItemUpdate two levels up, so that grandparent carries the latest choice.
 */
using UnityEngine;


public class ChoseEquipUpdate : AllWndEvent
{
    /// <summary>
    /// 选中的装备背包位置
    /// </summary>
    public int bagpos = 0;


    void SureEvent()
    {
    }
}

public class ChoseItemUpdate : MonoBehaviour
{
    /// <summary>
    /// 选中的物品背包位置
    /// </summary>
    public int bagpos = 0;


    void OnClick()
    {
        // The grandparent must carry its own ChoseItemUpdate, since GetComponent returns null
        // otherwise.
        Transform tran = transform.parent.parent;
        ChoseItemUpdate sscpt = tran.GetComponent<ChoseItemUpdate>();
        sscpt.bagpos = this.bagpos;
    }
}
