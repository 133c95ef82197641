/*
 * Runs the sweep loop for normal and elite dungeons from one static instance. StartMopUpEvent
 * sends the first request. When ShowMopUpResult receives a result of type 4, it stamps
 * mMopUpStarttime. Once MopUpUpdate sees that mSpacetime has passed, PtSdUpdate or EliteSdUpdate
 * sends the next request and zeroes the timer, so nothing moves until the next type 4 result.
 * Normal sweeps count up to PtSdMaxNum, elite sweeps consume mEliteMopupIdList from the front, and
 * both end through SdOverUpdate. A timer of 0 means idle, which is what IfMopuping reports.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public partial class MopUpManager : MonoBehaviour
{

    private static MopUpManager mopUpMgr = new MopUpManager();
    public static MopUpManager getInstance()
    {
        return mopUpMgr;
    }

    GameObject mMopUpWndObj;  //扫荡界面
    public int PtSdId
    {
        get;
        set;
    }

    public int PtSdMaxNum
    {
        get;
        set;
    }

    int mCurrMopUpType;

    float mMopUpStarttime = 0;
    /// <summary>
    /// Does nothing while the timer is 0; after a type 4 result at time 10.0, the next request goes
    /// out on the first call at or after 10.5.
    /// </summary>
    public void MopUpUpdate()
    {
        if (mMopUpStarttime <= 0)
            return;

        if (Time.time - mMopUpStarttime >= mSpacetime)
        {
            if (mCurrMopUpType == (int)MopUpType.pingtongType)
            {
                PtSdUpdate();
            }
            else if (mCurrMopUpType == (int)MopUpType.eliteType)
            {
                EliteSdUpdate();
            }
        }
    }

    /// <summary>
    /// 精英副本扫荡
    /// </summary>
    void EliteSdUpdate()
    {
        // An empty queue ends the elite sweep.
        if (mEliteMopupIdList.Count <= 0)
        {
            SdOverUpdate();
            return;
        }

        if (RoleManager.getInstance().MainRolePhyPower >= mSingleTl)
        {
            string strzonename = DuplicateManager.getInstance().GetDuplicateName(mEliteMopupIdList[0]);
            mRewardTextlist.Add("扫荡" + strzonename);
            SocketSend.SendDataToServer("d%d",new object[]{(int)SendMessageToS.Net_GameServer.SERVER_MAPUP,mEliteMopupIdList[0]});
            mEliteMopupIdList.RemoveAt(0);
            // Zeroing the timer parks the loop until the next type 4 result restarts it.
            mMopUpStarttime = 0;
        }
        else
        {
            mRewardTextlist.Add("体力值不够!\n[-]");
            SdOverUpdate();
        }
    }

    void PtSdUpdate()
    {
        // mPtCurrMopUpNum counts requests already sent. With PtSdMaxNum 3, requests 1, 2 and 3 go
        // out, and the next check ends the sweep.
        if (mPtCurrMopUpNum < PtSdMaxNum)
        {
            int bagcapacity = BagManager.getInstance().GetBagCapaCity();
            // A bag capacity of 0 or less ends the sweep before sending.
            if (bagcapacity <= 0)
            {
                mRewardTextlist.Add("背包容量不够!\n[-]");
                SdOverUpdate();
                return;
            }
            if (RoleManager.getInstance().MainRolePhyPower < mSingleTl)
            {
                mRewardTextlist.Add("体力值不够!\n[-]");
                SdOverUpdate();
                return;
            }
            mPtCurrMopUpNum++;
            mRewardTextlist.Add("第" + mPtCurrMopUpNum + "次扫荡...");
            SocketSend.SendDataToServer("d%d",new object[]{(int)SendMessageToS.Net_GameServer.SERVER_MAPUP,PtSdId});
            mMopUpStarttime = 0;
        }
        else
        {
            SdOverUpdate();
        }
    }

    /// <summary>
    /// The bar is refreshed before mPtCurrMopUpNum returns to 1, so it shows the final count;
    /// SetMopupOverText then overwrites the progress label. mRewardTextlist stays unset until
    /// StartMopUpEvent runs, hence the check.
    /// </summary>
    void SdOverUpdate()
    {
        mMopUpStarttime = 0;
        UpdateMopUpBar();
        ChangeMopUpOver();
        mPtCurrMopUpNum = 1;
        if (mRewardTextlist)
        {
            mRewardTextlist.Add("[FF0000]扫荡结束!\n[-]");
        }
        SetMopupTl();
        SetMopupOverText();
    }

    /// <summary>
    /// Type 0 shows the MaskTexture child and any other value hides it; without an open window
    /// nothing happens.
    /// </summary>
    void ControlSdMask(int type = 0)
    {
        if (mMopUpWndObj == null)
            return;
        Transform maskTetTrans = mMopUpWndObj.transform.FindChild("MaskTexture");
        if (type == 0)
        {
            maskTetTrans.gameObject.SetActive(true);
        }
        else
        {
            maskTetTrans.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Starts at 1, not 0, because StartMopUpEvent itself sends the request labelled as the first.
    /// </summary>
    int mPtCurrMopUpNum = 1;
    int mSingleTl = 10;  //单次扫荡所需体力
    /// <summary>
    /// Set to the queue length when an elite sweep starts, so the bar can show done/total as the
    /// queue shrinks.
    /// </summary>
    int mJyMaxNum = 0; //精英副本最大数
    int mCurrMopUpZone;
    float mSpacetime = 0.5f;  //扫荡时间间隔
    /// <summary>
    /// 打开扫荡界面
    /// </summary>
    /// <param name="type"></param>
    /// <param name="currid"></param>
    public void LoadMopUpWnd(int type, int currid = 0)
    {
        // Only one sweep window exists at a time: while one is open, the call just warns. Before a
        // new window is created, StopCurrMopUp clears the timer and count; its window-bound
        // updates return early because no window exists yet.
        if (mMopUpWndObj != null)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("副本扫荡中...", 4);
            return;
        }
        else
        {
            StopCurrMopUp();
            mMopUpWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_SDFB", "Button_Close");
            mMopUpWndObj.GetComponent<MopUpMapUpdate>().mDuplicateId = currid;
            mCurrMopUpType = type;
            mCurrMopUpZone = EliteCopyManager.getInstance().currShowZone;
            InitCurrWnd();
        }
    }

    /// <summary>
    /// The suggested count is 3 unless stamina covers fewer: power 25 at 10 per sweep fails 25 &lt;
    /// 30 and gives 25 / 10 = 2. Elite mode hides this panel because EliteSdUpdate ignores the
    /// count.
    /// </summary>
    void SetMopupTl()
    {
        if (mMopUpWndObj == null)
            return;

         int menpowvalue=  RoleManager.getInstance().MainRolePhyPower ;

        Transform numLabelTran = mMopUpWndObj.transform.FindChild("Right/PtSd/MopupNum");
        UIInput numlabel = numLabelTran.GetComponent<UIInput>();
        int num = 3;
        if (menpowvalue < 3 * mSingleTl)
        {
            num = menpowvalue / mSingleTl;
        }
        numlabel.text = "" + num;

        numLabelTran = mMopUpWndObj.transform.FindChild("Right/tili");
        numLabelTran.GetComponent<UILabel>().text = "剩余体力值: " + menpowvalue;


        if (mCurrMopUpType == (int)MopUpManager.MopUpType.eliteType)
        {
            Transform ptsdtrans = mMopUpWndObj.transform.FindChild("Right/PtSd");
            ptsdtrans.gameObject.SetActive(false);
        }
    }

    void SetMopupOverText()
    {
        if (mMopUpWndObj == null)
            return;

        Transform Textlabeltran = mMopUpWndObj.transform.FindChild("Right/SDjindu/jindu");
        Textlabeltran.GetComponent<UILabel>().text = "扫荡结束";
    }

    void InitCurrWnd()
    {
        SetMopupTl();
    }

    UITextList mRewardTextlist;
    /// <summary>
    /// Needs an open window, since the reward list is looked up inside it. In normal mode the
    /// caller must set PtSdMaxNum first. In elite mode the queue length is stored in mJyMaxNum
    /// before the first id is removed. Returns false without sending on low stamina, a zero count
    /// or an empty queue.
    /// </summary>
    public bool StartMopUpEvent(int duplicateid)
    {
        Transform RewardListTran = mMopUpWndObj.transform.FindChild("LeftMessage/MopupTextList");
        mRewardTextlist = RewardListTran.GetComponent<UITextList>();

        if (RoleManager.getInstance().MainRolePhyPower < mSingleTl)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("体力值不够!", 4);
            return false;
        }
        if (mCurrMopUpType == (int)MopUpManager.MopUpType.pingtongType)
        {
            if (PtSdMaxNum <= 0)
            {
                WarnInfoManager.getInstance().ShowWarnInfo("请输入扫荡次数!", 4);
                return false;
            }

            mRewardTextlist.Add("第" + mPtCurrMopUpNum + "次扫荡...");
            SocketSend.SendDataToServer("d%d",new object[]{(int)SendMessageToS.Net_GameServer.SERVER_MAPUP,duplicateid});
            PtSdId = duplicateid;
        }
        else if (mCurrMopUpType == (int)MopUpManager.MopUpType.eliteType)
        {
            if (mEliteMopupIdList.Count <= 0)
            {
                WarnInfoManager.getInstance().ShowWarnInfo("没有副本可以扫荡!", 4);
                return false;
            }
            mJyMaxNum = mEliteMopupIdList.Count;
            string strzonename = DuplicateManager.getInstance().GetDuplicateName(mEliteMopupIdList[0]);
            mRewardTextlist.Add("扫荡" + strzonename);

            SocketSend.SendDataToServer("d%d",new object[]{(int)SendMessageToS.Net_GameServer.SERVER_MAPUP,mEliteMopupIdList[0]});
            mEliteMopupIdList.RemoveAt(0);
        }
        return true;
    }


    /// <summary>
    /// Types 1 to 3 label a monster group and type 4 labels the clear reward; any other type gets
    /// no heading. Zero amounts are left out, except that the experience heading is always added.
    /// Items whose name lookup is empty are skipped, and a count of 0 is shown as x1.
    /// </summary>
    public void ShowMopUpResult(int type, int seevalue, int giftnum, int tongqian, int exp, int prestige, int prop1, int prop2, int prop3, int prop4, int prop5, int num1, int num2, int num3, int num4, int num5)
    {
        if (mMopUpWndObj == null)
            return;
        if (mRewardTextlist != null)
        {
            string tstr =  string.Empty;
            if(type ==  1)
                tstr = "[00FFFF]第一队怪:[-]";
            else if(type == 2)
                tstr = "[00FFFF]第二队怪:[-]";
            else if(type == 3)
                tstr = "[00FFFF]第三队怪:[-]";
            else if(type == 4)
                tstr ="[00FFFF]通关奖励:[-]";
            if (seevalue != 0)
            {
                tstr += "获得阅历: ";
                tstr += "[FF00FF]" + Convert.ToString(seevalue) + "[-]";
            }
            if (giftnum != 0)
            {
                tstr += "\n获得元宝: ";
                tstr += "[FF00FF]" + Convert.ToString(giftnum) + "[-]";
            }
            if (tongqian != 0)
            {
                tstr += "\n获得铜钱: ";
                tstr += "[FF00FF]" + Convert.ToString(tongqian) + "[-]";
            }
            tstr += "\n获得经验: ";
            if (exp != 0)
            {
                tstr += "[FF00FF]" + Convert.ToString(exp) + "[-]";
            }
            if (prop1 != 0 || prop2 != 0 || prop3 != 0 || prop4 != 0 || prop5 != 0)
            {
                tstr += "\n获得道具: ";
                string nametstr = string.Empty;
                if (prop1 != 0)
                {
                    nametstr = ItemManager.GetItemName(prop1);
                    if (nametstr != string.Empty)
                    {
                        if (num1 == 0)
                            num1 = 1;
                        string tyuanstr = tstr;
                        tstr = tyuanstr + " \n" + nametstr + " x" + num1;
                    }
                }

                if (prop2 != 0)
                {
                    nametstr = ItemManager.GetItemName(prop2);

                    if (nametstr != string.Empty)
                    {
                        if (num2 == 0)
                            num2 = 1;
                        string tyuanstr = tstr;
                        tstr = tyuanstr + " \n" + nametstr + " x" + num2;
                    }
                }

                if (prop3 != 0)
                {
                    nametstr = ItemManager.GetItemName(prop3);
                    if (nametstr != string.Empty)
                    {
                        if (num3 == 0)
                            num3 = 1;
                        string tyuanstr = tstr;
                        tstr = tyuanstr + " \n" + ItemManager.GetItemName(prop3) + " x" + num3;
                    }
                }

                if (prop4 != 0)
                {
                    nametstr = ItemManager.GetItemName(prop4);
                    if (nametstr != string.Empty)
                    {
                        if (num4 == 0)
                            num4 = 1;
                        string tyuanstr = tstr;
                        tstr = tyuanstr + " \n" + ItemManager.GetItemName(prop4) + " x" + num4;
                    }
                }

                if (prop5 != 0)
                {
                    nametstr = ItemManager.GetItemName(prop5);
                    if (nametstr != string.Empty)
                    {
                        if (num5 == 0)
                            num5 = 1;
                        string tyuanstr = tstr;
                        tstr = tyuanstr + " \n" + ItemManager.GetItemName(prop5) + " x" + num5;
                    }
                }
            }
            tstr += "\n";
            mRewardTextlist.Add(tstr);
            UpdateMopUpBar();
        }

        // Only the type 4 result restarts the timer, so each sweep waits for its last result
        // before MopUpUpdate sends the next request.
        if (type == 4)  //第4队消息返回,默认为扫荡结束
        {
            mMopUpStarttime = Time.time;
        }
    }

    /// <summary>
    /// Sets the bar's x scale to the finished share of the full width of 236. Normal mode with
    /// count 2 of 4 gives 236 * 2 / 4 = 118 and "2/4", and shows max/max at full width once the
    /// count reaches the maximum. Elite mode with a total of 5 and 2 left gives (5 - 2) / 5 * 236 =
    /// 141.6 and "3/5".
    /// </summary>
    void UpdateMopUpBar()
    {
        if (mMopUpWndObj == null)
            return;
        Transform bartransform = mMopUpWndObj.transform.FindChild("Right/SDjindu/colour");
        Transform textlabeltran = mMopUpWndObj.transform.FindChild("Right/SDjindu/jindu");
        string tstr = string.Empty;
        float tlengeth = 236;
        float tHigh = 18f;
        if (mCurrMopUpType == (int)MopUpManager.MopUpType.pingtongType)
        {
            tstr = "扫荡进度: " + PtSdMaxNum + "/" + PtSdMaxNum;
            if (mPtCurrMopUpNum < PtSdMaxNum)
            {
                tlengeth = tlengeth * mPtCurrMopUpNum / PtSdMaxNum;
                tstr = "扫荡进度: " + mPtCurrMopUpNum + "/" + PtSdMaxNum;
            }
        }
        else if (mCurrMopUpType == (int)MopUpManager.MopUpType.eliteType)
        {
            tstr = "扫荡进度: " + mJyMaxNum + "/" + mJyMaxNum;
            int tsyeliteMopupNum = mEliteMopupIdList.Count;
            if (tsyeliteMopupNum != 0)
            {
                tlengeth = (float)(mJyMaxNum - tsyeliteMopupNum) / mJyMaxNum * tlengeth;
                tstr = "扫荡进度: " + (mJyMaxNum - tsyeliteMopupNum) + "/" + mJyMaxNum;
            }
        }
        bartransform.localScale = new Vector3(tlengeth, tHigh, 1f);
        textlabeltran.GetComponent<UILabel>().text = tstr;
    }

    /// <summary>
    /// Resets the button sprite and mopUpButtonType to 0. In elite mode an empty queue disables the
    /// button, while remaining ids switch it to the continue sprite.
    /// </summary>
    void ChangeMopUpOver()
    {
        if (mMopUpWndObj == null)
            return;
        Transform ButtonTran = mMopUpWndObj.transform.FindChild("Button_KSSD/Background");
        UISlicedSprite buttonSprite = ButtonTran.GetComponent<UISlicedSprite>();
        buttonSprite.spriteName = "B_title_kssd";
        if (mCurrMopUpType == (int)MopUpManager.MopUpType.eliteType)
        {
            if (mEliteMopupIdList.Count <= 0)
            {
                ButtonTran = mMopUpWndObj.transform.FindChild("Button_KSSD");
                ButtonTran.GetComponent<AdButtonUpdate>().SetActiveState(false);
            }
            else
            {
                buttonSprite.spriteName = "B_title_jxsd";
            }
        }
        mMopUpWndObj.GetComponent<MopUpMapUpdate>().mopUpButtonType = 0;
    }

    List<int> mEliteMopupIdList = new List<int>();
    /// <summary>
    /// Keeps the caller's list object itself, so each sweep removes ids from that same list.
    /// </summary>
    public void SetEliteMopupList(List<int> mopuplist)
    {
        mEliteMopupIdList = mopuplist;
    }

    public bool GetifMopUp()
    {
        if (mEliteMopupIdList.Count <= 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Clearing the timer stops MopUpUpdate from sending anything more, and zeroing PtSdMaxNum
    /// means the next window starts without a count.
    /// </summary>
    public void StopCurrMopUp()
    {
        mMopUpStarttime = 0;
        PtSdMaxNum = 0;
        SdOverUpdate();
    }

    /// <summary>
    /// 判断扫荡是否还在扫荡中
    /// </summary>
    /// <returns></returns>
    public bool IfMopuping()
    {
        return mMopUpStarttime > 0 ? true : false;
    }
    public enum MopUpType { pingtongType = 1, eliteType = 2 }   //普通副本, 精英副本
}
