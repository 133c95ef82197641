/*
 * Drives scripted newbie guides and decides which function buttons are shown.
 * LoadNewHandDataFromtxt parses guide records and indexes them by required grade, required task
 * and unlocked function id. Triggers such as GradeGuideJudge, the task judges and StartNewbieGuide
 * call PlayGuide, which queues the guide's step lines. NextGuideControl runs the front step
 * through AnalysisGuide, which builds overlays such as a black screen, arrows or text, and click
 * handlers call NextGuideControl again to advance. Completion flags from SaveNewbieGuideData feed
 * GetifGuide, which stops replays, and GetPartFunOpen, which together with grade and task
 * conditions gates the buttons.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;

public class NewHandManager : MonoBehaviour {
	/// <summary>
	/// Maps a function id to a bool that sets the effect on its top button; it is read only when
	/// LoadFunButBysort places a top button.
	/// </summary>
	public Hashtable TopBtnLight = new Hashtable();
	/// <summary>
	/// Maps a guide id to its parsed NewHandTxtStru record, filled by LoadNewHandDataFromtxt.
	/// </summary>
	Hashtable mNewhandtable = new Hashtable();
	/// <summary>
	/// Maps a required grade to a guide id; a later guide with the same grade replaces the earlier
	/// one.
	/// </summary>
	Hashtable mGradeGuidetable = new Hashtable();
	/// <summary>
	/// Maps a required task id to a guide id, with the same rule that the last one wins.
	/// </summary>
	Hashtable mTaskGuidetable = new Hashtable(); 
	/// <summary>
	/// Per-guide completion flags; entry guideid-1 is nonzero once that guide is done.
	/// </summary>
	List<int> mGuideRecordList = new List<int>(); 
	/// <summary>
	/// Queue of the running guide's step lines; NextGuideControl consumes it from the front.
	/// </summary>
	List<string> mCurrGuideList = new List<string>();
	/// <summary>
	/// Transforms that currently carry a guide arrow, used to recognise clicks on guide targets.
	/// </summary>
	List<Transform> mGuideObjList = new List<Transform>();
	/// <summary>
	/// Maps a function id (the record's guideid field) to the guide id that unlocks it;
	/// SetOpenFunId rebuilds it.
	/// </summary>
	Hashtable mAllFunTable = new Hashtable();

	/// <summary>
	/// The guide now running, 0 when none; it is static so click handlers in other classes can test
	/// it.
	/// </summary>
	public static int mCurrGuideId = 0;

	/// <summary>
	/// mLastObj holds the black screen, mDirectObj the latest arrow and mTextObj the bottom text,
	/// so each can be destroyed later.
	/// </summary>
	GameObject mLastObj = null;
	GameObject mDirectObj = null;
	GameObject mTextObj = null;

	private static NewHandManager newHandMgr = new NewHandManager();
	public static NewHandManager getInstance()
	{
		return newHandMgr;
	}

	public int GuideTaskId{get; set;}
	public int GuideNpcId{get; set;}

	private Vector3[] GuideTextVec = new Vector3[]{new Vector3(-100,30,0),new Vector3(-100,-150,0),
					 new Vector3(100,30,0),new Vector3(100,-150,0),new Vector3(50,30,0),new Vector3(50,-150,0),new Vector3(90,-50,0)};
	/// <summary>
	/// One guide as read from the text: its unlock conditions, the function id it opens and its raw
	/// step lines.
	/// </summary>
	private struct NewHandTxtStru{
		public int type;
		public int needgrade;
		public int needtask;
		public int otherneed;
		public int guideid;
		public List<string> guidelist;
	}

	/// <summary>
	/// Parses the guide text. The first line is skipped, and lines whose first cell is empty, "ID"
	/// or starts with # are ignored. An id line starts a new record, need lines fill the grade,
	/// task and extra conditions, and every line from start_guide through end_guide is kept as a
	/// step. Example: id 5 followed by need 10 2001 0 maps grade 10 and task 2001 to guide 5.
	/// </summary>
	public void LoadNewHandDataFromtxt(string linetext){
		bool isStart = false;
		int currGuideid = 0;
		NewHandTxtStru mNewHandtxt = new NewHandTxtStru();
		string[] strArr = Regex.Split(linetext,"\n",RegexOptions.IgnoreCase);

		for(int i=1;i<strArr.Length;i++){
			string[] headstr = Regex.Split(strArr[i],"\t",RegexOptions.IgnoreCase);
			if (headstr[0] == string.Empty || headstr[0] == "ID" || headstr[0][0] == '#'){
				continue;
			}

			if(headstr[0] =="id"){
				// A fresh struct per id keeps fields of the previous guide from carrying over; the
				// record already stored is a separate boxed copy.
				mNewHandtxt = new NewHandTxtStru();
				currGuideid = Convert.ToInt32(headstr[1]);
			}else if(headstr[0] =="type"){
				mNewHandtxt.type = DataManager.getInstance().ConvertToInt(headstr[1]);
			}else if(headstr[0] =="need"){
				//if necessary condition..
				if(headstr.Length >= 2){
					mNewHandtxt.needgrade = DataManager.getInstance().ConvertToInt(headstr[1]);
					if(mNewHandtxt.needgrade != 0){
						// Zero means no grade condition, so it is not indexed.
						mGradeGuidetable[mNewHandtxt.needgrade] = currGuideid;
					}
				}
				if(headstr.Length >= 3){
					mNewHandtxt.needtask = DataManager.getInstance().ConvertToInt(headstr[2]);
					if(mNewHandtxt.needtask != 0){
						mTaskGuidetable[mNewHandtxt.needtask] = currGuideid;
					}
				}
				if(headstr.Length >= 4){
					mNewHandtxt.otherneed = DataManager.getInstance().ConvertToInt(headstr[3]);
				}
			}else if(headstr[0] =="start_guide"){
				// isStart is set before the check below, so the start_guide line itself becomes
				// the first step.
				isStart = true;
				mNewHandtxt.guidelist = new List<string>();
				if(headstr.Length >= 2){
					mNewHandtxt.guideid = DataManager.getInstance().ConvertToInt(headstr[1]);
				}
			}else if(headstr[0] =="end_guide"){
				isStart = false;
				// Added here because isStart is already false; the record is stored only at
				// end_guide, so a guide without that line is never registered.
				mNewHandtxt.guidelist.Add(strArr[i]);
				mNewhandtable[currGuideid] = mNewHandtxt;
			}
			if(isStart){
				mNewHandtxt.guidelist.Add(strArr[i]);
			}
		}
		// Rebuilds the function-to-guide lookup for the new records.
		SetOpenFunId();
	}

	//Guide analysis..
	void AnalysisGuide(string[] guidestr){
		// Runs one step chosen by its first cell; unknown commands do nothing. Only start_guide
		// advances by itself, the display steps wait for a click to call NextGuideControl, and
		// show_warn and end_guide finish the guide.
		switch(guidestr[0]){
		case "blank_screen":
			int typeid = DataManager.getInstance().ConvertToInt(guidestr[1]);
			string showtext = guidestr[2];
			LoadBlackScreen(typeid,showtext);
			break;
		case "show_direct":
			string bottomtext = guidestr[1];
			ShowTaskText(bottomtext);
			break;
		case "click_direct":
			int dtype = DataManager.getInstance().ConvertToInt(guidestr[1]);
			int pwndid = DataManager.getInstance().ConvertToInt(guidestr[2]);
			int cwndid = DataManager.getInstance().ConvertToInt(guidestr[3]);
			LoadButtonDirect(dtype,pwndid,cwndid,guidestr[4]);
			break;
		case "drag":
			int dtype1 = DataManager.getInstance().ConvertToInt(guidestr[1]);
			int pwndid1 = DataManager.getInstance().ConvertToInt(guidestr[2]);
			int cwndid1 = DataManager.getInstance().ConvertToInt(guidestr[3]);
			// drag takes its label from the sixth cell, not the fifth.
			LoadButtonDirect(dtype1,pwndid1,cwndid1,guidestr[5]);
			break;
		case "show_warn":
			int sort = DataManager.getInstance().ConvertToInt(guidestr[1]);
			string warnstr = guidestr[2];
			WarnInfoManager.getInstance().ShowWarnInfo(warnstr,sort);
			SendGuidefinish();
			break;
		case "start_guide":
			// Reports the guide id to the server, then runs the first real step at once.
			SocketSend.SendDataToServer("d%d",(int)NetNameColDefine.NEW_HAND_TEST,mCurrGuideId);
			NextGuideControl();
			break;
		case "end_guide":
			SendGuidefinish();
			break;
		}
	}

	void ShowTaskText(string showtext){
		// Clears every earlier overlay, the black screen included, before showing the text.
		DestroyAllGuideObj();
		GameObject anchorcenter = GameObject.Find("Anchor_Center");
		GameObject newGuideObj = UIManager.AddSinglePrefabObj(anchorcenter.transform,"AdUI_GuideText");
		mTextObj = newGuideObj;
		newGuideObj.transform.localPosition = new Vector3(90,-50,-10000);
		newGuideObj.GetComponentInChildren<UILabel>().text = showtext;
	}

	void LoadBlackScreen(int typeid,string showtext){
		// Stored in mLastObj so DestroyAllGuideObj and DestroyIconObj can reach it.
		mLastObj = UIManager.AddSinglePrefabObj("Anchor_Center","AdUI_XSBlackScreen");
		Transform iconTrans = mLastObj.transform.FindChild("Button_Icon");
		iconTrans.GetComponent<BlackIconUpdate>().iconId = typeid;
		// These icon ids get movedirect 2 and 114 gets 3; other ids keep the prefab's value.
		if(typeid == 110 || typeid==112||typeid==135||typeid==136||typeid==137||typeid==147){
			iconTrans.GetComponent<BlackIconUpdate>().movedirect = 2;
		}else if(typeid==114){
			iconTrans.GetComponent<BlackIconUpdate>().movedirect = 3;
		}

		string spritestr = FunctionButtonMgr.getInstance().GetFunButSprite(typeid);
		iconTrans.GetComponent<UISprite>().spriteName = spritestr;

		mLastObj.transform.localPosition = new Vector3(0,0,-2000);
		//load effect.....
		GameObject effobj = FightSkillManager.getInstance().LoadEffectRes("9000023",Vector3.zero,1);
		if(effobj){
			effobj.transform.parent = iconTrans;
			effobj.transform.localPosition = Vector3.zero;
		}
		iconTrans = mLastObj.transform.FindChild("talk/Showtext");
		iconTrans.GetComponent<UILabel>().text = showtext;
	}
	
	/// <summary>
	/// Places a pointing arrow for one click step, with pwndid choosing the mode. 100 pulls the
	/// child widget forward and adjusts related widgets. 999 treats cwndid as an NPC id and marks
	/// that NPC. Any other id resolves the parent and child by the names WndManager gives.
	/// </summary>
	void LoadButtonDirect(int dtype,int pwndid,int cwndid,string showtext ="",int aimtype = 0){
		if(pwndid == 100){
			string wndstr = WndManager.getInstance().GetWndName(pwndid);
			string cwndstr = WndManager.getInstance().GetWndName(cwndid);
			GameObject pobj = GameObject.Find(wndstr);
			if(pobj != null){
				Transform ctrans = pobj.transform.FindChild(cwndstr);
				if(ctrans != null){
					Vector3 currvec= ctrans.localPosition;
					// Only z changes, moving the target forward while keeping its screen position.
					ctrans.localPosition = new Vector3(currvec.x,currvec.y,-2400);

					AddDirectButton(ctrans,dtype,showtext,aimtype);
					HandleOtherWnd(pobj.transform,cwndid);
				}
			}
		}else if(pwndid == 999){
			Vector3 npcpos = NpcManager.getInstance().GetNpcPos(cwndid);
			// A zero position is taken to mean the NPC was not found, and nothing is shown.
			if(npcpos != Vector3.zero){
				GameObject anchorcenter = GameObject.Find("Anchor_Center");
				GameObject newGuideObj = UIManager.AddSinglePrefabObj(anchorcenter.transform,"AdUI_XsDownDirect");
				GameObject npcObj = NpcManager.getInstance().GetNpcObj(cwndid);
				
				if(newGuideObj){
					newGuideObj.GetComponent<MoveDriectUpdate>().maxpos = 0.1f;
					// Recording the NPC lets ButtonNpcEvent match its clicks and lets
					// DestoryDirctObj remove the NPC guide icon.
					GuideNpcId = cwndid;
					npcpos.z = 0;
					newGuideObj.transform.position = npcpos;
					NpcManager.getInstance().AddGuideIcon(newGuideObj,cwndid);
					// Parenting to the NPC after positioning keeps the arrow over it as it moves.
					newGuideObj.transform.parent = npcObj.transform;
				}
			}
		}else{
			string wndstr = WndManager.getInstance().GetWndName(pwndid);
			string cwndstr = WndManager.getInstance().GetWndName(cwndid);
			GameObject pobj = GameObject.Find(wndstr);
			if(pobj){
				Transform ctrans = pobj.transform.FindChild(cwndstr);
				AddDirectButton(ctrans,dtype,showtext,aimtype);
				// Shifts the arrow's icon, background and label 120 units right for this one
				// target.
				if(cwndid == 1015){//a bit hack..
					Transform backtrans = mDirectObj.transform.FindChild("MoveIcon");
					backtrans.localPosition = backtrans.localPosition + new Vector3(120,0,0);
					backtrans = mDirectObj.transform.FindChild("Background");
					backtrans.localPosition = backtrans.localPosition + new Vector3(120,0,0);
					backtrans = mDirectObj.transform.FindChild("Label");
					backtrans.localPosition = backtrans.localPosition + new Vector3(120,0,0);
				}
			}
		}
	}

	/// <summary>
	/// Extra widgets are pushed forward or moved when guiding inside window 1009 or 1075.
	/// </summary>
	void HandleOtherWnd(Transform ptrans,int currwndid){
		switch(currwndid){
		case 1009:
			Transform ctrans = ptrans.FindChild("Control_Info/Button_Autotask/Background");
			ctrans.localPosition = new Vector3(0,0,-1500);
			break;
		case 1075:
			ctrans = ptrans.FindChild("BottomRightwnd/ExpBar/exp");
			ctrans.localPosition = new Vector3(230,0,-1500);
			break;
		}
	}

	void ControlDragEff(Transform aimtrans,int dragwnd,GameObject pobj){
		switch(dragwnd){
		case 1018:
			aimtrans.GetComponent<LineDragUpdate>().SetShine(true);
			mGuideObjList.Add(aimtrans);
			string wndstr1 = WndManager.getInstance().GetWndName(dragwnd);
			aimtrans = pobj.transform.FindChild(wndstr1);
			aimtrans.GetComponent<LineDragUpdate>().SetShine(true);
			break;
		case 1062:
			aimtrans.GetComponent<StItemUpdate>().SetShine(true);
			mGuideObjList.Add(aimtrans);
			string wndstr2 = WndManager.getInstance().GetWndName(dragwnd);
			aimtrans = pobj.transform.FindChild(wndstr2);
			aimtrans.GetComponent<StItemUpdate>().SetShine(true);
			break;
		}
	}

	/// <summary>
	/// Creates one of four arrow prefabs under ptrans, chosen by type, and registers ptrans as a
	/// guide target; a null target does nothing. An empty showtext keeps the prefab's label.
	/// </summary>
	void AddDirectButton(Transform ptrans,int type,string showtext,int backtype = 0){
		if(ptrans == null){
			return;
		}
		switch(type){
		case 1:
			mDirectObj = UIManager.AddSinglePrefabObj(ptrans,"AdUI_XsRightDirect");
			break;
		case 2:
			mDirectObj = UIManager.AddSinglePrefabObj(ptrans,"AdUI_XsDownDirect");
			break;
		case 3:
			mDirectObj = UIManager.AddSinglePrefabObj(ptrans,"AdUI_XsTopDirect");
			break;
		case 4:
			mDirectObj = UIManager.AddSinglePrefabObj(ptrans,"AdUI_XsLeftDirect");
			break;
		}
		mGuideObjList.Add(ptrans);
		if(showtext != string.Empty){
			Transform backtrans = mDirectObj.transform.FindChild("Label");
			backtrans.GetComponent<UILabel>().text = showtext;
		}
	}

	/// <summary>
	/// True when ctrans is one of the registered targets, compared by reference.
	/// </summary>
	public bool JudgeifGuideObj(Transform ctrans){
		for(int i=0;i<mGuideObjList.Count;i++){
			if(mGuideObjList[i] == ctrans){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Removes the black screen, then the arrow, the text and the NPC icon.
	/// </summary>
	public void DestroyAllGuideObj(){
		Destroy(mLastObj);
		mLastObj = null;
		DestoryDirctObj();
	}

	/// <summary>
	/// Deletes only the icon inside the black screen and leaves the rest in place.
	/// </summary>
	public void DestroyIconObj(){
		if(mLastObj == null){
			return;
		}
		Transform ttrans = mLastObj.transform.FindChild("Button_Icon");
		Destroy(ttrans.gameObject);
	}

	public void DestoryDirctObj(){
		if(mDirectObj != null){
			Destroy(mDirectObj);
			mDirectObj = null;
		}
		if(mTextObj != null){
			Destroy(mTextObj);
			mTextObj = null;
		}

		// GuideNpcId is not reset here; SendGuidefinish does that.
		if(GuideNpcId != 0){
			NpcManager.getInstance().DestoryGuideIcon();
		}
	}

	//condition.....
	// open particular window...
	public void GradeGuideJudge(int rolegrade){
		// No grade guides run on maps with ids above 10000.
		if(GlobalObject.gCurrMapId > 10000){
			return;
		}
		// Passing the grade lets PlayGuide's grade check pass; the completion record is not
		// consulted here.
		if(mGradeGuidetable[rolegrade] != null){
			int currguideid = (int)mGradeGuidetable[rolegrade];
			PlayGuide(currguideid,rolegrade);
		}
	}

	// submit task event.....
	public void CanSubmitJudge(int taskid){
		// Any guide tied to the task plays on submit, whatever its extra condition, if it is not
		// yet done.
		if(mTaskGuidetable[taskid] != null){
			int currguideid = (int)mTaskGuidetable[taskid];
			int otherneed = GetTaskOtherNeed(currguideid);
			if(!GetifGuide(currguideid)){
				PlayGuide(currguideid);
				GuideTaskId = taskid;
			}
		}
	}

	public void FinGuideJudge(int taskid){
		if(mTaskGuidetable[taskid] != null){
			int currguideid = (int)mTaskGuidetable[taskid];
			int otherneed = GetTaskOtherNeed(currguideid);
			// Only guides whose extra condition is 99 play on task finish, and only once the task
			// is finished.
			if(otherneed != 99){
				return;
			}
			if(!TaskManager.getInstance().GetTaskFinish(taskid)){
				return;
			}
			// Resets TaskManager's currFinTaskid before the guide starts.
			TaskManager.getInstance().currFinTaskid = 0;
			if(!GetifGuide(currguideid)){
				
				PlayGuide(currguideid);
				GuideTaskId = taskid;
			}
		}
	}

	public void TaskGuideJudge(int taskid){
		if(mTaskGuidetable[taskid] != null){
			int currguideid = (int)mTaskGuidetable[taskid];
			int otherneed = GetTaskOtherNeed(currguideid);
			// Only guides with no extra condition play from this trigger.
			if(otherneed != 0){
				return;
			}
			if(!GetifGuide(currguideid)){
				PlayGuide(currguideid);
				GuideTaskId = taskid;
			}
		}
	}

	/// <summary>
	/// Returns 0 for an unknown guide, the same value as no extra condition.
	/// </summary>
	int GetTaskOtherNeed(int guideid){
		int otherneed = 0;
		if(mNewhandtable[guideid] != null){
			otherneed = ((NewHandTxtStru)mNewhandtable[guideid]).otherneed;
		}
		return otherneed;
	}

	int GetNeedTaskid(int guideid){
		int needtaskid = 0;
		if(mNewhandtable[guideid] != null){
			needtaskid = ((NewHandTxtStru)mNewhandtable[guideid]).needtask;
		}
		return needtaskid;
	}

	/// <summary>
	/// Starts a guide: it closes NPC talk, windows and function buttons first, then copies the
	/// guide's steps into the queue and runs the first. The grade check uses currrolegrade, which
	/// defaults to 0, so from task triggers a guide with needgrade 10 returns at once. For an
	/// unknown id the queue is left as it was and NextGuideControl resumes it.
	/// </summary>
	public void PlayGuide(int guideid,int currrolegrade = 0){
		NpcManager.getInstance().CloseNpcTalk(0);
		UIManager.DestroyAllWnd();
		FunctionButtonMgr.getInstance().ReleaseFunButObj();
		if(mNewhandtable[guideid] != null){
			NewHandTxtStru mNewHandTxt = (NewHandTxtStru)mNewhandtable[guideid];

			if(mNewHandTxt.needgrade > currrolegrade){//if grade is low ,then nothing happens..
				return;
			}

			mCurrGuideId = guideid;
			int i = 0;
			// Targets and steps of any previous guide are dropped before the new steps are copied.
			mGuideObjList.Clear();
			mCurrGuideList.Clear();
			UIManager.DestroyAllWnd();
			for(;i<mNewHandTxt.guidelist.Count;i++){
				string guidestr = mNewHandTxt.guidelist[i];
				mCurrGuideList.Add(guidestr);
			}
		}
		NextGuideControl();
	}

	public void DestoryGuideObjlist(Transform ctrans){
		mGuideObjList.Remove(ctrans);
	}

	/// <summary>
	/// Removes the current arrow and text, then runs the front step. The step leaves the queue only
	/// after GuideWndJudge passes, so a blocked step stays first and is tried again on the next
	/// call. An empty queue does nothing.
	/// </summary>
	public void NextGuideControl(){
		DestoryDirctObj();
		if(mCurrGuideList.Count == 0){
			return;
		}
		string guidestr = mCurrGuideList[0];
		string[] guidstrArr = Regex.Split(guidestr,"\t", RegexOptions.IgnoreCase);
		bool JudegeOk = GuideWndJudge(guidstrArr);
		if(!JudegeOk){
			return;
		}
		mCurrGuideList.RemoveAt(0);
		AnalysisGuide(guidstrArr);
	}

	/// <summary>
	/// Only guide 1 is checked: a click_direct step aimed at a window rather than an NPC waits
	/// until the parent object and its named child both exist. Every other guide and step passes.
	/// </summary>
	private bool GuideWndJudge(string[] guidestr){
		//if CurrGuideId == 1,then player which is newer......
		if(mCurrGuideId != 1){
			return true;
		}
		if(guidestr[0] == "click_direct"){
			if(guidestr[2] != "999"){
				int pwndid = DataManager.getInstance().ConvertToInt(guidestr[2]);
				int cwndid = DataManager.getInstance().ConvertToInt(guidestr[3]);
				string pwndstr = WndManager.getInstance().GetWndName(pwndid);
				string cwndstr = WndManager.getInstance().GetWndName(cwndid);
				GameObject pobj = GameObject.Find(pwndstr);
				if(pobj){
					Transform ctrans = pobj.transform.FindChild(cwndstr);
					if(ctrans == null){
						return false;
					}
				}else{
					return false;
				}
			}
		}
		return true;
	}

	/// <summary>
	/// Clears the arrow only when the clicked NPC is the one being guided.
	/// </summary>
	public void ButtonNpcEvent(int npcid){
		if(GuideNpcId != npcid){
			return;
		}
		DestoryDirctObj();
	}

	/// <summary>
	/// Replaces the completion flags with the list DataManager builds from datastring, then
	/// refreshes the function lookup.
	/// </summary>
	public void SaveNewbieGuideData(string datastring){
		mGuideRecordList.Clear();
		mGuideRecordList = DataManager.getInstance().TypeSixToTwelve(datastring);	
		SetOpenFunId();
	}
	//all the have fun condition.....
	void SetOpenFunId(){
		// Maps each record's guideid to its guide id, skipping 0; if two guides share one,
		// Hashtable order decides which one remains.
		foreach(DictionaryEntry nth in mNewhandtable){
			NewHandTxtStru mNewHandTxt = (NewHandTxtStru)nth.Value;
			if(mNewHandTxt.guideid != 0){
				mAllFunTable[mNewHandTxt.guideid] =(int)nth.Key;
			}
		}
	}
	/// <summary>
	/// True when the guide counts as done. An empty record counts every guide as done, so nothing
	/// plays before data arrives. Guide 3 reads entry 2.
	/// </summary>
	public bool GetifGuide(int guideid){
		if(mGuideRecordList.Count <=0){
			return true;
		}
		if(mGuideRecordList[guideid-1] != 0){
			return true;
		}
		return false;
	}
	/// <summary>
	/// funid becomes a guide id through WndManager. While that guide is not done, funid 11 or 12
	/// starts a story; once it is done, temporary fight messages are cleared.
	/// </summary>
	public void StartNewbieGuide(int funid){
		int guideid = WndManager.getInstance().GetOtherGuideId(funid);
		//no finish guide
		if(!GetifGuide(guideid)){
			if( funid == 11)
			{
					StoryManager.getInstance().SetPlayStory(998, 998);
			}
			else if( funid == 12)
			{
					StoryManager.getInstance().SetPlayStory(999, 999);
			}
		}else{
			NewFightManager.getInstance().ClearTempFightMess();
		}

	}
	/// <summary>
	/// Plays the function's guide only when taskid equals its needed task and the guide is not
	/// done; an unknown guide needs task 0.
	/// </summary>
	public void StartNewbieGuide(int funid,int taskid){
		//no finish guide
		int guideid = WndManager.getInstance().GetOtherGuideId(funid);
		int needtaskid = GetNeedTaskid(guideid);
		if(taskid == needtaskid){
			if(!GetifGuide(guideid)){
				PlayGuide(guideid);
			}
		}
	}
	
	/// <summary>
	/// Ends the guide started by a task trigger once TaskManager reports that task finished.
	/// </summary>
	public void FinishTask(){
		if(GuideTaskId == 0){
			return;
		}
		if(TaskManager.getInstance().GetTaskifFinish(GuideTaskId)){
			SendGuidefinish();
			GuideTaskId = 0;
		}
	}

	//end newbie guide
	public void SendGuidefinish(){
		DestroyAllGuideObj();
		// Guide 33 chains into guide 1 instead of clearing the current id.
		if(mCurrGuideId == 33){
			getInstance().PlayGuide(1);
			return;
		}
		mCurrGuideId = 0;
		GuideNpcId = 0;
	}

	// top and buttom fun button control............................
	public void SetFunBut(){
		// Button 130 always loads; the rest load only when LoadFunButBysort finds them open.
		FunctionButtonMgr.getInstance().LoadFunBut(130);
		LoadFunButBysort(164,0);
		LoadFunButBysort(113,0);
		LoadFunButBysort(101,0);//mail...
		LoadFunButBysort(121,0);
		LoadFunButBysort(117,0);
		LoadFunButBysort(106,0);
		LoadFunButBysort(102,0);
	}
	//use on new hand guide,close the right buttom fun..
	public void SetDefFunBut(){
		// After clearing all buttons, only these two gated ones come back.
		FunctionButtonMgr.getInstance().ReleaseAllFunObj();
		LoadFunButBysort(113,0);
		LoadFunButBysort(102,0);
	}

	/// <summary>
	/// A button shows when its guide is done or its grade or task condition is met. type 0 loads a
	/// bottom button; other types load a top button and apply the TopBtnLight effect when an entry
	/// exists.
	/// </summary>
	void LoadFunButBysort(int funid,int type=0){
		//commond... only it belong the func btn...
		bool isOk = GetPartFunOpen(funid);
		bool needOk = GetNeedifOk(funid);
		
		if(isOk || needOk){
			if(type ==0)
				FunctionButtonMgr.getInstance().LoadFunBut(funid);
			else {
				string btnName = FunctionButtonMgr.getInstance().LoadTopFunBut(funid);
				if (TopBtnLight[funid] != null) {
					bool isLight = (bool)TopBtnLight[funid];
					TopPosManager.getInstance().ShowEffect(btnName, isLight);
				}
			}
		}
	}
	//need grade or task end
	public bool GetNeedifOk(int funid){
		if(mAllFunTable[funid] != null){
			int needstep = (int)mAllFunTable[funid];
			NewHandTxtStru mNewHandTxt = (NewHandTxtStru)mNewhandtable[needstep];
			bool ifTask = true;
			if(mNewHandTxt.needtask != 0){
				ifTask = TaskManager.getInstance().GetTaskFinish(mNewHandTxt.needtask);
				if(ifTask){
					return true;
				}
			}
			if(mNewHandTxt.needgrade != 0){
				int mgrade = RoleManager.getInstance().GetMainRoleInfo().Grade;
				if(mNewHandTxt.needgrade <= mgrade){
					return true;
				}
			}
		}
		return false;
	}
	//button icon btn...
	public void LoadSceneLGBut(){
		GameObject mlgObj = null;
		// Record entry i belongs to guide i+1; the button loads once any completed guide has
		// guideid 114, and is then placed at (0,50,0).
		for(int i=0;i<mGuideRecordList.Count;i++){
			if(mGuideRecordList[i] != 0 && mNewhandtable[i+1] != null){
				if(((NewHandTxtStru)mNewhandtable[i+1]).guideid == 114){
					mlgObj = FunctionButtonMgr.getInstance().LoadFunBut(114);
					break;
				}
			}
		}
		if(mlgObj != null){
			mlgObj.transform.localPosition = new Vector3(0,50,0);
		}
	}

	//load the top right fun each func fun button
	public void LoadRightTopFun(){
		// Skipped on maps with ids above 10000, as with grade guides.
		if(GlobalObject.gCurrMapId > 10000){
			return;
		}
		//load top pos obj...
		FunctionButtonMgr.getInstance().LoadTopFunBut(202);
		LoadFunButBysort(110,1);
		LoadFunButBysort(112,1);
		LoadFunButBysort(135,1);
		LoadFunButBysort(136,1);
		LoadFunButBysort(137,1);
		LoadFunButBysort(147,1);
		LoadFunButBysort(131,1);
		// The AdUI_JBP top button loads only while HasBeenUsednum is below 5.
		if(ActivityManager.getInstance().HasBeenUsednum < 5)
			FunctionButtonMgr.getInstance().LoadTopFunBut(1,"AdUI_JBP");
		AdUI_Bp.BPRWUpdate ();
	}

	/// <summary>
	/// Marks the guide that unlocks wndid as done locally; the list must already hold that entry.
	/// </summary>
	public void SetOpenFunlist(int wndid){
		int gindex = GetGuideByWndId(wndid);
		if(gindex != 0){
			mGuideRecordList[gindex-1] = 1;
		}
	}

	int GetGuideByWndId(int wndid){
		int gindex = 0;
		// The first record found in Hashtable order wins, and 0 means no match.
		foreach(DictionaryEntry  nth in mNewhandtable){
			NewHandTxtStru mNewHandTxt = (NewHandTxtStru)nth.Value;
			if(mNewHandTxt.guideid == wndid){
				gindex = (int)nth.Key;
				break;
			}
		}
		return gindex;
	}

	public int GetGuideWndId(int guidid){
		int guidewndid = 0;
		if(mNewhandtable[guidid] != null){
			guidewndid = ((NewHandTxtStru)mNewhandtable[guidid]).guideid;
		}
		return guidewndid;
	}

	/// <summary>
	/// Uses the same opening rule as LoadFunButBysort, without loading anything.
	/// </summary>
	public bool ChildFunOpen(int cfunid){
		//commond... only it belong the child fun...
		bool isOk = GetPartFunOpen(cfunid);//child fun..
		bool OtherOk = GetNeedifOk(cfunid);//need condition....
		if(isOk || OtherOk){
			return true;
		}
		return false;
	}

	/// <summary>
	/// A function not tied to a guide is always open; otherwise the unlocking guide's flag decides.
	/// </summary>
	public bool GetPartFunOpen(int cfunid){
		if(mAllFunTable[cfunid] == null){//no need guide....
			return true;
		}
		int mindex = (int)mAllFunTable[cfunid];
		if(mGuideRecordList[mindex-1] != 0){
			return true;
		}
		return false;
	}

	public void ContinueNextGuide(Transform ctrans){
		// Advances only while a guide is running, then drops ctrans as a target.
		if(mCurrGuideId != 0){
			NextGuideControl();
			DestoryGuideObjlist(ctrans);
		}
	}

	/// <summary>
	/// With open set, this fills 50 done flags, so guides 1 to 50 count as done and their functions
	/// open; with false the list is left empty.
	/// </summary>
	public void OpenAllGuide(bool open){
		mGuideRecordList.Clear();
		for(int i=0;i<50;++i){
			if(open){
				mGuideRecordList.Add(1);
			}
		}
	}
}
