/*
 * Holds one item's id and position and sends command 1539 for it, with subcommand 1 to pick it up
 * or 3 to discard it. A pickup is refused locally with a warning when the bag is full.
 */
using UnityEngine;

public class BaGItemUpdate : MonoBehaviour
{

    public int bgid;
    public int bgpos;

    //拾取卦象
    private void PickupEvent()
    {
        if (BaGBagManager.getInstance().GetBgbagFull())
        {
            WarnInfoManager.getInstance().ShowWarnInfo("八卦背包位置已满!", WarnInfoType.eInfoList);
            return;
        }
        SocketSend.SendDataToServer("d%d%d%d%d", new object[] { 1539, 1, bgid, bgpos, 0 });

    }
    //丢弃卦象
    private void SaleEvent()
    {
        SocketSend.SendDataToServer("d%d%d%d%d", new object[] { 1539, 3, bgid, bgpos, 0 });
    }
    //设置卦象数据
    public void SetItemInfo(int id, int pos)
    {
        bgid = id;
        bgpos = pos;
    }
    //改变位置
    public void ChangeItemPos(int pos)
    {
        bgpos = pos;
    }

}
