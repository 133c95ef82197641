/*
 * Shows the update notice window outside the editor, creating it on first use and reusing it
 * afterwards. It binds the window to the given ResUpdate and fills the body with updateContentStr,
 * which must be set beforehand. verstr goes into the title, so "0.960" gives "版本v0.960更新公告".
 */
using UnityEngine;

public class LoginGGManager : MonoBehaviour
{
    GameObject ggWndObj;

    private static LoginGGManager loginGGMgr = new LoginGGManager();
    public static LoginGGManager getInstance() { return loginGGMgr; }

    public string updateContentStr = string.Empty;

    public void LoadGGWnd(string verstr, ResUpdate obj)
    {
        if (Application.isEditor)
            return;

        if (ggWndObj == null)
            ggWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_DLGGnew", string.Empty, false, string.Empty);

        if (ggWndObj != null)
        {
            ggWndObj.GetComponent<AdUI_DLGGUpdate>().Set(obj);
            Transform textTrans = ggWndObj.transform.FindChild("text/GameObject/test");
            textTrans.GetComponent<UILabel>().text = updateContentStr;

            textTrans = ggWndObj.transform.FindChild("D_Title");
            textTrans.GetComponent<UILabel>().text = "版本v" + verstr + "更新公告";
        }
    }
}
