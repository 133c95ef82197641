/*
 * A shared manager for viewing another player's role. LoadCheckRoleWnd creates or reuses the
 * "Ad_Ckrole" panel with portrait, name and level. LoadRoleInfoWnd rebuilds the full role window
 * for that id. LoadPartnerButton, LoadLookupEquip and ControlLookUpBGExp then fill that window in
 * as data arrives. Each of these ignores a call whose roleid is not checkRoleid, and the last
 * three also ignore calls made before the window exists. Gx experience is summed per slot and
 * shown divided by 10. The DestroyCheck methods clear the panel and reset both ids to 0.
 */
using UnityEngine;
using System.Collections;

public class CheckRoleManger : MonoBehaviour
{
    private GameObject roleInfoWndObj = null;
    private GameObject checkWndObj = null;
    public int checkRoleid = 0;
    private int showRoleid = 0;
    public int pWndId = 0;                          //潘桃园id
    /// <summary>
    /// Keys are partner ids, with 999 for the role itself. Values are running int sums.
    /// </summary>
    private Hashtable mGxExpTable = new Hashtable();

    #region 单实例模式
    private static CheckRoleManger checkRoleMgr = new CheckRoleManger();
    public static CheckRoleManger getInstance()
    {
        return CheckRoleManger.checkRoleMgr;
    }
    #endregion
    //设置当前id
    public void SetCheckRoleId(int checkid)
    {
        checkRoleid = checkid;
    }
    //获取当前界面id
    public int GetShowRoleId()
    {
        return showRoleid;
    }

    //加载查看角色界面
    public void LoadCheckRoleWnd(int roleid)
    {
        //如果在界面情况下
        if (null != checkWndObj)
        {
            // When the panel already exists, only its CheckRoleUpdate id changes. checkRoleid
            // keeps its old value unless SetCheckRoleId changes it.
            checkWndObj.GetComponent<CheckRoleUpdate>().roleid = roleid;
        }
        else
        {
            //加载玩家角色基础信息界面（头像、名字等）
            checkWndObj = UIManager.AddUIPrefabObj("Anchor_TopLeft", "Ad_Ckrole");
            checkRoleid = roleid;
            checkWndObj.GetComponent<CheckRoleUpdate>().roleid = roleid;
            checkWndObj.transform.localPosition = new Vector3(-200.0f, -60.0f, -1000.0f);
        }

        ChangeRoleIcon(roleid);

    }

    public GameObject GetCheckWndObj()
    {
        // Returns the full role window built by LoadRoleInfoWnd, not the "Ad_Ckrole" panel.
        return roleInfoWndObj;
    }

    private void ChangeRoleIcon(int roleid)
    {
        // The portrait comes from the role's school and sex. The name and level come from
        // RoleManager's data on other roles.
        int school = RoleManager.getInstance().GetOtherRoleSchool(roleid);
        int sex = RoleManager.getInstance().GetOtherRoleSex(roleid);
        string picname = IconManager.getInstance().GetRole80YuanIcon(school, sex);

        Transform findTrans = checkWndObj.transform.FindChild("Roleimage");
        findTrans.GetComponent<UISprite>().spriteName = picname;
        //修改角色名字
        findTrans = checkWndObj.transform.FindChild("Name");
        findTrans.GetComponent<UILabel>().text = RoleManager.getInstance().FindOtherRoleName(roleid);
        //修改角色等级
        findTrans = checkWndObj.transform.FindChild("Level");
        findTrans.GetComponent<UILabel>().text = "" + RoleManager.getInstance().GetOtherRoleGrade(roleid);
    }

    //加载玩家角色武器信息界面
    public void LoadRoleInfoWnd(int roleid)
    {
        // Results for any role other than the one being viewed are dropped.
        if (roleid != checkRoleid) { return; }
        AdUI_RoleUpdate.currWndType = 7;
        // Old experience sums, partner data and partner buttons are cleared first, so entries from
        // the last viewed role do not mix into the new window.
        mGxExpTable.Clear();
        PartnerManager.DestoryRolePartnerdata(roleid);
        PartnerManager.ClearOtherRolePartnerdata();
        UIManager.ClearGridlist("PartnerButtonWnd", false);

        // Any existing role window is destroyed before LoadRoleWnd builds the new one, so only one
        // stays open.
        if (null != RoleManager.getInstance().mRoleWndObj)
        {
            Destroy(RoleManager.getInstance().mRoleWndObj);
            RoleManager.getInstance().mRoleWndObj = null;
        }

        RoleManager.getInstance().mRoleWndObj = RoleManager.getInstance().LoadRoleWnd(roleid, 1, false);
        roleInfoWndObj = RoleManager.getInstance().mRoleWndObj;

        showRoleid = roleid;
    }

    private void SetCheckRoleUI()
    {
        Transform findTrans = roleInfoWndObj.transform.FindChild("ExperienceBar");
        findTrans.gameObject.SetActive(false);
        findTrans = roleInfoWndObj.transform.FindChild("Button_Py");
        findTrans.gameObject.SetActive(false);
        findTrans = roleInfoWndObj.transform.FindChild("Button_Dyfs");
        findTrans.gameObject.SetActive(false);
    }

    public void LoadPartnerButton(int roleid, int partnerid, int grade)
    {
        if (null == roleInfoWndObj) { return; }
        if (roleid != checkRoleid) { return; }
        string namestr = PartnerManager.GetPartnerName(partnerid);
        // The role's current partner count is used as the slot index for the new button.
        int pos = PartnerManager.GetCurrRolePartnerNum(roleid);
        //加载玩家指定伙伴按钮
        AllObjBaseClass.CreateParterIns(roleid, partnerid, namestr, "Lv." + grade, pos, roleInfoWndObj);
        //强制点击伙伴按钮
        roleInfoWndObj.transform.FindChild("PartnerButtonWnd/PartnerList/Ad_Item_RoleChose0").GetComponent<AdButtonUpdate>().InitButEvent();

    }

    public void LoadLookupEquip(int roleid, int partnerid, int pos, int equipid)
    {
        if (null == roleInfoWndObj) { return; }
        if (roleid != checkRoleid) { return; }
        // Only equipment for the role's own slot (999) goes to ClearPosEquipment. Partner
        // equipment is not handled here.
        if (partnerid == 999)
        {
            RoleManager.getInstance().ClearPosEquipment(roleInfoWndObj, pos, equipid, partnerid, false);
        }
    }

    public void ControlLookUpBGExp(int roleid, int postype, int bgexp)
    {
        if (null == roleInfoWndObj) { return; }
        if (roleid != checkRoleid) { return; }
        // Slot type 5 means the role itself and is stored under key 999. Example: (5, 30) and then
        // (5, 25) give 55, so the label shows 5 after integer division.
        if (5 == postype) { postype = 999; }

        if (null != mGxExpTable[postype])
        {
            int tmpexp = (int)mGxExpTable[postype];
            mGxExpTable[postype] = tmpexp + bgexp;
        }
        else
        {
            mGxExpTable[postype] = bgexp;
        }

        // The GxProp label refreshes only once the role's own key has a value.
        if (null != mGxExpTable[999])
        {
            int roleexp = (int)mGxExpTable[999];
            MyRoleWnd.SetWndText(roleInfoWndObj.transform, "GxProp", "" + roleexp / 10);
        }
    }

    public int GetOtherRoleGxExp(int partnerid)
    {
        int exp = 0;
        if (null != mGxExpTable[partnerid])
        {
            exp = (int)mGxExpTable[partnerid];
        }
        // Returns 0 for an unknown id. Example: 123 stored gives 12.
        return exp / 10;
    }
    //摧毁查看角色数据
    public void DestroyCheckWndData() 
    {
        // Clears the panel whatever the id. DestroyCheckWnd below does the same only when the id
        // matches. Neither one destroys the role window.
        Destroy(checkWndObj);
        checkWndObj = null;
        checkRoleid = 0;
        showRoleid = 0;
    }
    //摧毁查看角色
    public void DestroyCheckWnd(int roleid)
    {
        if (checkRoleid == roleid)
        {
            Destroy(checkWndObj);
            checkWndObj = null;
            checkRoleid = 0;
            showRoleid = 0;
        }
    }
}
