/*
 * Drives one row in the guild member list. Hovering lights its background, clicking opens a
 * context menu through BanghuiManager, and a left click anywhere else closes that menu. The menu
 * name changes to the plain member menu once the local player is found not to be the leader.
 */
using UnityEngine;

public class BhuiMemberUpdate : MonoBehaviour {
	public int memberid;
	string menuname = "Menu_BhuiBz";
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
				// Clicks on the friend text, or on any collider whose name starts with the 14
				// characters "ItemMyBhMember", keep the menu open. A click that hits no collider
				// falls through and closes it.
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
	
	void OnClick()
	{
		GetMenuName();
		BanghuiManager.getInstance().BhMenuEvent(menuname, memberid);
	}
	/// <summary>
	/// This only ever switches to the member menu. Nothing in the row sets it back to the leader
	/// menu.
	/// </summary>
	void GetMenuName()
	{
		if (!BanghuiManager.getInstance().GetIfBZ()) 
		{
			menuname = "Menu_BhuiMember";
		}
	}
}
