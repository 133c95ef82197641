/*
 * Runs the battle result window: dropped item icons fall into their slots, then the copper and
 * experience figures count up in steps, and button handlers close the fight, replay it or open
 * other windows. SetRewardAni and SetJYRewardAni queue the data. Update runs MoveItemIcon first
 * and only rolls the numbers once startUpdateText is set, which happens when an icon lands or,
 * with no icons left, once delaytime has passed since starttime. The victory and failure handlers
 * clear the fight state, decide what a dungeon fight does next, restore the screen sleep setting
 * and destroy this window.
 */
using UnityEngine;
using System.Collections.Generic;

public class FightResultUpdate : AllWndEvent
{
	/// <summary>
	/// type is the bag icon type, aimPos is the landing position, and loadtime starts the 0.8
	/// second wait before the icon appears.
	/// </summary>
	private struct moveObjStru
	{
		public int type;
		public GameObject moveObj;
		public Vector3 aimPos;
		public float loadtime;
	}
	private List<moveObjStru> moveObjlist = new List<moveObjStru>();
	/// <summary>
	/// Used only as the distance at which a falling icon stops easing and snaps to aimPos.
	/// </summary>
	private float moveSpeed = 10f+0;
	
	/// <summary>
	/// Per-step increments, set by SetRewardAni and SetJYRewardAni so that a count finishes in
	/// about rollnumber steps.
	/// </summary>
	private int addtqnum = 1;
	private int addybnum = 1;
	private int addjynum = 1;
	
	private float delaytime = 0.8f+0;
	
	private int maxTQ=0;
	private int maxYB=0;
	private int maxJY=0;
	private int currTQ=0;
	private int currYB=0;
	private int currJY=0;
	
	private float starttime = 0;
	private Transform tqtextTrans;
	private Transform jytextTrans;
	private bool startUpdateText = false;
	/// <summary>
	/// SmoothDamp velocity, shared by every falling icon.
	/// </summary>
	private float velocity = 1f;
	
	private float rollstarttime_tq = 0;
	private float rollstarttime_jy = 0;
	
	/// <summary>
	/// Seconds between count steps.
	/// </summary>
	private float rolltime = 0.1f+0;
	private int rollnumber = 15;
	
	/// <summary>
	/// Passed to NewFightManager.Replay.
	/// </summary>
	public int result = 0;
	
	private void Awake()
	{
	}
	// Use this for initialization
	void Start () 
	{
		// Update reads these two transforms on every count step.
		tqtextTrans = transform.FindChild("JL_HB_DJ/tongqian");
		jytextTrans = transform.FindChild("Dw_JL");
	}
	
	// Update is called once per frame
	void Update () 
	{
		MoveItemIcon();
		if (!startUpdateText) return;
		// maxTQ is reset to 0 once the count reaches it, which stops further label writes.
		if (maxTQ > 0)
		{
			if (currTQ < maxTQ)
			{
				if (Time.time - rollstarttime_tq >= rolltime)
				{
					currTQ += addtqnum;
					// The last step is clamped: for a total of 100 with step 7, the 15th step
					// gives 105, which is shown as 100.
					currTQ = currTQ > maxTQ?maxTQ:currTQ;
					tqtextTrans.GetComponent<UILabel>().text = "+" + currTQ;
					rollstarttime_tq = Time.time;
				}
			}else
			{
				maxTQ = 0;
			}
		}
		SetJYValue();
	}
	
	private void SetJYValue()
	{
		if (maxJY <= 0) return;
		if (currJY < maxJY)
		{
			if (Time.time - rollstarttime_jy >= rolltime)
			{
				
				currJY += addjynum;
				currJY = currJY > maxJY?maxJY:currJY;
				// Writes the experience figure into slots item1 to item5, but only where label 1
				// of that slot is non-empty.
				for(int i=1;i<6;i++)
				{
					Transform childtextTrans = jytextTrans.FindChild("item"+i);
					
					Transform temptextTrans  = childtextTrans.FindChild("1");
					
					if(temptextTrans.GetComponent<UILabel>().text!=string.Empty)
					{
						temptextTrans = childtextTrans.FindChild("jy1");
						temptextTrans.GetComponent<UILabel>().text = "+" + currJY;
						
					}					
				}
				rollstarttime_jy = Time.time;
			}
		}else
		{
			maxJY = 0;
		}
	}
	
	private void MoveItemIcon()
	{
		// With no icons queued, counting starts delaytime after starttime. starttime is 0 until
		// SetJYRewardAni sets it.
		if (moveObjlist.Count <= 0)
		{
			if (Time.time - starttime > delaytime)
				startUpdateText = true;
			return;
		}
		for (int i = 0; i < moveObjlist.Count; i++)
		{
			moveObjStru itemdata = moveObjlist[i];
			// Icons stay hidden for delaytime after being queued, then fall along y with
			// SmoothDamp over 0.15 seconds while x is snapped to the target.
			if (Time.time - itemdata.loadtime > delaytime)
			{
				GameObject tempobj = itemdata.moveObj;
				tempobj.SetActive(true);
				if (Vector3.Distance(tempobj.transform.localPosition, itemdata.aimPos) > moveSpeed)
				{
					Vector3 temppos = tempobj.transform.localPosition;
					temppos.y = Mathf.SmoothDamp(tempobj.transform.localPosition.y, itemdata.aimPos.y, ref velocity, 0.15f);

					temppos.x = itemdata.aimPos.x;
					tempobj.transform.localPosition = temppos;
				}
				else
				{
					// On landing, every type other than 1 calls ShowAddItem. The icon is then
					// destroyed and counting is allowed to start.
					if (itemdata.type == 1)
					{
					}
					else
					{
						NewFightManager.getInstance().ShowAddItem();
					}
					tempobj.transform.localPosition = itemdata.aimPos;
					Destroy(tempobj);
					moveObjlist.Remove(itemdata);
					startUpdateText = true;
					if (i == moveObjlist.Count - 1)
					{
						rollstarttime_jy = Time.time;
						rollstarttime_tq = Time.time;
					}
				}
			}
		}
	}
	
	private void FightFailEvent()
	{
		// Clears the fight. For a dungeon fight it also reloads the current team's monsters and
		// resets the camera, map and main role positions.
		NewFightManager.getInstance().ClearTempFightMess();
		GlobalObject.gbStartFight = false;
		NewFightManager.getInstance().ClearAllFightSrc();
		bool duplicate = NewFightManager.getInstance().DuplicateFight;
		if(duplicate)
		{
			int teamtype = NewFightManager.getInstance().GetCurrTeamType();
			MonsterManager.getInstatce().LoadMonsterByteam(teamtype);
			GameObject camera =  GameObject.Find("Camera");
			camera.transform.localPosition = new Vector3(GlobalObject.gCameraInitPos, 0, 0);
			GameObject tempObj = GameObject.Find("MainMapC");
			tempObj.transform.localPosition = new Vector3(-1.1f,0.61f,3f);
			RoleManager.getInstance().SetMainRoleFightPos(RoleManager.vFubRolePos);
		}
		
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		Destroy(gameObject);
	}
	
	
	
	private void FightVictoryEvent()
	{
		moveObjlist.Clear();
		NewFightManager.getInstance().ClearTempFightMess();
		GlobalObject.gbStartFight = false;
		NewFightManager.getInstance().ClearAllFightSrc();
		Debug.Log ("清除完毕");
		
		// When a story starts, the window closes here, before the dungeon logic and without
		// restoring the sleep timeout.
		if(JudgePlayStory())
		{
			Debug.Log ("播放剧情完成 释放对象");
			Destroy(gameObject);
			return;
		}
		
		bool duplicate = NewFightManager.getInstance().DuplicateFight;
		if(duplicate)
		{
			int fighttype = NewFightManager.getInstance().FightType;
			//~房间ID
			int mapid = NewFightManager.getInstance().MainSceneId;
			// Types 0 to 2 send message 515 when JudgeIfDuplicateReward is true, or else load
			// monster team fighttype + 1. Type 3 calls SureEvent, 4 always sends 515, and 5 acts
			// only on map ids above 10000. Other types just close the window.
			switch(fighttype)
			{
				case 0:
				case 1:
				case 2:
					if (NewFightManager.getInstance().JudgeIfDuplicateReward())
					{
						NewFightManager.getInstance().DuplicateFight =false;
						SocketSend.SendDataToServer("d%d%d%d", new object[] { 515, mapid, -10, (int)LeaveType.Fight_Fail });
					}
					else
					{
						MonsterManager.getInstatce().LoadMonsterByteam(fighttype + 1);
					}
					break;
				case 3:
					//~扫荡副本
					NewFightManager.getInstance().DuplicateFight =false;
					SureEvent();
					break;
				case 4:
					NewFightManager.getInstance().DuplicateFight =false;
					SocketSend.SendDataToServer("d%d%d%d", new object[] { 515, mapid, -10, (int)LeaveType.Fight_Fail });
					break;
				case 5:
					//~猎人副本
					if(GlobalObject.gCurrMapId>10000)
					{
						if (NewFightManager.getInstance().JudgeIfDuplicateReward())
						{
							NewFightManager.getInstance().ShowFightResult(1, 1);
						}
						else
						{
							NewFightManager.getInstance().DuplicateFight =false;
							SocketSend.SendDataToServer("d%d%d%d", new object[] { 515, mapid, -10, (int)LeaveType.Fight_Fail });
						}
					}
					break;
				
			}
		}
		Screen.sleepTimeout = SleepTimeout.SystemSetting;
		Destroy(gameObject);
	}
	
	private bool JudgePlayStory()
	{
		// A story plays only when JudgeIfDuplicateReward holds, the stored story id is nonzero and
		// GetStoryIfPlay returns true. The id is then cleared so the same story is not started
		// twice.
		if (!NewFightManager.getInstance().JudgeIfDuplicateReward()) return false;
		
		int playstoryid = NewFightManager.getInstance().PlayStoryId;
		if (playstoryid != 0 && StoryManager.getInstance().GetStoryIfPlay(playstoryid))
		{
			NewFightManager.getInstance().PlayStoryId = 0;
			StoryManager.getInstance().SetPlayStory(playstoryid, 2);
			return true;
		}
		return false;
	}

	private void Replay()
	{
		NewFightManager.getInstance().Replay(result);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Type 1 sets the copper total, with a step of maxnum / rollnumber rounded up and at least 1;
	/// for example, 100 gives 6 remainder 10, so 7. Any other type adds a falling item icon and
	/// uses maxnum as its slot: slot 1 sits at x -250 and each further slot 100 to the right,
	/// dropping from y 150 to -120.
	/// </summary>
	public void SetRewardAni(int type, int maxnum=0)
	{
		Vector3 aimpos = Vector3.zero;
		if(type == 1)
		{
			addtqnum = maxnum / rollnumber;
			if (maxnum % rollnumber != 0) addtqnum++;
			addtqnum = addtqnum == 0?1:addtqnum;
			maxTQ = maxnum;
		}
		else
		{
			GameObject tempobj = UIManager.AddSinglePrefabObj(transform, "AdItem_Dropout");
			tempobj.transform.localPosition = new Vector3(-250 + (maxnum - 1) * 100, 150, -1);
			GameObject effectobj = FightSkillManager.getInstance().LoadEffectRes("9000005", Vector3.zero, 1);
			if(effectobj)
			{
				effectobj.transform.parent = tempobj.transform;
				effectobj.transform.localPosition = new Vector3(0, 0, -10);
			}
			
			aimpos = new Vector3(-250 + (maxnum - 1) * 100, -120, -1);
			string spritestr = IconManager.getInstance().GetbagIconName(type);
			tempobj.GetComponentInChildren<UISprite>().spriteName = spritestr;
			
			// Stays hidden until MoveItemIcon activates it after delaytime.
			tempobj.SetActive(false);
			moveObjStru itemdata = new moveObjStru();
			itemdata.moveObj = tempobj;
			itemdata.aimPos = aimpos;
			
			itemdata.type = type;
			itemdata.loadtime = Time.time;
			moveObjlist.Add(itemdata);
		}
	}
	
	/// <summary>
	/// Same rounding as copper. It also sets starttime, which the no-icon wait in MoveItemIcon
	/// measures from.
	/// </summary>
	public void SetJYRewardAni(int jynum)
	{
		addjynum = jynum / rollnumber;
		if (jynum % rollnumber != 0) addjynum++;
		addjynum = addjynum == 0?1:addjynum;
		maxJY = jynum;
		starttime = Time.time;
	}
	//右侧按钮
	private void QhEvent()
	{
		AdUI_LB.currWndType = 0;
		GameObject tempobj = LBManager.getInstance().LoadLBWnd(GlobalObject.gMySelfId, true);
		SetCurrPos(tempobj);
	}
	
	private void JJEvent()
	{
		AdUI_LB.currWndType = 1;
		GameObject tempobj = LBManager.getInstance().LoadLBWnd(GlobalObject.gMySelfId, true);
		SetCurrPos(tempobj);
	}
	
	private void STEvent()
	{
		AdUI_RoleUpdate.currWndType = 2;
		GameObject tempobj = RoleManager.getInstance().LoadRoleWnd(GlobalObject.gMySelfId, 1, true);
		SetCurrPos(tempobj);
	}
	
	private void ZBEvent()
	{
		AdUI_RoleUpdate.currWndType = 1;
		GameObject tempobj = RoleManager.getInstance().LoadRoleWnd(GlobalObject.gMySelfId, 1, true);
		SetCurrPos(tempobj);
	}
	
	private void DYEvent()
	{
		AdUI_RoleUpdate.currWndType = 6;
		GameObject tempobj = RoleManager.getInstance().LoadRoleWnd(GlobalObject.gMySelfId, 1, true);
		SetCurrPos(tempobj);
	}
	
	private void PYEvent()
	{
		AdUI_RoleUpdate.currWndType = 5;
		GameObject tempobj = RoleManager.getInstance().LoadRoleWnd(GlobalObject.gMySelfId, 1, true);
		SetCurrPos(tempobj);
	}
	
	private void BGEvent()
	{
		GameObject tempobj = BaGManager.getInstance().LoadMainWnd();
		SetCurrPos(tempobj);
	}
	
	/// <summary>
	/// Moves an opened window 4000 lower on z, so z 0 becomes -4000; a null window is ignored.
	/// </summary>
	private void SetCurrPos(GameObject wndobj)
	{
		if(wndobj != null)
		{
			Vector3 tempPos = wndobj.transform.localPosition;
			wndobj.transform.localPosition = new Vector3(tempPos.x, tempPos.y, tempPos.z - 4000);
		}
	}
	
	/// <summary>
	/// openFight chooses between NewFightManager.OpenFightOver and LoadFightOverMess.
	/// </summary>
	private void SkipCurrFight()
	{
		if(!NewFightManager.getInstance().openFight)
		{
			NewFightManager.getInstance().LoadFightOverMess();
		}
		else
		{
			NewFightManager.getInstance().OpenFightOver();
		}
	}
}
