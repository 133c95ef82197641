/*
 * For the player's own role, greys out the four shortcut entries whose features NewHandManager
 * reports as closed, and lets each open method act only when the role is the player's and the same
 * feature is open. The entries bagua, qh, dy and py pair with feature ids 121, 117, 1043 and 1041.
 * When another role is viewed, nothing is greyed and every open method does nothing.
 */
using UnityEngine;
using DataTable;
using LuaInterface;

public class AdItem_Juese : MonoBehaviour {
    
    
    /// <summary>
    /// Tints every UISprite in the given transform's hierarchy, including its own, with the colour
    /// (0,1,1).
    /// </summary>
    static void setHui(Transform trans)
    {
        UISprite[] spriteList = trans.GetComponentsInChildren<UISprite>();
        foreach (UISprite sprite in spriteList)
        {
            sprite.color = new Color(0, 1, 1);
        }
    }
    /// <summary>
    /// Each block repeats the role check and judges its entry on its own. The ids used here must
    /// match those in the open methods, or an entry shown as usable would stay closed.
    /// </summary>
    void Start () {
        //八卦
        if (AdUI_RoleUpdate.getCurrRoleId() == GlobalObject.gMySelfId)
        {
            bool _isBaoGua = NewHandManager.getInstance().GetPartFunOpen(121);
            if (false == _isBaoGua)
            {
                Transform baguaTrans = transform.FindChild("shuxing/houtianshuxing/tujing/bagua");
                setHui(baguaTrans);
            }
        }

        //突破
        if (AdUI_RoleUpdate.getCurrRoleId() == GlobalObject.gMySelfId)
        {
            bool _isTuPo = NewHandManager.getInstance().GetPartFunOpen(117);
            if (false == _isTuPo)
            {
                Transform qhTrans = transform.FindChild("shuxing/houtianshuxing/tujing/qh");
                setHui(qhTrans);
            }
        }

        //主角点悟
        if (AdUI_RoleUpdate.getCurrRoleId() == GlobalObject.gMySelfId)
        {
            bool _isdianwu = NewHandManager.getInstance().GetPartFunOpen(1043);
            if (false == _isdianwu)
            {
                Transform dyTrans = transform.FindChild("shuxing/xiantianshuxing/tujing/dy");
                setHui(dyTrans);
            }
        }

        //主角培养
        if (AdUI_RoleUpdate.getCurrRoleId() == GlobalObject.gMySelfId)
        {
            bool _ispeiyang = NewHandManager.getInstance().GetPartFunOpen(1041);
            if (false == _ispeiyang)
            {
                Transform pyTrans = transform.FindChild("shuxing/xiantianshuxing/tujing/py");
                setHui(pyTrans);
            }
        }
    }

    void openBagua()
    {
        if (AdUI_RoleUpdate.getCurrRoleId() == GlobalObject.gMySelfId)
        {
            bool _isBaoGua = NewHandManager.getInstance().GetPartFunOpen(121);
            if (_isBaoGua)
            {
                BaGBagManager.getInstance().LoadBGbagWnd();
            }
        }
    }


    void openQh()
    {
        //突破
        if (AdUI_RoleUpdate.getCurrRoleId() == GlobalObject.gMySelfId)
        {
            bool _isTuPo = NewHandManager.getInstance().GetPartFunOpen(117);
            if (_isTuPo)
            {
				// Resets AdUI_LB.currWndType to 0 before the window is loaded for the player's own
				// id.
				AdUI_LB.currWndType = 0;
                GameObject wndObj = LBManager.getInstance().LoadLBWnd(GlobalObject.gMySelfId, true);
            }
        }
    }

    void openDy()
    {
        //主角点悟
        if (AdUI_RoleUpdate.getCurrRoleId() == GlobalObject.gMySelfId)
        {
            bool _isdianwu = NewHandManager.getInstance().GetPartFunOpen(1043);
            if (_isdianwu)
            {
                // Runs the role window's own Button_DY handler, so RoleManager.mRoleWndObj must
                // exist and have that child with an AdButtonUpdate on it.
                RoleManager.getInstance().mRoleWndObj.transform.FindChild("Buttons/Button_DY").GetComponent<AdButtonUpdate>().InitButEvent();
            }
        }
    }

    void openPy()
    {
        //主角培养
        if (AdUI_RoleUpdate.getCurrRoleId() == GlobalObject.gMySelfId)
        {
            bool _ispeiyang = NewHandManager.getInstance().GetPartFunOpen(1041);
            if (_ispeiyang)
            {
                RoleManager.getInstance().mRoleWndObj.transform.FindChild("Buttons/Button_PY").GetComponent<AdButtonUpdate>().InitButEvent();
            }
        }
    }

}
