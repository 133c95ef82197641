/*
 * Reward list button for one Msg. It renumbers msgList_1 so each pos equals its index, then claims
 * through MsgManager.CheckAndGet if the reward has not expired. Otherwise it shows the gold cost
 * to claim late.
 */
using UnityEngine;
using System.Collections.Generic;

public class BtnRewardUpdate : MonoBehaviour {
	public Msg msg;

	void OnClick() {
		List<Msg> tempList = new List<Msg>();
		for(int i = 0;i<MsgManager.msgList_1.Count;i++) {
			MsgManager.msgList_1[i].pos = i;
			tempList.Add(MsgManager.msgList_1[i]);
		}
		MsgManager.msgList_1.Clear();
		MsgManager.msgList_1 = tempList;
		
		MsgManager.tempMsg = msg;
		// Rewards are claimable only while the current time is before timeOutTime. getReward below
		// does nothing once that time has passed.
		if(UIManager.GetCurrTime()<msg.timeOutTime){
			MsgManager.CheckAndGet(true);
		}
		else {
			WarnInfoManager.getInstance().ShowWarnFram5("领取过期奖励需要"+msg.timeOutGold+"元宝",5,"",0,0,"",0);
		}	
	}
	
	public void getReward(){
		MsgManager.tempMsg = msg;
		if(UIManager.GetCurrTime()<msg.timeOutTime) {
			MsgManager.CheckAndGet(true);
		}
	}
}
