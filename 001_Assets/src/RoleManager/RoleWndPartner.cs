/*
 * Handles a click on one role or partner entry in the role window, routing it by which window is
 * open. RoleChoice first checks the LBManager window and, when present, forwards to
 * ChoiceNameEvent with a control type chosen by CurrWndType, returning either way. Otherwise it
 * records pos as the selected button and acts on AdUI_RoleUpdate.currWndType, with role and
 * partner ids read live through the two properties.
 */
using UnityEngine;

/// <summary>
/// 角色头像碰撞数据
/// </summary>
public class RoleWndPartner : MonoBehaviour
{
    public int pos = 0;
    Transform posTrans = null;

    static GameObject EffectObj = null;

    /// <summary>
    /// Read on every access, so each case sees the ids current at click time.
    /// </summary>
    private int mroleid { get { return AdUI_RoleUpdate.getCurrRoleId(); } }
    private int mpartnerid { get { return AdUI_RoleUpdate.getPartnerId(); } }

    void Awake()
    {
        posTrans = transform.FindChild("Effect");
    }

    /// <summary>
    /// 界面碰撞事件
    /// </summary>
    public void ChoiceRoleEvent()
    {
        RoleChoice(false);
    }
    /// <summary>
    /// ifload matters only in case 6, where true also loads the UI before its icons;
    /// ChoiceRoleEvent passes false.
    /// </summary>
    public void RoleChoice(bool ifload)
    {
        if (LBManager.getInstance().mLBWndObj)      //抽奖
        {
            int type = LBManager.getInstance().CurrWndType;
            switch (type)
            {
                case 0:
                    QhJjManager.getInstance().currControltype = 1;
                    // SendMessage calls ChoiceNameEvent on this object's components after
                    // currControltype is set.
                    SendMessage("ChoiceNameEvent", gameObject);
                    break;
                case 1:
                    QhJjManager.getInstance().currControltype = 2;
                    SendMessage("ChoiceNameEvent", gameObject);
                    break;
                case 2:
                    break;
            }
            return;
        }
        if (UIManager.CheckPy(""))
            return;
        if (EquipTips.EquipTipsObj)
        {
            Destroy(EquipTips.EquipTipsObj);
        }
        AdUI_RoleUpdate.currBtn = pos;
        switch (AdUI_RoleUpdate.currWndType)        //type根据所处位置断定
        {
            case 1:
                RoleManager.getInstance().OpenRoleWnd(GlobalObject.gMySelfId, 1);
                Transform lbtn = GameObject.Find("AdUI_Role").transform.FindChild("PartnerButtonWnd");
                MyRoleWnd.ChangeRoleData(mroleid, mpartnerid, lbtn.gameObject);
                break;
            case 2:
                AdUIStManager.getInstance().init();
                AdUIStManager.getInstance().LoadSt(mroleid, mpartnerid);
                break;
            case 3:             //qhjj
                QhJjManager.getInstance().currControltype = 1;
                SendMessage("ChoiceNameEvent", gameObject);
                break;
            case 4:
                QhJjManager.getInstance().currControltype = 2;
                SendMessage("ChoiceNameEvent", gameObject);
                break;
            case 5:
                RoleManager.getInstance().setLookupPartnerId(mpartnerid);
                PyPropManager.getInstance().LoadPyWnd(mpartnerid);
                break;
            case 6:
                RoleManager.getInstance().setLookupPartnerId(mpartnerid);
                if(ifload==true)
                {
                    UseDyManager.getInstance().LoadUseDyUI();
                }
                UseDyManager.getInstance().LoadDyIcon();
                break;
            case 7://培养
                RoleManager.getInstance().LoadNewRoleCWnd();
                break;
        }
    }
    /// <summary>
    /// Writes roleid into the shared AdUI_RoleUpdate.currRoleId, so the last entry set wins, and
    /// sort becomes this entry's pos.
    /// </summary>
    public void SetRolePartnerId(int roleid, int partnerid, int sort)
    {
        AdUI_RoleUpdate.currRoleId = roleid;
        pos = sort;
    }
}
