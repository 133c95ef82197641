using UnityEngine;

/// <summary>
/// Drives one row in the guild list or the member list. It handles viewing a guild's details,
/// applying to join, opening a member's menu, hover highlighting and closing a menu on clicks
/// elsewhere. Guild actions use bhname. Member actions resolve membername to an id through
/// BanghuiManager.
/// </summary>
public class ItemBhUpdate : AllWndEvent 
{
	public string bhname = string.Empty;
	/// <summary>
	/// The most guild applications allowed at once. At 3 or more, the apply button only shows a
	/// warning.
	/// </summary>
	int sqMaxnum = 3;
	public string membername = string.Empty;
	public int currstate = 0;
	string menuname = "Menu_BhuiBz";
	GameObject menuObj;
	void Update() 
	{
		if(Input.GetMouseButtonDown(0)) 
		{
			RaycastHit hitobj = UICamera.lastHit;
			if (hitobj.collider) 
			{
				string findname = hitobj.collider.name;
				if (findname == "friendtext") 
				{
					return;
				}
				if (findname.Length >=14 && findname.Substring(0,14) == "ItemMyBhMember") 
				{
					return;
				}
			}
			
			GameObject currmenu = GameObject.Find(menuname);
			if (currmenu) 
			{
				Destroy(currmenu);
			}
		}
	}
	void LookUpBhEvent()
	{
		if (bhname != string.Empty) 
		{
			// A nonzero currstate sends one detail request, and zero sends the database lookup for
			// the same name.
			if (currstate != 0) 
			{
				SocketSend.SendDataToServer("d%s",(int)E_WillToSrv.ENUM_ToSrvFrmHaveBangHuiShowConcreteInfo,bhname);
			}
			else
			{
				SocketSend.SendDataToServer ("d%s",(int)E_WillToSrv.ENUM_ToSrvRecieveBangHuiDataFromDb,bhname);
			}
		}
	}
	void AskforEvnet()
	{
		if (bhname != string.Empty) 
		{
			// When this row is the detail window named "New_BhChaK", that window closes first,
			// even if the limit check below then refuses.
			if (name == "New_BhChaK") 
			{
				DestroyWndClick();
			}
			
			int  sqBhSumNum = BanghuiManager.getInstance().GetSqBhSumNum();
			if (sqBhSumNum >= sqMaxnum) 
			{
				WarnInfoManager.getInstance().ShowWarnInfo("申请帮会数量超限",2);
				return;
			}

			// The guild name and this row are stored on BanghuiManager along with the apply
			// request.
			BanghuiManager.getInstance().askforBhName = bhname;
			BanghuiManager.getInstance().askforObj = gameObject;
			SocketSend.SendDataToServer ("d%s",(int)E_WillToSrv.ENUM_ToSrvBangHuiApply,bhname);
		}
	}
	void DymicMenuEvent()
	{
		GetMenuName();
		int memberid = BanghuiManager.getInstance().GetIDByMemberName(membername);
		// An id of 0 means the name did not resolve, so no menu is opened.
		if (memberid != 0) 
		{
			BanghuiManager.getInstance().BhMenuEvent(menuname, memberid);
		}
	}
	void OnClick()
	{
		int memberid = BanghuiManager.getInstance().GetIDByMemberName(membername);
		int grade = BanghuiManager.getInstance().GetBhMemberGrade(memberid);
        ChatManager.ChatNameMenuEvent("UI_BhListWnd", memberid, membername);

	}
	void GetMenuName()
	{
		if (!BanghuiManager.getInstance().GetIfBZ()) 
		{
			menuname = "Menu_BhuiMember";
		}
	}
	void OnHover (bool isover)
	{
		UIPanel mbackpanel = null;
		Transform backtran = gameObject.transform.FindChild ("Itemback");
		if (backtran != null) 
		{
			mbackpanel = backtran.gameObject.GetComponent<UIPanel>() ;
		}
		if (mbackpanel == null) 
		{
			return;
		}
		if (isover)
		{
			mbackpanel.alpha =1.0f;
		}
		else
		{
			mbackpanel.alpha = 0;
		}
	}
}
