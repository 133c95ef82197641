/*
 * Shared base for window behaviours: it closes windows and runs the confirm, single-confirm and
 * cancel buttons of prompt windows. A caller first stores a numeric window type, up to two ints
 * and one string through SetCanshu. SureEvent, SingleSureEvent and CancelEvent then branch on that
 * type to send a server request, open another window, or reset fight and camera state. Each
 * handler gives the same type number its own meaning: type 1 quits in SingleSureEvent but starts a
 * map fight in SureEvent. The close routes (DestroyWnd, CloseWndClick, DestroyWndClick) pass the
 * object's name to UIManager.DestroyCurrWnd and clear UIImageCursor.
 */
using System.Net.Sockets;
using UnityEngine;

public class AllWndEvent : MonoBehaviour
{
    /// <summary>
    /// First int from SetCanshu. Most SureEvent branches send it to the server, while types 26, 30,
    /// 31, 32 and 35 compare it with GoldNum as a price.
    /// </summary>
    private int mCanshu;
    /// <summary>
    /// Third int from SetCanshu. Only SureEvent types 30 and 31 read it, as the value they send
    /// once the price in mCanshu is affordable.
    /// </summary>
    private int mCanshu3;
    /// <summary>
    /// String from SetCanshu, sent as the %s field by SureEvent types 22 and 57.
    /// </summary>
    private string mStrCanshu = string.Empty;
    /// <summary>
    /// Selects the branch in SureEvent, SingleSureEvent and CancelEvent. Left at 0 it matches no
    /// branch, so those handlers only close the window.
    /// </summary>
    private int mCurrWndType;
    /// <summary>
    /// HelpClick returns at once while this is 0, so a subclass has to set it for the help button
    /// to show anything.
    /// </summary>
    protected int cWndId = 0;//窗口ID
    /// <summary>
    /// After a close, DestroyWndClick reopens the window that matches this value. Values not listed
    /// there, including 0, reopen nothing.
    /// </summary>
    public int pWndId = 0;//上级窗口ID

    /// <summary>
    /// 帮助按钮事件
    /// </summary>
    protected void HelpClick()
    {
        if (cWndId == 0)
        {
            return;
        }
        // The help text is looked up by this window's own id, not by the parent id.
        string _helpStr = WndManager.getInstance().GetHelpStr(cWndId);
        // The help prefab is parented to this window, so it is destroyed together with it.
        GameObject obj = UIManager.AddDownloadPrefabObj(this.transform, "AdUI_Help");
        obj.transform.localPosition = new Vector3(0, 0, -5000);
        Transform t = obj.transform.FindChild("ShowText/TextList");
        UITextList tl = t.GetComponent<UITextList>();
        // The width is set before Add so the limit is already in place when the text is added.
        tl.maxWidth = 440f;
        tl.Add(_helpStr); 
    }
    protected void DestroyWnd()
    {
        // Unity defers Destroy to the end of the frame, so gameObject.name is still readable on
        // the next line for UIManager.DestroyCurrWnd.
        Destroy(this.gameObject);
        UIManager.DestroyCurrWnd(this.gameObject.name, true);
        UIImageCursor.Clear();
    }

    void CloseWndClick()
    {
        // Deactivates rather than destroys, so the window object and its children stay in the
        // scene after UIManager drops it.
        this.gameObject.SetActiveRecursively(false);
        UIManager.DestroyCurrWnd(this.gameObject.name, true);
        UIImageCursor.Clear();
    }
    /// <summary>
    /// 叉叉事件
    /// </summary>
    public void DestroyWndClick()
    {
        // Reopens the parent window before this one is torn down. Case 164 adds AdUI_Bp only when
        // GetMyBhName returns a non-empty name. Any other pWndId skips straight to closing.
        switch (pWndId)
        {
            case 101:
                BagManager.getInstance().LoadBagWnd();
                break;
            case 112:
                JJCManager.OpenJJCUI();
                break;
            case 113:
                FriendManager.LoadFriendsUI();
                break;
            case 117:
                LBManager.getInstance().LoadLBWnd(GlobalObject.gMySelfId, true);
                break;
            case 123:
					TaskManager.getInstance().LoadTaskUI();
                break;
            case 146:
                UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_BpRw", string.Empty, true, string.Empty);
                break;
            case 164:
                {

                    string _bhName = BanghuiManager.getInstance().GetMyBhName();
                    if (!string.IsNullOrEmpty(_bhName))
                    {
                        UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_Bp", string.Empty, true, string.Empty);
                    }
                    break;
                }


        }
        CheckRoleManger.getInstance().pWndId = 0;
        Destroy(this.gameObject);
        UIManager.DestroyCurrWnd(this.gameObject.name, true);
        UIImageCursor.Clear();
        UIManager.SetWndUpdate(true);
        UIManager.DestroyChatListObj(this.gameObject);
        // Asks Unity to unload assets no longer referenced, once the window has been handed to
        // Destroy and the UIManager cleanup.
        Resources.UnloadUnusedAssets();
    }
    /// <summary>
    /// Handler for a single-button prompt: it closes the window first, then acts on mCurrWndType.
    /// Types 3 to 6 all clear gbStartFight and the fight sources, and types 4 to 6 also clear the
    /// temporary fight messages.
    /// </summary>
    void SingleSureEvent()
    {
        Destroy(this.gameObject);
        UIManager.DestroyCurrWnd(this.gameObject.name, true);
        if (mCurrWndType == 1)//退出
        {
            Application.Quit();
        }
        else if (mCurrWndType == 2)//重登
        {
            GlobalObject.LoadU3dScene("LoginScene");
        }
        else if (mCurrWndType == 3)
        {

            GlobalObject.gbStartFight = false;//进入地图的判断标识 
            NewFightManager.getInstance().ClearAllFightSrc();
       
        }
        else if (mCurrWndType == 4)//竞技场SURE
        {
            GlobalObject.gbStartFight = false;
            NewFightManager.getInstance().ClearTempFightMess();
            NewFightManager.getInstance().ClearAllFightSrc();
            JJCManager.UpdateJJCInfo();
            JJCManager.OpenJJCUI();
        }
        else if (mCurrWndType == 5)//探索SURE
        {
            GlobalObject.gbStartFight = false;
            NewFightManager.getInstance().ClearTempFightMess();
            NewFightManager.getInstance().ClearAllFightSrc();
        }
        else if (mCurrWndType == 6)//副本摄像机恢复
        {
            GlobalObject.gbStartFight = false;
            NewFightManager.getInstance().ClearTempFightMess();
            NewFightManager.getInstance().ClearAllFightSrc();
            GameObject camerobj = GameObject.Find("Camera");
            // Type 6 puts the camera back at x = gCameraInitPos and MainMapC at a fixed local
            // position. It then moves the main role to vFubRolePos and lets monsters move again.
            camerobj.transform.localPosition = new Vector3(GlobalObject.gCameraInitPos, 0, 0);
            GameObject.Find("MainMapC").transform.localPosition = new Vector3(-1.1F, 0.61F, 3F);
            RoleManager.getInstance().SetMainRoleFightPos(RoleManager.vFubRolePos);
			MonsterManager.mbMove = true;
        }
        else
        {
			// Type 99 and any unlisted type do nothing beyond closing the window.
			if (mCurrWndType == 8)
            {
                SdkLoad.exit();
            }else if (mCurrWndType == 99)
            {

            }
        }
    }
    /// <summary>
    /// Confirm handler. Every type except 99 destroys the window before its action, so branches
    /// that return early (11, 24, 25, 39) still leave it closed. Type 99 keeps the window and only
    /// calls SdkLoad.exit.
    /// </summary>
    public void SureEvent()
    {
        if (mCurrWndType != 99)
        {
            Destroy(this.gameObject);
            UIManager.DestroyCurrWnd(this.gameObject.name, true);
        }
        
        if (mCurrWndType == 1)//跳地图战斗
        {
            GlobalObject.gbStartFight = false;//进入地图的判断标识 
            NewFightManager.getInstance().ClearAllFightSrc();
            // Monsters are loaded for the current team type. The camera is then placed at local x
            // 150 and the main role at a fixed fight position.
            int type = NewFightManager.getInstance().GetCurrTeamType();
            MonsterManager.getInstatce().LoadMonsterByteam(type, 0);
            GameObject camera = GameObject.Find("Camera");
            Vector3 camepos = camera.camera.transform.position;
            camepos.x = 0.21F;
            camera.camera.transform.localPosition = new Vector3(150, 0, 0);
            RoleManager.getInstance().SetMainRoleFightPos(new Vector3(-1, -0.3f, -0.5f));	
        }
        else if (mCurrWndType == 2)//竞技
        {
            GlobalObject.gbStartFight = false;
            NewFightManager.getInstance().ClearAllFightSrc();
            JJCManager.UpdateJJCInfo();
        }
        else if (mCurrWndType == 3)//解散帮派
        {
            WarnInfoManager.getInstance().DestroyWarnObj();
            // Type 3 is the first of two confirmations. It opens another prompt, passing 40, the
            // value whose branch below sends the request and removes AdUI_Bp.
            WarnInfoManager.getInstance().ShowWarnFram5("解散帮派后原帮派贡献无法继承，操作无法还原，您确定要解散？", 40, string.Empty, 0, 0, string.Empty, 0);
        }
        else if (mCurrWndType == 4)
        {
            // The format string has one code per following argument, d for an int and s for a
            // string, so "d%d" sends the two ints 1041 and 1.
            SocketSend.SendDataToServer("d%d", 1041, 1);
            GameObject _bpObj = GameObject.Find("AdUI_Bp");
            // A missing Unity object tests as false, so Destroy is skipped when no AdUI_Bp exists.
            if (_bpObj)
            {
                Destroy(_bpObj);
            }
        }
        else if (mCurrWndType == 5)
        {
            // Type 5 compares the cost with GiftNum plus GoldNum, whereas the later price checks
            // use GoldNum alone. For example, timeOutGold 30 with 10 gift and 25 gold gives 30 >
            // 35 false, so the reward is claimed.
            if (MsgManager.tempMsg.timeOutGold > RoleManager.getInstance().GetRoleMOnyInfo().GiftNum
                + RoleManager.getInstance().GetRoleMOnyInfo().GoldNum)
            {
                WarnInfoManager.getInstance().ShowWarnInfo("元宝不足，领取失败", 4);
            }
            else
            {
                MsgManager.CheckAndGet(true);
            }
        }
        else if (mCurrWndType == 6)
        {
            LDManager.getInstance().LdMake(1);
        }
        else if (mCurrWndType == 7)
        {
            int yuanbao = RoleManager.getInstance().GetYuanBaoNum();
            // Type 7 checks needyuanbao against GetYuanBaoNum, and nothing is cleared or sent when
            // the player is short.
            if (QhJjManager.getInstance().needyuanbao <= yuanbao)
            {
                int roleid = QhJjManager.getInstance().partnerid;
                // When the partner being upgraded is the player's own id, 0 is sent in its place.
                if (QhJjManager.getInstance().partnerid == GlobalObject.gMySelfId)
                {
                    roleid = 0;
                }
                ScJnManager.getInstance().DestoryWndData();
                SocketSend.SendDataToServer("d%d%d%d%d", 563, roleid, 0, QhJjManager.getInstance().equippos, 1);
            }
            else
            {
                WarnInfoManager.getInstance().ShowWarnInfo("元宝不足", 4);
            }
        }
        else if (mCurrWndType == 8)
        {
            int _rId = RoleManager.getInstance().GetLookupPartnerid();
            // Type 8 sends nothing when GetLookupPartnerid returns 0.
            if (_rId != 0)
            {
                SocketSend.SendDataToServer("d%d%d%d%d", 567, 1, mCanshu, _rId, 0);
            }
        }
        else if (mCurrWndType == 9)
        {
            RandomShopManager.getInstance().SendSbEvent();
        }
        else if (mCurrWndType == 10)
        {
            // Types 10 to 13 all send 1281 with mCanshu and differ only in the last two ints. For
            // types 10 and 12, CancelEvent sends the same request with 2 as the last int.
            SocketSend.SendDataToServer("d%d%d%d", 1281, mCanshu, 1, 1);
        }
        else if (mCurrWndType == 11)//删除仙印
        {
            // When RemoveXyCheck returns false nothing is sent, although the window is already
            // destroyed.
            if (!XyManager.getInstance().RemoveXyCheck(mCanshu))
            {
                return;
            }
            SocketSend.SendDataToServer("d%d%d%d", 1281, mCanshu, 1, 3);
        }
        else if (mCurrWndType == 12)
        {
            SocketSend.SendDataToServer("d%d%d%d", 1281, mCanshu, 3, 1);
        }
        else if (mCurrWndType == 13)
        {
            SocketSend.SendDataToServer("d%d%d%d", 1281, mCanshu, 3, 3);
        }
        else if (mCurrWndType == 14)//临时挪窝
        {
            SocketSend.SendDataToServer("d%d", 1300, 0);
        }
        else if (mCurrWndType == 15)//潜修
        {
            int _partid = RoleManager.getInstance().GetLookupPartnerid();
            SocketSend.SendDataToServer("d%d%d", 581, _partid, mCanshu);
        }
        else if (mCurrWndType == 16)//洗天赋
        {
            int _partid = RoleManager.getInstance().GetLookupPartnerid();
            PyPropManager.getInstance().LoadPropdata(_partid);
        }
        else if (mCurrWndType == 17)//神装进阶鉴定使用元宝
        {
            SocketSend.SendDataToServer("d%d%d", 566, 4, mCanshu);
        }
        else if (mCurrWndType == 18)//漂泊
        {
            SocketSend.SendDataToServer("d%d", 1540, mCanshu);
        }
        else if (mCurrWndType == 19)//神装进阶元宝进阶
        {
            int yuanbao = RoleManager.getInstance().GetYuanBaoNum();
            if (QhJjManager.getInstance().needyuanbao <= yuanbao)
            {
                ScJnManager.getInstance().DestoryWndData();
                // Type 19 shows the success message as soon as the request is sent, without
                // waiting for a reply.
                WarnInfoManager.getInstance().ShowWarnInfo("进阶成功!", 4);
                SocketSend.SendDataToServer("d%d%d%d%d", 563, 0, 1, mCanshu, 1);
            }
            else
            {
                WarnInfoManager.getInstance().ShowWarnInfo("元宝不足", 4);
            }
        }
        else if (mCurrWndType == 20)
        {
            
            PyPropManager.getInstance().pySaveAndClose();
        }
        else if (mCurrWndType == 21)
        {            
            BaGBagManager.getInstance().inosculation(); //进行契合
        }
        else if (mCurrWndType == 22)//聊天编队
        {
            SocketSend.SendDataToServer("d%d%s", 537, 1, mStrCanshu);
        }
        else if (mCurrWndType == 23)//离开盘道
        {
            SocketSend.SendDataToServer("d%d%d", 1305, 2, mCanshu);
            PanTaoYManager.getInstance().ClearAllRes();
        }
        else if (mCurrWndType == 24)
        {
            if (!XyManager.getInstance().RemoveXyCheck(mCanshu))
            {
                return;
            }
            SocketSend.SendDataToServer("d%d%d%d", 1281, mCanshu, 1, 3);
            // Type 24 sends the same request as type 11, then a second one carrying 544, 1 and
            // mCanshu.
            SocketSend.SendDataToServer("d%d%d", 544, 1, mCanshu);
        }
        else if (mCurrWndType == 25)
        {
            if (!XyManager.getInstance().RemoveXyCheck(mCanshu))
            {
                return;
            }
            SocketSend.SendDataToServer("d%d%d%d", 1281, mCanshu, 1, 3);
            // Type 25 follows the type 11 request with one carrying the name FriendManager returns
            // for mCanshu.
            SocketSend.SendDataToServer("d%d%s", 537, 3, FriendManager.GetFriendName(mCanshu));
        }
        else if (mCurrWndType == 26)//非直接元宝购买
        {
            int yuanbao = RoleManager.getInstance().GetRoleMOnyInfo().GoldNum;
            // Types 26, 30, 31, 32 and 35 treat mCanshu as a price checked against GoldNum only.
            // For example, a price of 50 with 40 gold shows the shortage message and sends
            // nothing.
            if (mCanshu > yuanbao)
			{
                WarnInfoManager.getInstance().ShowWarnFram("元宝不足", 0);
            }
            else
            {
                SocketSend.SendDataToServer("d%d", 822, 0);
            }
        }
        else if (mCurrWndType == 27)
        {
            BagManager.getInstance().KJBagEvent(mCanshu);
        }
        else if (mCurrWndType == 28)
        {
            RandomShopManager.getInstance().mRShopObj.GetComponent<RandomShopUpdate>().SbEvent();
        }
        else if (mCurrWndType == 29)
        {
            SocketSend.SendDataToServer("d%d", 594, mCanshu);
        }
        else if (mCurrWndType == 30)//晶矿花费元宝
        {
            if (mCanshu > RoleManager.getInstance().GetRoleMOnyInfo().GoldNum)
            {
                WarnInfoManager.getInstance().ShowWarnInfo("元宝不足", 4);
            }
            else
            {
                // Types 30 and 31 send mCanshu3, not the price.
                SocketSend.SendDataToServer("d%d", 598, mCanshu3);
            }
        }
        else if (mCurrWndType == 31)//晶矿结束冷却
        {
            if (mCanshu > RoleManager.getInstance().GetRoleMOnyInfo().GoldNum)
            {
                WarnInfoManager.getInstance().ShowWarnInfo("元宝不足", 4);
            }
            else
            {
                SocketSend.SendDataToServer("d%d", 600, mCanshu3);
            }
        }
        else if (mCurrWndType == 32)//免费扫荡
        {
            if (mCanshu > RoleManager.getInstance().GetRoleMOnyInfo().GoldNum)
            {
                WarnInfoManager.getInstance().ShowWarnInfo("元宝不足", 4);
            }
            else
            {
                SocketSend.SendDataToServer("d%d", 596, 0);
            }
        }
        else if (mCurrWndType == 35)
        {
            if (mCanshu > RoleManager.getInstance().GetRoleMOnyInfo().GoldNum)
            {
                WarnInfoManager.getInstance().ShowWarnInfo("元宝不足", 4);
            }
            else
            {
                SocketSend.SendDataToServer("d%d", 601, 0);//每日领取所有道具
            }
        }
        else if (mCurrWndType == 36)
        {
            // Type 36 checks a fixed price of 200 instead of mCanshu.
            if (200 > RoleManager.getInstance().GetRoleMOnyInfo().GoldNum)
            {
                WarnInfoManager.getInstance().ShowWarnInfo("元宝不足", 4);
            }
            else
            {
                SocketSend.SendDataToServer("d%d", 1544, 3);//领取直升丹
            }
        }
        else if (mCurrWndType == 38)//请帖邀请玩家
        {
            SocketSend.SendDataToServer("d%d", 1040, mCanshu);
        }
        else if (mCurrWndType == 39)//检测帮派审核
        {
            BanghuiManager.MyselfBhStru _bhStru = BanghuiManager.getInstance().getBhStru(true);
            // Type 39 re-reads the player's bh structure. bhid 0 shows the disbanded message and
            // bhpost 0 the permission message; only a non-zero id and post open AdUI_BpShenhe.
            if (_bhStru.bhid == 0)
            {
                WarnInfoManager.getInstance().ShowWarnInfo("帮派已解散!", 4);
                return;
            }
            if (_bhStru.bhpost == 0)
            {
                WarnInfoManager.getInstance().ShowWarnInfo("权限不够!", 4);
                return;
            }
            UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_BpShenhe", string.Empty, true, string.Empty);
        }
        else if (mCurrWndType == 40)
        {
            SocketSend.SendDataToServer("d%d", 1046, 1);
            GameObject _bpObj = GameObject.Find("AdUI_Bp");
            if (_bpObj)
            {
                Destroy(_bpObj);
            }
        }
        else if (mCurrWndType == 41)
        {
            PanTaoYManager.getInstance().HdAddHySure(true);
        }
        else if (mCurrWndType == 57)//聊天邀请
        {
            SocketSend.SendDataToServer("d%d%s", 537, 1, mStrCanshu);
        }
        else if(mCurrWndType==58)//加好友
        {
			SocketSend.SendDataToServer("d%d%d%d", 1281, mCanshu, 1, 0);
        } else if (mCurrWndType == 98)//资源更新
        {
            // Nothing happens if Anchor_Center is not found.
            GameObject _objUI = GameObject.Find("Anchor_Center");
            if (_objUI)
            {
                // mCanshu 1 passes true to StartLoadingRes and any other value passes false.
                bool _pauseBool = mCanshu == 1 ? true : false;
                _objUI.GetComponent<ResPackUpdate>().StartLoadingRes(_pauseBool);
            }
        }
        else if (mCurrWndType == 99)
        {
            SdkLoad.exit();
        }
    }
    /// <summary>
    /// Cancel handler: it always closes the window first, then sends a reverse request or reverts
    /// for a few types. Type 98 quits the application here, while SureEvent type 98 starts resource
    /// loading, so that prompt's two buttons mean load or quit.
    /// </summary>
    private void CancelEvent()
    {
        Destroy(this.gameObject);
        UIManager.DestroyCurrWnd(this.gameObject.name, true);
        if (mCurrWndType == 1)
        {
            SocketSend.SendDataToServer("d%d%d%d", 515, 11, -10, -4);
        }
        else if (mCurrWndType == 10)
        {
            SocketSend.SendDataToServer("d%d%d%d", 1281, mCanshu, 1, 2);
        }
        else if (mCurrWndType == 12)
        {
            SocketSend.SendDataToServer("d%d%d%d", 1281, mCanshu, 3, 2);
        }
        else if (mCurrWndType == 20)
        {
            PyPropManager.getInstance().closePyWnd();
        }
        else if (mCurrWndType == 21)
        {
            BaGBagManager.getInstance().UpdateEquipAndBag();
        }
        else if (mCurrWndType == 41)
        {
            // Passes false where SureEvent type 41 passes true to the same method.
            PanTaoYManager.getInstance().HdAddHySure(false);
        }
        else if (mCurrWndType == 97)//充值
        {
            SdkLoad.pay(GlobalObject.gMySelfId);
            Debug.Log("充值！");
        }
        else if (mCurrWndType == 98)//退出游戏
        {
            Application.Quit();
        }

    }
    /// <summary>
    /// Must run before a button handler acts on the prompt. Omitted arguments fall back to 0 and
    /// the empty string, and each call overwrites all four fields.
    /// </summary>
    public void SetCanshu(int type, int canshu1 = 0, string canshu2 = "", int canshu3 = 0)
    {
        mCurrWndType = type;
        mCanshu = canshu1;
        mStrCanshu = canshu2;
        mCanshu3 = canshu3;
    }
}
