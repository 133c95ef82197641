/*
 * Opens the npcId shop through ShopManager.OpenShopView when ShopEvent fires.
 */
using UnityEngine;
using LitJson;

public class ShopBtnUpdate: MonoBehaviour {
	
	public int npcId = 108;

	//打开Npc店铺
	protected void ShopEvent()
	{
		ShopManager.OpenShopView (npcId);
	}
}
