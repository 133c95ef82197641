/*
 * Keeps all reward messages in static lists. Types 1, 2, 4 and 5 go to msgList_2, with an icon for
 * each kept in UIMsgList; every other type goes to msgList_1, the claimable reward list. Claiming
 * sends the request, removes the message locally, then rebuilds the grid with RefreshGrid and
 * updates the claim-all button with CheckGetAll. A Msg's pos is its index in its list, and each
 * rebuild renumbers it.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class MsgManager : MonoBehaviour {
	public static List<Msg> msgList_1 = new List<Msg>();
	public static List<Msg> msgList_2 = new List<Msg>();
	public static List<GameObject> UIMsgList = new List<GameObject>();
	public static List<Msg> msgNormalList = new List<Msg>();
	
	public static Msg tempMsg;
	
	public static int pos = 0;
	
	public static bool isAdding = false;
	
	public static int msgList_1_i = 0;
	
	/// <summary>
	/// Icon x is startpos + pos * space: slot 0 sits at -500 and slot 4 at -220, at height 50.
	/// </summary>
	private static int startpos = -500;
	private static int space = 70;
	private static int defaulthight = 50;
	
	public static int RewardCount_timeout = 0;
	public static int RewardCount_normal = 0;
	
	/// <summary>
	/// Not referenced in this class.
	/// </summary>
	private const int N = 100;
	private static GameObject btn;
	
	private static Msg msg;
	

	//msg add
	public static void addMsg(Msg msg) {
		// With five icon messages already kept, a new one is dropped. The ignore box opens only if
		// one isn't already open, found by name.
		if(msg.type == 1 || msg.type == 2 || msg.type == 4 || msg.type ==5) {
			if(msgList_2.Count>4){
				if(GameObject.Find("AdUI_IgnoreMsg")==null){
					GameObject UI_Box = UIManager.AddUIPrefabObj("Anchor_Center","AdUI_IgnoreMsg");
					UI_Box.transform.localPosition = new Vector3(-50,-200,0);
				}
				return;
			}else{
				msgList_2.Add(msg);
				AddRewardIcon(msg);
			}
		}
		else {
			//奖励信息添加
			msg.pos = pos;
			msgList_1.Add(msg);
			pos++;
			if(GameObject.Find("AdUI_LXJL")!=null){
				RefreshGrid();
				CheckGetAll();
			}
			showRewardBtn();
		}
	}
	
	//领奖
	static void getReward(Msg sendmsg) {
		// Sends the claim with the reward id and award time, then removes the message from
		// msgList_1 straight away.
		MusicEffectUpdate.PlayOneShotByID(1022);
		SocketSend.SendDataToServer("d%d%d",548,sendmsg.rewardId,sendmsg.awardTime);
		msgList_1.Remove(sendmsg);
	}
	
	public static void  CheckAndGet(bool ShowMsg) {
		// Type 21 rewards need at least one free bag slot; when the bag is full nothing is claimed
		// and the grid is not refreshed.
		if(tempMsg.type==21){
			if(BagManager.getInstance().GetBagCapaCity()<1){
				if(ShowMsg)
					WarnInfoManager.getInstance().ShowWarnFram("包裹已满",0);
				return;
			}else{
				getReward(tempMsg);
				if(ShowMsg)
					WarnInfoManager.getInstance().ShowWarnFram(tempMsg.msg,0);
			}
		}else{
			getReward(tempMsg);
			if(ShowMsg)
				WarnInfoManager.getInstance().ShowWarnFram(tempMsg.msg,0);
		}
		RefreshGrid();
		CheckGetAll();
	}
	
	//排序
	public static void RefreshGrid() {
		// Renumbers pos to match each index, e.g. after removing the second of three messages the
		// remaining two become 0 and 1. msgList_1 then points to the new list.
		List<Msg> tempList = new List<Msg>();
		for(int i = 0;i<msgList_1.Count;i++) {
			msgList_1[i].pos = i;
			tempList.Add(msgList_1[i]);
		}
		msgList_1.Clear();
		msgList_1 = tempList;
		
		UIManager.ClearGridlist("LxjlGrid",true);
		RewardView.AddAllRewardBtn();
		// An empty list removes the GetRewardEvent top position.
		if(msgList_1.Count<1){
			TopPosManager.getInstance().DestroyPos("GetRewardEvent");
		}
	}
	
	public static void showRewardBtn() {
		// Before the map is entered nothing is shown. Top button 125 loads only when rewards are
		// pending.
		if(!GlobalObject.gbEnterMap){
			return;
		}
		if(msgList_1.Count>0)
		{
			FunctionButtonMgr.getInstance().LoadTopFunBut(125);
		}
		ActivityManager.getInstance().ShowZXLB();
		ActivityManager.getInstance().ShowWXLB();
	}

	public static void showUIMsg() {
		if(msgList_2.Count>0) {
			for(int i = 0;i<msgList_2.Count;i++) {
				AddRewardIcon(msgList_2[i]);
			}
		}
	}
	
	private static void AddRewardIcon(Msg msg) {

		// This local pos is the icon slot, taken from UIMsgList.Count; it is separate from the
		// static reward counter.
		int pos = UIMsgList.Count;
		msg.pos = pos;
		GameObject msgobj = UIManager.AddUIPrefabObj("BottomRightwnd","AdItem_JSReward");
		//add to data
		if(msgobj){
			(msgobj.transform).name =  "UI_Msg" + pos;
			msgobj.transform.localPosition = new Vector3(startpos + pos * space,defaulthight,-500);
			msgobj.transform.FindChild("Icon").GetComponent<UIMsgUpdate>().msg = msg;
			msgobj.transform.FindChild("Icon").GetComponent<UIMsgUpdate>().sort = pos;
			UIMsgList.Add(msgobj);
		}
	}

	//新增加清除事件
	public static void ClearAllRewardMsg(){
		// Resets the reward counter and both message lists, and drops the pending claim.
		pos = 0;
		msgList_1.Clear();
		msgList_2.Clear();
		tempMsg = null;
	}
	
	public static void GetAll() {
		bool flag = false;
		// Walks backward so that getReward removing an item does not shift the items still to be
		// visited. Type 21 and expired rewards are skipped.
		for(int i = msgList_1.Count-1;i>-1;i--) {
			if(msgList_1[i].type!=21&&UIManager.GetCurrTime()<msgList_1[i].timeOutTime)
			{
				getReward(msgList_1[i]);
				flag=true;
			}
		}
		if(flag){
			WarnInfoManager.getInstance().ShowWarnFram("领取成功",0);
		}else{
			WarnInfoManager.getInstance().ShowWarnFram("领取失败",0);
		}
		RefreshGrid();
		CheckGetAll();
	}

	public static void CheckGetAll() {
		//不处理逻辑
		if(RewardView.type!=0){
			return;
		}
		GameObject aa = RewardView.JlItemGrid.gameObject;
		GameObject btnAll = GameObject.Find("Button_YJLQ");
		int j = aa.transform.GetChildCount();
		if(j<=0){
			btnAll.GetComponent<AdButtonUpdate>().SetActiveState(false);
			btnAll.collider.enabled = false;
		}
		else{
			btnAll.GetComponent<AdButtonUpdate>().SetActiveState(true);
			btnAll.collider.enabled = true;
		}
	}
	
	public static void ClearOutlineIcon() {
		for(int i = 0;i<UIMsgList.Count;i++) {
			GameObject obj = UIMsgList[i]; 
			GameObject.Destroy(obj);  
			obj=null;
		}
		UIMsgList.Clear();
	}	
	
	//按钮处理update
	public static void UpdateRewardPos(Msg srcmsg) {
		// Removes the message at its icon slot, then rebuilds all icons so slots close up. With
		// icons 0 to 3, removing 1 re-lays the other three at x -500, -430 and -360.
		msgList_2.RemoveAt(srcmsg.pos);
		ClearOutlineIcon();
		showUIMsg();
	}
}
