/*
 * Confirmation popup for enlarging the bag. On Start it sums the gold cost of the slots from the
 * current capacity up to BagManager.extendPos, shows that cost, and labels the confirm button by
 * the player's gold. SureEvent checks the gold again before sending the request.
 */
using UnityEngine;

public class BtnExtendUpdate : MonoBehaviour {
	int num;
	int gold;
	UILabel WarnFrameText;
	// Use this for initialization
	void Start () {
		num = BagManager.getInstance().bagCapaCity-16;
		gold = 0;
		// Slot counts are offset by 16 and each slot costs (i+1)*2. With capacity 20 and extendPos
		// 22, i runs from 4 to 6, so the cost is 10+12+14=36.
		for (int i= num;i<= BagManager.getInstance().extendPos-16;i++){
			gold+= (i+1)*2;
		}
		
		WarnFrameText = this.transform.FindChild("WarnFrameText").GetComponent<UILabel>();
		WarnFrameText.text = "扩充背包需要金币"+gold;
		if( gold > RoleManager.getInstance().GetRoleMOnyInfo().GoldNum){
			this.transform.FindChild("SureButton").FindChild("Label").GetComponent<UILabel>().text="充值";
		} else {
			this.transform.FindChild("SureButton").FindChild("Label").GetComponent<UILabel>().text="确定";
		}
	}
	
	//取消事件
	void CancelEvent(){
		Destroy(this.gameObject);
	}
	
	//确定事件
	void SureEvent(){
		if(gold > RoleManager.getInstance().GetRoleMOnyInfo().GoldNum){
			WarnInfoManager.getInstance().ShowWarnInfo("元宝不足!", 4);
			return;
		}
		//扩充背包
		SocketSend.SendDataToServer("d%d%d", 566,1,BagManager.getInstance().extendPos);
		Destroy(this.gameObject);
	}
}
