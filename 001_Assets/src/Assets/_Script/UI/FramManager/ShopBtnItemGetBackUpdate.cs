/*
 * Buy-back slot: a double click calls ShopManager.BuyBack with Num and price, and hovering shows
 * itemInfo as a tooltip.
 */
using UnityEngine;
using LitJson;

public class ShopBtnItemGetBackUpdate: MonoBehaviour {
	
	public int		Num;
	public int		price;
	
	public string	itemInfo = string.Empty;

	//双击
	void OnDoubleClick()
	{
		ShopManager.BuyBack(Num, price);
	}
	
	//显示Tips
	void OnTooltip (bool show)
	{	
		if (show)
			MyTooltip.ShowTextAndIcon (itemInfo);
		else
			MyTooltip.ShowTextAndIcon (string.Empty);
	}
}
