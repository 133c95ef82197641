/*
 * Data components for reward messages. Msg holds the fields MsgManager and the reward buttons
 * read: ids, display text, expiry time, gold cost for late claiming, award time, and three extra
 * parameters.
 */
using UnityEngine;

public class MsgInfo : MonoBehaviour {
	private int playerId;
	public int rewardId;
	public int type;
	public string msg;
	public int timeOutTime;
	public int timeOutGold;
	public int pastTime;
	public int awardTime;
	public MsgInfo(int rewardId,int type,string msg,int timeOutTime,int timeOutGold,int pastTime,int awardTime) {
		this.rewardId = rewardId;
		this.type = type;
		this.msg = msg;
		this.timeOutTime = timeOutTime;
		this.timeOutGold = timeOutGold;
		this.pastTime = pastTime;
		this.awardTime = awardTime;
	}
}

public class Msg : MonoBehaviour {
	public int playerId;
	public int rewardId;
	public int type;
	public string msg;
	public int timeOutTime;
	public int timeOutGold;
	public int pastTime;
	public int awardTime;
	public int param1;
	public int param2;
	public int param3;
	
	/// <summary>
	/// Index of this message within whichever MsgManager list holds it. MsgManager rewrites it
	/// whenever that list is rebuilt.
	/// </summary>
	public int pos;
	
	public Msg(int playerId,int rewardId,int type,string msg,int timeOutTime,int timeOutGold,int pastTime,int awardTime,int param1,int param2,int param3) {
		this.playerId = playerId;
		this.rewardId = rewardId;
		this.type = type;
		this.msg = msg;
		this.timeOutTime = timeOutTime;
		this.timeOutGold = timeOutGold;
		this.pastTime = pastTime;
		this.awardTime = awardTime;
		this.param1 = param1;
		this.param2 = param2;
		this.param3 = param3;
	}
}
