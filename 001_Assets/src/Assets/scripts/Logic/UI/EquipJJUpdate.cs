/*
 * An equipment slot that, when clicked, opens the QhJj window already on the Jj tab for the item
 * it holds. SetEquipJJdata stores the item's id, slot, owner nameid and grade. It also finds
 * namepos from the owner's place in the partner list. OnClick loads the main window and copies the
 * owner and item into QhJjManager. It then highlights the matching name and equipment entries,
 * selects Button_JJ, sets control type 2 and loads the Jj view.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipJJUpdate : MonoBehaviour {

	private int equipid = 0;
	private int equippos = 0;
	private int nameid = 0;
	private int namepos = 0;
	private int equipgrade = 0;
	
	void OnClick()
	{
		// An empty slot (id 0) does nothing.
		if(equipid ==0)
		{
			return;
		}
		
		// The main window must load first, because the Finds below look for its children.
		QhJjManager.getInstance().LoadQhMainUI();
		
		// currNamePos is set before LoadEquipdata, which is given the owner's nameid.
		QhJjManager.getInstance().currNamePos = namepos;
		QhJjManager.getInstance().LoadEquipdata(nameid);
		SetChoiceState("LeftNameButton","Button_",namepos);
		
		QhJjManager.getInstance().currEquipPos = equippos;
		QhJjManager.getInstance().currEquipID = equipid;
		QhJjManager.getInstance().currEquipGrade = equipgrade;
		SetChoiceState("LeftEquipButton","Equip_",equippos);
		
		GameObject qhjjwnd = GameObject.Find("UI_New_Intensify");
		Transform findTransform = qhjjwnd.transform.FindChild("Button_JJ");
		
		findTransform.GetComponent<LabelChangeBg>().setSelect(true);
		findTransform = qhjjwnd.transform.FindChild("Button_QH");
		findTransform.GetComponent<LabelChangeBg>().setSelect(false);
		
		// Control type 2 goes with the Button_JJ selection made above.
		QhJjManager.getInstance().currControltype = 2;
		
		QhJjManager.getInstance().LoadJjUI();
	}
	//设置进阶界面的格子数据和左侧的名字链接格子数据
	public void SetEquipJJdata(int requipid = 0,int requippos = 0,int rnameid = 0, int requipgrade = 0)
	{
		equipid = requipid;
		equippos = requippos;
		nameid = rnameid;
		equipgrade = requipgrade;
		if(equipid!=0)
			SetNamePos();
	}
	//在已经有名字链接数据后，获取想相对应的位置pos数据
	private void SetNamePos()
	{
		List<int> partnerlist = PartnerManager.getPartnerList();
		// namepos is 1-based to match the "Button_" child names. Example: list [5, 8, 12] with
		// nameid 8 gives 2. If the id is missing, namepos keeps its old value. If it appears
		// twice, the last match wins.
		for(int pos=0;pos<partnerlist.Count;pos++)
		{
			int id = partnerlist[pos];
			if(nameid == id)
			{
				namepos = pos+1;
			}
		}
		
	}
	//界面选择 
	/*pwndname   父界面*/
	/*cwndname   子界面*/
	/*pos        子界面的位置*/
	private void SetChoiceState(string pwndname,string cwndname,int pos)
	{
		GameObject qhwnd = GameObject.Find(pwndname);
		// Every LabelChangeBg under the parent is cleared first, so only one entry stays
		// highlighted.
		foreach(LabelChangeBg childwnd in qhwnd.transform.GetComponentsInChildren<LabelChangeBg>())
		{
			childwnd.setSelect(false);
		}
		
		Transform findTransform = null;
		// For equipment, the "B_panel_ty03" child of "Equip_" + equippos is highlighted. For
		// names, the "Button_" + namepos object itself is highlighted.
		if(cwndname == "Equip_")
		{
			findTransform = qhwnd.transform.FindChild(cwndname+equippos);
			findTransform = findTransform.FindChild("B_panel_ty03");
			findTransform.GetComponent<LabelChangeBg>().setSelect(true);
		}
		else
		{
			findTransform = qhwnd.transform.FindChild(cwndname+namepos);
			findTransform.GetComponent<LabelChangeBg>().setSelect(true);
		}
		
	}
}
