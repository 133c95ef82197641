/*
 * Shows the player's current task from TaskManager with its reward items and a countdown, and
 * sends the player toward finishing it. Start fills the labels through Upt, which also stores
 * dupId, acceptId and taskid, and then CheckFinish picks the button sprite. Ljqw later reads those
 * same three fields to decide between turning the task in, pathing to an NPC, or moving to the
 * duplicate.
 */
using UnityEngine;

public class AdUI_BpRwMine : AllWndEvent {
	UILabel name;
	UILabel mudi;
	UILabel miaoshu;
	UILabel exp;
	UILabel money;
	UILabel time;

	int dupId;      //副本ID
	int acceptId;   //发放任务的NPC ID

	UISprite rwBtn;

	UISprite[] item = new UISprite[6];

	int taskid = 0;
	
	void Awake(){
		rwBtn = transform.FindChild("Buttons/Button_LJQW/Background").GetComponent<UISprite>();
		time = transform.FindChild("CountDown/time").GetComponent<UILabel>();
		name = transform.FindChild("RwInfo/name").GetComponent<UILabel>();
		mudi = transform.FindChild("RwInfo/mudi").GetComponent<UILabel>();
		miaoshu = transform.FindChild("RwInfo/miaoshu").GetComponent<UILabel>();
		exp = transform.FindChild("Jiangli/exp").GetComponent<UILabel>();
		money = transform.FindChild("Jiangli/moeny").GetComponent<UILabel>();

		for(int i = 0;i < 6;++i){
			item[i] = transform.FindChild("Jiangli/Item" + (i + 1) + "/Icon").GetComponent<UISprite>();
		}
	}

	void Upt(){
		string name = string.Empty;
		string target = string.Empty;
		string describe = string.Empty;
		int exp = 0;
		int money = 0;
		int[] itemId = new int[6];
		int[] itemNum = new int[6];
		// GetBpTaskInfo fills every output by ref, including dupId, acceptId and taskid, which
		// Ljqw and CheckFinish rely on, so Upt must run before either of them.
		TaskManager.getInstance().GetBpTaskInfo(ref name,ref target,ref describe,ref exp,ref money,ref itemId,ref itemNum,ref dupId,ref acceptId,ref taskid);
		this.name.text = name;
		this.mudi.text = target;
		this.miaoshu.text = describe;
		this.exp.text = "+"+exp;
		this.money.text = "+"+money;
		for(int i = 0;i < 6;++i){
			// Slots past the returned array length are hidden by deactivating the icon's parent.
			// Every slot inside the length takes its icon from ItemManager, with no check on the
			// id.
			if(i >= itemId.Length){
				item[i].transform.parent.gameObject.SetActive(false); 
				continue;
			}
			item[i].spriteName = ItemManager.getItemInfoStruct(itemId[i]).Icon;
		}
	}

	void Start () {
		cWndId = 168;
		Upt();
		CheckFinish();
	}

	void Update(){
		int time = UIManager.GetToZerotime()+12*60*60;
		if (time > 24*60*60)
		{
			time -= 24*60*60;
		}
		string timestring = ""+UIManager.Gettimestring(time);
		this.time.text = timestring;
	}

	void Ljqw(){
		// A finished task with acceptId 0 is turned in directly with request 553 and the AdUI_BpRw
		// window is reopened; a finished task with an NPC paths to that NPC. An unfinished task
		// goes to the duplicate when dupId is nonzero, and otherwise to the NPC.
		if(TaskManager.getInstance().JudgeTaskFinish(taskid)){
			if(acceptId == 0){
				SocketSend.SendDataToServer("d%d",553,taskid);
				
				//自动领取奖励后、关闭本界面，打开跑环主界面
				UIManager.AddUIPrefabObj("Anchor_Center","AdUI_BpRw");
			}else{
				TaskWndUpdate.NpcFindWay(acceptId);
			}
		}else if(dupId != 0){
			TaskWndUpdate.MoveToDuplicate(dupId);
		}else{
			TaskWndUpdate.NpcFindWay(acceptId);
		}
		// Every branch falls through to DestroyWndClick.
		DestroyWndClick();
	}

	bool CheckFinish(){
		if(TaskManager.getInstance().JudgeTaskFinish(taskid)){
			rwBtn.spriteName = "B_title_wcrw";
			return true;
		}else{
			rwBtn.spriteName = "B_title_ljqw";
			return false;
		}
	}
}
