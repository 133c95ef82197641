/*
 * A selectable partner list item that shows its Select child on hover and keeps it shown while
 * selected. The static choiceobj holds the single selected item across all instances. ZmEvent
 * therefore clears the previous selection, selects this item, records its id in
 * ZMManager.choicePartnerId, and asks ZMManager to show the partner's details. Hover is ignored on
 * the selected item, so its highlight stays on.
 */
using UnityEngine;

public class ZMItemBtnUpdate : MonoBehaviour {
	
	public int partnerid;
	public int wndtype;
	public int partnertype;
	static GameObject choiceobj=null;
	GameObject hoverobj;
	
	void Awake()
	{
		hoverobj = transform.FindChild("Select").gameObject;
		hoverobj.SetActive(false);
	}
	
	void OnHover(bool show)
	{
		if(choiceobj==transform.gameObject)
			return;
		if(show)
		{
			hoverobj.SetActive(true);
		}
		else
		{
			hoverobj.SetActive(false);
		}
	}
	
    void ZmEvent()
    {
		if(choiceobj!=null)
		{
			choiceobj.GetComponent<ZMItemBtnUpdate>().SetChioce(false);
		}
		SetChioce(true);
		
		ZMManager.getInstance().setPartnerInfo(partnerid,partnertype,wndtype);
	}
	
	public void SetChioce(bool choice)
	{
		if(hoverobj)
		{
			if(choice)
			{
				choiceobj=transform.gameObject;
				ZMManager.getInstance().choicePartnerId = partnerid;
			}
			
			hoverobj.SetActive(choice);
		}
	}
	
	public void SetId(int pid,int type,int wtype)
	{
		partnerid=pid;
		partnertype=type;
		wndtype=wtype;
	}
}
