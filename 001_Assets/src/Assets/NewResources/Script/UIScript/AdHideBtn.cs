/*
 * Registers this object's transform with HideFunManager on wake and asks it to refresh on start;
 * HideEvent toggles the AdUI_Hide panel, creating it when absent and destroying it otherwise.
 */
using UnityEngine;

public class AdHideBtn : MonoBehaviour
{
    private GameObject hideobject;
    void Awake()
    {
        HideFunManager.getInstance().hideTrans = transform;
    }

    void HideEvent() 
    {
        if (hideobject == null)
        {
            hideobject = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_Hide", "Button_Close", true);
        }
        else
        {
            Destroy(hideobject);
        }
    }

	// Use this for initialization
	void Start () {
        HideFunManager.getInstance().UptUI();
        HideFunManager.getInstance().UpdateFunType();
	} 
}
