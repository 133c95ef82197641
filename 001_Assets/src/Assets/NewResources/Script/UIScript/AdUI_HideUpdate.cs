/*
 * Shows the one of three check marks that matches the hide mode in HideFunManager.funtype, and
 * writes the mode back there when AllHide, TwoHide or ThreeHide picks 1, 2 or 3.
 */
using UnityEngine;

public class AdUI_HideUpdate : AllWndEvent
{
    public Transform dagou1;
    public Transform dagou2;
    public Transform dagou3;
    void Awake()
    {
        // The marks are looked up by child name in Awake so that Start can already use them.
        dagou1 = transform.FindChild("dagou1");
        dagou2 = transform.FindChild("dagou2");
        dagou3 = transform.FindChild("dagou3");
    }
	// Use this for initialization
	void Start () {
       int funtype= HideFunManager.getInstance().funtype ;
        UptUI(funtype);
	}

    void AllHide()
    {
        UptUI(1);
    }

    void TwoHide()
    {
        UptUI(2);
    }

    void ThreeHide()
    {
        UptUI(3);
    }
    void ControlShow(bool show1,bool show2,bool show3)
    {
        dagou1.gameObject.SetActive(show1);
        dagou2.gameObject.SetActive(show2);
        dagou3.gameObject.SetActive(show3);    
    }
    /// <summary>
    /// A type outside 1 to 3 leaves every mark as it was, but it is still stored in funtype.
    /// </summary>
    void UptUI(int type)
    {
        switch (type)
        {
            case 1:
                ControlShow(true,false,false);
                break;
            case 2:
                ControlShow(false,true,false);
                break;
            case 3:
                ControlShow(false,false,true);
                break;
        
        }
        HideFunManager.getInstance().funtype = type;
    }

}
