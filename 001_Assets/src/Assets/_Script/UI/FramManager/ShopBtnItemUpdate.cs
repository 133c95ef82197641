/*
 * Shop grid slot handler. Hovering toggles the Select highlight. Clicking replaces any existing
 * AdTips_Shop card with a new one, filled from the item's catalogue price for type 1 or from the
 * buy-back fields for type 2.
 */
using UnityEngine;
using LitJson;

public class ShopBtnItemUpdate: MonoBehaviour {

	public int itemId;
	public GameObject Select = null;
	public int Num;
	public int price;
	public int BuyBackId;
	public int type = 1;
	private string itemInfo = string.Empty;
	
	void Start()
	{
		if (Select)
			Select.SetActive(false);
		
		itemInfo = string.Empty;
	}
	
	//点击建立UI显示卡片信息
	protected void OnClick()
	{
		GameObject card = GameObject.Find ("AdTips_Shop");
		if (card)
			GameObject.Destroy (card);

		// The card is parented three levels up from this slot, then shifted -10 on z by
		// SetTipsPos.
		card = UIManager.AddSinglePrefabObj((this.transform.parent.parent.parent), "AdTips_Shop");

        SetTipsPos(card);
		if (type == 1)
		{
			card.GetComponent<AdTips_shop>().SetValue(itemId, type, 1, ItemManager.getItemPrice(itemId), 0,false);
		}
		else if (type == 2)
		{
			// Buy-back cards get a quarter of the stored full price, matching the grid label;
			// price 100 gives 25.
			card.GetComponent<AdTips_shop>().SetValue(itemId, type, Num, price /4,BuyBackId, false);
		}
	}
	
	//显示Tips
	protected void OnTooltip(bool show)
	{	
		if (show)
			MyTooltip.ShowTextAndIcon(itemInfo);
		else
			MyTooltip.ShowTextAndIcon(string.Empty);
	}

	//显示高亮
	protected void OnHover(bool show)
	{
		if(Select != null){
			if (show) Select.SetActive (true);
			else Select.SetActive (false);
		}
	}

    private void SetTipsPos(GameObject pobj)
    {
        pobj.transform.localPosition += new Vector3(0, 0, -10);
    }
}
