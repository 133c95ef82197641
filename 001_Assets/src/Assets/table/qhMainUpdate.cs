/*
 * Switches the two tabs of the window through QhJjManager.currControltype (1 or 2). A tab loads
 * its UI and swaps the two buttons' highlight only when it is not already active. Closing the
 * window returns to the main view.
 */
using UnityEngine;
using S_ET;

public class QhMainUpdate:AllWndEvent
{
	public QhMainUpdate()
	{
		
	}
	
	void RoleButtonEvent()
	{
	}
	
	void EquipButtonEvent()
	{
	}
	
	void ChangeQhEvent()
	{
		if(QhJjManager.getInstance().currControltype!=1)
		{
			QhJjManager.getInstance().currControltype=1;
			// Pressing the active tab again does nothing, so the UI is not reloaded.
			QhJjManager.getInstance().LoadQhUI(false);
			transform.FindChild("Button_QH").GetComponent<LabelChangeBg>().setSelect(true);
			transform.FindChild("Button_JJ").GetComponent<LabelChangeBg>().setSelect(false);
		}
	}
	
	void ChangeJjEvent()
	{
		if(QhJjManager.getInstance().currControltype!=2)
		{
			QhJjManager.getInstance().currControltype=2;
			QhJjManager.getInstance().LoadJjUI();
			transform.FindChild("Button_JJ").GetComponent<LabelChangeBg>().setSelect(true);
			transform.FindChild("Button_QH").GetComponent<LabelChangeBg>().setSelect(false);
		}
	}
	
	void DestoryCurrWnd()
	{
		QhJjManager.getInstance().LoadQhMainUI();
	}
	
}
