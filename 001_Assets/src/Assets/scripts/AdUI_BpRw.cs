/*
 * Drives a task window tied to BpHdManager. Awake caches the labels, the buttons and the log grid.
 * Start sends request 1061 and subscribes BtnUpt and LogUpt to the manager's events, and OnDestroy
 * removes those same handlers. BtnUpt reads BpHdManager flags and the player's task id from
 * TaskManager, toggles both buttons, creates or destroys three highlight effects and the top-bar
 * entry, then refreshes the title through TitleUpt. LogUpt either sets the current-player label or
 * appends a log row, and Update redraws the countdown every frame.
 */
using UnityEngine;

public class AdUI_BpRw : AllWndEvent {
	UILabel huan;
	UILabel jl;
	UILabel time;

	AdButtonUpdate btnQsh;
	AdButtonUpdate btnZprw;

	Transform grid;

	GameObject obj1;
	GameObject obj2;
	GameObject obj3;
	
	void Awake(){
		grid = transform.FindChild("grid");

		huan = transform.FindChild("Title/huan").GetComponent<UILabel>();
		jl = transform.FindChild("Title/jl").GetComponent<UILabel>();
		time = transform.FindChild("Title/time").GetComponent<UILabel>();

		btnQsh = transform.FindChild("Buttons/Button_Qsh").GetComponent<AdButtonUpdate>();
		btnZprw = transform.FindChild("Buttons/Button_Zprw").GetComponent<AdButtonUpdate>();
	}

	void Start () {
		// The same 146 is passed to LoadTopFunBut in BtnUpt and assigned as the child window's
		// pWndId in Wdrw.
		cWndId = 146;
		// BtnUpt first runs once with whatever state the manager already holds; the handlers
		// registered next run it again whenever BpHdManager raises those events.
		BtnUpt();

		BpHdManager.getInstance().onZhipaiUpt += BtnUpt;
		BpHdManager.getInstance().onStartInfoUpt += BtnUpt;
		BpHdManager.getInstance().onLogUpt += LogUpt;
		SocketSend.SendDataToServer("d%d",1061,0);
	}

	void BtnUpt(){
		btnQsh.SetActiveState(BpHdManager.getInstance().canGetFirst);
		btnZprw.SetActiveState(BpHdManager.getInstance().canZhipai);
		// Each effect is created only while its condition holds and its field is null, so repeated
		// BtnUpt calls don't stack copies. After Destroy, Unity's overloaded == makes the field
		// compare equal to null, so the effect can be rebuilt later.
		if(BpHdManager.getInstance().canGetFirst){
			if(obj1 == null){
			obj1 = FightSkillManager.getInstance().LoadEffectRes(""+9000020,transform.localPosition,1);
			// Parenting comes before the scale and position are set, so those values are relative
			// to this window.
			obj1.transform.parent = transform;
			obj1.transform.position = transform.position;
			obj1.transform.localScale = new Vector3(200,180,1);
			// The x offsets 60, 190 and 320 space the three effects 130 units apart on one row at
			// y -240.
			obj1.transform.localPosition = new Vector3(60,-240,-10);
			obj1.name = "Effect11";
			}
		}else{
			Destroy(obj1);
		}
		if(BpHdManager.getInstance().canZhipai){
			if(obj2 == null){
			obj2 = FightSkillManager.getInstance().LoadEffectRes(""+9000020,transform.localPosition,1);
			obj2.transform.parent = transform;
			obj2.transform.position = transform.position;
			obj2.transform.localScale = new Vector3(200,180,1);
			obj2.transform.localPosition = new Vector3(190,-240,-10);
			obj2.name = "Effect12";
			}
		}else{
			Destroy(obj2);
		}
		// The third effect follows the player's own task rather than a BpHdManager flag; a task id
		// of 0 means no task, as Wdrw also treats it.
		if(TaskManager.getInstance().GetBhTaskId() != 0){
			if(obj3 == null){
			obj3 = FightSkillManager.getInstance().LoadEffectRes(""+9000020,transform.localPosition,1);
			obj3.transform.parent = transform;
			obj3.transform.position = transform.position;
			obj3.transform.localScale = new Vector3(200,180,1);
			obj3.transform.localPosition = new Vector3(320,-240,-10);
			obj3.name = "Effect13";
			Debug.Log("sssswww"+transform.name);
			}
		}else{
			Destroy(obj3);
		}
		
		// The top-bar entry is removed only when assigning is unavailable and the player has no
		// task, so canGetFirst alone never keeps it.
		if(!BpHdManager.getInstance().canZhipai && TaskManager.getInstance().GetBhTaskId() == 0){
            TopPosManager.getInstance().DestroyPos("OpenBangpaiRW");
		}else{
            FunctionButtonMgr.getInstance().LoadTopFunBut(146);
            TopPosManager.getInstance().ShowEffect("OpenBangpaiRW", true);
		}

		TitleUpt();
	}

	void TitleUpt(){
		huan.text = BpHdManager.getInstance().HuanNum+"环";

		int maxBpMemberNum = BanghuiManager.getInstance().getBhStru(true).bhmaxnum;
		int[] finishIds = BpHdManager.getInstance().FinishId;
		int huiheCnt = 0;
		foreach(int id in finishIds){
			if(id != 0){
				huiheCnt++;
			}
		}
		// The 30-point bonus applies once the count of nonzero FinishId entries reaches the member
		// cap. For example, HuanNum 3 gives 5*3+5 = 20 percent, or 50 with the bonus.
		int jacknfh = huiheCnt >= maxBpMemberNum ? 30 : 0;
		jl.text = "经验增加"+(5*BpHdManager.getInstance().HuanNum+5+jacknfh)+"%";
	}

	void LogUpt(string name,int taskId,int huiheNum,int time){
		// A taskId of 0 only rewrites the currTask label with the player's name and adds no log
		// row.
		if(taskId == 0){
			string palyerName = "当前跑环玩家: [6EECEB]"+name;
			Transform nameT = transform.FindChild("currTask");
			nameT.GetComponent<UILabel>().text = palyerName;
			return;
		}
		//实例化一个origin时间戳到一个时间
		System.DateTime origin = new System.DateTime(1970,1,1);
		//转为本地时间戳 秒
		origin = origin.AddSeconds(time+8*60*60-0);
		string hs = "";
		// Hours and minutes under 10 get a leading zero, so 8 and 5 print as 08:05.
		if(0 <10 && origin.TimeOfDay.Hours < 10){
			hs = "0";
		}
		string hstr = hs + origin.TimeOfDay.Hours;
		string m = "";
		if(0 <10 && origin.TimeOfDay.Minutes < 10){
			m = "0";
		}
		string mstr = m + origin.TimeOfDay.Minutes;

		string str_1 = "第"+huiheNum+"环:"+name+"进行"+TaskManager.getInstance().GetTaskName(taskId)+"任务";
		string timestr = "任务开始时间:"+origin.Year+"年"+origin.Month+"月"+origin.Day+"日 "+hstr+":"+mstr;
		
		// Each log event adds one row under the grid and this class removes none; repositionNow
		// makes UIGrid lay the rows out again.
		GameObject obj = UIManager.AddSinglePrefabObj(grid,"AdUI_BpRwItem");
		Vector3 v3 = obj.transform.localPosition;
		v3.z = -2;
		obj.transform.localPosition = v3;
		obj.transform.FindChild("huan").GetComponent<UILabel>().text = str_1;
		obj.transform.FindChild("time").GetComponent<UILabel>().text = timestr;

		grid.GetComponent<UIGrid>().repositionNow = true;
	}

	void Update(){
		// Shifts the GetToZerotime seconds by twelve hours and wraps them into one day. For
		// example, 50400 becomes 93600 and then 7200; exactly 86400 is left unwrapped because the
		// test is strict.
		int time = UIManager.GetToZerotime()+12*60*60;
		if (time > 24*60*60)
		{
			time -= 24*60*60;
		}
		string timestring = ""+UIManager.Gettimestring(time);
		this.time.text = timestring;
	}

	//抢跑环
	void Qsh(){
		SocketSend.SendDataToServer("d%d",551,10000);
	}

	//指派跑环
	void Zprw(){
		// The picker is parented to this window at z -10, so it is destroyed together with this
		// window.
		GameObject obj = UIManager.AddSinglePrefabObj(transform,"AdUI_BpRwZp");
		obj.transform.localPosition = new Vector3(0,0,-10);
	}

	//我的跑环
	void Wdrw(){
		// The AdUI_BpRwMine window opens only when TaskManager reports a task, and it receives 146
		// as its pWndId.
		int taskId = TaskManager.getInstance().GetBhTaskId();
		if(taskId == 0){
			WarnInfoManager.getInstance().ShowWarnInfo("当前没有帮派任务。",4);
		}else{
			GameObject obj = UIManager.AddUIPrefabObj("Anchor_Center","AdUI_BpRwMine");
			obj.GetComponent<AdUI_BpRwMine>().pWndId = 146;
		}
	}

	void Close(){
		UIManager.AddUIPrefabObj("Anchor_Center","AdUI_Bp");
	}

	void OnDestroy () {
		// These remove exactly the three handlers Start added, so the manager's events stop
		// calling into this destroyed window.
		BpHdManager.getInstance().onZhipaiUpt -= BtnUpt;
		BpHdManager.getInstance().onStartInfoUpt -= BtnUpt;
		BpHdManager.getInstance().onLogUpt -= LogUpt;
	}

}
