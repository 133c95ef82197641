using UnityEngine;

/// <summary>
/// One pending-application row, built by BhSqManager.LoadJoinBhLog. It approves or rejects that
/// single applicant, opens the name menu on click and highlights on hover. pos is the row's index
/// in the application list and is used to remove this row from "SqlogGrid" after a decision.
/// </summary>
public class ItemSqUpdate : MonoBehaviour {
	private int itemuserid = 0;
	private int itemgrade = 0;
	public int pos = 0;
	GameObject menuObj;
	private string itemname = string.Empty;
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
				if (hitobj.collider.gameObject != gameObject) 
				{
					Destroy(menuObj);
				}
			}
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
	void AgreeSq()
	{
		// A row that was never given an applicant (id 0) ignores the button.
		if (itemuserid != 0) 
		{
			int freenum = BanghuiManager.getInstance().GetBhFreePos();
			// Approval is refused locally when the guild has no free slots. Rejection has no such
			// check.
			if (freenum <= 0) 
			{
				WarnInfoManager.getInstance().ShowWarnInfo("帮派人数已达上限!",4);
				return;
			}
			// Decision code 0 approves, matching ControlAllSq(0). The row is removed right away,
			// without waiting for a server reply.
			SocketSend.SendDataToServer ("d%d%d",(int)E_WillToSrv.ENUM_ToSrvYanZhengUserSignUpState,itemuserid,0);
			UIManager.ClearGridlistBypos("SqlogGrid",pos);
		}
	}
	void CannelSq()
	{
		if (itemuserid != 0) 
		{
			// Decision code 1 rejects.
			SocketSend.SendDataToServer ("d%d%d",(int)E_WillToSrv.ENUM_ToSrvYanZhengUserSignUpState,itemuserid,1);
			UIManager.ClearGridlistBypos("SqlogGrid",pos);
		}
	}
	void OnClick()
	{
        menuObj = ChatManager.ChatNameMenuEvent("Bh_MyExamine", itemuserid, itemname);
	}
	
	public void SetNameGrage(int userid, int grade, string name)
	{
		itemuserid = userid;
		itemgrade = grade;
		itemname = name;
	}
}
