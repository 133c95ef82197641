/*
 * Handles a click on a partner name: id 0 does nothing. Otherwise it loads the soul or advance UI
 * according to currControltype, loads that partner's equipment and selects the current equipment
 * slot again.
 */
using UnityEngine;

public class LeftNameUpdate : MonoBehaviour
{
	public int nameid = 0;
	public int namepos = 0;


	// Use this for initialization
	void Start ()
	{

	}
	
	void ChoiceNameEvent()
	{
		if(nameid != 0)
		{
			if(LBManager.getInstance().mLBWndObj)
			{
				AdUI_LB.currBtn = namepos;
			}

				if(QhJjManager.getInstance().currControltype == 1 )//求魂控制
				{
					QhJjManager.getInstance().LoadQhUI(false);
	
					QhJjManager.getInstance().LoadPartnerdata();		
				}
				else
				{
					QhJjManager.getInstance().LoadJjUI();
				}

			QhJjManager.getInstance().currNamePos = namepos;

			QhJjManager.getInstance().LoadEquipdata(nameid);

			//设置界面选中武器装备
			int currpos = QhJjManager.getInstance().currEquipPos;
			// Slot 0 means none is chosen yet, so the first slot, Equip1, is selected.
			currpos = currpos == 0?1:currpos;

			Transform tr = LBManager.getInstance().cWndObj.transform.FindChild("Equip_Back/Equip" + currpos);
			tr.GetComponent<AdButtonUpdate>().InitButEvent();
		}
		

	}



}
