/*
 * Handles the button events of the bag window (window id 121), mostly by passing them to
 * BaGBagManager or BaGManager or by sending a command to the server.
 */
using UnityEngine;

public class BaGBagUpdate : AllWndEvent
{
    // Use this for initialization
    void Start()
    {
        cWndId = 121;
    }

    //幸运卦象兑换
    private void LuckyGuaExchange()
    {
        BaGBagManager.getInstance().LoadLuckyGuaWnd();
    }
    //一键融合
    private void AllCompose()
    {
        // The bulk merge (command 1539, subcommand 6) is sent only when the bag holds two or more
        // items. An empty bag does nothing, and a single item gets a warning.
        int bgnum = BaGBagManager.getInstance().GetBgbagGxNum();
        if (bgnum == 0)
        {
            return;
        }
        if (bgnum > 1)
        {
            SocketSend.SendDataToServer("d%d%d%d%d", new object[] { 1539, 6, 0, 0, 0 });
            MusicEffectUpdate.PlayOneShotByID(1036);
        }
        else
        {
            WarnInfoManager.getInstance().ShowWarnInfo("单个卦象不能融合!", WarnInfoType.eInfoList);
        }
    }
    //拖拽装备卸载卦象
    private void OnDrop(GameObject frameobj)
    {
        if (frameobj == null)
            return;
    }
    void Update()
    {
        // Releasing either mouse button clears the drag cursor.
        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
        {
            UIGuaXCursor.Clear();
        }
    }
    //拾取杂物
    private void OneKeyPickup()
    {
        BaGManager.getInstance().OneKeyPickup();
    }
    private void Close()
    {
        DestroyWnd();
    }

    //转到八卦界面
    private void GotoBugua()
    {
        GameObject mObj = BaGManager.getInstance().LoadMainWnd();
        // The new main window is placed at this window's world position.
        mObj.transform.position = transform.position;
    }
    //转到功效大观
    private void GotoGxdg()
    {
        BaGManager.getInstance().LoadGxdgWnd();
    }
    //转到卜卦面板
    private void GotoBg()
    {
        BaGManager.getInstance().LoadBgWnd();
    }
    //卜卦: 卜卦师(NPC/1~5)卜一卦, 一键卜卦(0)时回来的消息先排队, 再逐卦播放
    private void BuGua(GameObject butobj)
    {
        if (BaGManager.getInstance().CheckTempIsFull())
        {
            return;
        }
        int type = 0;
        // When the button's name is not an integer, TryParse leaves type at 0; one-key mode is
        // then switched on and the stop panel shown before the send.
        if (!int.TryParse(butobj.name, out type))
        {
            MainClientUpdate.SetSatartOneKeyBG(true);
            BaGManager.getInstance().bGCWndObj.transform.FindChild("StopPanel").gameObject.SetActive(true);
        }
        SocketSend.SendDataToServer("d%d", new object[] { 1538, type });
    }
}
