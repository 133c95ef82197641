/*
 * Builds the activity window and swaps among its three panels. LoadCjsUI opens the outer window
 * into the static mCJSWndObj. It then loads the panel for currWndType into the static pWndObj and
 * re-triggers the left button that matches AdUI_ActivityUpdate.type. Each panel loader destroys
 * the previous pWndObj first, so the window holds one panel at a time. The type 2 panel also
 * requests data from the server, and SaveCJS writes the returned counts into it only while that
 * panel is showing.
 */
using UnityEngine;
using System;

public class AdUI_ActivityManager : MonoBehaviour {
	
	/// <summary>
	/// Shared instance returned by getInstance; the tab handlers in AdUI_ActivityUpdate set
	/// currWndType on it before calling LoadUI.
	/// </summary>
	static AdUI_ActivityManager mCJSManager = new AdUI_ActivityManager();
	public static GameObject mCJSWndObj = null;
	public static GameObject pWndObj = null;
	public int currWndType=1;
	
	public static AdUI_ActivityManager getInstance()
	{
		return mCJSManager;
	}
	
	public void SaveCJS(int num26,int num32)
	{
		if(mCJSWndObj == null)
			return ;
		// Counts are dropped unless the type 2 panel is current, because UpdateCJSInfo looks up
		// Info/level26 and Info/level32 under pWndObj.
		if(currWndType!=2)
			return ;
		UpdateCJSInfo(num26,num32);
	}
	
	public void ClickSaveBtn()
	{
		switch(AdUI_ActivityUpdate.type)
		{
		case 1:
			mCJSWndObj.transform.FindChild("LeftMuliButton/Button_SC10").GetComponent<AdButtonUpdate>().InitButEvent();
			break;
		case 2:
			mCJSWndObj.transform.FindChild("LeftMuliButton/Button_XFchongjisai").GetComponent<AdButtonUpdate>().InitButEvent();
			break;
		case 3:
			mCJSWndObj.transform.FindChild("LeftMuliButton/Button_VIP").GetComponent<AdButtonUpdate>().InitButEvent();
			break;
		}
	}
	
	public void LoadCjsUI()
	{
		mCJSWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_Activity","Button_Close",true,string.Empty);
		LoadUI();
		ClickSaveBtn();
	}
	
	// 更新窗口信息
    public void UpdateCJSInfo(int num26,int num32)
    {	
		Transform tra26 = pWndObj.transform.FindChild("Info/level26");
		Transform tra32 = pWndObj.transform.FindChild("Info/level32");
		// A count of zero or less shows the not-yet-reached text instead of a number; for example
		// num26 = 5 puts 5 inside a colour tag.
		if(num26<=0){
			tra26.GetComponent<UILabel>().text = "26级奖励：尚未有友友达到条件，大家加油。";
		}else{
			tra26.GetComponent<UILabel>().text = "26级奖励：目前已有 [aaff00]"+num26+"[-] 名友友领取。";
		}
		if(num32<=0){
			tra32.GetComponent<UILabel>().text = "32级奖励：尚未有友友达到条件，大家加油；";
		}else{
			tra32.GetComponent<UILabel>().text = "32级奖励：目前已有 [aaff00]"+num32+"[-] 名友友领取；";
		}
    }
	
	public void LoadUI()
	{
		switch(currWndType){
		case 1:
			LoadscUI();
			break;
		case 2:
			LoadcjsUI();
			break;
		case 3:
			LoadvipUI();
			break;
		}
	}
	
	public void LoadscUI(){
		if(pWndObj!=null)
		{
			GameObject.Destroy(pWndObj);
		}
		
		pWndObj = UIManager.AddSinglePrefabObj("AdUI_Activity", "Aditem_Activity_SC");
	}
	
	public void LoadcjsUI(){
		if(pWndObj!=null)
		{
			GameObject.Destroy(pWndObj);
		}
		
		pWndObj = UIManager.AddSinglePrefabObj("AdUI_Activity", "Aditem_Activity_CJS");
		SocketSend.SendDataToServer("d%d", new object[] { (Int32)Cmd_UI.LEIJITOP,0 });
	}
	
	public void LoadvipUI(){
		if(pWndObj!=null)
		{
			GameObject.Destroy(pWndObj);
		}
		
		pWndObj = UIManager.AddSinglePrefabObj("AdUI_Activity", "Aditem_Activity_VIP1");
	}
	
}
