/*
 * Opens an equipment tips popup when this slot is clicked. The static EquipTipsObj keeps at most
 * one popup alive by destroying the previous one before making a new one. An equipid of 0 marks an
 * empty slot and the click is ignored.
 */
using UnityEngine;

//tips类
public class EquipTips : MonoBehaviour {
	public static GameObject EquipTipsObj = null;
	public int equipid;
	public int pos;
	// 处理点击事件		
	void OnClick()
	{
		bool isOther = !(RoleManager.getInstance().CurrRoleId == GlobalObject.gMySelfId);
		if (equipid == 0)
		{
			return;
		}

		if(EquipTipsObj){	Destroy(EquipTipsObj);}

		GameObject tipsobj = UIManager.AddSinglePrefabObj("AdUI_Role", "AdTips_Equip");
		EquipTipsObj = tipsobj;
		// When another player's role is viewed, both action buttons are hidden and the popup gets
		// type 2; for the player's own role, only Button_QH depends on a feature-open check.
		if (isOther)
		{
			tipsobj.transform.FindChild("Button_ZB").gameObject.SetActive(false);
			tipsobj.transform.FindChild("Button_QH").gameObject.SetActive(false);
		}
		else
		{
			bool IdiayAgain = NewHandManager.getInstance().GetPartFunOpen(1011);
			tipsobj.transform.FindChild("Button_QH").gameObject.SetActive(IdiayAgain);
		}
		SetTipsPos(tipsobj);
		int type = isOther ? 2 : 1;
		tipsobj.GetComponent<ItemTipsUpdate>().SetItemProp(equipid, pos, 0, type, 1);
	}

	void SetTipsPos(GameObject pobj)
	{
		pobj.transform.localPosition += new Vector3(0, 0, -10);
	}
}
