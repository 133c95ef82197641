/*
 * Controls the player's own guild window. Tab buttons switch between the member, activity, events
 * and application review sub-windows. Other buttons open the notice or declaration editor, jump to
 * the other-guilds list, or ask to leave or disband the guild. currWndName tracks the sub-window
 * on screen. Each tab handler returns early if its sub-window is already shown; otherwise it
 * destroys the current one, opens its own, updates BanghuiManager's mShowName and showotherbp, and
 * re-highlights its tab. Start must run first, because the tab handlers look up buttons under
 * bhShowWndTrans.
 */
using UnityEngine;

public class MyBhUpdate : AllWndEvent {
	private string currWndName = "NewBh_Member";
	public int memberlimit = 0;
	/// <summary>
	/// Static, so the last opened editor type survives closing and reopening this window.
	/// </summary>
	private static int wndYype = 0;
	private int i;
	Transform bhShowWndTrans;
	void Start () 
	{
		bhShowWndTrans = GameObject.Find ("BanghuiWnd").transform;
	}
	void ModifyXuanyan()
	{
		LoadModifyUI(2,"宣言");
	}
	void ModifyGonggao()
	{
		LoadModifyUI(1,"公告");
	}
	/// <summary>
	/// Works as a toggle. With the notice editor open, pressing notice again destroys it and
	/// returns. Pressing declaration destroys it and reopens it as type 2.
	/// </summary>
	void LoadModifyUI(int type, string headtext)
	{
		GameObject startprefab = GameObject.Find("BH_ModifyxY");
		if (startprefab) 
		{
			if (wndYype == type) 
			{
				Destroy(startprefab);
				return;
			}
			else
			{
				Destroy(startprefab);
			}
		}
		startprefab = UIManager.AddUIPrefabObj("UI_MyBhWnd", "BH_ModifyxY", "CloseButton", false, string.Empty);
		// Recorded even if the prefab failed to load.
		wndYype = type;
		if (startprefab) 
		{
			startprefab.transform.localPosition = new Vector3(0,0,-100);
			// Type 1 is the notice and type 2 the declaration. The editor sends this value back
			// along with the new text.
			startprefab.GetComponent<ModifyGgXyUpdate>().type = type;
			Transform headtran = startprefab.transform.FindChild("GGHeadLabel");
			if (headtext == "公告") 
			{
				headtran.gameObject.GetComponent<UISlicedSprite>().spriteName = "B_title_gg";
			}
			else
			{
				headtran.gameObject.GetComponent<UISlicedSprite>().spriteName = "B_title_xy11";
			}

			headtran = startprefab.transform.FindChild("ModifyInput");
			if (type == 1) 
	        {
				headtran.FindChild ("UILabel").GetComponent<UILabel>().text = BanghuiManager.getInstance().getBhGongGao();
			}
            if (type == 2)
            {
                headtran.FindChild("UILabel").GetComponent<UILabel>().text = BanghuiManager.getInstance().getBhXuanYan();
            }
			// Gives the input focus so typing starts at once.
			headtran.gameObject.GetComponent<UIInput>().selected = true;
		}
	}
	void BhMemberEvent()
	{
		if (currWndName == "NewBh_Member") 
		{
			return;
		}
		ClearSrcWnd();
		// BanghuiManager builds the member view itself, so unlike the other tabs, no prefab is
		// added here.
		BanghuiManager.getInstance().BhMyMemberEvent();
		currWndName = "NewBh_Member";
		BanghuiManager.getInstance().mShowName = currWndName;
		BanghuiManager.getInstance().showotherbp = 0;
		ChangeButtonEffect();
		// ChangeButtonEffect has already cleared all five tab highlights before this one is set.
		bhShowWndTrans.FindChild("Member").GetComponent<LabelChangeBg>().setSelect(true);
	}
	void BhDynamicEvent()
	{
		if (currWndName == "New_MyDynamic") 
		{
			return;
		}
		ClearSrcWnd();
		currWndName = "New_MyDynamic";
		GameObject startprefab = UIManager.AddUIPrefabObj("UI_MyBhWnd", "New_MyDynamic", string.Empty, false, string.Empty);
		if (startprefab) 
		{
			BanghuiManager.getInstance().mShowName = currWndName;
			string bhname = BanghuiManager.getInstance().GetMyBhName();
			SocketSend.SendDataToServer ("d%s",(int)E_WillToSrv.ENUM_ToSrvShowBangHuiEvents, bhname);
			
		}
		BanghuiManager.getInstance().showotherbp = 0;
		ChangeButtonEffect();
		bhShowWndTrans.FindChild("Dynamic").GetComponent<LabelChangeBg>().setSelect(true);
	}
	
	void BhActivityEvent()
	{
		if (currWndName == "Bh_Myactivity") 
		{
			return;
		}
		ClearSrcWnd();
		currWndName = "Bh_Myactivity";
		// Only the tab name and highlight change. No sub-window is created, and mShowName is left
		// as it was.
		BanghuiManager.getInstance().showotherbp = 0;
		ChangeButtonEffect();
		bhShowWndTrans.FindChild("Activity").GetComponent<LabelChangeBg>().setSelect(true);
	}
	void BhOtherEvent()
	{
		// Marks the other-guild view before opening the list. This window then destroys itself.
		BanghuiManager.getInstance().showotherbp = 1;
		BanghuiManager.getInstance().BhListWnd();
		
		Destroy(transform.gameObject);
	}
	void BhExamineEvent()
	{
		if (currWndName == "New_MyExamine") 
		{
			return;
		}
		ClearSrcWnd();
		currWndName = "New_MyExamine";
		GameObject startprefab = UIManager.AddUIPrefabObj("UI_MyBhWnd", "New_MyExamine", string.Empty, false, string.Empty);
		if (startprefab) 
		{
			BanghuiManager.getInstance().mShowName = currWndName;
			string bhname = BanghuiManager.getInstance().GetMyBhName();
			SocketSend.SendDataToServer ("d%s",(int)E_WillToSrv.ENUM_ToSrvGetBangHuiShenQing, bhname);
			// Reset together with the request for the guild's applications.
			BhSqManager.getInstance().Sqlistpos = 0;
		}
		BanghuiManager.getInstance().showotherbp = 0;
		ChangeButtonEffect();
		bhShowWndTrans.FindChild("BhShenhe").GetComponent<LabelChangeBg>().setSelect(true);
	}
	void ClearSrcWnd()
	{
		// Searches by currWndName, so it must run before the tab handlers change that name.
		GameObject srcwnd = GameObject.Find (currWndName);
		if (srcwnd) 
		{
			Destroy(srcwnd);
		}
	}
	
	void EnterBhHome()
	{
		
	}

	void ResolvingBh()
	{
		// Non-leaders are asked to confirm leaving (dialog type 4). The leader is asked to confirm
		// disbanding (type 3).
		if (memberlimit != (int)E_BangPaiPower.enBpPowrStd_Bz) 
		{
			WarnInfoManager.getInstance().ShowWarnFram5("确定退出当前帮会?",4,string.Empty,0,0,string.Empty,0);
		}
		else
		{
			WarnInfoManager.getInstance().ShowWarnFram5("确定解散当前帮会?",3,string.Empty,0,0,string.Empty,0);
		}
	}
	void OnClickUI()
	{
		UIManager.SetUITier(gameObject);	
	}
	void ChangeButtonEffect()
	{
		bhShowWndTrans.FindChild("Activity").GetComponent<LabelChangeBg>().setSelect(false);
		bhShowWndTrans.FindChild("BhShenhe").GetComponent<LabelChangeBg>().setSelect(false);
		bhShowWndTrans.FindChild("Dynamic").GetComponent<LabelChangeBg>().setSelect(false);
		bhShowWndTrans.FindChild("Member").GetComponent<LabelChangeBg>().setSelect(false);
		bhShowWndTrans.FindChild("OtherBh").GetComponent<LabelChangeBg>().setSelect(false);
	}
}
