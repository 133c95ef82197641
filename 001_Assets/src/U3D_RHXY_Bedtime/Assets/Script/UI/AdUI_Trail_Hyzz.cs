/*
 * Friend popup. Its Destroy handler removes the popup and the manager's list window, then rebuilds
 * that window through loadSMSL.
 */
using UnityEngine;

using LitJson;


public class AdUI_Trail_Hyzz : AllWndEvent {
	public static int lastPartnerId=0;
	
	public int WabaoSort;
	private Transform gridTrans;
	void Awake () {
		gridTrans=transform.FindChild("ClipWnd/UIGrid");
	}
	
	// Use this for initialization
	void Start () {
	
	}
	void Destroy()
	{
		Destroy(gameObject);
		Destroy(DevilTrialManager.getInstance().pWndObj);
		DevilTrialManager.getInstance().loadSMSL();
	}
}
