/*
 * Keeps a shared count and mirrors it in a loaded window: zero shows an empty label and the eaten
 * icon, and any other value shows the eatable icon. Setting the count or loading the window
 * triggers the refresh.
 */
using UnityEngine;

public class TtManager : MonoBehaviour
{
    private static TtManager ttMgr = new TtManager();

    public static TtManager getInstance()
    {
        return ttMgr;
    }

    private int _GetTt;

    public int GetTT
    {
        set
        {
            // Stored first because UpdateTtWnd reads the value back through the getter.
            this._GetTt = value;
            UpdateTtWnd();
        }

        get
        {
            return _GetTt;
        }
    }

    private GameObject ttWndObj;

    public void LoadTtWnd()
    {
        ttWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_TT", "Button_Close", true, string.Empty);
        UpdateTtWnd();
    }

    public void UpdateTtWnd()
    {
        if (ttWndObj != null)
        {
            Transform logTran = ttWndObj.transform.FindChild("Icon_Eatable");

            // Negative values also take the else branch, which leaves the label text unchanged.
            if (GetTT == 0)
            {
                Transform lblTran = ttWndObj.transform.FindChild("Text/Info");
                lblTran.GetComponent<UILabel>().text = "";
                logTran.GetComponent<UISprite>().spriteName = "I_TT_eaten";
            }

            else
            {
                logTran.GetComponent<UISprite>().spriteName = "I_TT_eatable";
            }
        }

    }
}
