/*
 * Click handler for one entry in an NPC's option list. Types 8 to 11 open other features, and
 * taskid doubles as the shop id for type 10. Any other type opens the task talk and advances the
 * guide when the parent is a guide target. Hovering toggles the sibling highlight found at Start.
 */
using UnityEngine;

public class AdNpcTaskUpdate : MonoBehaviour {
	Transform xzTrans;
	public int taskid = 0;
	public int tasktype = 0;
	void Start(){
		xzTrans = transform.parent.FindChild("xuanzhong");
	}

	void OnClick(){
		switch(tasktype){
		case 8://am
			ZMManager.getInstance().openZMView();
			break;
		case 9:
			RandomShopManager.getInstance().LoadRandomShopUI();
			break;
		case 10:
			ShopManager.OpenShopView(taskid);
			break;
		case 11:
			NpcManager.getInstance().AddNewerActionCodeUI();
			break;
		default:
			NpcManager.getInstance().LoadTalkUI2(taskid,tasktype);
			if(NewHandManager.getInstance().JudgeifGuideObj(transform.parent)){
				NewHandManager.getInstance().NextGuideControl();
				NewHandManager.getInstance().DestoryGuideObjlist(transform);
			}
			break;
		}

	}

	void OnHover(bool isOver){
		if(isOver){
			if(xzTrans){
				xzTrans.gameObject.SetActive(true);
			}
		}else{
			if(xzTrans){
				xzTrans.gameObject.SetActive(false);
			}
		}
	}
}
