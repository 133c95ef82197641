/*
 * Holds monster definitions parsed from a text table and drives the roaming monster team on the
 * field map. Rows from LoadMonsterDataFromtxt go into a static table keyed by monster id.
 * LoadMonsterToList supplies a flat id list laid out as teams of nine slots, and LoadMonster or
 * LoadMonsterByteam spawns one team into a slot-keyed table. UpdateMonster then makes that team
 * wander near its anchor, startle and chase once the cached main role comes within alert range,
 * and request a battle from the server on contact. The Destroy methods tear down the spawned
 * objects and the id list, while life values are kept per monster id.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class MonsterManager : StoryFightObjClass {
	
	/// <summary>
	/// Seconds between random wander moves while the main role is outside alert range.
	/// </summary>
	const float mUpdateTime = 4;
	/// <summary>
	/// Slots per team: a slot's mMonsterPosList index is team * 9 + slot, e.g. team 1 slot 2 is
	/// index 11.
	/// </summary>
	const int mMaxMonster = 9;
	const float mAttackRange = 1.8f;
	
	/// <summary>
	/// Anchor point of each team when it is spawned directly; only teams 0 to 2 have one, and
	/// GetMonsterTeamPos returns the third.
	/// </summary>
	public Vector3[] mMonsterPos = new Vector3[3]
	{new Vector3(2f,-0.3f,-2),new Vector3(4,-0.3f,-2),new Vector3(6f,-0.3f,-2)};
	
	/// <summary>
	/// Flat list of monster ids, nine per team; 0 marks an empty slot.
	/// </summary>
	private List<int> mMonsterPosList = new List<int>();
	/// <summary>
	/// Spawned objects of the current team keyed by slot 0 to 8, not by team, so loading another
	/// team writes to the same keys.
	/// </summary>
	private Hashtable mMonsterObj=new Hashtable();
	/// <summary>
	/// mMaxLifetable and mCurrLifetable are keyed by monster id rather than slot, so monsters
	/// sharing an id share one entry.
	/// </summary>
	private Hashtable mMaxLifetable=new Hashtable();
	private Hashtable mCurrLifetable=new Hashtable();
	
	/// <summary>
	/// Set once the startle prompt has shown for the current approach; cleared on every update
	/// spent outside alert range.
	/// </summary>
	private bool isStartle = false;
	private GameObject goObj = null;
	
	/// <summary>
	/// endTime1 is the earliest time the startle prompt may appear, pushed 0.5 s ahead on every
	/// update outside alert range; endTime ends the 0.3 s pause after the prompt.
	/// </summary>
	private float endTime1 = 0;
	private float endTime = 0;
	
	/// <summary>
	/// mAlertXLen is the anchor-to-role x distance that triggers the alert; mMoveXLen is the
	/// half-width of the random wander band around mPosX.
	/// </summary>
	static float mAlertXLen = 1.5f;
	static float mMoveXLen = 0.4f;
	
	static float mCurrTime = 0;
	static float mPosX = 0;
	static int mCurrTeam = 0;
	
	static GameObject mRoleObj = null;
	static Vector3 mCenterPos = Vector3.zero;
	
	/// <summary>
	/// Cleared when a battle request is sent so the team stops updating; LoadMonsterByteam sets it
	/// again.
	/// </summary>
	public static bool mbMove = true;
	
	public struct MonsterInfoStruct
	{			
		public int    ID;				//怪物ID
		public int  Grade;				//等级
		public int    Icon;				//头像类型
		public int    Boss;				//Boss类型
		public int  Power;				//力量
		public int  Spiritforce;		//灵力
		public int  Method ;			//法术
		public int  Constitution;		//体力
		public int FamilyID;			//氏族
		public int  Skill;				//技能
		public int  Grayvalue;			//降级灰度
		
		public string Name ;			//名称
		
		public string atlas_70;
		public string icon_70 ;
		public string atlas_80;
		public string icon_80 ;
		public string atlas_200;
		public string icon_200 ;
		public string atlas_322;
		public string icon_322 ;
		
		public int height;//模型站立高度
	}

	private static Hashtable mMonsterInfoTable = new Hashtable();
	
	/// <summary>
	/// Shared instance; the definition table is static, so every instance reads the same data.
	/// </summary>
	private static MonsterManager MonsterMgr=new MonsterManager();
	public static MonsterManager getInstatce(){
		return MonsterMgr;
	}
	
	/// <summary>
	/// Matches header and value columns by index, stopping at the shorter array; unknown columns
	/// are skipped and absent ones keep default values. The row is stored under its ID, so a
	/// repeated ID replaces the earlier row and a row without an id column lands under 0.
	/// </summary>
	public void LoadMonsterDataFromtxt(string[] headstr,string[] itemstr)
	{
		MonsterInfoStruct mMapData=new MonsterInfoStruct();
		for(int i=0;i<headstr.Length;i++){
			if(i>=itemstr.Length){
				break;
			}
			switch(headstr[i]){
			case "id":
				mMapData.ID=DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "name":
				mMapData.Name=itemstr[i];
				break;
			case "icon":
				mMapData.Icon = DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "gray":
				mMapData.Grayvalue = DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "boss":
				mMapData.Boss = DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "level":
				mMapData.Grade = DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "str":
				mMapData.Power = DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "int":
				mMapData.Spiritforce = DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
				case "dex":
					mMapData.Method = DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
				case "con":
					mMapData.Constitution = DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
				case "family_id":
					mMapData.FamilyID = DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
				case "skill":
					mMapData.Skill = DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "atlas_70":
				mMapData.atlas_70=itemstr[i];
				break;
			case "icon_70":
				mMapData.icon_70=itemstr[i];
				break;
				case "atlas_80":
					mMapData.atlas_80=itemstr[i];
				break;
				case "icon_80":
					mMapData.icon_80=itemstr[i];
				break;
				case "atlas_200":
					mMapData.atlas_200=itemstr[i];
				break;
				case "icon_200":
					mMapData.icon_200=itemstr[i];
				break;
				case "atlas_322":
					mMapData.atlas_322=itemstr[i];
				break;
				case "icon_322":
					mMapData.icon_322=itemstr[i];
				break;
			case "height":
				mMapData.height = DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			}
		}
		mMonsterInfoTable[mMapData.ID]=mMapData;
	}
	
	/// <summary>
	/// Type 1 to 4 picks the 70, 80, 200 or 322 atlas and icon pair; an unknown id or any other
	/// type leaves both ref arguments unchanged.
	/// </summary>
	public void GetAtlasName(int id,int type,ref string AtlasName,ref string IconName)
	{
		if(mMonsterInfoTable[id]!=null)
		{
			MonsterInfoStruct tmpmonsterstruct = (MonsterInfoStruct)mMonsterInfoTable[id];
			switch(type)
			{
			case 1:
				AtlasName = tmpmonsterstruct.atlas_70;
				IconName = tmpmonsterstruct.icon_70;
				break;
			case 2:
				AtlasName = tmpmonsterstruct.atlas_80;
				IconName = tmpmonsterstruct.icon_80;
				break;
			case 3:
				AtlasName = tmpmonsterstruct.atlas_200;
				IconName = tmpmonsterstruct.icon_200;
				break;
			case 4:
				AtlasName = tmpmonsterstruct.atlas_322;
				IconName = tmpmonsterstruct.icon_322;
				break;
			}
		}
	}
	
	public void GetHeight(int id,ref float height)
	{
		if(mMonsterInfoTable[id]!=null)
		{
			MonsterInfoStruct tmpmonsterstruct = (MonsterInfoStruct)mMonsterInfoTable[id];
			height = tmpmonsterstruct.height;
			// Stored height is in thousandths, e.g. 1500 becomes 1.5; an unknown id leaves height
			// as passed in.
			height /= 1000;
		}
	}
	
	public MonsterInfoStruct GetMonsterInfoStru(int monsterid)
	{
		// An unknown id yields a default struct with all numbers 0 and all strings null.
		MonsterInfoStruct mMapData=new MonsterInfoStruct();
		if(mMonsterInfoTable[monsterid]!=null){
			mMapData=(MonsterInfoStruct)mMonsterInfoTable[monsterid];
		}
		return mMapData;
	}
	
	public int GetMonsterType(int id)
	{
		int type = 0;
		if(mMonsterInfoTable[id]!=null)
		{
			type=((MonsterInfoStruct)mMonsterInfoTable[id]).Boss;
		}
		return type;
	}
	
	public int GetIconId(int id)
	{
		int icon = 0;
		if(mMonsterInfoTable[id]!=null)
		{
			icon = ((MonsterInfoStruct)mMonsterInfoTable[id]).Icon;
		}
		return icon;
	}
	
	public string GetMonsterName(int id)
	{
		if(mMonsterInfoTable[id]==null)return string.Empty;
		return ((MonsterInfoStruct)mMonsterInfoTable[id]).Name;
	}
	
	public void LoadMonsterToList(List<int>monsterlist)
	{
		// Keeps the caller's list reference rather than a copy, so later changes on either side,
		// including DestroyPosList clearing it, are shared.
		mMonsterPosList = monsterlist;
	}
	
	public List<int> GetMonsterList()
	{
		return mMonsterPosList;
	}
	
	public void LoadMonster()
	{
		// Integer division makes every map id from -9999 to 9999 return here, with nothing spawned
		// and mRoleObj left as it was.
		if(GlobalObject.gCurrMapId / 10000 == 0)//部落地图,在战斗结束和宠物战斗时是不用加载怪物的
			return;
		// Team 0 is spawned first; the main role is cached afterward for the distance checks in
		// UpdateMonsterTeam.
		LoadMonsterByteam(0);
		
		mRoleObj =RoleManager.getInstance().GetMainRoleObj();
	}
	
	public void StartStoryJudge()
	{
		int storyid = TaskManager.getInstance().GetStartStroy(GlobalObject.gCurrMapId);
		// A story id of 0 means the map has no start story; SetPlayStory is called only when
		// GetStoryIfPlay returns true.
		if(storyid!=0)
		{
			bool isPlayed = StoryManager.getInstance().GetStoryIfPlay(storyid);
			if(isPlayed==true)
			{
                StoryManager.getInstance().SetPlayStory(storyid, 1);
			}
		}
	}
	
	public bool JudgeNextMonster(int team)
	{
		// True as soon as one slot of the team holds a nonzero id; false if all nine are 0 or the
		// team starts past the end of the list.
		for(int i=0;i<mMaxMonster;i++)
		{
			int pos = team * mMaxMonster + i;
			if(pos>=mMonsterPosList.Count)return false;
			if(mMonsterPosList[pos] != 0)
			{
				return true;
			}
		}
		return false;
	}
	
	public void LoadMonsterByteam(int team,int type = 0)//类型0直接加载 1加载下个场景
	{
		if(mMonsterPosList.Count == 0){return;}
		Vector3 tmpstartpos = Vector3.zero;
		for(int i=0;i<mMaxMonster;i++)
		{
			int pos = team * mMaxMonster + i;
			if(pos >= mMonsterPosList.Count)break;
			int monsterid = mMonsterPosList[pos];
			if(monsterid!=0)
			{
				// Only type 0 takes the start point from mMonsterPos[team], so team must be 0 to 2
				// there; for other types tmpstartpos stays Vector3.zero and the formation is laid
				// out around the origin.
				if(type == 0){
					tmpstartpos = mMonsterPos[team];
					tmpstartpos.z = AllObjBaseClass.GetRolePosZ(tmpstartpos.y);}
				// Slot i gets its formation offset around the start point, the same helper
				// ControlMonsterTeamMove uses when the team wanders.
				Vector3 tmppos = AllObjBaseClass.GetEnemyPosByPoint(tmpstartpos,i);
				
				var monsterobj = CreateMonsterObj(monsterid,1,tmppos);
				Vector3 itemppos = monsterobj.transform.position;
				// z is derived again from the y the spawned object actually has.
				itemppos.z = AllObjBaseClass.GetRolePosZ(itemppos.y);
				monsterobj.transform.position = itemppos;
				
				// Slots whose id is 0 are not written.
				mMonsterObj[i] = monsterobj;
				
				string tmpname = GetMonsterName(monsterid);
				// The name label is parented to the monster so it follows and is destroyed with
				// it.
				GameObject tmpgo = AllObjBaseClass.CreateSceneRoleName(tmpname,monsterobj.transform.position,i);
				tmpgo.transform.parent = monsterobj.transform;
			}
		}
		
		mbMove = true;
		mCurrTeam = team;
		mCurrTime = Time.time;
		// mPosX becomes the wander center; it is 0 when type is not 0 or no slot held a monster.
		mPosX = tmpstartpos.x;
		
		// The previous prompt is removed before another is added, so at most one is held in goObj.
		if(goObj != null)
		{
			Destroy(goObj);
			goObj = null;
		}
		if(!ActivityManager.getInstance().isInBoss())
{		goObj = UIManager.AddUIPrefabObj("Anchor_Center","AdUI_Go");
}
	}
	
	public void DestroyGoSrc()
	{
	}
	
	public Vector3 GetMonsterTeamPos()
	{
		return mMonsterPos[2];
	}
	
	public void UpdateMonster()
	{
		// Returns when nothing was spawned or DestroyObjByPos has removed every slot.
		if(mMonsterObj.Count == 0)return;
		
		UpdateMonsterTeam();
	}
	
	private void UpdateMonsterNameUI()
	{
		
	}
	
	private void UpdateMonsterTeam()
	{
		// No movement during a fight or after a battle has been requested.
		if(GlobalObject.gbStartFight==true)return;
		if(mbMove == false)return;
		Vector3 tmppos = Vector3.zero;
		float currtime = Time.time;
		Vector3 monsterpos = GetFrontMonsterPos();
		if(mRoleObj==null){return;}
		Vector3 rolepos = mRoleObj.transform.position;
		
		// World boss maps use their own timing and boss-state check instead of the alert logic
		// below.
		if(DuplicateManager.getInstance().GetDupType(GlobalObject.gCurrMapId) == (int)DuplicateManager.DupType.BwBoss)
		{
			UpdateWBossMove(currtime,monsterpos,rolepos);
			return;
		}
		
		GameObject goTmp=null;
		// Alert uses the team anchor x, not the monsters' current positions: anchor x 2 and role x
		// 3.2 differ by 1.2, below 1.5, so this branch runs.
		if(Mathf.Abs(mMonsterPos[mCurrTeam].x - rolepos.x) < mAlertXLen)
		{
			try
			{
				// On the first update in range: wait until endTime1, replace the "UI_Go" prompt
				// with the startle prompt and start the 0.3 s pause.
				if(isStartle == false)
				{
					if(Time.time<endTime1)return;
					
					GameObject goimg = GameObject.Find("UI_Go");
					if(goimg)
					{
						GameObject.Destroy(goimg);
					}
					
					goTmp = UIManager.AddUIPrefabObj("Anchor_Center","AdUI_Startle");
					isStartle = true;
					endTime = Time.time + 0.3f;
				}
				// goTmp is set only on the update that creates the prompt, so it is placed 0.3
				// above the front monster once.
				if(goTmp!=null)
				{
					goTmp.transform.position = GetFrontMonsterPos() + Vector3.up*0.3f;
				}
				if(Time.time<endTime)return;
				
				// Within 0.5 units the role stops, a monster battle is requested and mbMove is
				// cleared so the request goes out once; otherwise every monster heads straight at
				// the role.
				if(Vector3.Distance(monsterpos,rolepos) < 0.5f)
				{
					mRoleObj.GetComponent<RoleUpdate>().StopRoleMove();
					SocketSend.SendDataToServer("d%d", (int)Protocol.C2S_BeginWar,(int)Protocol.BATTLE_TYPE.Battle_Monster_Scene);
					mbMove = false;
				}
				else
				{
					ControlMonsterSingleMove(rolepos);
				}
			}
			catch(Exception)
			{
				
			}
		}
		else
		{
			// Leaving range rearms the startle prompt and delays it by 0.5 s.
			endTime1 = Time.time + 0.5f;
			isStartle = false;
			if(currtime - mCurrTime >= mUpdateTime)
			{
				// Every 4 s a new center is picked: y between -0.6 and 0.3, x within mPosX ± 0.4,
				// e.g. mPosX 4 gives 3.6 to 4.4.
				tmppos.y = UnityEngine.Random.Range(0.3f,-0.6f);
				tmppos.x = UnityEngine.Random.Range(mPosX - mMoveXLen,mPosX + mMoveXLen);
				ControlMonsterTeamMove(tmppos);
				mCurrTime = Time.time;
			}
		}
	}
	
	private void UpdateWBossMove(float updatetime,Vector3 frontpos,Vector3 rolepos)
	{
		Vector3 tmppos = Vector3.zero;
		// Startle state is reset each call, so the prompt never shows on these maps.
		endTime1 = Time.time + 0.5f;
		isStartle = false;
		// Wanders every 3 s with a wider y range of -0.6 to 0.6.
		if(updatetime - mCurrTime >= 3)
		{
			tmppos.y = UnityEngine.Random.Range(0.6f,-0.6f);
			tmppos.x = UnityEngine.Random.Range(mPosX - mMoveXLen,mPosX + mMoveXLen);
			ControlMonsterTeamMove(tmppos);
			mCurrTime = Time.time;
		}
		
		if(Vector3.Distance(frontpos,rolepos) < 0.5f)
		{
			// A boss battle is requested only when the boss state is 2 and isBossCd is false;
			// otherwise the check repeats on the next call.
			int type=ActivityManager.getInstance().GetCurrBossState();
			
			if(type==2)
			{
				if(ActivityManager.getInstance().isBossCd())return;
				mRoleObj.GetComponent<RoleUpdate>().StopRoleMove();
				SocketSend.SendDataToServer("d%d", (int)Protocol.C2S_BeginWar,(int)Protocol.BATTLE_TYPE.Battle_BossWorld_Scene);
				mbMove = false;
			}
		}
	}
	
	private void ControlMonsterSingleMove(Vector3 centerpos)
	{
		// Every monster gets the same target, so the team converges on the role.
		for(int i=0;i<mMaxMonster;i++)
		{
			GameObject go = (GameObject)mMonsterObj[i];
			if(go!=null)
			{
				go.GetComponent<MonsterUpdate>().ChangeMoveAim(centerpos);
			}
		}
	}
	
	private void ControlMonsterTeamMove(Vector3 centerpos)
	{
		for(int i=0;i<mMaxMonster;i++)
		{
			GameObject go = (GameObject)mMonsterObj[i];
			if(go!=null)
			{
				Vector3 tmppos = AllObjBaseClass.GetEnemyPosByPoint(centerpos,i);
				tmppos.z = AllObjBaseClass.GetRolePosZ(tmppos.y);
				go.GetComponent<MonsterUpdate>().ChangeMoveAim(tmppos);
			}
		}
	}
	
	private Vector3 GetFrontMonsterPos()
	{
		// The front monster is the lowest occupied slot; a missing Hashtable key reads as null,
		// and with no slot filled the team anchor is returned.
		for(int i=0;i<mMaxMonster;i++)
		{
			GameObject go = (GameObject)mMonsterObj[i];
			if(go!=null)
			{
				return go.transform.position;
			}
		}
		return mMonsterPos[mCurrTeam];
	}
	
	public void DestroyMonsterData()
	{
		// Destroys spawned objects, unloads unused assets and forces a collection, clears the id
		// list passed to LoadMonsterToList, then removes the prompt.
		DestroyMonsterTable();
		DestroyPosList();
		
		if(goObj != null)
		{
			Destroy(goObj);
			goObj = null;
		}
	}
	
	private void DestroyMonsterByteam(int team)
	{
		// team is not used: slots 0 to 8 are destroyed and the table cleared.
		for(int i=0; i<mMaxMonster; i++)
		{
			if(mMonsterObj[i]!=null)
			{	
				GameObject go = (GameObject)mMonsterObj[i];
				UnityEngine.Object.Destroy(go);
				go = null;
			}
		}
		mMonsterObj.Clear();
	}
	
	private void DestroyMonsterTable()
	{
		// Destroys every entry whatever its key before clearing the table.
		foreach(DictionaryEntry de in mMonsterObj)
		{
			GameObject go = (GameObject)de.Value;
			UnityEngine.Object.Destroy(go);
			go = null;
		}
		mMonsterObj.Clear();
		Resources.UnloadUnusedAssets();
		GC.Collect();
	}
	
	private void DestroyPosList()
	{
		if(mMonsterPosList!=null)
		{
			mMonsterPosList.Clear();
		}
	}
	
	public void DestroyObjByPos(int team,int pos)
	{
		
		// team is not used; pos is the slot key, and removing it makes GetFrontMonsterPos move on
		// to the next occupied slot.
		GameObject tmpgoobj = (GameObject)mMonsterObj[pos];
		Destroy((GameObject)mMonsterObj[pos]);
		tmpgoobj = null;
		mMonsterObj.Remove(pos);
	}
	
	public void DestroyObjByteam()
	{
		// Same teardown as DestroyMonsterTable without the asset unload and garbage collection.
		foreach(DictionaryEntry de in mMonsterObj)
		{
			GameObject go = (GameObject)de.Value;
			UnityEngine.Object.Destroy(go);
			go = null;
		}
		mMonsterObj.Clear();
	}
	
	public int GetMoserIDByPos(int team,int pos)
	{
		// An index past the end of the list gives 0, the same as an empty slot.
		int localpos = team * mMaxMonster + pos;
		if(localpos < mMonsterPosList.Count)
		{
			return mMonsterPosList[localpos];
		}
		return 0;
	}
	
	//根据队伍和位置得到怪物对象
	public GameObject GetMonserObjByPos(int team,int pos)
	{
		// Only pos is used, looked up among the current team's spawned objects.
		GameObject go = (GameObject)mMonsterObj[pos];
		return go;
	}
	
	public void SaveMaxLifeByID(int id,int maxlife,int initlife)
	{
		// A later call with the same id overwrites both values.
		mMaxLifetable[id] = maxlife;
		mCurrLifetable[id] = initlife;
	}
	
	public int GetMonserMaxLifeByID(int team,int pos)
	{
		int id = GetMoserIDByPos(team,pos);
		// Returns 0 for an empty slot or an id with no saved value.
		if(id == 0)return 0;
		if(mMaxLifetable[id] == null)return 0;
		int maxlife = (int)mMaxLifetable[id];
		return maxlife;
	}
	
	public int GetMonserInitLifeByID(int team,int pos)
	{
		int id = GetMoserIDByPos(team,pos);
		if(id == 0)return 0;
		if(mCurrLifetable[id] == null)return 0;
		int initlife = (int)mCurrLifetable[id];
		return initlife;
	}
	
	public float GetLifeRatio(int team,int pos)
	{
		// Current life divided by max, e.g. 50 of 200 gives 0.25; with no saved max it stays 1,
		// and it never drops below 0.01.
		float liferatio = 1;
		int id = GetMoserIDByPos(team,pos);
		if(mMaxLifetable[id]!=null)
		{
			int curmaxlife = (int)mMaxLifetable[id];
			int curinitlife = (int)mCurrLifetable[id];
			liferatio = (float)curinitlife/(float)curmaxlife;
		}
		
		if(liferatio <= 0.01f)liferatio = 0.01f;
		return liferatio;
	}
}
