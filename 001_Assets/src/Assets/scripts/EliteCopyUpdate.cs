/*
 * Drives the elite dungeon window. The arrow buttons page currScene between minScene and maxScene
 * and reload that zone through DuplicateManager. Other buttons open the team window or the sweep
 * window, show a paid refresh prompt, or buy stamina. The stamina label follows RoleManager's
 * onRefTili event, which is subscribed in Awake and removed in OnDestroy so the event never calls
 * into a destroyed window.
 */
using UnityEngine;

public class EliteCopyUpdate : AllWndEvent
{
    /// <summary>
    /// Compared with the player's yuanbao count, and matches the 200 quoted in the refresh
    /// messages.
    /// </summary>
    int hfyb = 200;
    int currScene = 12;
    int minScene = 12;
    int maxScene = 16;
    public bool ifupdate = false;
    Transform leftbutTrans;
    Transform rightbutTrans;

    void Awake()
    {
        cWndId = (int)UIManager.BaseWindID.Wnd_EliteCopy;

        leftbutTrans = transform.FindChild("Button_Left");
        rightbutTrans = transform.FindChild("Button_Right");

        RoleManager.getInstance().onRefTili += TiliUpt;
    }

    void EnterDuplicate()
    {
        int zoneid = EliteCopyManager.getInstance().GetChoiceDuplicateId();
        GameObject guidObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_Zudui", "Button_Close", false);
        XyStart.FBID = zoneid;
    }


    void UpdateDuplicate()
    {
        if (!ifupdate)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("没有副本需要刷新!", 4);
            return;
        }
        int currVip = VipManager.getInstance().currLevel;
        int numt = VipManager.getInstance().GetVipValue(currVip, 13);
        // The refresh is refused when the VIP allowance is not above the number of refreshes
        // already used; an allowance of 3 with UptTime 3 stops here.
        if (numt <= EliteCopyManager.getInstance().UptTime)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("今日刷新次数已用完", 4);
            return;
        }

        int ynum = RoleManager.getInstance().GetYuanBaoNum();
        if (hfyb > ynum)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("刷新需要花费200元宝!\n元宝不足!", 4);
        }
        else
        {
            // Passes the refresh message id and currScene to a confirmation prompt rather than
            // sending anything here.
            WarnInfoManager.getInstance().ShowWarnFram5("刷新需要花费200元宝!", (int)SendMessageToS.Net_GameServer.SERVER_ZONE_REFZONE, "", currScene);
        }
    }

    void MopUpDuplicate()
    {
        bool ifok = MopUpManager.getInstance().GetifMopUp();
        if (!ifok)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("没有副本可以扫荡!", 4);
            return;
        }
        MopUpManager.getInstance().LoadMopUpWnd((int)MopUpManager.MopUpType.eliteType);
    }

    void TlChongZ()
    {
        VipManager.getInstance().BuyTili();
    }


    /// <summary>
    /// There is no bounds check here; paging stays in range because SetButState hides each arrow
    /// once currScene reaches minScene or maxScene.
    /// </summary>
    void LeftMoveEvent()
    {
        currScene--;
        DuplicateManager.getInstance().LoadEliteDuplicate(currScene);
        SetButState();
    }

    void RightMoveEvent()
    {
        currScene++;
        DuplicateManager.getInstance().LoadEliteDuplicate(currScene);
        SetButState();
    }

    void SetButState()
    {
        if (currScene <= minScene)
        {
            leftbutTrans.gameObject.SetActive(false);
        }
        else
            leftbutTrans.gameObject.SetActive(true);

        if (currScene >= maxScene)
        {
            rightbutTrans.gameObject.SetActive(false);
        }
        else
            rightbutTrans.gameObject.SetActive(true);
    }

    private void TiliUpt()
    {
        Transform tilitran = transform.FindChild("Bar_TLZ/Tilizhi");
        tilitran.GetComponent<UILabel>().text = "体力: " + RoleManager.getInstance().MainRolePhyPower;
    }


    /// <summary>
    /// Only hides arrows and never shows them, so an arrow that is not hidden keeps its existing
    /// active state; maxid 14 with currid 14 hides the right arrow.
    /// </summary>
    public void SetShowMaxScene(int maxid, int currid)
    {
        this.currScene = currid;
        this.maxScene = maxid;
        if (currid <= minScene)
        {
            leftbutTrans.gameObject.SetActive(false);
        }
        if (maxScene <= currScene)
        {
            rightbutTrans.gameObject.SetActive(false);
        }
    }

    private void OnDestroy()
    {
        RoleManager.getInstance().onRefTili -= TiliUpt;
    }
}
