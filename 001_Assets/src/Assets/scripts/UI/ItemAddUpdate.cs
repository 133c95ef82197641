/*
 * Holds one room's id and state, joins it through PanTaoYManager when clicked, and counts down the
 * activity time on a label.
 */
using UnityEngine;

public class ItemAddUpdate : MonoBehaviour {
	
	public int peopleMaxNum;
	int roomid = 0;
	int state = 0;
	UILabel timeLabel;
	int hdCountDown=0;
	float startTime;

	void Awake()
	{
		timeLabel = transform.FindChild("time").GetComponent<UILabel>();
	}

	public void Set(int roomid, int state)
	{
		this.roomid = roomid;
		this.state = state;
	}

	public int GetRoomId()
	{
		return roomid;
	}


	void JoinRoomEvent()
	{
		// A join is refused if the room state check fails, the daily joins have reached
		// GlobalObject.gAddXyHdtime, or no room id was set.
		if(!PanTaoYManager.getInstance().GetPTyRoomState(roomid)) return;
		if(XyManager.getInstance().JoinPtyNum >= GlobalObject.gAddXyHdtime){
			WarnInfoManager.getInstance().ShowWarnInfo("今日参加次数已满。",4);
			return;
		}
		if(roomid == 0)return;
		PanTaoYManager.getInstance().currRoomId = roomid;
		SocketSend.SendDataToServer("d%d%d", new object[]{1304,2,roomid});
        PanTaoYManager.getInstance().LoadPtyRes();
	}
	public void SetTime(int hdCountDown){

		this.hdCountDown = hdCountDown;
		startTime = Time.time;
	}
	void Update(){
		// startTime stays 0 until SetTime is called, so the label is left alone until then. The
		// remaining time is clamped at 0.
		if(startTime != 0){
			int leftTime = (int)(hdCountDown - (Time.time - startTime));
			leftTime = leftTime > 0? leftTime : 0;
			timeLabel.text = "活动剩余时间: "+ UIManager.Gettimestring(leftTime);
		}
	}
}
