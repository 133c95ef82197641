/*
 * A menu button that toggles the role window: when isInMenu is set, it opens the player's role
 * window on the RoleEvent tab, or destroys the window if it is already open. After that, it moves
 * the new-player guide on one step if this button is the current guide target.
 */
using UnityEngine;

public class Button_Role : AllWndEvent
{
    public bool isInMenu = false;

    //点击“背包”按钮
    void BagButtonClick()
    {
        #region 是否在菜单栏此按钮
        if (isInMenu)//如果在菜单栏,则点击的作用为打开或关闭"祠堂" 
        {
            GameObject go = GameObject.Find("AdUI_Role");
            if (!go)
            {
                // Resetting currBtn first makes the selectBtn inside RoleEvent pick the first
                // partner row.
                AdUI_RoleUpdate.currBtn = 0;
                RoleManager.getInstance().OpenRoleWnd(GlobalObject.gMySelfId, 1);
                // This relies on OpenRoleWnd having created an object named "AdUI_Role".
                GameObject.Find("AdUI_Role").GetComponent<AdUI_RoleUpdate>().RoleEvent();
            }
            else
            {
                GameObject.Destroy(go);
            }
        }
        #endregion end  is menu

        // This guide check runs whether or not isInMenu is set.
        if (NewHandManager.getInstance().JudgeifGuideObj(this.transform))
        {
            NewHandManager.getInstance().DestoryDirctObj();
            NewHandManager.getInstance().NextGuideControl();
        }

    }
}
