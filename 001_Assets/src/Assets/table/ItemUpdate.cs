/*
 * Buy button for one refresh slot. ChangeSingleItem sets itemid and price (unit price × max pile),
 * and the button opens the AdTips_Shop popup for one full stack.
 */
using UnityEngine;

public class ItemUpdate : MonoBehaviour
{
	public int pos;
	public int price;
	public int itemid;
	GameObject Select;
    
	void Start()
	{
	}
	
	void ButtonGmEvent()
	{
		if(itemid!=0)
		{
			GameObject TipsObj=UIManager.AddSinglePrefabObj(transform.parent,"AdTips_Shop");
			TipsObj.transform.localPosition=new Vector3(0,0,-10);
            TipsObj.GetComponent<AdTips_shop>().SetValue(itemid, 3, ItemManager.getMaxpile(itemid), price,0, false);
		}
	}
}
