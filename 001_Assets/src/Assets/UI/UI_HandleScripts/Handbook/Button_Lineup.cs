/*
 * Toggles the AdUI_BZ window. A click destroys an existing instance or creates one, then marks
 * type 1 current and fires the Button_BZ event.
 */
using UnityEngine;

public class Button_Lineup : MonoBehaviour 
{
    void LineUpButtonClick()
    {
        GameObject obj = GameObject.Find("AdUI_BZ");
        if (obj)
        {
            GameObject.Destroy(obj);
        }
        else
        {
            obj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_BZ", "Close", true);
        }
        // Any value other than 0 lets AdUI_BZUpdate.LoadBz pass its early-return guard and build
        // the lineup.
        AdUI_BZUpdate.currWndType = 1;
        obj.transform.FindChild("Buttons/Button_BZ").GetComponent<AdButtonUpdate>().InitButEvent();
    }
}
