/*
 * Runs the window for the three offerings. Awake gives BanghuiManager a fresh three-entry SxLog
 * array and caches three light markers and three log labels. Start clears the log, sends request
 * 1058, draws both parts, and subscribes XiangUpt and SxLogUpt to the manager's events until
 * OnDestroy. Each OnClickX handler checks the daily limit, the VIP level and the currency before
 * sending 1057 with offering type 0, 1 or 2.
 */
using UnityEngine;

public class AdUI_BpSx : AllWndEvent {
	int SxMaxTime{
		get{
			return 1;
		}
	}
	RoleManager.RoleMonyStruct money{
		get{
			return RoleManager.getInstance().GetRoleMOnyInfo();
		}
	}
	
	int[] xiang = new int[3];
	Transform[] x = new Transform[3];
	UILabel[] log = new UILabel[3];

	void Awake(){
		// The array is sized to match the three log labels whose indices SxLogUpt reads.
		BanghuiManager.getInstance().SxLog = new BanghuiManager.SxLogStru[3];
		x[0] = transform.FindChild("Sx1/Light");
		x[1] = transform.FindChild("Sx2/Light");
		x[2] = transform.FindChild("Sx3/Light");
		
		for(int i = 0;i < log.Length;++i){
			log[i] = transform.FindChild("SxLog/log"+i).GetComponent<UILabel>();
		}
	}

	void Start () {
		cWndId = 149;
		BanghuiManager.getInstance().ClearSxLog();
		SocketSend.SendDataToServer("d%d",1058,0); //请求帮派上香
		XiangUpt();
		SxLogUpt();
		BanghuiManager.getInstance().onXiangUpt += XiangUpt;
		BanghuiManager.getInstance().onSxLogUpt += SxLogUpt;
	}

	void SxLogUpt(){
		BanghuiManager.SxLogStru[] SxLog = BanghuiManager.getInstance().SxLog;
		for(int i = 0;i < log.Length;++i){
			// An entry with a null or empty name blanks its label instead of showing a line.
			if(SxLog[i].name != null && SxLog[i].name != string.Empty){
				string name = SxLog[i].name;
				int type    = SxLog[i].type;
				int time    = SxLog[i].time;	
				
				string money = string.Empty;
				string sxName   = string.Empty;
				string buff  = string.Empty;			
				string xTime = GetTime(time);
				// GetSxInfo fills the cost, name and reward text for types 0 to 2; any other type
				// leaves all three empty.
				GetSxInfo(type,ref money,ref sxName,ref buff);
				log[i].text = xTime+"[ffffff]["+name+"][-]消耗"+money+",上了"+sxName+",获得"+buff;
			}else{
				log[i].text = string.Empty;
			}
		}
	}

	void XiangUpt(){
		// The manager's array is used as-is and must hold no more than the three markers. A value
		// of 1 lights the matching marker, and any other value hides it.
		xiang = BanghuiManager.getInstance().xiang;
		for(int i = 0;i < xiang.Length;++i){
			int idx = xiang[i];
			x[i].gameObject.SetActive(idx == 1);
		}
	}
	
	void Update () {

	}

	void OnDestroy () {
		BanghuiManager.getInstance().onXiangUpt -= XiangUpt;
		BanghuiManager.getInstance().onSxLogUpt -= SxLogUpt;
	} 

	bool CheckMax(){
		// Any positive SxTime counts as an offering already made today.
		if(BanghuiManager.getInstance().SxTime > 0){
			WarnInfoManager.getInstance().ShowWarnInfo("今天已经上过香了",4);
			return true;
		}
		return false;
	}

	bool CheckVip(int xType){
		int level = VipManager.getInstance().currLevel;
		// The check passes when GetVipValue(level, 10) is at least xType. For example, a value of
		// 1 allows types 0 and 1 but blocks type 2 with the warning.
		if(VipManager.getInstance().GetVipValue(level,10) >= xType){
			return false;
		}
		string name = "大香";
		if(xType == 2){
			name = "擎天一柱";
		}
		WarnInfoManager.getInstance().ShowWarnInfo("VIP等级未达到"+xType+"级，无法上"+name+"！",4);
		return true;
	}

	void OnClickX1(){
		if(CheckMax())
			return;
		if(CheckVip(0))
			return;
		// The costs checked here (10000 silver, then 20 and 60 gold) are the amounts GetSxInfo
		// prints for types 0, 1 and 2.
		if(money.SilverNum < 10000){
			WarnInfoManager.getInstance().ShowWarnInfo("铜钱不足，上香失败",4);
			return;
		}
		BanghuiManager.getInstance().ClearSxLog();
		SocketSend.SendDataToServer("d%d",1057,0);
	}

	void OnClickX2(){
		if(CheckMax())
			return;
		if(CheckVip(1))
			return;
		if(money.GoldNum < 20){
			WarnInfoManager.getInstance().ShowWarnInfo("元宝不足，上香失败",4);
			return;
		}
		BanghuiManager.getInstance().ClearSxLog();
		SocketSend.SendDataToServer("d%d",1057,1);
	}

	void OnClickX3(){
		if(CheckMax())
			return;
		if(CheckVip(2))
			return;
		if(money.GoldNum < 60){
			WarnInfoManager.getInstance().ShowWarnInfo("元宝不足，上香失败",4);
			return;
		}
		BanghuiManager.getInstance().ClearSxLog();
		SocketSend.SendDataToServer("d%d",1057,2);
	}

	void GetSxInfo(int type,ref string money,ref string name,ref string buff){
		switch(type){
		case 0:
			money = "10000铜钱";
			name  = "[00ff00][香][-]";
			buff  = "声望+10,祝福60次。";
			break;
		case 1:
			money = "20元宝";
			name  = "[4b0082][大香][-]";
			buff  = "声望+80,祝福150次。";
			break;
		case 2:
			money = "60元宝";
			name  = "[cd7f32][一柱擎天][-]";
			buff  = "声望+500,祝福360次。";
			break;
		}
	}

	string GetTime(int eventTime){
		string timeStr = string.Empty;
		// Uses the same bucketing as the application rows: 3599 seconds shows as 59 minutes and
		// 86400 as 1 day.
		int timespan = (int)(GlobalObject.gServerTime + Time.time - eventTime);
		if(timespan < 60){
			timeStr = "当前";
		}else if(timespan < 60*60){
			timeStr = timespan/60+"分钟前";
		}else if(timespan < 24*60*60){
			timeStr = timespan/(60*60)+"小时前";
		}else{
			timeStr = timespan/(60*60*24)+"天前";
		}
		return timeStr;
	}
}
