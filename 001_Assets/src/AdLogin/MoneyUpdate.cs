/*
 * Shows the role's gold and silver amounts and keeps them current through RoleManager's onSetMoney
 * event. Start subscribes and OnDestroy unsubscribes.
 */
using UnityEngine;

public class MoneyUpdate : MonoBehaviour {

	UILabel yb;
	UILabel tq;
	void Awake () {
		yb = transform.FindChild("yb").GetComponent<UILabel>();
		tq = transform.FindChild("tq").GetComponent<UILabel>();
	}
	
	// Use this for initialization
	void Start () {
		// Gold is shown as a raw number; silver goes through DataManager.ConvertString.
		yb.text = string.Empty + RoleManager.getInstance().GetRoleMOnyInfo().GoldNum;
		tq.text = DataManager.getInstance().ConvertString(RoleManager.getInstance().GetRoleMOnyInfo().SilverNum);
		RoleManager.getInstance().onSetMoney+=new RoleManager.OnSetMoney(setMoney);
	
	}
	
	void  setMoney (string yb,string tq) {
		this.yb.text = yb;
		this.tq.text = tq;
	}

	void OnDestroy(){
		// A new delegate instance still unsubscribes, because C# delegates compare equal by target
		// and method.
		RoleManager.getInstance().onSetMoney-=new RoleManager.OnSetMoney(setMoney);
	}
}
