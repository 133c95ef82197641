/*
 * Handles an NPC menu button: btype 1 opens the ZM view, 3 opens the NPC's shop and 2 does
 * nothing; each then destroys the window.
 */
using UnityEngine;

public class AdNpcTalkUpdate : AllWndEvent{
	public int btype = 0;
	public int npcid = 0;
	void ButtonDownEvent(){
		switch(btype){
		case 1://zm
			ZMManager.getInstance().openZMView();
			break;
		case 2://task
			break;
		case 3://shop
			ShopManager.OpenShopView(npcid);
			break;
		}
		DestroyWnd();
	}

	void CloseNpcTalk(){
		NpcManager.getInstance().CloseNpcTalk(0);
	}
}
