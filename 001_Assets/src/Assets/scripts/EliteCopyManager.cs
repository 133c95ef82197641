/*
 * Keeps the elite dungeon window's state in one static instance. LoadElitCopyWnd opens or closes
 * the window, sets its paging from the last reachable zone, and asks DuplicateManager to fill in
 * that zone's dungeons. A server string is parsed into per-dungeon fight flags that GetCopyIfFight
 * reads by number, and each new string reloads currShowZone while the window is open.
 * ControlButtonState and GetChoiceDuplicateId read widgets of the open window, so LoadElitCopyWnd
 * must have created it first.
 */
using UnityEngine;
using System.Collections.Generic;

public class EliteCopyManager : MonoBehaviour
{

    /// <summary>
    /// Created once and handed out by getInstance, so every caller shares the same window reference
    /// and fight list.
    /// </summary>
    private static EliteCopyManager eliteMgr = new EliteCopyManager();
    public static EliteCopyManager getInstance()
    {
        return eliteMgr;
    }



    public int currShowZone 
    {
        get;
        set;
    }

    /// <summary>
    /// EliteCopyUpdate.UpdateDuplicate refuses a refresh once the VIP allowance is not greater than
    /// this count.
    /// </summary>
    public int UptTime;  //上次刷新次数

    GameObject elitCopyWndObj;

    public GameObject GetElitCopyWndObj()
    {
        return elitCopyWndObj;
    }

    /// <summary>
    /// Works as a toggle: a call while the window exists destroys it instead of reopening it. The
    /// whole call is refused while GetDupType for the current map is nonzero. A zoneid of 0 means
    /// open at the zone returned by getLastZoneId(12).
    /// </summary>
    public void LoadElitCopyWnd(int zoneid = 0, int pwndid = 0)
    {
        int duplicattype = DuplicateManager.getInstance().GetDupType(GlobalObject.gCurrMapId);
        if (duplicattype != 0)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("副本中无法进行该操作", 4);
            return;
        }
        if (elitCopyWndObj != null)
        {
            Destroy(elitCopyWndObj);
            UIManager.DestroyCurrWnd(elitCopyWndObj.name);
            elitCopyWndObj = null;
        }
        else
        {
            elitCopyWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_JYFB", "Button_Close");
            elitCopyWndObj.GetComponent<EliteCopyUpdate>().pWndId = pwndid;
            int lastZoneid = DuplicateManager.getInstance().getLastZoneId(12);
            if (zoneid == 0)
                zoneid = lastZoneid;
            // The last zone becomes the rightmost page and zoneid the current page; with
            // lastZoneid 15 and zoneid 0 the window opens on 15 with the right arrow hidden.
            elitCopyWndObj.GetComponent<EliteCopyUpdate>().SetShowMaxScene(lastZoneid, zoneid);

            // The sweep button stays visible only when NewHandManager reports requirement 20 as
            // met.
            bool ifNewHandOk = NewHandManager.getInstance().GetNeedifOk(20);
            if (!ifNewHandOk)
            {
                Transform saodangtra = elitCopyWndObj.transform.FindChild("Button_SD");
                saodangtra.gameObject.SetActive(false);
            }

            DuplicateManager.getInstance().LoadEliteDuplicate(zoneid);
        }
    }

    /// <summary>
    /// Adds one name button per zone id from 12 to 27 while JudgeNextZoneDuplicate allows it. At
    /// the first refused zone it marks the last added button as selected and stops. If all 16 zones
    /// pass, no button is selected.
    /// </summary>
    void LoadLeftSceneName()
    {
        GameObject pfirstobj = null;
        for (int i = 12; i < 28; i++)
        {
            bool ifcan = DuplicateManager.getInstance().JudgeNextZoneDuplicate(i);
            if (!ifcan)
            {
                if (pfirstobj != null)
                {
                    pfirstobj.GetComponent<LabelChangeBg>().setSelect(true);
                }
                break;
            }
            pfirstobj = UIManager.AddSinglePrefabObj("FbButtonGrid", "AdItem_ElitefbButton");
            pfirstobj.GetComponent<EliteSceneNameUpdate>().zoneid = i;
            UIDraggablePanel daggableP = elitCopyWndObj.transform.FindChild("FbButtonWnd").GetComponent<UIDraggablePanel>();
            pfirstobj.GetComponent<UIDragPanelContents>().draggablePanel = daggableP;

            Transform zoneTransform = pfirstobj.transform.FindChild("name");
            zoneTransform.GetComponent<UILabel>().text = RoomManager.getInstance().GetRoomInfoStru(i).Name;
        }

    }

    public void ChangeSceneName(int zone)
    {
        if (elitCopyWndObj != null)
        {
            string strname = RoomManager.getInstance().GetRoomInfoStru(zone).Name;
            Transform ctrans = elitCopyWndObj.transform.FindChild("CopyName");
            ctrans.GetComponent<UILabel>().text = strname;
        }
    }


    /// <summary>
    /// Holds one entry per dungeon number, as returned by TypeSixToTwelve; any nonzero entry makes
    /// GetCopyIfFight return true.
    /// </summary>
    List<int> mCopyFightlist = new List<int>();
    public void SaveJyCopyData(string datastring)
    {
        mCopyFightlist.Clear();
        mCopyFightlist = DataManager.getInstance().TypeSixToTwelve(datastring);

        if (elitCopyWndObj != null)
        {
            DuplicateManager.getInstance().LoadEliteDuplicate(currShowZone);
        }
    }

    /// <summary>
    /// Numbers past the end of the list read as false: with [0, 3], copybh 1 gives true and copybh
    /// 2 gives false. copybh must not be negative, because the list indexer would throw.
    /// </summary>
    public bool GetCopyIfFight(int copybh)
    {
        if (copybh < mCopyFightlist.Count && mCopyFightlist[copybh] != 0)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// ///////////////////////////控制refresh按钮
    /// </summary>
    /// <param name="ifupdate">是否可以刷新副本</param>
    /// <param name="check">是否是只显示可攻打选项</param>
    public void ControlButtonState(bool ifupdate = true, bool jrfb = false, bool sd = false, bool check = false)
    {
        // Assumes the window is open; the two buttons take their enabled state from jrfb and sd.
        Transform jrfbtra = elitCopyWndObj.transform.FindChild("Button_JRFB");
        jrfbtra.GetComponent<AdButtonUpdate>().SetActiveState(jrfb);

        jrfbtra = elitCopyWndObj.transform.FindChild("Button_SD");
        jrfbtra.GetComponent<AdButtonUpdate>().SetActiveState(sd);

        jrfbtra = elitCopyWndObj.transform.FindChild("Checkbox");
        jrfbtra.GetComponent<UICheckbox>().upEvent = ifupdate;
        jrfbtra.GetComponent<UICheckbox>().isChecked = check;
    }

    public int GetChoiceDuplicateId()
    {
        int zoneid = 0;
        // Scans in hierarchy order and keeps only the first dungeon whose state is neither MAP nor
        // FINISH; returns 0 when no dungeon qualifies.
        foreach (DuplicateToolitip boss in elitCopyWndObj.GetComponentsInChildren<DuplicateToolitip>())
        {
            if (zoneid == 0 && boss.fbState != (int)DuplicateManager.FBState.MAP && boss.fbState != (int)DuplicateManager.FBState.FINISH)//第一个能进的精英副本, 同单击副本图标
            {
                zoneid = boss.fbId;
            }
        }
        return zoneid;
    }

    public List<int> GetMopUpDuplicateId()
    {
        GameObject GridObj = GameObject.Find("EliteGrid");
        int childnum = GridObj.transform.GetChildCount() - 1;

        List<int> SelectIdList = new List<int>();
        return SelectIdList;
    }



    public void ChangeButtonState()
    {
    }
}
