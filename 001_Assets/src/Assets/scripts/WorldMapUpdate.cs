/*
 * World map window component. It sets its window id on Start, destroys itself and unloads unused
 * assets on close, sends a map move request to the world map id with fixed coordinates, and
 * forwards stamina purchases to VipManager.
 */
using UnityEngine;

public class WorldMapUpdate : AllWndEvent
{
    GameObject mMyselfWndObj;
    static int currid = 0;



    void Start()
    {
        cWndId = (int)UIManager.BaseWindID.Wnd_worldmap;
        mMyselfWndObj = this.gameObject;
    }

    void CloseCopyFightList()
    {
        Destroy(mMyselfWndObj);
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// 进入世界地图
    /// </summary>
    void EnterWroldMapScene()
    {
        SocketSend.SendDataToServer("d%d%d%d",new object[]{(int)SendMessageToS.Net_GameServer.SERVER_MAPMOVE,(int)WorldMapLevelManager.MapId.WordMap_ID,-10,-4});
    }

    void AddTlEvent()
    {
        VipManager.getInstance().BuyTili();
    }
}
