/*
 * Plays scripted story scenes built from tab-separated text, and lists them by chapter in a story
 * window. LoadStoryDataFromtxt parses the text into per-story command lists keyed by id.
 * SetPlayStory copies one list into a queue and opens a resource-loading window, and NextPlayStory
 * consumes the queue one command at a time through AnalysisStory. Commands spawn or move roles,
 * icons and effects, open talk windows, or show black-screen captions. UpdateStoryUI must be
 * called every frame: it drives the caption fade, the click-to-advance logic and the fade-out of
 * leaving roles. StoryEnd or DestoryAllStoryObj tear everything down.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using LitJson;

public class StoryManager: StoryFightObjClass
{
	/// <summary>
	/// Queue of the remaining raw command lines of the story being played; NextPlayStory always
	/// takes and removes index 0.
	/// </summary>
	private List<string> mCurrStoryList = new List<string>();
	/// <summary>
	/// Story id to StoryTxtStru, filled by LoadStoryDataFromtxt; the struct is boxed, so lookups
	/// cast it back out.
	/// </summary>
	private Hashtable mStorytable = new Hashtable();
	/// <summary>
	/// The talk window currently on screen; it is replaced whenever a new talk command arrives.
	/// </summary>
	private GameObject mTalkWndObj = null;
	/// <summary>
	/// The black-screen caption window; while it is non-null, mouse clicks do not advance the
	/// story.
	/// </summary>
	private GameObject mCAlphaObj = null;
	private float mStarttime = 0.0f;
	private float mCurrAlpha = 0.0f;
	/// <summary>
	/// Fade phase of mCAlphaObj: 1 fades in, 0 holds for mSpacetime seconds, 2 fades out and then
	/// advances the story.
	/// </summary>
	private int mChangeAlpha = 1;
	private float mSpacetime = 3.0f;
	private bool mStartStory = false;
	private int mStorytype = 0;
	/// <summary>
	/// Per-story flags indexed by story id minus one, as used by GetStoryIfPlay,
	/// GetNextChapterStory and LoadStoryChapter.
	/// </summary>
	private List<int> mStoryPlaylist = new List<int>();

	private static StoryManager storyMgr = new StoryManager();
	public static StoryManager getInstance(){
		return storyMgr;
	}

	/// <summary>
	/// Objects destroyed together by DestoryAllStoryObj: background, close button and talk windows.
	/// </summary>
	List<GameObject> mStoryObjlist = new List<GameObject>();
	/// <summary>
	/// Effect, icon and role objects are keyed by their slot number, so later commands can move or
	/// remove them by slot.
	/// </summary>
	Hashtable mEffecttObjtable = new Hashtable();
	Hashtable mIconObjtable = new Hashtable();
	Hashtable mRoleObjtable = new Hashtable();
	/// <summary>
	/// Roles fading out in UpdateRoleEffect; each is destroyed once its alpha reaches zero.
	/// </summary>
	List<GameObject> mLeaveObjlist = new List<GameObject>();

	bool mEndStroy = false;

	GameObject LeftBtn;
	GameObject RightBtn;

	/// <summary>
	/// One parsed story: its chapter, name and the raw command lines from its 100 line through its
	/// 999 line.
	/// </summary>
	private struct StoryTxtStru
	{ 
		public int	chapter;
		public int needtask;
		public string storyname;
		public List<string> storylist;
	}
	
	private struct FightMessStru
	{
		public int						treaty;
		public byte[]						data;
	}

	/// <summary>
	/// Per-frame entry point; the four steps are independent and each returns early when it has
	/// nothing to do.
	/// </summary>
	public void UpdateStoryUI(){
		UpdateWndAlpha ();
		UpdateTalktext ();
		DestorySceneAlpha ();
		UpdateRoleEffect ();
	}

	public bool JudgePlayStory(){
		return mStartStory;
	}

	public void SetEndStory(){
		mStartStory = false;
	}

	void UpdateTalktext(){
		if(mStartStory == false)
			return;
		
		if(mCAlphaObj == null){
			// A release of the left mouse button counts only when the last UI raycast did not hit
			// a collider tagged UItag.
			if (Input.GetMouseButtonUp(0) && !JudgeIfDownUI()) { 
				// A non-zero GetShowIfFin means the typed text is still running, so the first
				// click completes the text and a second click advances the story.
				if(mTalkWndObj != null && mTalkWndObj.GetComponent<WriteTxtEffect>().GetShowIfFin() != 0)
					mTalkWndObj.GetComponent<WriteTxtEffect>().ShowAllText();
				else{
					NextPlayStory();
				}
			}
		}
	}

	/// <summary>
	/// Each call lowers a leaving role's alpha by 0.02, so a fully opaque role vanishes after about
	/// 50 calls before it is destroyed.
	/// </summary>
	void UpdateRoleEffect(){
		if(mLeaveObjlist.Count <= 0)
			return;

		for(int i = 0; i < mLeaveObjlist.Count; i++){
			GameObject	objitem = mLeaveObjlist[i];
			if(objitem != null){
				// Expects every leaving role to have a child named wait that carries a
				// PackedSprite.
				Transform		backtrans = objitem.transform.FindChild("wait");
				PackedSprite	roleimage = backtrans.GetComponent<PackedSprite>();
				Color 	rolecolor = roleimage.color;
				if(rolecolor.a > 0.0f){
					rolecolor.a -= 0.02f;
					roleimage.SetColor(rolecolor);
				}
				else{
					mLeaveObjlist.Remove(objitem);
					Destroy(objitem);
				}
			}
		}
	}

	bool JudgeIfDownUI(){
		RaycastHit hit = UICamera.lastHit;
		if (hit.collider && hit.collider.tag == "UItag") {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Caption fade state machine: with a 0.02 step, fading in from 0 to 1 takes about 50 calls.
	/// Then Time.time is stored and the caption holds for mSpacetime (3) seconds. Fading out
	/// follows, after which the window is destroyed and the next command runs.
	/// </summary>
	void UpdateWndAlpha(){
		if(mCAlphaObj != null){
			if(mChangeAlpha == 1){
				if(mCurrAlpha < 1.0f){
					mCurrAlpha += 0.02f;
					SetWndAlpha(mCurrAlpha);
				}
				else{
					mStarttime = Time.time;
					mChangeAlpha = 0;
				}
			}
			else if(mChangeAlpha == 2){
				if(mCurrAlpha > 0.0f){
					mCurrAlpha -= 0.02f;
					SetWndAlpha(mCurrAlpha);
				}
				else{
					Destroy(mCAlphaObj);
					mCAlphaObj = null;
					NextPlayStory();
				}
			}
			else{
				if(Time.time - mStarttime > mSpacetime)
					mChangeAlpha = 2;
			}
		}
	}

	void SetWndAlpha(float falpha){
		if(mCAlphaObj){
			UIPanel		tempalpha = mCAlphaObj.GetComponent<UIPanel>();
			tempalpha.alpha = falpha;
		}
	}

	/// <summary>
	/// Parses story text: the first line is skipped, and lines that are empty, start with "#" or
	/// have the first column ID are ignored. "id" starts a new story, and "name", "chapter" and
	/// "need_task" fill its fields. Lines from "100" through "999" are collected as commands, and
	/// the story is stored under its id when "999" is reached. Any parse exception silently stops
	/// the remaining lines from loading, but stories already stored are kept.
	/// </summary>
	public void LoadStoryDataFromtxt(string linetext){
		try{
			bool 						isadd = false;
			StoryTxtStru				newstorystru;
			int 						firstid = 0;
			newstorystru.chapter = 0;
			newstorystru.needtask = 0;
			newstorystru.storyname = "";
			newstorystru.storylist = null;

			string[] lineArray = Regex.Split( linetext, "\n", RegexOptions.IgnoreCase );	//每行分开
			for(int i = 1; i < lineArray.Length; i++){
				string[]			content = Regex.Split(lineArray[i],"\t",RegexOptions.IgnoreCase);
				if(content[0] == string.Empty || content[0] == "ID" || content[0][0] == '#')
					continue;

				if(content[0] == "id"){
					newstorystru = new StoryTxtStru();
					firstid = Convert.ToInt32(content[1]);
				}
				else if(content[0] == "name")
					newstorystru.storyname = content[1];
				else if(content[0] == "chapter")
					newstorystru.chapter = Convert.ToInt32(content[1]);
				else if(content[0] == "need_task")
					newstorystru.needtask = Convert.ToInt32(content[1]);
				else if(content[0] == "100"){
					// The "100" line itself is added by the isadd check below, so it becomes the
					// first command of the list.
					isadd = true;
					newstorystru.storylist = new List<string>();
				}
				else if(content[0] == "999"){
					isadd = false;
					// The "999" line is added here because isadd is already false, and the
					// finished story is stored only at this point.
					newstorystru.storylist.Add(lineArray[i]);
					mStorytable[firstid] = newstorystru;
				}

				if(isadd)
					newstorystru.storylist.Add(lineArray[i]);
			}
		}
		catch(System.Exception){
		}
	}

	/// <summary>
	/// Collects the non-zero second column of every queued command whose code equals either
	/// argument; for example, "100\t5" and "106\t0" yield [5].
	/// </summary>
	List<int> GetStroyCopyId(string treaty, string treaty2){
		List<int>		idlist = new List<int>();
		for(int i = 0; i < mCurrStoryList.Count; i++){
			string		tempstr = mCurrStoryList[i];
			string[]			content = Regex.Split(tempstr,"\t",RegexOptions.IgnoreCase);
			if(content[0] == treaty || content[0] == treaty2){
				int monid = Convert.ToInt32(content[1]);
				if(monid != 0)
					idlist.Add(monid);
			}
		}
		return idlist;
	}

	/// <summary>
	/// Replaces the play queue with a copy of the stored lines, so playing a story never consumes
	/// the table entry; an unknown id leaves the queue untouched.
	/// </summary>
	void GetStoryString(int storyid){
		int 			storyi = 0;
		if(mStorytable[storyid] != null){
			mCurrStoryList.Clear();
			StoryTxtStru		getstorystru = (StoryTxtStru)mStorytable[storyid];
			for(; storyi < getstorystru.storylist.Count; storyi++){
				string		newstr = getstorystru.storylist[storyi];
				mCurrStoryList.Add(newstr);
			}
		}
	}

	//storytype 0 = 默认选择剧情；1 = 首次进入游戏 前头已经清理过了；2 = 要读符卡数据，前头没有清过 
	public void SetPlayStory(int storyid, int storytype = 0){
		// Notifies the server with the story id before playback starts.
		SocketSend.SendDataToServer("d%d", 560, storyid);
		if(storytype == 2){
			LoadingManager.getInstance().UnloadAllResPack(false);
		}

		Camera		maincamera = GameObject.Find("Camera").camera;
		// The camera's x is captured once here, and GetStoryPutPos offsets every slot position by
		// it.
		mCameraPos = maincamera.transform.position.x;

		mStorytype = storytype;
		mStartStory = true;
		GetStoryString(storyid);
		// The loading window receives the background ids (100/106 commands) and monster resource
		// names to preload, and it is placed at the camera's x.
		GameObject		resobj = UIManager.AddUIPrefabObj("Anchor_Center","Ad_ResLoading");
		resobj.transform.localPosition = new Vector3(mCameraPos, -200,GlobalObject.gLoadingPos);
		resobj.GetComponent<LoadResUpdate>().copylist = GetStroyCopyId("100", "106");
		resobj.GetComponent<LoadResUpdate>().objnamelist = GetParMonName();
		resobj.GetComponent<LoadResUpdate>().loadingtype = 1;
	}

	/// <summary>
	/// Builds "monster_&lt;iconid&gt;" names for commands 101, 103, 107 and 108, skipping ids that
	/// are empty, "999" or "0"; a line "101\t7" adds the icon name of monster 7.
	/// </summary>
	List<string> GetParMonName(){
		List<string>		namelist = new List<string>();
		for(int i = 0; i < mCurrStoryList.Count; i++){
			string		tempstr = mCurrStoryList[i];
			string[]			content = Regex.Split(tempstr,"\t",RegexOptions.IgnoreCase);
			if(content[0] == "101" || content[0] == "103" || content[0] == "107" || content[0] == "108"){
				string	timestr = content[1];
				if(timestr != String.Empty && timestr != "999" && timestr != "0"){
					int monid = DataManager.getInstance().ConvertToInt(timestr);
					int iconid = MonsterManager.getInstatce().GetIconId(monid);
					namelist.Add("monster_"+iconid);
				}
			}
		}
		return namelist;
	}

	/// <summary>
	/// Runs queued commands back to back by recursion until it has run a talk command (116, 117) or
	/// a black-screen command (105). Those are the only commands that wait, for a click or for the
	/// fade to finish, and the next call resumes from there.
	/// </summary>
	public void NextPlayStory(){
		if(mCurrStoryList.Count == 0)
			return;
		
		string		tempstr = mCurrStoryList[0];
		string[]	content = Regex.Split(tempstr,"\t",RegexOptions.IgnoreCase);
		mCurrStoryList.RemoveAt(0);
		AnalysisStory(content);

		if(content[0] != "116" && content[0] != "117" && content[0] != "105")
			NextPlayStory();
	}

	/// <summary>
	/// Dispatches on the numeric code in column 0; the other columns are read as the arguments each
	/// code needs, and codes not listed do nothing.
	/// </summary>
	void AnalysisStory(string[] storystr){
		int		storykey = DataManager.getInstance().ConvertToInt(storystr[0]);
		switch(storykey){
		case 100:{
			int		backimageid = DataManager.getInstance().ConvertToInt(storystr[1]);
			LoadStoryBackimage(backimageid);
			} break;
		case 101:{
			int		monsterid = DataManager.getInstance().ConvertToInt(storystr[1]);
			int		monsterpos = DataManager.getInstance().ConvertToInt(storystr[2]);
			int		monsterdir = DataManager.getInstance().ConvertToInt(storystr[3]);
			Vector3	storypos = GetStoryPutPos(monsterpos);
			// Role id 999 stands for the player's own character, which is built from the player's
			// sex and school; any other id is treated as a monster id.
			if(monsterid == 999)
				CreateCurrRole(GlobalObject.gMySelfId,monsterpos,storypos,monsterdir);
			else
				CreateCurrMonster(monsterid,monsterpos,monsterdir,storypos);
			} break;
		case 102:{
			int		itemid = DataManager.getInstance().ConvertToInt(storystr[1]);
			int		itempos = DataManager.getInstance().ConvertToInt(storystr[2]);
			LoadItemIcon(itemid,itempos);
			} break;
		case 103:{
			int 	effectid = DataManager.getInstance().ConvertToInt(storystr[1]);
			int 	effpos = DataManager.getInstance().ConvertToInt(storystr[2]);
			Vector3 effpostion = GetStoryPutPos(effpos);
			LoadSingleXffect(effectid, effpos, effpostion, new Vector3(20.0f,20.0f,1.0f));
			} break;
		case 105:{
			// The current talk window is closed before the caption appears, so the two never show
			// together.
			if(mTalkWndObj != null){
				mStoryObjlist.Remove(mTalkWndObj);
				Destroy (mTalkWndObj);
			}
			string	showtext = storystr[1];
			BlackScreenEffect(showtext);
			} break;
		case 106:{
			int		backimageid = DataManager.getInstance().ConvertToInt(storystr[1]);
			string	showtext = storystr[2];
			// Command 106 clears the whole scene before loading the new background and caption.
			DestoryAllStoryObj();
			LoadStoryBackimage(backimageid);
			BlackScreenEffect(showtext);
			} break;
		case 107:{
			int		roleid = DataManager.getInstance().ConvertToInt(storystr[1]);
			int		rolepos = DataManager.getInstance().ConvertToInt(storystr[2]);
			int		roledir = DataManager.getInstance().ConvertToInt(storystr[3]);
			RoleInScene(0,roleid,rolepos,roledir);
			} break;
		case 108:{
			int		roleid = DataManager.getInstance().ConvertToInt(storystr[1]);
			int		rolepos = DataManager.getInstance().ConvertToInt(storystr[2]);
			int		roledir = DataManager.getInstance().ConvertToInt(storystr[3]);
			RoleInScene(1,roleid,rolepos,roledir);
			} break;
		case 109:{
			int		roleid = DataManager.getInstance().ConvertToInt(storystr[1]);
			int		rolepos = DataManager.getInstance().ConvertToInt(storystr[2]);
			RoleLeaveScene(0,roleid,rolepos);
			} break;
		case 110:{
			int		roleid = DataManager.getInstance().ConvertToInt(storystr[1]);
			int		rolepos = DataManager.getInstance().ConvertToInt(storystr[2]);
			RoleLeaveScene(1,roleid,rolepos);
			} break;
		case 111:{
			int		itempos = DataManager.getInstance().ConvertToInt(storystr[1]);
			if(mIconObjtable[itempos] != null){
				Destroy((GameObject)mIconObjtable[itempos]);
				mIconObjtable.Remove(itempos);
			}
			} break;
		case 112:{
			int		effpos = DataManager.getInstance().ConvertToInt(storystr[1]);
			if(mEffecttObjtable[effpos] != null){
				Destroy((GameObject)mEffecttObjtable[effpos]);
				mEffecttObjtable.Remove(effpos);
			}
			} break;
		case 113:{
			int		quedongswitch = DataManager.getInstance().ConvertToInt(storystr[1]);
			int		rolepos = DataManager.getInstance().ConvertToInt(storystr[2]);
			int		goalpos = DataManager.getInstance().ConvertToInt(storystr[3]);
			Vector3 rolepostion = GetStoryPutPos(goalpos);
			if(mRoleObjtable[rolepos] != null){
				GameObject itemobj = (GameObject)mRoleObjtable[rolepos];
				// A first column of 999 moves the player's role through RoleUpdate; otherwise the
				// object at that slot is driven as a monster through MonsterUpdate.
				if(quedongswitch == 999)
					itemobj.GetComponent<RoleUpdate>().MoveRole(rolepostion,1,true,0);
				else
					itemobj.GetComponent<MonsterUpdate>().ChangeMoveAim(rolepostion);
			}
			} break;
		case 114:{
			int		itempos = DataManager.getInstance().ConvertToInt(storystr[1]);
			int		goalpos = DataManager.getInstance().ConvertToInt(storystr[2]);
			Vector3 itempostion = GetStoryPutPos(goalpos);
			if(mIconObjtable[itempos] != null){
				GameObject iconobj = (GameObject)mIconObjtable[itempos];
				iconobj.transform.position = itempostion;
			}
			} break;
		case 115:{
			int		effpos = DataManager.getInstance().ConvertToInt(storystr[1]);
			int		goalpos = DataManager.getInstance().ConvertToInt(storystr[2]);
			Vector3 efffpostion = GetStoryPutPos(goalpos);
			if(mEffecttObjtable[effpos] != null){
				GameObject effobj = (GameObject)mEffecttObjtable[effpos];
				effobj.transform.position = efffpostion;
			}
			} break;
		case 116:{
			int		roleid = DataManager.getInstance().ConvertToInt(storystr[1]);
			string	showtext = storystr[2];
			LoadStoryTalkWnd(1,roleid,showtext);
			} break;
		case 117:{
			int		roleid = DataManager.getInstance().ConvertToInt(storystr[1]);
			string	showtext = storystr[2];
			LoadStoryTalkWnd(2,roleid,showtext);
			} break;
		case 118:
			break;
		case 119:
			break;
		// Command 120 fades out the role in the given slot through UpdateRoleEffect instead of
		// destroying it at once.
		case 120:{
			int		rolepos = DataManager.getInstance().ConvertToInt(storystr[1]);
			AddLeaveAlphaObj(rolepos);
			} break;
		case 999:{
			StoryEnd();
			} break;
		case 998:
			break;
		}
	}

	/// <summary>
	/// Clears the scene, then runs the follow-up for the storytype given to SetPlayStory: 1 sends a
	/// server message and resets the type, 2 leaves duplicate fight mode and sends the main scene
	/// id, 998 starts the fight, and 999 plays a guide step.
	/// </summary>
	void StoryEnd(){
		mStartStory = false;
		DestoryAllStoryObj();

		if(mStorytype == 1){
			SocketSend.SendDataToServer("d%d", 2306, 1);
			mStorytype = 0;
		}
		else if(mStorytype == 2){
			int currmainid = NewFightManager.getInstance().MainSceneId;
			NewFightManager.getInstance().DuplicateFight = false;
			SocketSend.SendDataToServer("d%d%d%d",515,currmainid,-10,-4);
		}
		else if(mStorytype == 998){
			//符卡剧情播放完毕
			NewFightManager.getInstance().StartPlayFight();
		}
		else if(mStorytype == 999){
			NewHandManager.getInstance().PlayGuide(33,0);
		}
	}

	void AddLeaveAlphaObj(int pos){
		if(mRoleObjtable[pos] != null){
			GameObject	leaveobj = (GameObject)mRoleObjtable[pos];
			mLeaveObjlist.Add(leaveobj);
		}
	}

	void LoadStoryBackimage(int id){
		GameObject backimageobj = LoadBackimage(0,id);
		// The background object's AudioListener is removed.
		Destroy(backimageobj.GetComponent<AudioListener>());

		// Dims the story background colour to 0.25 and adds a close button that is told the
		// current play type.
		MainSceneUpdate.SetSceneRGBValue("AdUI_StoryBackimage","_Color",0.25f);
		mStoryObjlist.Add(backimageobj);
		GameObject closestorybutton = UIManager.AddSinglePrefabObj("Anchor_Center","Button_Close");
		if(closestorybutton != null){
			closestorybutton.GetComponent<StoryUpdate>().playtype = mStorytype;
			closestorybutton.transform.localPosition = new Vector3(300.0f, 200.0f, -10000.0f);
			mStoryObjlist.Add(closestorybutton);
		}
	}

	/// <summary>
	/// Moves a role 500 units to the left (type 0) or the right (type 1) of its current position; a
	/// slot with no object is ignored.
	/// </summary>
	void RoleLeaveScene(int type, int roleid, int rolepos){
		if(mRoleObjtable[rolepos] != null){
			GameObject itemobj = (GameObject)mRoleObjtable[rolepos];
			if(itemobj){
				Vector3 currpos = itemobj.transform.position;
				if(type == 0)
					currpos.x -=500;
				else
					currpos.x += 500;

				if(roleid == 999)
					itemobj.GetComponent<RoleUpdate>().MoveRole(currpos,1,true,0);
				else
					itemobj.GetComponent<MonsterUpdate>().ChangeMoveAim(currpos);
			}
		}
	}

	/// <summary>
	/// Spawns the role 2 units to the left (type 0) or right (type 1) of its slot, then sends it
	/// walking into the slot.
	/// </summary>
	void RoleInScene(int type, int roleid,int rolepos, int roledir){
		Vector3 storypos = GetStoryPutPos(rolepos);
		Vector3 movepos = storypos;
		if(type == 0)
			movepos.x -= 2.0f;
		else
			movepos.x += 2.0f;

		if(roleid == 999){
			GameObject roleobj = CreateCurrRole(GlobalObject.gMySelfId,rolepos,movepos,roledir);
			if(roleobj){
				roleobj.GetComponent<RoleUpdate>().MoveRole(storypos,10,true,0);
			}
		}
		else{
			GameObject		monsterobj = CreateCurrMonster(roleid,rolepos,roledir,movepos);
			if(monsterobj){
				monsterobj.GetComponent<MonsterUpdate>().ChangeMoveAim(storypos);
			}
		}
	}

	/// <summary>
	/// Opens the caption window fully transparent and starts the fade-in; UpdateWndAlpha advances
	/// the story when the caption has faded out.
	/// </summary>
	void BlackScreenEffect(string storytext){
		GameObject		blacktalkwnd	= UIManager.AddSinglePrefabObj("Anchor_Center","AdUI_StoryBlackScreen");
		blacktalkwnd.transform.localPosition = new Vector3(0.0f,0.0f, -8500);
		Transform		talktext = blacktalkwnd.transform.FindChild("BlackScreentext");
		talktext.gameObject.GetComponent<UILabel>().text = storytext;
		mCAlphaObj = blacktalkwnd;
		SetWndAlpha(0.0f);
		mCurrAlpha = 0.0f;
		mChangeAlpha = 1;
	}

	/// <summary>
	/// Runs only while mEndStroy is true: it steps mCurrAlpha down by 0.02, applies it to story
	/// object meshes and icons, and calls Hide(false) on role sprites, then clears the scene once
	/// alpha reaches zero.
	/// </summary>
	void DestorySceneAlpha(){
		if(mEndStroy == false)
			return;

		if(mCurrAlpha > 0.0f){
			mCurrAlpha -= 0.02f;

			for(int i = 0; i < mStoryObjlist.Count; i++){
				for(int j = mStoryObjlist[i].transform.GetChildCount() - 1; j >= 0; j--){
					Transform		backimagetrans = mStoryObjlist[i].transform.GetChild(j);
					MeshRenderer	backmeshrender = backimagetrans.GetComponent<MeshRenderer>();
					backmeshrender.material.color = new Color (0, 0, 0,mCurrAlpha);
				}
			}
			foreach (DictionaryEntry robj in mRoleObjtable){
				GameObject		roleitemobj = (GameObject)robj.Value;
				SuperSprite		roleimage = roleitemobj.GetComponentInChildren<SuperSprite>();
				roleimage.Hide(false);
			}
			foreach (DictionaryEntry iobj in mIconObjtable){
				GameObject		iconitemobj = (GameObject)iobj.Value;
				UITiledSprite	iconimage = iconitemobj.GetComponentInChildren<UITiledSprite>();
				if(iconimage)
					iconimage.alpha = mCurrAlpha;
			}
		}
		else{
			mEndStroy = false;
			mStartStory = false;
			DestoryAllStoryObj();
		}
	}

	/// <summary>
	/// Maps a slot number to a world position near the camera. Slots 1-17 form a 6-wide grid on the
	/// left, 18-34 form one on the right, and 35 and above are a single point. Example: 20 becomes
	/// 3, so x = 0.7+0.4 = 1.1 plus the camera x, y = -0.2 and z = -18. Slot 13 is shifted to 14,
	/// giving x = -0.9 plus the camera x and y = -0.6.
	/// </summary>
	public Vector3 GetStoryPutPos(int pos){
		Vector3		firpos = new Vector3(-1.1f + mCameraPos, -0.2f);
		Vector3		secpos = new Vector3(0.7f + mCameraPos, -0.2f);
		Vector3		mpos = Vector3.zero;
		float		disvalue = 0.2f;
		float		disvertical = 0.2f;
		
		if(pos >= 35){
			mpos.x = 0.6f + mCameraPos;
			mpos.y = -0.2f;
		}
		else if(pos < 35 && pos >= 18){
			pos -= 17;
			mpos.x = secpos.x + ((pos - 1) % 6) * disvalue;
			mpos.y = secpos.y - (pos - 1)/6 * disvertical;
		}
		else if(pos < 18 && pos >= 1){
			// From 13 on, slots are shifted up by one, so the left grid's third row starts at its
			// second column.
			if(pos >= 13)
				pos += 1;

			mpos.x = firpos.x + ((pos - 1) % 6) * disvalue;
			mpos.y = firpos.y - (pos - 1)/6 * disvertical;
		}

		// z is chosen from the adjusted slot value, so both grids use the same depth per row;
		// slots of 35 or more keep z at 0, and slots of 0 or below return Vector3.zero.
		if((pos >= 1 &&pos <= 6) || (pos <= 23 && pos >= 18))
			mpos.z = -18;
		else if((pos >= 7 &&pos <= 12) || (pos <= 29 && pos >= 24))
			mpos.z = -20;
		else if((pos >= 13 &&pos <= 17) || (pos <= 34 && pos >= 30))
			mpos.z = -22;

		return mpos;
	}

	/// <summary>
	/// Creates a monster with a name label parented to it and records it under its slot; if
	/// creation fails, nothing is recorded and null is returned.
	/// </summary>
	GameObject CreateCurrMonster(int id, int pos,int dir, Vector3 objpos){
		GameObject		monsterobj = CreateMonsterObj(id,dir,objpos,0);
		if(monsterobj != null){
			string monstername = MonsterManager.getInstatce().GetMonsterName(id);
			GameObject	rolenameobj = CreateSceneRoleName(monstername,monsterobj.transform.position);
			// A later object in the same slot overwrites this entry without destroying the earlier
			// object.
			mRoleObjtable[pos] = monsterobj;
			rolenameobj.transform.parent = monsterobj.transform;
		}

		return monsterobj;
	}

	GameObject CreateCurrRole(int roleid, int pos, Vector3 rolepos, int dir){
		int hissex = RoleManager.getInstance().GetMainRoleSex();
		int hischool = RoleManager.getInstance().GetMyRoleSchool();
		GameObject		roleobj = CreateRoleObj(0,roleid, hissex,hischool,rolepos,dir);
		
		if(roleobj != null){
			string	myname = RoleManager.getInstance().GetMainRoleName();
			GameObject	rolenameobj = AllObjBaseClass.CreateSceneRoleName(myname,roleobj.transform.position,roleid);
			mRoleObjtable[pos] = roleobj;
			rolenameobj.transform.parent = roleobj.transform;
		}
		
		return roleobj;
	}

	/// <summary>
	/// Effect ids are not used: every effect loads the same "portal" prefab, tilted 25 degrees on
	/// x.
	/// </summary>
	public void LoadSingleXffect(int effectid, int effpos, Vector3 pos, Vector3 scale){
		GameObject	effectobj = UIManager.AddUIPrefabObj("NoActivity_Center","portal");
		if(effectobj){
			effectobj.transform.localScale = scale;
			effectobj.transform.position = pos;
			effectobj.transform.Rotate(25.0f,0.0f,0.0f);
			mEffecttObjtable[effpos] = effectobj;
		}
	}

	/// <summary>
	/// Opens a talk window on the left (type 1) or right (type 2), with positions that differ on
	/// Android. The speaker's name is coloured cyan for the player (id 999) and red for monsters,
	/// using NGUI colour tags closed by "[-]". The window replaces the previous one and is tracked
	/// in mStoryObjlist.
	/// </summary>
	void LoadStoryTalkWnd(int type, int roleid, string showtext){
		if(mTalkWndObj != null){
			mStoryObjlist.Remove(mTalkWndObj);
			Destroy(mTalkWndObj);
			mTalkWndObj = null;
		}
		
		string			talkskelepath = "AdStory_Lefttalk";
		Vector3			talkpos = Vector3.zero;
		if(ControlPlatform.Plat_Android){
			talkpos = new Vector3 (-400.0f,-80.0f,GlobalObject.gTalkPos);
			if(type == 2){
				talkskelepath = "AdStory_Righttalk";
				talkpos = new Vector3 (-300.0f,-80.0f,GlobalObject.gTalkPos);
			}
		}
		else{
			talkpos = new Vector3 (-600.0f,-200.0f,GlobalObject.gTalkPos);
			if(type == 2){
				talkskelepath = "AdStory_Righttalk";
				talkpos = new Vector3 (0.0f,-200.0f,GlobalObject.gTalkPos);
			}
		}

		string tottality = string.Empty;
		string talkname = string.Empty;
		if(roleid == 999)
		{
			tottality = "[00FFFF]";
			talkname = RoleManager.getInstance().GetMainRoleName();
		}
		else
		{
			tottality = "[FF0000]";
			talkname = MonsterManager.getInstatce().GetMonsterName(roleid);
		}
		
		GameObject		storytalkwnd = UIManager.AddUIPrefabObj("Anchor_Center",talkskelepath);
		storytalkwnd.transform.localPosition = talkpos;
		storytalkwnd.GetComponent<WriteTxtEffect>().SetShowText(tottality + talkname + "[-]"+  ": ", showtext, 2);
		Transform		storytalkicon = storytalkwnd.transform.FindChild("Storytalkicon");
		if(roleid != 999)
		{
			int grayvalue = MonsterManager.getInstatce().GetMonsterInfoStru(roleid).Grayvalue;
			// A monster with Grayvalue 1 gets its talk icon tinted cyan.
			if(grayvalue == 1)
				storytalkicon.GetComponent<UISprite>().color = new Color(0.0f,1.0f, 1.0f, 1.0f);
			AtlasManager.getInstance().SetAtlasIcon(storytalkicon, roleid, 4, 2);
		}
		else
		{
			int schoola = RoleManager.getInstance().GetMyRoleSchool();
			int sexa = RoleManager.getInstance().GetMainRoleSex();
			// The player's icon id is school times ten plus sex; for example, school 2 and sex 1
			// give 21.
			AtlasManager.getInstance().SetAtlasIcon(storytalkicon, schoola * 10 + sexa, 4, 0);
		}

		mTalkWndObj = storytalkwnd;

		mStoryObjlist.Add(storytalkwnd);
	}


	void ChangeNpcTalkatlas(Transform npctrans){
		GameObject		npcskeleobj = Resources.Load("Ad_I") as GameObject;
		npctrans.gameObject.GetComponent<UISprite>().atlas = npcskeleobj.GetComponent<UIAtlas>();
	}

	void LoadItemIcon(int itemid,int pos){
		Vector3 iconpostion = GetStoryPutPos(pos);
		// Every item shows the sprite "house3" at quarter scale; itemid is not used.
		GameObject iconobj = AddStoryWndObj("Story_Icon",iconpostion,0);
		iconobj.GetComponentInChildren<UISprite>().spriteName = "house3";
		iconobj.transform.localScale = new Vector3(0.25f,0.25f,1.0f);
		mIconObjtable[pos] = iconobj;
	}

	/// <summary>
	/// Destroys every tracked story object, empties all tables and windows, then unloads unused
	/// assets and forces a garbage collection.
	/// </summary>
	public void DestoryAllStoryObj(){
		for(int i = 0; i < mStoryObjlist.Count;i++){
			GameObject itemobj = mStoryObjlist[i];
			Destroy(itemobj);
			itemobj = null;
		}
		mStoryObjlist.Clear();
		foreach (DictionaryEntry eobj in mEffecttObjtable){
			GameObject		effitemobj = (GameObject)eobj.Value;
			Destroy(effitemobj);
			effitemobj = null;
		}
		mEffecttObjtable.Clear();
		foreach (DictionaryEntry iobj in mIconObjtable){
			GameObject	iconitemobj = (GameObject)iobj.Value;
			Destroy(iconitemobj);
			iconitemobj = null;
		}
		mIconObjtable.Clear();
		foreach (DictionaryEntry robj in mRoleObjtable){
			GameObject		roleitemobj = (GameObject)robj.Value;
			Destroy(roleitemobj);
			roleitemobj = null;
		}
		mRoleObjtable.Clear();
		Destroy(mCAlphaObj);
		mCAlphaObj = null;
		Destroy(mTalkWndObj);
		mTalkWndObj = null;

		Resources.UnloadUnusedAssets();
		GC.Collect();
	}

	public bool GetifHaveStory(){
		if(mStoryPlaylist.Count > 0)
			return true;

		return false;
	}

	/// <summary>
	/// Returns true if any story with a non-zero playlist entry belongs to the given chapter; entry
	/// i refers to story id i+1.
	/// </summary>
	public bool GetNextChapterStory(int chapter){
		for(int i=0; i< mStoryPlaylist.Count; i++){
			int		ispaly = mStoryPlaylist[i];
			if(ispaly == 0)
				continue;

			if(mStorytable[i+1] == null)
				continue;

			if(((StoryTxtStru)mStorytable[i+1]).chapter == chapter){
				return true;
			}
		}
		
		return false;
	}

	/// <summary>
	/// Keeps the last found button if a Find fails; the left button is hidden for chapter 1 or
	/// lower, and the right one is shown only when GetNextChapterStory finds the next chapter.
	/// </summary>
	void CheckChapter(int chapter){
		if(GameObject.Find("Button_LeftScene") != null)
			LeftBtn = GameObject.Find("Button_LeftScene");
		
		if(GameObject.Find("Button_RightScene") != null)
			RightBtn = GameObject.Find("Button_RightScene");
		
		if(chapter - 1 < 1){
			LeftBtn.SetActive(false);
		}else{
			LeftBtn.SetActive(true);
		}

		if(!GetNextChapterStory(chapter+1)){
			RightBtn.SetActive(false);
		}else{
			RightBtn.SetActive(true);
		}
	}

	/// <summary>
	/// Rebuilds the story grid for one chapter, with a title taken from room info id chapter+10.
	/// Matching stories fill three slots per row, chosen by storynum % 3, and each slot's button
	/// stores its story id.
	/// </summary>
	public void LoadStoryChapter(int chapter){
		UIManager.ClearGridlist("CurrStoryGrid",true);
		GameObject		storyuiobj = GameObject.Find("AdUI_StoryWnd");
		if(storyuiobj){
			storyuiobj.GetComponentInChildren<UIScrollBar>().scrollValue = 0.0f;
			Transform		storyitem = storyuiobj.transform.FindChild("StoryWnd_Head");
			string 			storytitle = RoomManager.getInstance().GetRoomInfoStru(chapter + 10).Name;
			storyitem.GetComponent<UILabel>().text = storytitle;
			int 			storyi = 0;
			int				storynum = 0;
			GameObject		memberobj = null;
			for(;storyi < mStoryPlaylist.Count; storyi++){
				int		ispaly = mStoryPlaylist[storyi];
				if(mStorytable[storyi + 1] == null)
					continue;
				
				StoryTxtStru 	tempstru = (StoryTxtStru)mStorytable[storyi + 1];
				if(tempstru.chapter == chapter){
					if((storynum % 3) == 0){
						memberobj = UIManager.AddSinglePrefabObj("CurrStoryGrid","AdItem_StoryMember");
						storyitem = memberobj.transform.FindChild("Itemtext1");
						storyitem.GetComponent<UILabel>().text = tempstru.storyname;
						storyitem = memberobj.transform.FindChild("Itembutton1");
						storyitem.GetComponent<StoryButtonUpdate>().storyid = storyi + 1;
					}
					else if((storynum % 3) == 1){
						storyitem = memberobj.transform.FindChild("Itemtext2");
						storyitem.GetComponent<UILabel>().text = tempstru.storyname;
						storyitem = memberobj.transform.FindChild("Itembutton2");
						storyitem.GetComponent<StoryButtonUpdate>().storyid = storyi + 1;
						
					}
					else if((storynum % 3) == 2){
						storyitem = memberobj.transform.FindChild("Itemtext3");
						storyitem.GetComponent<UILabel>().text = tempstru.storyname;
						storyitem = memberobj.transform.FindChild("Itembutton3");
						storyitem.GetComponent<StoryButtonUpdate>().storyid = storyi + 1;
					}
					storynum++;
				}
			}
			// Only the last row can be partial: with 4 stories, storynum % 3 is 1, so slots 2 and
			// 3 of that row are hidden.
			ControlItemMemeber(memberobj, storynum);
		}
	}
	
	void SetActiveexcessItem(GameObject	pwndobj, int buttonnum){
		if(pwndobj == null)
			return;
		
		// Hides the background, button and text of every slot after buttonnum, up to slot 3.
		for(int i = buttonnum + 1; i < 4; i++){
			Transform		tempitem = pwndobj.transform.FindChild("ButtonBack" + Convert.ToString(i));
			tempitem.gameObject.SetActive(false);
			tempitem = pwndobj.transform.FindChild("Itembutton" + Convert.ToString(i));
			tempitem.gameObject.SetActive(false);
			tempitem = pwndobj.transform.FindChild("Itemtext" + Convert.ToString(i));
			tempitem.gameObject.SetActive(false);
		}
	}
	
	void ControlItemMemeber(GameObject pwndobj, int storynum){
		if(pwndobj == null)
			return;
		
		if((storynum % 3) == 0)
			return;
		
		int		controlnumber = storynum % 3;
		SetActiveexcessItem(pwndobj,controlnumber);
	}

	/// <summary>
	/// Replaces the playlist with the list DataManager converts from the given string.
	/// </summary>
	public void SaveStoryPlayData(string datastring){
		mStoryPlaylist.Clear();
		mStoryPlaylist = DataManager.getInstance().TypeSixToTwelve(datastring);
	}

	/// <summary>
	/// Story id 0 is never playable; an id beyond the playlist, or one whose entry is 0, is
	/// playable.
	/// </summary>
	public bool GetStoryIfPlay(int storyid){
		if(storyid == 0)
			return false;

		if(mStoryPlaylist.Count < storyid)
			return true;

		if(mStoryPlaylist[storyid-1] == 0)
			return true; 

		return false;
	}

}
