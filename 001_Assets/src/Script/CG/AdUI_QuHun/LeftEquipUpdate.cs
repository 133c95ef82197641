/*
 * Stores one equipment slot's data through SetEquipinfo. On a click it makes that slot current in
 * QhJjManager, loads its detail and records the slot in QhWndBtn.EquipSort; DetailUpdate later
 * reads currEquipPos for its requests.
 */
using UnityEngine;



public class LeftEquipUpdate : MonoBehaviour {

	public int cequipid = 0;
	
	public int cupgrade = 0;
	
	public int cpos = 0;
	
	public bool cgm = false;
		
	public void SetEquipinfo(int equipid , int upgrade, int pos , bool gm)
	{
		cequipid = equipid;
		cupgrade = upgrade;
		cpos = pos;
		cgm = gm;
	}
	
	
	
	public void ChoiceEquipEvent()
	{	
		//下面获取摸一装备点击选中时
		int pos = QhJjManager.getInstance().currEquipPos;
		QhJjManager.getInstance().currEquipPos = cpos;
		
		QhJjManager.getInstance().currEquipID = cequipid;
		
		QhJjManager.getInstance().currEquipGrade = cupgrade;

		QhJjManager.getInstance().LoadEquipQhJJDetail(cequipid , cupgrade, cpos, cgm );	



		QhWndBtn.EquipSort = cpos;
	}
}
