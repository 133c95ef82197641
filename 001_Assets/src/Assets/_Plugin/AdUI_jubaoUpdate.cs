/*
 * Window for a paid, repeatable action with a deadline. It reads the use count and end time from
 * ActivityManager and refreshes whenever onUptJbp fires. SetValue turns the use count into a price
 * and the tries left. Jubaopen checks gold against that price, plays an effect and starts a
 * 2-second wait. When the wait ends, Update removes the effect and sends a request to the server.
 */
using UnityEngine;

public class AdUI_jubaoUpdate : AllWndEvent {
	
	UILabel LbMoney;
	
	UILabel LbTime;
	
	AdButtonUpdate pen;
	
	int needYb = 0;
	
	int SurplusTime;
	
	Transform JubaoBtn;

	float SleepTime =0;
	
	int JBPtime = 0;
	
	public int JBPNum = 0;
	
	GameObject effectObj;
	
	GameObject effectObj1;
	void Awake () {
		LbMoney = transform.FindChild ("Info/money").GetComponent<UILabel> ();
		LbTime = transform.FindChild ("Info/time").GetComponent<UILabel> ();
		pen = transform.FindChild ("Button_Pen").GetComponent<AdButtonUpdate> ();
		JubaoBtn = transform.FindChild ("Buttons/Button_jubao");
		ActivityManager.getInstance ().onUptJbp += new ActivityManager.OnUptJbp (SetValue);
	}
	
	void Start () {
		cWndId = 203;
		JBPNum = ActivityManager.getInstance ().HasBeenUsednum;
		JBPtime = ActivityManager.getInstance ().JBPTime;
		SetValue(JBPNum , JBPtime);
	}
	
	void Update () {
		// JBPtime is an end point on the Time.time clock, so the difference is seconds left.
		string timestr = UIManager.Gettimestring (JBPtime - (int)Time.time);
		LbTime.text = "财神还有 [00ffff]" + timestr+"[-] 就要离开了";
		JBPDestroy();
		
		Debug.Log(JBPtime);
		if(SleepTime > 0)
		{
			SleepTime -= Time.deltaTime;
			if(SleepTime <= 0){
				Debug.Log("点击2秒后关闭聚宝特效"+ SleepTime);
				Destroy(effectObj1);
				SocketSend.SendDataToServer("d%d",new object[]{1797,12});
			}
		}
	}
	void JBPDestroy(){
		// The window closes itself in the frame where the whole seconds left equal zero.
		if(JBPtime - (int)Time.time == 0){
			Destroy(this.gameObject);
		}
	}
	void SetValue(int num,int time){
		// Five tries in all: num 2 leaves 3 tries at 888, and num 5 or more leaves none, shows the
		// finished message and removes the AdUI_JBP icon.
		SurplusTime = 5-num;
		needYb = getNeedYb(num);
		this.needYb = needYb;
		this.SurplusTime = SurplusTime;
		LbMoney.text = "本次需扔进：\n[fffb00]" + needYb + "[-] 元宝,您还有 [4aff4a]" + SurplusTime + "[-] 次聚宝机会！";
		if(SurplusTime <= 0){
			LbMoney.text = "仙友您实在是太给力了，已经获得\n了聚宝盆的所有财富！";
			TopPosManager.getInstance().DestroyPos("AdUI_JBP");
		}
	}
	
	int getNeedYb(int num){
		// Only counts 0 to 4 have a price; any other count returns needYb unchanged.
		switch(num){
		case 0:
			needYb = 58;
			break;
		case 1:
			needYb = 188;
			break;
		case 2:
			needYb = 888;
			break;
		case 3:
			needYb = 3888;
			break;
		case 4:
			needYb = 18888;
			break;
		}
		return needYb;
	}
	
	void Jubaopen(){
		// Presses during the 2-second wait are ignored, so the server request goes out once per
		// accepted press.
		if(SleepTime > 0) return;
		int MoneyNum = RoleManager.getInstance ().GetRoleMOnyInfo ().GoldNum;
		if(MoneyNum >= needYb)
		{
			effectObj1 = FightSkillManager.getInstance().LoadEffectRes("yuanbao" , this.transform.localPosition, 1, 0);
			effectObj1.transform.parent = this.transform;
			effectObj1.transform.localPosition = new Vector3(0,15,-500);
			SleepTime = 2;
			
		}else{
			WarnInfoManager.getInstance().ShowWarnFram5("元宝不足,是否充值？",97,"",0,0,"",0);
		}
	}
	void OnDestroy () {
		ActivityManager.getInstance ().onUptJbp -= new ActivityManager.OnUptJbp (SetValue);
	}
}
