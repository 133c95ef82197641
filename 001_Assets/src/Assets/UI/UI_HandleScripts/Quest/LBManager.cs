/*
 * Builds and drives a window with a partner picker on the left and one swappable panel on the
 * right. LoadLBWnd toggles the window and fills the picker. Partner buttons are named by their
 * position, and LoadQhWnd, LoadJJWnd and getCurrPartnerId find the selected one by appending
 * AdUI_LB.currBtn to that name. LoadCWnd reads CurrWndType to choose which panel replaces cWndObj.
 * LDManager reads cWndObj and CurrWndType later to place its effect. Instance state lives in one
 * shared object reached through getInstance.
 */
using UnityEngine;
using System.Collections.Generic;

public class LBManager : MonoBehaviour 
{
    /// <summary>
    /// The open window root, or null when it is closed. LoadLBWnd uses this value to decide whether
    /// to close or open.
    /// </summary>
    public GameObject mLBWndObj = null;
    public GameObject cWndObj = null;             //当前打开的界面
    public int CurrWndType = 0;         //当前页签类型
    /// <summary>
    /// A single instance is created when the class loads, and every caller shares its fields
    /// through getInstance.
    /// </summary>
    private static LBManager mLBManager = new LBManager();

    public static LBManager getInstance()
    {
        return mLBManager;
    }
    //打开历binui
    public GameObject LoadLBWnd(int roleid, bool isMyself = true)
    {
        // A second call closes the window and returns null, so the method acts as a toggle.
        if (mLBWndObj != null)
        {
            GameObject.Destroy(mLBWndObj);
            UIManager.DestroyCurrWnd(mLBWndObj.name, true);
            mLBWndObj = null;
        }
        else
        {
            // The partner sort is initialised here, before LoadPartner reads the partner list.
            PartnerManager.InitPartnerSort();
            mLBWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_LB", "Close", true);
            Transform bt = mLBWndObj.transform.FindChild("Buttons");
            //判断隐藏按钮
            bool isopen = NewHandManager.getInstance().ChildFunOpen(1068);
            // Buttons for functions 1068 and 1076 are hidden until NewHandManager reports them
            // open.
            if (!isopen)
            {
                bt.FindChild("Button_JJ").gameObject.SetActive(false);
            }
            isopen = NewHandManager.getInstance().ChildFunOpen(1076);
            if (!isopen)
            {
                bt.FindChild("Button_LD").gameObject.SetActive(false);
            }
            //判断是否是引导中
            if (NewHandManager.mCurrGuideId!=0)
            {
                // This runs after the hiding step, so a guide pointing at window 1068 or 1076
                // shows that button again even if its function is still closed.
                int wndid = NewHandManager.getInstance().GetGuideWndId(NewHandManager.mCurrGuideId);
                if (wndid==1068)
                {
                    bt.FindChild("Button_JJ").gameObject.SetActive(true);
                }
                else if (wndid==1076)
                {
                    bt.FindChild("Button_LD").gameObject.SetActive(true);
                }
            }
            LoadPartner();
            // Fires the tab button that matches the static AdUI_LB.currWndType (0, 1 or 2). Any
            // other value selects no tab.
            switch (AdUI_LB.currWndType)
            {
                case 0:
                    mLBWndObj.transform.FindChild("Buttons/Button_QH").GetComponent<AdButtonUpdate>().InitButEvent();
                    break;
                case 1:
                    mLBWndObj.transform.FindChild("Buttons/Button_JJ").GetComponent<AdButtonUpdate>().InitButEvent();
                    break;
                case 2:
                    mLBWndObj.transform.FindChild("Buttons/Button_LD").GetComponent<AdButtonUpdate>().InitButEvent();
                    break;
            }
        }
        return mLBWndObj;
    }
    //读取伙伴列表
    void LoadPartner()
    {
        Transform partnerlist = mLBWndObj.transform.FindChild("PartnerButtonWnd/PartnerList");
        int pos = 0;
        // The main role always takes position 0. The partner lookups in LoadQhWnd fall back to
        // that button.
        GameObject mypartnerbutton = UIManager.AddSinglePrefabObj(partnerlist, "Ad_Item_RoleChose");
        setPartnerObjInfo(mypartnerbutton, GlobalObject.gMySelfId, pos++);
        List<int> list = PartnerManager.getPartnerList();

        foreach(int p in list)
        {
            // pos advances only for partners that get a button, so names stay contiguous. For
            // example, a list {0, 5, 999, 7} yields buttons 0 (main role), 1 (partner 5) and 2
            // (partner 7).
            if(p == 0 || p == 999) continue;  //跳过主角和空白位置的伙伴
            mypartnerbutton = UIManager.AddSinglePrefabObj(partnerlist, "Ad_Item_RoleChose");
            setPartnerObjInfo(mypartnerbutton, p, pos++);
        }
    }
    //设置每个伙伴的信息
    void setPartnerObjInfo(GameObject obj, int partnerId, int pos)
    {
        string name;
        string famliy;
        int lvl;
        //主角
        if (partnerId == GlobalObject.gMySelfId)
        {
            // The main role's data comes from RoleManager and FamilyManager. Partners use the
            // PartnerManager lookups in the else branch.
            name = RoleManager.getInstance().GetMainRoleName();
            name = DataManager.getInstance().GetStrbyByte(name, 6, 6, 1);
            famliy = FamilyManager.getInstance().GetFamilyName(RoleManager.getInstance().GetMyRoleSchool());
            lvl = RoleManager.getInstance().GetMainRoleGrade();
            //读取头像Icon
            int school = RoleManager.getInstance().GetOtherRoleSchool(GlobalObject.gMySelfId);
            int sex = RoleManager.getInstance().GetMainRoleSex();
            obj.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = IconManager.getInstance().GetRole70Icon(school, sex, 0);
        }
        else
        {//其他伙伴
            name = PartnerManager.getName(partnerId);
            famliy = PartnerManager.getFamilyName(partnerId);
            lvl = PartnerManager.getPartnerLevel(partnerId);
            //读取头像Icon
            obj.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = IconManager.getInstance().GetRole70Icon(0, 0, partnerId);
        }
        //设置UI上显示的信息
        obj.transform.FindChild("Member/Name").GetComponent<UILabel>().text = name;
        // For example, level 30 with family name F shows "30级 F".
        obj.transform.FindChild("Member/Level").GetComponent<UILabel>().text = lvl + "级 " + famliy;
        obj.GetComponent<LeftNameUpdate>().nameid = partnerId;
        obj.GetComponent<LeftNameUpdate>().namepos = pos;
        // The position is appended to the instance name. The lookups by "Ad_Item_RoleChose" plus
        // currBtn depend on this suffix.
        obj.name = obj.name + pos;
    }
    public void LoadCWnd()
    {
        // Uses the instance field CurrWndType, not AdUI_LB.currWndType, which LoadLBWnd reads.
        // Values outside 0 to 2 load nothing.
        switch (CurrWndType)
        {
            case 0:
                LoadQhWnd();
                break;
            case 1:
                LoadJJWnd();
                break;
            case 2:
                LoadLDWnd();
                break;
        }
    }
    //点击强化装备
    void LoadQhWnd()
    {
        // Each panel loader destroys the previous cWndObj before creating its own, so only one
        // right-hand panel exists at a time.
        ShowPartnerList(true);
        if(cWndObj)
        {
            GameObject.Destroy(cWndObj);
        }
        cWndObj = UIManager.AddSinglePrefabObj(mLBWndObj.transform, "AdItem_EquipQH");
        // Re-selects the partner chosen before the swap so the new panel shows that partner.
        Transform obj = mLBWndObj.transform.FindChild("PartnerButtonWnd/PartnerList/Ad_Item_RoleChose"+AdUI_LB.currBtn);
        if(obj)
        {
            obj.GetComponent<AdButtonUpdate>().InitButEvent();
        }
        else
        {
            // If currBtn no longer names a button, selection falls back to position 0, which
            // LoadPartner always fills with the main role.
            obj = mLBWndObj.transform.FindChild("PartnerButtonWnd/PartnerList/Ad_Item_RoleChose"+0);
            obj.GetComponent<AdButtonUpdate>().InitButEvent();
        }
    }
    //点击进阶装备
    void LoadJJWnd()
    {
        // If an equip panel of this kind already exists anywhere in the scene, it is adopted as
        // cWndObj and nothing is rebuilt.
        GameObject obj = GameObject.Find("AdItem_EquipJJ");
        if (obj)
        {
            cWndObj = obj;
            return;
        }
        ShowPartnerList(true);
        if (cWndObj)
        {
            GameObject.Destroy(cWndObj);
        }
        cWndObj = UIManager.AddSinglePrefabObj(mLBWndObj.transform, "AdItem_EquipJJ");
        mLBWndObj.transform.FindChild("PartnerButtonWnd/PartnerList/Ad_Item_RoleChose" + AdUI_LB.currBtn).GetComponent<AdButtonUpdate>().InitButEvent();
    }
    //点击炼丹
    void LoadLDWnd()
    {
        // The picker is hidden for this panel, and AdUI_SCJNUpdate.LoadWnd fills it.
        ShowPartnerList(false);
        if (cWndObj)
        {
            GameObject.Destroy(cWndObj);
        }
        cWndObj = UIManager.AddSinglePrefabObj(mLBWndObj.transform, "AdItem_Ld");
        cWndObj.GetComponent<AdUI_SCJNUpdate>().LoadWnd();
    }
    //隐藏头像 选人相关
    void ShowPartnerList(bool isShow)
    {
        mLBWndObj.transform.FindChild("PartnerButtonWnd").gameObject.SetActive(isShow);
    }
    public int getCurrPartnerId()
    {
        // Returns 0 while the window is closed. Otherwise it returns the id that setPartnerObjInfo
        // stored on the selected button.
        int id = 0;
        if (mLBWndObj)
        {
            Transform button = mLBWndObj.transform.FindChild("PartnerButtonWnd/PartnerList/Ad_Item_RoleChose" + AdUI_LB.currBtn);
            id = button.GetComponent<LeftNameUpdate>().nameid;
        }
        return id;
    }
    public enum OpenWndType { CruWnd = 0, Colorful = 1 }   //AdUI_LB.currWndType: 0强化 1进阶 2炼丹
}
