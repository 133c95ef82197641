/*
 * Click handler for one menu button: it passes menuid to the DynMenuManager action matching type,
 * then closes the bag tips window for any type.
 */
using UnityEngine;

public class DynMenuUpdate : MonoBehaviour
{
    public int menuid;
    public int type = 1;

    private void MenuButtonEvent()
    {
        switch (type)
        {
            case 1:
                DynMenuManager.getInstance().UseEquip(menuid);
                break;
            case 2:
                DynMenuManager.getInstance().UseJYD(menuid);
                break;
        }
        BagManager.getInstance().DestroyTipsWnd();
    }
}
