/*
 * Tab handlers for the activity window. Each handler sets the static type to 1, 2 or 3, copies it
 * into the manager's currWndType and reloads the panel. It returns at once if that tab is already
 * the current type.
 */
using UnityEngine;

public class AdUI_ActivityUpdate : AllWndEvent {
	
	public static int type;
	// Use this for initialization
	void Start () {
		cWndId = 202;
	}
	
	public void LoadSC(){
		if(type==1)
		{
			return;
		}
		type=1;
		AdUI_ActivityManager.getInstance().currWndType = type;
        AdUI_ActivityManager.getInstance().LoadUI();
	}
	
	public void LoadCjs()
	{
		if(type==2)
		{
			return;
		}
		type=2;
		AdUI_ActivityManager.getInstance().currWndType = type;
        AdUI_ActivityManager.getInstance().LoadUI();
	}
	
	public void LoadVip()
	{
		if(type==3)
		{
			return;
		}
		type=3;
		AdUI_ActivityManager.getInstance().currWndType = type;
        AdUI_ActivityManager.getInstance().LoadUI();
	}
}
