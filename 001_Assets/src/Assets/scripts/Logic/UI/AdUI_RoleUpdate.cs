/*
 * Runs the role window's tabs: each tab handler sets the window id (cWndId) and the shared static
 * currWndType, then calls selectBtn, which re-selects the partner row at index currBtn so its
 * RoleWndPartner refreshes. Most handlers return early when UIManager.CheckPy with an empty string
 * is true; PyEvent and JueseEvent skip that check. ClickSaveBtn reads currWndType to fire the last
 * opened tab again. getPartnerId turns the selected row into a partner id, and the player's own id
 * becomes 999.
 */
using UnityEngine;

public class AdUI_RoleUpdate : AllWndEvent
{
    /// <summary>
    /// Index of the selected partner row, used to build "Ad_Item_RoleChose" + currBtn paths.
    /// Button_Role sets it to 0 before it opens the window.
    /// </summary>
    public static int currBtn;
    public static int currRoleId;   //当前界面玩家的ID
    /// <summary>
    /// The default 7 matches JueseEvent. CheckRoleManger.LoadRoleInfoWnd also sets it back to 7
    /// before it rebuilds the window.
    /// </summary>
    public static int currWndType = 7;

	void Start ()
	{
        string parObjName = this.transform.name;
        // Each time this window starts, PyPropManager's own row index goes back to 0.
        PyPropManager.currBtn = 0;

        PartnerManager.reSortZMPartnerList();
	}
	
	
	void Update () 
	{
        // Releasing either the left or the right button clears any cursor image set through
        // UIImageCursor.
        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
        {
            UIImageCursor.Clear();
        }
	}

    static public void selectBtn()
    { 
        // Any open equipment tip is destroyed before the tab switches, so it does not stay over
        // the new content.
        if (EquipTips.EquipTipsObj)
        {
            Destroy(EquipTips.EquipTipsObj);
        }

        // When mRoleWndObj is unset, or still points at the "AdItem_Role" object, it is replaced
        // by the parent of cWndObj, so the path below is searched from that window.
        if (RoleManager.getInstance().mRoleWndObj == null)
        {
            RoleManager.getInstance().mRoleWndObj = RoleManager.getInstance().cWndObj.transform.parent.gameObject;
        }
        if (RoleManager.getInstance().mRoleWndObj.name == "AdItem_Role")
        {
            RoleManager.getInstance().mRoleWndObj = RoleManager.getInstance().cWndObj.transform.parent.gameObject;
        }
        // The row must have a "Member" child for this lookup to succeed. Its parent, the row
        // itself, holds the RoleWndPartner that is told to select.
        Transform findTransform = RoleManager.getInstance().mRoleWndObj.transform.FindChild("PartnerButtonWnd/PartnerList/Ad_Item_RoleChose" + currBtn + "/Member");
        findTransform.parent.GetComponent<RoleWndPartner>().RoleChoice(true);
        return;
    }

    public void ClickSaveBtn()
    {
        // Types 1, 2, 5, 6 and 7 re-fire the matching button under "Buttons" through InitButEvent.
        // Types 3 and 4 call their handlers directly. Any other value does nothing.
        switch (currWndType)
        {
            case 1: RoleManager.getInstance().mRoleWndObj.transform.FindChild("Buttons/Button_JSSX").GetComponent<AdButtonUpdate>().InitButEvent(); break;
            case 2: RoleManager.getInstance().mRoleWndObj.transform.FindChild("Buttons/Button_ST").GetComponent<AdButtonUpdate>().InitButEvent(); break;
            case 3: QhEvent(); break;
            case 4: JjEvent(); break;
            case 5: RoleManager.getInstance().mRoleWndObj.transform.FindChild("Buttons/Button_PY").GetComponent<AdButtonUpdate>().InitButEvent(); break;
            case 6: RoleManager.getInstance().mRoleWndObj.transform.FindChild("Buttons/Button_DY").GetComponent<AdButtonUpdate>().InitButEvent(); break;
            case 7: RoleManager.getInstance().mRoleWndObj.transform.FindChild("Buttons/Button_Juese").GetComponent<AdButtonUpdate>().InitButEvent(); break;
            default: break;
        }
    }

    #region 角色信息

    public void RoleEvent()
    {
        if (UIManager.CheckPy(string.Empty))
        {
            return;
        }
        this.cWndId = 152;
        currWndType = 1;
        selectBtn();
    }

    public void StEvent()
    {
        if (UIManager.CheckPy(string.Empty))
        {
            return;
        }
        this.cWndId = 153;
        string parObjName = this.transform.name;
        currWndType = 2;
        selectBtn();
    }

    public void QhEvent()
    {
        if (UIManager.CheckPy(string.Empty))
        {
            return;
        }
        this.cWndId = 158;
        currWndType = 3;
        selectBtn();
    }

    public void JjEvent()
    {
        if (UIManager.CheckPy(string.Empty))
        {
            return;
        }
        this.cWndId = 157;
        currWndType = 4;
        selectBtn();
    }

    public void PyEvent()
    {
        currWndType = 5;
        this.cWndId = 154;
        // The nameid of the selected row is read before the Py window is loaded. The lookup starts
        // from cWndObj's parent, not from mRoleWndObj.
        int nameid = RoleManager.getInstance().cWndObj.transform.parent.FindChild("PartnerButtonWnd/PartnerList/Ad_Item_RoleChose" + currBtn).GetComponent<LeftNameUpdate>().nameid;
        PyPropManager.getInstance().LoadPyWnd(nameid);
        selectBtn();
    }

    public void DyEvent()
    {
        if (UIManager.CheckPy(string.Empty))
        {
            return;
        }
        this.cWndId = 156;
        currWndType = 6;
        selectBtn();
    }

    public void JueseEvent()
    {
        this.cWndId = 102;
        currWndType = 7;
        selectBtn();
    }
    #endregion

    public static int getCurrRoleId()
    {
        return currRoleId;
    }

    public static int getPartnerId()
    {
        int pId = 0;
        // The row is found by its global object name, for example currBtn 2 gives
        // "Ad_Item_RoleChose2". If no such object exists, pId stays 0.
        GameObject pRootObj = GameObject.Find("Ad_Item_RoleChose" + currBtn);
        if (pRootObj != null)
        {
            pId = pRootObj.GetComponent<LeftNameUpdate>().nameid;
        }
        // The player's own id is returned as 999, the same key CheckRoleManger uses for the role's
        // own slot.
        if (pId == GlobalObject.gMySelfId)
        {
            pId = 999;
        }

        return pId;
    }
}
