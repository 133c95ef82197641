using UnityEngine;

/// <summary>
/// One row in a viewed guild's member list. It stores the id, grade and name given through
/// SetNameGrage and opens the shared name menu under "New_BhChaK" on click. It also highlights on
/// hover and destroys the menu it opened when a left click lands on another collider.
/// </summary>
public class ItemLookBh : MonoBehaviour {
	private int itemuserid = 0;
	private int itemgrade = 0;
	private string itemname = string.Empty;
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
				// Clicks on the friend text, on this row itself, or on nothing at all leave the
				// menu open.
				if (hitobj.collider.gameObject != gameObject) 
				{
					Destroy(menuObj);
				}
			}
		}
	}

	void OnClick()
	{
        menuObj = ChatManager.ChatNameMenuEvent("New_BhChaK", itemuserid, itemname);
	}

	public void SetNameGrage(int userid,int grade, string name)
	{
		itemuserid = userid;
		itemgrade = grade;
		itemname = name;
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
