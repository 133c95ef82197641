/*
 * Runs a turn-based battle scene through one shared instance. Battle messages are saved with
 * SaveFightMess and later taken one at a time by StartLoadFightMess, which passes them to
 * SocketReceive. Public methods such as FightAnimation, SetCurrLife, UpdateServerLife,
 * UpdateServerAnger and LoadFightBuff then move units, change life and anger bars, show buffs and
 * queue deaths. Setup runs FightPrepare, then SetFightStart (maps the team code and starts
 * resource loading), then SetFightBothPos (creates units and bars). UpdateFight finishes timed
 * phases, keeps bars and effects on their units and animates deaths. ShowFightResult builds the
 * win or loss windows from stored rewards, and ClearAllFightSrc tears the scene down.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Side 0 is the player's line and side 1 is the opponent. Side 1 holds monsters, or roles from
/// mJJEnemyTable when mCurrTeam is 3. Each side has slots 0 to 8. Many tables build a single key as
/// side * 10 + slot, so side 1 slot 4 is key 14, and with slots below 10 the keys of the two sides
/// cannot collide.
/// </summary>
public class NewFightManager : StoryFightObjClass
{
    private const int mMaxLinePos = 9;
    private int mCurrTeam = 0;
    /// <summary>
    /// Units whose life reached zero, each with its time of death. UpdateRoleDie plays their fade
    /// and then removes them. The field is static, so it is shared by the class and not tied to one
    /// instance.
    /// </summary>
    private static List<DieStru> mDieList = new List<DieStru>();
    private bool mFightReward = false;
    /// <summary>
    /// Working queue of battle messages, each a treaty id plus its payload. StartLoadFightMess
    /// consumes it from the front. LoadFightOverMess replaces it with a filtered list, and
    /// FightAnimation passes it by ref to SocketReceive, which may rewrite it.
    /// </summary>
    private static List<FightMessStru> mFightMessList = new List<FightMessStru>();
    /// <summary>
    /// Copy of every message passed to SaveFightMess. It outlives the working queue, so
    /// StartPlayFight and Replay can refill that queue from it. ClearAllFightSrc leaves it alone;
    /// ClearTempFightMess empties both lists.
    /// </summary>
    private static List<FightMessStru> mTempFightMessList = new List<FightMessStru>();
    private GameObject mFightBackground = null;
    private GameObject startFEffectObj;
    private GameObject mLowLifeWndObj = null;
    private GameObject mExitFightObj = null;
    private GameObject mFightHHWndObj = null;
    /// <summary>
    /// Time.time stamp shared by two timers in UpdateFight: the start effect removal armed by
    /// DestroyStartFightEffect and the delayed result window armed by ShowFightResult. Both timers
    /// compare it against delayTime.
    /// </summary>
    private float startFEffecttime = 0;
    private static float mStarttime = 0;
    private bool mStartDestroyEffect = false;
    private bool mShowFightOverUI = false;
    /// <summary>
    /// Result held between the two calls of ShowFightResult. UpdateFight's delayed call reads it
    /// back.
    /// </summary>
    private int mFightResult = 0;
    private GameObject mHfLeaveButObj = null;
    public bool openFight = false;
    /// <summary>
    /// Drop-out effects and items created by SetDropoutEff and SetDropoutItem. They are faded in by
    /// DropoutItemUpdate and destroyed by ClearDropoutRes.
    /// </summary>
    private List<GameObject> mDropoutObjlist = new List<GameObject>();
    /// <summary>
    /// Slot to monster GameObject on side 1 when mCurrTeam is not 3. Entries are filled by
    /// LoadMonster and removed by DestoryMonster.
    /// </summary>
    private Hashtable mMonsterObjTable = new Hashtable();
    /// <summary>
    /// Slot to side 0 unit GameObject. Entries are filled by LoadRoleAndPartner, LoadXyFightLeftObj
    /// or AddPartnerObjTotable.
    /// </summary>
    private Hashtable mPartnerObjTable = new Hashtable();
    /// <summary>
    /// Slot to side 1 role GameObject in PvP, used when mCurrTeam is 3. Entries are filled by
    /// LoadJJEnemy or by AddPartnerObjTotable with a nonzero type.
    /// </summary>
    private Hashtable mJJEnemyTable = new Hashtable();
    /// <summary>
    /// Slot to boxed LifeStru for side 0 life. LifeStru is a struct, so a value read from a
    /// Hashtable is a copy. Any change must be stored again with table[pos] = stru, as
    /// UpdateLifeValue and SetCurrLife do.
    /// </summary>
    private Hashtable mAttackLifeTable = new Hashtable();
    private Hashtable mDefensceLifeTable = new Hashtable();
    /// <summary>
    /// Slot to LifeStru for side 0 anger strips. The struct is reused here: lifeObj holds the strip
    /// object and currLife holds the anger value.
    /// </summary>
    private Hashtable mAttackAngreTable = new Hashtable();
    private Hashtable mDefensceAngreTable = new Hashtable();
    /// <summary>
    /// Buff icon display state keyed by buff id, so adding the same buff id again replaces the
    /// earlier entry.
    /// </summary>
    private Hashtable mFightBufftable = new Hashtable();
    //记录战斗双方总血量
    private Hashtable mLeftMaxLifetable = new Hashtable();
    private Hashtable mRightMaxLifetable = new Hashtable();
    private Hashtable mLeftLifetable = new Hashtable();
    private Hashtable mRightLifetable = new Hashtable();
    /// <summary>
    /// Anger effects keyed by side * 10 + slot. Each EffectStru pairs the effect with the unit it
    /// follows in UpdateAngreStrip.
    /// </summary>
    private Hashtable mNuqiEffecttable = new Hashtable();
    /// <summary>
    /// Effect objects keyed by side 1 slot. UpdateBossEffect moves them onto the monster at that
    /// slot, and SavetoDielist destroys them when that slot dies.
    /// </summary>
    private Hashtable BossEffecttable = new Hashtable();
    /// <summary>
    /// Owner ids of the fighting sides: index 0 is the left team and index 1 the right. Team names,
    /// line-ups and professions are looked up from these ids. StartPlayFight adds one entry;
    /// ShowFightResult and ClearAllFightSrc empty the list.
    /// </summary>
    private List<int> FightObjlist = new List<int>();

    /// <summary>
    /// The single shared instance returned by getInstance. Several methods call through it even
    /// from inside the class.
    /// </summary>
    private static NewFightManager mfightMgr = new NewFightManager();
    private bool isReplay = false;
    private FightRewardStru mRewarddata = new FightRewardStru();
    private FightRewardStru mDuplicateRewardStru = new FightRewardStru();
    public static int teamNum = 0;
    public  static float FightSpeed = 1;
    public static float NextFightTime = 1.5f;
    /// <summary>
    /// Number of segments the life bar steps through. SetLifeValue rounds current life up to whole
    /// segments of maxLife / LifeDivide.
    /// </summary>
    public int LifeDivide = 20;
    private List<Transform> mRewardItemlist = new List<Transform>();
    private Hashtable hurtValueTable = new Hashtable();
    /// <summary>
    /// Step per call used by the death fade in UpdateRoleDie and, halved, by the drop-out fade-in.
    /// </summary>
    private float alphaSpeed = 0.01f;
    /// <summary>
    /// Seconds the two timers in UpdateFight wait before firing. Each timer resets it to 1.5 after
    /// it fires. LoadFightOverMess sets it to 0 so the result shows without waiting.
    /// </summary>
    public float delayTime = 1.5f;
    /// <summary>
    /// Last anger value per side * 10 + slot, written by UpdateAngreValue. UpdateAnger and
    /// CreateAngreStripObj read it to draw the bars.
    /// </summary>
    private Hashtable angretable = new Hashtable();
    private GameObject zdslWndObj = null;
    private int star;
    /// <summary>
    /// Keys (side * 10 + slot) saved by SaveFanjObjPos and checked by SetFjControl. Duplicates are
    /// allowed.
    /// </summary>
    private List<int> mFanjPoslist = new List<int>();
    private int tempPos = -1;
    /// <summary>
    /// Full width of the life bar foreground. CreateLifeStripObj scales it by the monster life
    /// ratio; SetLifeValue caps its width at the literal 80.
    /// </summary>
    private int maxlifebar = 80;
    public static NewFightManager getInstance()
    {
        return mfightMgr;
    }

    public bool FightStartPrepare
    {
        get;
        set;
    }

    public int MainSceneId
    {
        get;
        set;
    }

    public int FightType
    {
        get;
        set;
    }

    public bool DuplicateFight
    {
        get;
        set;
    }

    public int TaskUpdateId
    {
        get;
        set;
    }

    public int PlayStoryId
    {
        get;
        set;
    }


    /// <summary>
    /// Restarts playback of the last saved battle. ClearAllFightSrc empties the working queue but
    /// not mTempFightMessList, so the saved copy is appended back and StartLoadFightMess dispatches
    /// the first messages. The leave button's handler name depends on result: 0 selects
    /// FightFailEvent, anything else FightVictoryEvent. UpdateFight then runs once directly.
    /// </summary>
    public void Replay(int result)
    {
        isReplay = true;
        GlobalObject.gbStartFight = true;
        ClearAllFightSrc(); 
        foreach (FightMessStru fightStru in mTempFightMessList)
        {
            mFightMessList.Add(fightStru);
        }
        StartLoadFightMess();

        mHfLeaveButObj = UIManager.AddSinglePrefabObj("Anchor_TopRight", "AdButton_Leave");
        mHfLeaveButObj.transform.localPosition = new Vector3(-10, -20, -5000);
        if (result == 0)
        {
            mHfLeaveButObj.GetComponent<AdButtonUpdate>().FunctionName = "FightFailEvent";
        }
        else 
        {
            mHfLeaveButObj.GetComponent<AdButtonUpdate>().FunctionName = "FightVictoryEvent";
        }
        UpdateFight();
        
    }

    /// <summary>
    /// Starts the battle with the openFight flag set. With openFight, LoadFightBackimage uses
    /// background 17 and LoadRoleAndPartner uses the own role's sex and school. An empty saved list
    /// makes this return before anything changes. The id 11150 is appended to FightObjlist, so with
    /// an empty list it becomes FightObjlist[0] for side 0 lookups. Unlike Replay, the working
    /// queue is not cleared first, so messages already in it run before the appended copy.
    /// </summary>
    public void StartPlayFight()
    {
        if (mTempFightMessList.Count <= 0)
        {
            return;
        }
        openFight = true;
        AddFightObjId(11150);
        GlobalObject.gbStartFight = true;
        foreach (FightMessStru fightStru in mTempFightMessList)
        {
            mFightMessList.Add(fightStru);
        }
        StartLoadFightMess();
    }

    /// <summary>
    /// Removes the leave button that Replay creates. ShowFightResult calls this before it builds
    /// the result window.
    /// </summary>
    public void ClearLeaveBut()
    {
        UnityEngine.Object.Destroy(mHfLeaveButObj);
        mHfLeaveButObj = null;
    } 

    /// <summary>
    /// Does nothing until gbStartFight is set. Timing uses Time.time, but the death fade and
    /// low-life pulse step a fixed amount per call, so their speed depends on how often this runs.
    /// The two timers fire first, then bars, effects and deaths are updated.
    /// </summary>
    public void UpdateFight()
    {
        if (!GlobalObject.gbStartFight)
        {
            return;
        }
        // Start effect timer: delayTime seconds after DestroyStartFightEffect, the effect is
        // removed and playback resumes.
        if (mStartDestroyEffect && (Time.time - startFEffecttime) > delayTime)
        {
            Destroy(startFEffectObj);
            startFEffectObj = null;
            mStartDestroyEffect = false;
            delayTime = 1.5f;
            // Resumes the message queue, which SetLoadFigthRes or a pausing treaty left waiting.
            StartLoadFightMess(); 
        }
        // Result timer armed by ShowFightResult's first call.
        if (mShowFightOverUI && (Time.time - startFEffecttime > delayTime))
        {
            // This call gets past ShowFightResult's delay check because mShowFightOverUI is still
            // true. The flag is cleared only after the call returns, on the next line.
            ShowFightResult(mFightResult);
            mShowFightOverUI = false;
            delayTime = 1.5f;
        }
        UpdateFightLife();
        UpdateAngreStrip();
        BufferUpdate();
        UpdateBossEffect();
        UpdateRoleDie();
        Updatelowlife();
    }


    /// <summary>
    /// Moves each stored boss effect to the position of the monster at the same slot, checking
    /// slots 0 to 8. An entry is removed in SavetoDielist when that side 1 slot dies.
    /// </summary>
    private void UpdateBossEffect()
    {
        for (int i = 0; i < 9; i++)
        {
            if (BossEffecttable[i] != null)
            {
               GameObject effectobj = (GameObject)BossEffecttable[i];
               GameObject objA = GetMonsterObj(i);
               effectobj.transform.position = objA.transform.position;
            }
        }
    }

    /// <summary>
    /// Repositions life strips above their units. The height offset comes from a sprite id. For
    /// side 0 it is the partner icon of the role at that slot in the own line-up. For side 1 it is
    /// the PvP enemy's partner icon, or, against monsters, the value from GetMoserIDByPos for the
    /// current team.
    /// </summary>
    private void UpdateFightLife()
    {
        foreach (DictionaryEntry Life in mAttackLifeTable)
        {
            GameObject lineobj = GetPartnerObj((int)Life.Key);
                
            int roleid = PartnerManager.GetFightLinePosid((int)Life.Key, GlobalObject.gMySelfId);
            int spriteid = PartnerManager.GetPartnerIconId(roleid);
            LifeStru lifeStru = (LifeStru)Life.Value;
            ChangeObjLifestripPos(lineobj, lifeStru.lifeObj, spriteid);
        }

        foreach (DictionaryEntry Life in mDefensceLifeTable)
        {
            GameObject lineobj = null;
            int spriteid = 0;
            if (mCurrTeam == 3)
            {
                lineobj = GetEnemyObj((int)Life.Key);
                // The enemy owner is FightObjlist[1]. GetFightObjId returns 0 when the list is
                // shorter.
                int enemyid = GetFightObjId(1);
                int roleid = PartnerManager.GetFightLinePosid((int)Life.Key, enemyid);
                spriteid = PartnerManager.GetPartnerIconId(roleid);
            }
            else
            {
                lineobj = GetMonsterObj((int)Life.Key);
                spriteid = MonsterManager.getInstatce().GetMoserIDByPos(mCurrTeam, (int)Life.Key);
            }
            
            LifeStru lifeStru = (LifeStru)Life.Value;
            ChangeObjLifestripPos(lineobj, lifeStru.lifeObj, spriteid);
        }
    }

    /// <summary>
    /// Same placement as UpdateFightLife for anger strips. Passing type 1 puts each strip 0.02
    /// below where a life strip would go. Afterwards the anger effects are moved onto their units.
    /// </summary>
    private void UpdateAngreStrip()
    {
        foreach (DictionaryEntry Life in mAttackAngreTable)
        {
            GameObject lineobj = GetPartnerObj((int)Life.Key);
            int roleid = PartnerManager.GetFightLinePosid((int)Life.Key, GlobalObject.gMySelfId);
            int spriteid = PartnerManager.GetPartnerIconId(roleid);
            LifeStru lifeStru = (LifeStru)Life.Value;
            ChangeObjLifestripPos(lineobj, lifeStru.lifeObj, spriteid, 1);
        }

        foreach (DictionaryEntry Life in mDefensceAngreTable)
        {
            GameObject lineobj = null;
            int spriteid = 0;
            if (mCurrTeam == 3)
            {
                lineobj = GetEnemyObj((int)Life.Key);
                int enemyid = GetFightObjId(1);
                int roleid = PartnerManager.GetFightLinePosid((int)Life.Key, enemyid);
                spriteid = PartnerManager.GetPartnerIconId(roleid);
            }
            else
            {
                lineobj = GetMonsterObj((int)Life.Key);
                spriteid = MonsterManager.getInstatce().GetMoserIDByPos(mCurrTeam, (int)Life.Key);
            }
            LifeStru lifeStru = (LifeStru)Life.Value;
            ChangeObjLifestripPos(lineobj, lifeStru.lifeObj, spriteid, 1);
        }
        // Each anger effect is moved to its stored unit, with z lowered by 5 on Android and by 1
        // elsewhere. Entries whose effect or unit has been destroyed are skipped.
        foreach (DictionaryEntry de in mNuqiEffecttable)
        {
            EffectStru estru = (EffectStru)de.Value;
            if (estru.effectobj && estru.stateobj)
            {
                Vector3 pos = estru.stateobj.transform.position;
                if (ControlPlatform.Plat_Android)
                {
                    pos.z -= 5;
                }
                else
                {
                    pos.z -= 1;
                }
                estru.effectobj.transform.position = pos;
            }
        }
    }

    /// <summary>
    /// Places a strip at the unit's world position, raised by the sprite height of iconid plus 0.07
    /// on Android or 0.025 elsewhere; type 1 subtracts a further 0.02. Example on Android with
    /// height 0.3: a life strip goes to y + 0.37 and an anger strip to y + 0.35. If the unit is
    /// missing, the strip stays where it was.
    /// </summary>
    private void ChangeObjLifestripPos(GameObject currobj, GameObject lifeobj, int iconid,int type = 0)
    {
        Vector3 showPos = Vector3.zero; 
        if (currobj)
        {
            showPos = currobj.transform.position;
            float spriteheight = MySpriteManager.getInstance().GetSpriteHeight(iconid);
            if (ControlPlatform.Plat_Android)
            {
                spriteheight += 0.07f;
            }
            else
            {
                spriteheight += 0.025f;
            }
            if (type == 1)
            {
                spriteheight -= 0.02f;
            }
            showPos.y += spriteheight;
            if (lifeobj)
            {
                lifeobj.transform.position = showPos;
            }
        }
    }


    /// <summary>
    /// First step of a battle. It records the type, clears the reward flag and stops the main role.
    /// </summary>
    public void FightPrepare(int type)
    {
        FightStartPrepare = true;
        FightType = type;
        mFightReward = false;
        // Types 3 and 4 set JJCManager.startJJ to 1.
        if (type == 3 || type == 4)
        {
            JJCManager.startJJ = 1;
        }

        Camera camera = CameraManager.getInstance().mainCameraObj.camera;
        // Caches the camera's x in mCameraPos. SetLoadFigthRes places the start effect and the
        // loading window at this x.
        mCameraPos = camera.transform.position.x;
        RoleManager.getInstance().StopMainRoleMove();
        // Type 9 keeps the team monsters already in the scene; other types destroy them through
        // MonsterManager.
        if (type != 9)
        {
            MonsterManager.getInstatce().DestroyObjByteam();
            
        }
        // Keeps the device screen awake for the battle.
        Screen.sleepTimeout = (int)SleepTimeout.NeverSleep;
    }

    /// <summary>
    /// Arms the first UpdateFight timer. Once delayTime seconds pass, the start effect is destroyed
    /// and message playback resumes.
    /// </summary>
    public void DestroyStartFightEffect()
    {
        mStartDestroyEffect = true;
        startFEffecttime = Time.time;
        
    }

    /// <summary>
    /// Cancels both UpdateFight timers without touching the start effect or any window.
    /// </summary>
    public void SetStartControl()
    {
        mStartDestroyEffect = false;
        mShowFightOverUI = false;
    }

    /// <summary>
    /// Shows the start effect, then opens the loading window with the list of effects and unit
    /// resources this battle needs.
    /// </summary>
    private void SetLoadFigthRes()
    {
        // Resets tempPos to -1 at the start of each load.
        tempPos = -1;
        UIManager.DestroyAllWnd();
        startFEffectObj = FightSkillManager.getInstance().LoadEffectRes("battlescenes", new Vector3(mCameraPos, 0, -100), 1);
        startFEffectObj.GetComponent<EffectTimeUpdate>().playtime = 1.0f;
        startFEffectObj.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        // Starts from the effect names that SocketReceive finds in the queued messages; names are
        // appended below.
        List<string> effectlist = SocketReceive.GetFightEffectName(mFightMessList);
        // Covers both sides and nine slots and adds two profession resources for each occupied
        // slot. Empty slots give profession 0 and are skipped.
        for (int i = 0; i <2 ; i++) 
        {
            for (int j = 0; j < 9; j++)
            {
                int profession = this.GetFightProfession(i, j);
                if (profession == 0)
                    continue;
                string propName = FightSkillManager.getInstance().GetProfession(profession, 1);
                effectlist.Add(propName);
                propName = FightSkillManager.getInstance().GetProfession(profession, 2);
                effectlist.Add(propName);
            }
        }
        effectlist.Add("gedan"); //添加死亡图集
        effectlist.Add("shouji"); //添加死亡图集
        effectlist.Add("9000012"); //暴击
        effectlist.Add("9000009"); //怒气特效
        effectlist.Add("9000004"); //怪物出场

        // The loading window receives the effect names, the unit resource names for this FightType
        // and loading type 2. With openFight, 14 is added to its copylist.
        GameObject loadingObj = UIManager.AddUIPrefabObj("Anchor_Center", "Ad_ResLoading");
        loadingObj.transform.localPosition = new Vector3(mCameraPos, -200, -4500);
        loadingObj.GetComponent<LoadResUpdate>().effectlist = effectlist;
        loadingObj.GetComponent<LoadResUpdate>().objnamelist = GetFightObjname(FightType);
        loadingObj.GetComponent<LoadResUpdate>().loadingtype = 2;
        if (openFight)
        {
            loadingObj.GetComponent<LoadResUpdate>().copylist.Add(14);
        }
    }

    /// <summary>
    /// Builds the unit resource names to load. Each nonzero monster id adds "monster_" plus its
    /// icon id, so icon 305 gives "monster_305". Type 5 then adds friend line member ids from
    /// XyCgManager; other types add the partner prefab names from PartnerManager.
    /// </summary>
    private List<string> GetFightObjname(int type) 
    {
        List<string> resList = new List<string>();
        List<int> monsterlist = MonsterManager.getInstatce().GetMonsterList();
        for (int i = 0; i < monsterlist.Count; i++)
        {
            if (monsterlist[i] != 0)
            {
                int pic = MonsterManager.getInstatce().GetIconId(monsterlist[i]);
                resList.Add("monster_" + pic);
            }
        }
        if (type == 5)
        {
            List<string> friendlist = XyCgManager.getInstance().GetLineMemberId();
            for (int i = 0; i < friendlist.Count; i++)
            {
                resList.Add(friendlist[i]);
            }
        }
        else
        {
            List<string> partnerlist = PartnerManager.GetLineAllPrefabname();
            for (int i = 0; i < partnerlist.Count; i++)
            {
                resList.Add(partnerlist[i]);
            }
        }
        return resList;
    }

    /// <summary>
    /// Maps the incoming team code to mCurrTeam: 4 becomes 3, which means roles on side 1; 9
    /// becomes 0; other values pass through, so 2 stays 2. It clears FightStartPrepare, marks the
    /// battle started and starts resource loading.
    /// </summary>
    public void SetFightStart(int team)
    {
        FightStartPrepare = false;
        GlobalObject.gbStartFight = true;
        if (team == 4)
        {
            mCurrTeam = 3;
        }
        else if (team == 9)
        {
            mCurrTeam = 0;
        }
        else
        {
            mCurrTeam = team;
        }

        SetLoadFigthRes();
    }

    /// <summary>
    /// Builds the field after loading. It clears windows, recreates the header, creates units and
    /// their bars for both sides according to mCurrTeam, then redraws anger bars for all 18 slots.
    /// Values of mCurrTeam outside 0 to 3 create no units. Nothing happens before gbStartFight is
    /// set.
    /// </summary>
    public void SetFightBothPos()
    {
        if (!GlobalObject.gbStartFight)
        {
            return;
        }
        UIManager.DestroyAllWnd();
        loadHuiHeUI();
        switch (mCurrTeam)
        {
            case 0:
            case 1:
            case 2:
                // FightType 5 fills side 0 from the XyCgManager line-up instead of the own partner
                // line.
                if (FightType != 5)
                {
                    LoadRoleAndPartner();
                }
                else
                {
                    LoadXyFightLeftObj();
                }
                LoadMonster();
                break;
            case 3:
                LoadRoleAndPartner();
                LoadJJEnemy();
                break;
        }

        // UpdateAnger skips slots without a stored anger value, so empty slots cost nothing here.
        for (int i = 0; i < 9;i++)
        {
            UpdateAnger(0, i);
            UpdateAnger(1, i);
        }
    }


    /// <summary>
    /// Death animation. An entry waits 0.1 s after its death time; then its anger effect and both
    /// strips are removed, and its sprite shrinks a step per call until it is narrow enough to
    /// destroy. Entries whose sprite child or PackedSprite cannot be found stay in the list.
    /// </summary>
    private void UpdateRoleDie()
    {
        if (mDieList.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < mDieList.Count; i++)
        {
            DieStru dieStru = mDieList[i];
            if (Time.time - dieStru.dietime > 0.1f)
            {
                // Anger effects are keyed by side * 10 + slot, unlike the strip tables, which are
                // keyed by slot.
                int keyValue = 10 * dieStru.line + dieStru.pos;
               
                DestoryNuqiEffect(keyValue);
                DestroyLifeStrip(dieStru.line, dieStru.pos);
                if (dieStru.obj)
                {
                    bool bmainRole = GetIfMainrolebypos(dieStru.line, dieStru.pos);
                    // The main role's sprite child is "waitfight"; other units use "wait".
                    string strName = bmainRole ? "waitfight" : "wait";
                    Transform stateTrans = dieStru.obj.transform.FindChild(strName);
                    if (stateTrans != null)
                    {
                        PackedSprite pSprite = stateTrans.GetComponent<PackedSprite>();
                        if (pSprite != null)
                        {
                            Color scolor = pSprite.color;
                            Vector3 scale = pSprite.transform.localScale;
                            Vector3 pos = pSprite.transform.localPosition;
                            // Each call the sprite loses 0.02 alpha, narrows by 0.06, grows 0.06
                            // taller and rises 0.06. From a width scale of 1 this takes about
                            // fifteen calls before the else branch runs.
                            if (scale.x > 0.1f)
                            {
                                scolor.a -= alphaSpeed * 2;
                                pSprite.SetColor(scolor);
                                scale.x -= alphaSpeed * 6;
                                scale.y += alphaSpeed * 6;
                                pSprite.transform.localScale = scale;
                                pos.y += alphaSpeed * 6;
                                pSprite.transform.localPosition = pos;
                            }
                            else
                            {
                                // Once the sprite is narrow, buff icons and buff effects at that
                                // slot are destroyed, the entry leaves mDieList and ClearDieObj
                                // destroys the unit object.
                                FightBuffManager.getInstance().DestroyIconBypos(dieStru.line, dieStru.pos);
                                FightBuffManager.getInstance().DestroyBufferBypos(dieStru.line, dieStru.pos);
                                dieStru.obj = null;
                                mDieList.Remove(dieStru);
                                ClearDieObj(dieStru.line, dieStru.pos);
                            }
                        }
                    }
                }
            }
        }
    }


    /// <summary>
    /// 更新血量和怒气值
    /// </summary>
    /// <param name="attackobj">Attackobj.</param>
    /// <param name="pos">Position.</param>
    /// <param name="life">Life.</param>
    /// <param name="anger">Anger.</param>
    public void ChangeAngerAndLife(int attackobj,int pos,int life,int anger)
    {
        // Stores life as both the maximum and the current life for the slot. Anger is stored
        // without redrawing; UpdateAnger or CreateAngreStripObj draws it later.
        UpdateLifeValue(attackobj, life, life, pos);
        UpdateAngreValue(attackobj, pos, anger);
    }
    /// <summary>
    /// 保存怒气值的属性
    /// </summary>
    /// <param name="attack">Attack.</param>
    /// <param name="pos">Position.</param>
    /// <param name="angre">Angre.</param>
    private void UpdateAngreValue(int attack,int pos,int angre)
    {
        // Stores the value only; the bar does not change until UpdateAnger runs for this slot.
        int keyvalue = attack * 10 + pos;
        angretable[keyvalue] = angre;
    }

    /// <summary>
    /// Redraws a slot's anger bar from angretable. A slot with no stored value is left untouched.
    /// </summary>
    public void UpdateAnger(int attack,int pos)
    {
        int keyvalue = attack * 10 + pos;
        if (angretable[keyvalue] != null)
        {
            int anger = (int)angretable[keyvalue];
            ChangeAngerColor(attack, pos, anger);
        }
    }

    /// <summary>
    /// 改变当前怒气条颜色。
    /// </summary>
    /// <param name="attack">Attack.</param>
    /// <param name="pos">Position.</param>
    /// <param name="angervalue">Angervalue.</param>
    private void ChangeAngerColor(int attack,int pos,int angervalue)
    {
        // Finds the slot's anger strip in the side's table. Slots without a strip are skipped, so
        // anger can be stored before the strip exists.
        GameObject lifeObj = null;
        if (attack == 0)
        {
            if (mAttackAngreTable[pos] != null)
            {
                LifeStru lifeStru = (LifeStru)mAttackAngreTable[pos];
                lifeObj = lifeStru.lifeObj;
            }
        }
        else
        {
            if (mDefensceAngreTable[pos] != null)
            {
                LifeStru lifeStru = (LifeStru)mDefensceAngreTable[pos];
                lifeObj = lifeStru.lifeObj;
            }
        }

        if (lifeObj != null)
        {
            // SetAngerColor expects both BackColor and ForeColor children on the strip.
            Transform backObj = lifeObj.transform.FindChild("BackColor");
            Transform foreObj = lifeObj.transform.FindChild("ForeColor");
            SetAngerColor(attack, pos, backObj, foreObj, angervalue);
        }
    }

    /// <summary>
    /// Replaces any anger effect at the slot with a new one loaded at the unit's position. The unit
    /// is remembered so UpdateAngreStrip keeps the effect on it. If GetFightObj finds no unit, no
    /// new effect is made, but the old one is still removed.
    /// </summary>
    private void AddNuqiEffect(int attack,int pos,string nuqiname)
    {
        int keyvalue = attack * 10 + pos;
        DestoryNuqiEffect(keyvalue);
        GameObject roleObj = getInstance().GetFightObj(attack, pos);
        if (roleObj)
        {
            Vector3 pScale = roleObj.transform.position;
            GameObject nuqiObj = FightSkillManager.getInstance().LoadEffectRes(nuqiname, pScale, 1);
            EffectStru effectStru;
            effectStru.stateobj = roleObj;
            effectStru.effectobj = nuqiObj;
            mNuqiEffecttable[keyvalue] = effectStru;
        }
    }

    /// <summary>
    /// Besides destroying the effect, this runs Resources.UnloadUnusedAssets and GC.Collect. A key
    /// with no stored effect skips all three.
    /// </summary>
    private void DestoryNuqiEffect(int keyvalue)
    {
        if (mNuqiEffecttable[keyvalue] != null)
        {
            Destroy(((EffectStru)mNuqiEffecttable[keyvalue]).effectobj);
            mNuqiEffecttable.Remove(keyvalue);
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
    }

    /// <summary>
    /// Draws anger in tiers of 100 on a bar 74 wide and 4 high. Up to 100 the fore is green over a
    /// collapsed back; 101 to 200 is blue over green; above 200 is purple over blue, with the
    /// excess capped at 100. Width is 0.74 per point into the tier, so anger 60 gives 44.4 and both
    /// 150 and 250 give 37.
    /// </summary>
    private void SetAngerColor(int attack,int pos,Transform backtrans,Transform foretrans,int anger)
    {
        float angerbarw = 74;
        float angerbarh = 4;
        if (anger > 200)
        {
            // From 100 upward the anger effect is loaded. AddNuqiEffect first destroys the
            // previous one, so every redraw at this level creates a fresh effect.
            AddNuqiEffect(attack, pos, "9000009");
            backtrans.GetComponent<UISlicedSprite>().spriteName = "F_nq_blue";
            foretrans.GetComponent<UISlicedSprite>().spriteName = "F_nq_purple";
            int width = anger - 200;
            if (width > 100)
            {
                width = 100;
            }
            foretrans.localScale = new Vector3(angerbarw / 100 * width, angerbarh, 1);
        }
        else if (anger > 100)
        {
            AddNuqiEffect(attack, pos, "9000009");
            backtrans.GetComponent<UISlicedSprite>().spriteName = "F_nq_green";
            foretrans.GetComponent<UISlicedSprite>().spriteName = "F_nq_blue";
            foretrans.localScale = new Vector3(angerbarw / 100 * (anger - 100), angerbarh, 1);
        }
        else
        {
            if (anger == 100)
            {
                AddNuqiEffect(attack, pos, "9000009");
            }
            else
            {
                // Below 100 the slot's anger effect is removed.
                int keyValue = attack * 10 + pos;
                DestoryNuqiEffect(keyValue);
            }
            foretrans.GetComponent<UISlicedSprite>().spriteName = "F_nq_green";
            float width = (float)anger;
            // Zero or negative anger uses a width of 1e-05 rather than 0. The back is set to that
            // width too, leaving only the green fore visible.
            if (width <= 0)
            {
                width = 1e-05f;
            }
            float pwidth = (angerbarw / 100 * width);
            pwidth = pwidth > angerbarw ? angerbarw : pwidth;
            backtrans.localScale = new Vector3(1e-05f, angerbarh, 1);
            foretrans.localScale = new Vector3(pwidth, angerbarh, 1);
        }

    }

    /// <summary>
    /// 清除已死亡的对象
    /// </summary>
    /// <param name="line">Line.</param>
    /// <param name="pos">Position.</param>
    private void ClearDieObj(int line,int pos)
    {
        // Side 0 destroys the partner object. Side 1 destroys the PvP enemy when mCurrTeam is 3,
        // or the monster otherwise. The object is also removed from its table.
        if (line == 0)
        {
            DestoryPartner(pos);
        }
        else
        {
            if (mCurrTeam == 3)
            {
                DestoryJJEnemy(pos);
            }
            else
            {
                DestoryMonster(pos);
            }
        }
    }

    /// <summary>
    /// Records a slot as side * 10 + slot. DestroyFanjObjPos removes one matching entry, so a slot
    /// saved twice needs two removals.
    /// </summary>
    public void SaveFanjObjPos(int lines,int pos)
    {
        int keyvalue = lines * 10 + pos;
        mFanjPoslist.Add(keyvalue);
    }

    public void DestroyFanjObjPos(int lines,int pos)
    {
        int keyvalue = lines * 10 + pos;
        mFanjPoslist.Remove(keyvalue);
    }

    /// <summary>
    /// Sets control to true when either the attacker's key or the defender's key is in
    /// mFanjPoslist. It never sets false, so the caller's starting value stays when neither key
    /// matches.
    /// </summary>
    private void SetFjControl(int attack, int attackpos, int def, int defpos, ref bool control)
    {
        int attackenkey = attack * 10 + attackpos;
        int defenceenkey = def * 10 + defpos;
        for (int i = 0; i < mFanjPoslist.Count; i++)
        {
            int tempvalue = mFanjPoslist[i];
            if (attackenkey == tempvalue)
            {
                control = true;
                break;
            }
            else if (defenceenkey == tempvalue)
            {
                control = true;
                break;
            }
        }
    }

    /// <summary>
    /// Starts the attack animation for one message. attackside and beattackside are sides 0 or 1,
    /// and attackpos and beattackpos are slots. The attacker's update component receives the target
    /// object, both slots, result and two hurt values.
    /// </summary>
    public void FightAnimation(int attackside, int beattackside, int attackpos, int beattackpos, 
        int result, int attacktype, int hurt1, int hurt2)
    {
        bool hurt = false;
        // A hurt2 of -999 forces the hurt flag. Otherwise SocketReceive decides from the queued
        // messages and the four positions.
        if (hurt2 == -999)
        {
            hurt = true;
        }
        else
        {
            hurt = SocketReceive.JudgeNextFightPos(mFightMessList, attackside, attackpos, beattackside, beattackpos);
        }

        int skiid = FightSkillManager.getInstance().GetSTid(attackside, attackpos);

        // For skills other than 5130 and 0, SocketReceive receives the queue by ref and may
        // rewrite it before the attack starts.
        if (skiid != 5130 && skiid != 0)
        {
            SocketReceive.ControlAttMess(ref mFightMessList, attackside, attackpos, beattackside, beattackpos);
        }
        // Side 0 attacks with its partner object through RoleUpdate. Side 1 attacks through
        // RoleUpdate in PvP, or through MonsterUpdate.StartAttackline against monsters.
        if (attackside == 0)
        {
            GameObject roleObj = GetPartnerObj(attackpos);
            if (beattackside == 0)
            {
                roleObj.GetComponent<RoleUpdate>().StartAttackdata(roleObj, attackpos, 0, 0, beattackpos, result, hurt1, hurt2, hurt);
            }
            else
            {
                if (mCurrTeam == 3)
                {
                    GameObject enemyObj = GetEnemyObj(beattackpos);
                    if (enemyObj)
                    {
                        if (roleObj)
                        {
                            roleObj.GetComponent<RoleUpdate>().StartAttackdata(enemyObj, attackpos, 0, 1, beattackpos, result, hurt1, hurt2, hurt);
                        }
                        else
                        {
                            // When the attacker or target object is gone, no animation runs and
                            // the next queued message is dispatched instead, so playback does not
                            // stall.
                            StartLoadFightMess();
                        }
                    }
                    else
                    {
                        StartLoadFightMess();
                    }
                }
                else
                {
                    if (roleObj != null)
                    {
                        GameObject monsterObj = GetMonsterObj(beattackpos);
                        if (monsterObj)
                        {
                            roleObj.GetComponent<RoleUpdate>().StartAttackdata(monsterObj, attackpos, 0, 1, beattackpos, result, hurt1, hurt2, hurt);
                        }
                        else
                        {
                            StartLoadFightMess();
                        }
                    }
                    else
                    {
                        StartLoadFightMess();
                    }
                }
            }
        }
        else
        {
            GameObject monsterObj = null;
            // Side 1 hitting its own side passes the attacker object itself as the target object.
            if (beattackside == 1)
            {
                if (mCurrTeam == 3)
                {
                    monsterObj = GetEnemyObj(attackpos);
                    if (monsterObj)
                    {
                        monsterObj.GetComponent<RoleUpdate>().StartAttackdata(monsterObj, attackpos, 1, 1, beattackpos, result, hurt1, hurt2, hurt);
                    }
                }
                else
                {
                    monsterObj = GetMonsterObj(attackpos);
                    if (monsterObj)
                    {
                        monsterObj.GetComponent<MonsterUpdate>().StartAttackline(monsterObj, attackpos, 1, 1, beattackpos, result, hurt1, hurt2, hurt);
                    }
                }
            }
            else
            {
                if (mCurrTeam == 3)
                {
                    monsterObj = GetEnemyObj(attackpos);
                    if (monsterObj != null)
                    {
                        GameObject backObj = GetPartnerObj(beattackpos);
                        if (backObj)
                        {
                            monsterObj.GetComponent<RoleUpdate>().StartAttackdata(backObj, attackpos, 1, 0, beattackpos, result, hurt1, hurt2, hurt);
                        }
                        else
                        {
                            StartLoadFightMess();
                        }
                    }
                    else
                    {
                        StartLoadFightMess();
                    }
                }
                else
                {
                    monsterObj = GetMonsterObj(attackpos);
                    if (monsterObj != null)
                    {
                        GameObject backObj = GetPartnerObj(beattackpos);
                        if (backObj)
                        {
                            monsterObj.GetComponent<MonsterUpdate>().StartAttackline(backObj, attackpos, 1, 0, beattackpos, result, hurt1, hurt2, hurt);
                        }
                        else
                        {
                            StartLoadFightMess();
                        }
                    }
                    else
                    {
                        StartLoadFightMess();
                    }
                }
            }

        }

        // After each attack, the low-life warning and the next button are checked.
        Loadlowlife();

    }

    /// <summary>
    /// Sums side 0 maximum life from PartnerManager and current life from mAttackLifeTable over
    /// nine slots. Below one fifth, for example 190 of 1000, the flashing low-life window appears.
    /// When either side is at or below half, for example enemies at 400 of 800, the next button
    /// appears. Each window is created only while its field is null.
    /// </summary>
    private void Loadlowlife()
    {
        int leftMaxlife = 0;
        int leftCurlife = 0;
        for (int i = 0; i < 9; i++)
        {
            leftMaxlife += PartnerManager.GetAllMaxLife(0, i);
            leftCurlife += GetAttackCurrLife(i);
        }

        if (mLowLifeWndObj == null)
        {
            if (leftCurlife < (leftMaxlife / 5))
            {
                mLowLifeWndObj = UIManager.AddSinglePrefabObj("Anchor_Center","AdBack_Lowlife");
                mLowLifeWndObj.transform.localPosition = new Vector3(0, 0, GlobalObject.gLoadingPos);
                if (ControlPlatform.Plat_Android)
                {
                    mLowLifeWndObj.transform.localScale = new Vector3(0.7f, 0.75f, GlobalObject.gLoadingPos);
                }
            }
        }

        if (mExitFightObj == null)
        {
            bool leftSure = false;
            if (leftCurlife <= leftMaxlife / 2)
            {
               leftSure = true;
            }
            int rightmaxlife = 0;
            int rightcurlie = 0;
            for (int i = 0; i < 9; i++)
            {
                // Empty side 1 slots give a zeroed LifeStru. With no side 1 entries at all, both
                // sums are 0 and the half test passes.
                LifeStru livestru = GetDefensceCurrlife(i);
                rightmaxlife += livestru.maxLife;
                rightcurlie += livestru.currLife;
            }

            if (rightcurlie <= rightmaxlife / 2)
            {
                leftSure = true;
            }
            if (leftSure)
            {
                mExitFightObj = UIManager.AddSinglePrefabObj("Anchor_TopRight", "AdButton_Next");
                mExitFightObj.transform.localPosition = new Vector3(-10, -20, -5000);
            }
        } 
    }


    /// <summary>
    /// Returns 0 for a slot with no life entry.
    /// </summary>
    private int GetAttackCurrLife(int pos)
    {
        int currLife = 0;
        if (mAttackLifeTable[pos] != null)
        {
            currLife = ((LifeStru)mAttackLifeTable[pos]).currLife;
        }

        return currLife;
    }
    private LifeStru GetDefensceCurrlife(int pos)
    {
        LifeStru liftStru = new LifeStru();
        if (mDefensceLifeTable[pos] != null)
        {
            liftStru = (LifeStru)mDefensceLifeTable[pos];
        }

        return liftStru;
    }
    /// <summary>
    /// Pulses the low-life window. Alpha drops 0.02 per call and jumps back to 1 once it is no
    /// longer above 0, which is about fifty calls per cycle.
    /// </summary>
    private void Updatelowlife()
    {
        if (mLowLifeWndObj != null)
        {
            if (mLowLifeWndObj.GetComponent<UIPanel>().alpha > 0)
            {
                mLowLifeWndObj.GetComponent<UIPanel>().alpha -= 0.02f;
            }
            else
            {
                mLowLifeWndObj.GetComponent<UIPanel>().alpha = 1;
            }
        }
    }

    /// <summary>
    /// Adds the message to both the working queue and the saved copy. The struct holds a reference
    /// to the same byte array in both lists.
    /// </summary>
    public void SaveFightMess(int treaty,byte[] data)
    {
        FightMessStru fight;
        fight.treaty = treaty;
        fight.data = data;
        mFightMessList.Add(fight); 
        mTempFightMessList.Add(fight);
    }

    /// <summary>
    /// Recreates the header window. The left name is FightObjlist[0]'s name, or the own role's name
    /// when openFight is set. The right name is FightObjlist[1]'s name in PvP, the instance name
    /// when the current map's duplicate type is 9, or otherwise team mCurrTeam + 1 of gFightMapId.
    /// HhNum starts at "0".
    /// </summary>
    private void loadHuiHeUI()
    {
        if (mFightHHWndObj != null)
        {
            Destroy(mFightHHWndObj);
            mFightHHWndObj = null;
        }
        mFightHHWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_ZDHH");
        if (mFightHHWndObj)
        {
            // FightObjlist[0] is read even when openFight replaces the name, so the list must not
            // be empty here.
            string name = GetFightTeamName(0);
            if (openFight)
            {
                 name = RoleManager.getInstance().GetMainRoleName();
            }
            mFightHHWndObj.transform.FindChild("NameLeft").GetComponent<UILabel>().text = name + "的小队";
            if (mCurrTeam == 3)
            {
                name = GetFightTeamName(1);
            }
            else 
            {
                if (DuplicateManager.getInstance().GetDupType(GlobalObject.gCurrMapId) == 9)
                {
                    int mapid = GlobalObject.gCurrMapId;
                    name = DuplicateManager.getInstance().GetDuplicateName(mapid);
                    
                }
                else
                {
                    name = DuplicateManager.getInstance().getTeamName(GlobalObject.gFightMapId, mCurrTeam + 1);
                }
                
            }
            mFightHHWndObj.transform.FindChild("NameRight").GetComponent<UILabel>().text = name + "的小队";
            mFightHHWndObj.transform.FindChild("HhNum").GetComponent<UILabel>().text = "0";
        }
    }

    /// <summary>
    /// Returns the main role's name for the own id and looks other ids up through GetFightRoleInfo.
    /// sort must be below FightObjlist.Count, or the list indexer throws.
    /// </summary>
    private string GetFightTeamName(int sort)
    { 
        string teamName = string.Empty;
        if (FightObjlist[sort] == GlobalObject.gMySelfId)
        {
            teamName = RoleManager.getInstance().GetMainRoleName();
        }
        else
        { 
             teamName = RoleManager.getInstance().GetFightRoleInfo(FightObjlist[sort]).Name;
        }
        return teamName;
    }

    /// <summary>
    /// Writes the number to the header's HhNum label. Nothing happens when the header window does
    /// not exist.
    /// </summary>
    public void UpdateFightHh(int hhnum)
    { 
        if (mFightHHWndObj != null)
        {
            Transform hhTrans = mFightHHWndObj.transform.FindChild("HhNum");
            hhTrans.GetComponent<UILabel>().text = "" + hhnum;
        }
    }

    /// <summary>
    /// Pops the head of the queue and passes it to SocketReceive.ReceiveMessage, then recurses, so
    /// a run of messages is processed in one call. Treaties 2309 and 2306 end the run. After one of
    /// them, playback continues only when something calls this again, as UpdateFight does after the
    /// start effect and FightAnimation does when a unit is missing. For example, a queue [100,
    /// 2309, 200] processes 100 and 2309 and leaves 200. An empty queue returns at once.
    /// </summary>
    public void StartLoadFightMess()
    {
        if (mFightMessList.Count == 0)
        {
            return;
        }
        int treaty = mFightMessList[0].treaty;
        byte[] data = mFightMessList[0].data;
        mFightMessList.RemoveAt(0);
        Debug.Log("\u52a0\u8f7d\u6218\u6597\u534f\u8bae: " + treaty);
        SocketReceive.ReceiveMessage(treaty, data);
        if (treaty != 2309 && treaty != 2306)
        {
            StartLoadFightMess();
        }
    }
    /// <summary>
    /// Skips ahead to the end. Only treaties 2453 and 2457 are kept from the remaining queue, in
    /// their order. delayTime becomes 0, so the UpdateFight timers fire without waiting.
    /// </summary>
    public void LoadFightOverMess()
    {
        delayTime = 0;
        List<FightMessStru> resultList = new List<FightMessStru>();
        for (int i = 0; i < mFightMessList.Count; i++)
        {
            int t = mFightMessList[i].treaty;
            if (t == 2453 || t == 2457)
            {
                resultList.Add(mFightMessList[i]);
            }
        }
        mFightMessList = resultList;
        StartLoadFightMess();
    }
    /// <summary>
    /// With openFight the background of map 17 is loaded; otherwise the current map's. Either way,
    /// the colour value comes from SceneRGBManager, keyed by the current map's duplicate background
    /// id, and is applied to "_Color".
    /// </summary>
    public void LoadFightBackimage()
    {
        if (openFight)
        {
            mFightBackground = LoadBackimage(1, 17);
        }
        else
        {
            mFightBackground = LoadBackimage(1, GlobalObject.gCurrMapId);
        }
        int iconid = DuplicateManager.getInstance().GetDuplicateBackground(GlobalObject.gCurrMapId);
        float value = SceneRGBManager.getInstance().GetSceneRGB(iconid);
        MainSceneUpdate.SetSceneRGBValue(mFightBackground, "_Color", value);   
    }
    /// <summary>
    /// Creates a monster, its life and anger strips and its table entry for each side 1 slot that
    /// has a nonzero monster id in the current team.
    /// </summary>
    private void LoadMonster()
    {
        for (int i = 0; i < 9; i++)
        {
            int monsterid = MonsterManager.getInstatce().GetMoserIDByPos(mCurrTeam, i);
            if (monsterid != 0)
            {
                 Vector3 cPos = GetFightCenterPos(1, i);
                 Vector3 monsterPos = AllObjBaseClass.GetEnemyPosByPoint(cPos, i);
                 // Monsters sit 1 lower on z than their slot position.
                 monsterPos.z -= 1;
                GameObject monsterObj = CreateMonsterObj(monsterid, 1, monsterPos);
                monsterObj.GetComponent<MonsterUpdate>().roletype = 1;
                monsterObj.GetComponent<MonsterUpdate>().SetLinesPos(i, 1);
                string monName = MonsterManager.getInstatce().GetMonsterName(monsterid);
                CreateLifeStripObj(1, i);
                CreateAngreStripObj(1, i);
                mMonsterObjTable[i] = monsterObj;
                int monType = MonsterManager.getInstatce().GetMonsterType(monsterid);
                // Monsters of type 1 get the effect "9000004" parented to them at local z -2, so
                // it moves with them.
                if (monType == 1)
                {
                    GameObject effectobj = FightSkillManager.getInstance().LoadEffectRes("9000004", monsterPos, 1);
                    effectobj.transform.parent = monsterObj.transform;
                    effectobj.transform.localPosition = new Vector3(0, 0, -2);
                }
            }
        }
    }


    /// <summary>
    /// True when the unit at this side and slot is the owner's role, which the line-up marks with
    /// id 999. A line index beyond FightObjlist gives false.
    /// </summary>
    public bool GetIfMainrolebypos(int line,int pos)
    {
        if (line >= FightObjlist.Count)
        {
            return false;
        }
        int teamsort = FightObjlist[line];
        int roleid = PartnerManager.GetFightLinePosid(pos, teamsort);
        if (roleid == 999)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Creates side 0 units from the line-up of FightObjlist[0]. For each nonzero slot it creates
    /// the role object or partner object, registers it with its slot and adds life and anger
    /// strips.
    /// </summary>
    private void LoadRoleAndPartner()
    {
        int teamsort = FightObjlist[0];
        for (int i = 0; i < 9; i++)
        {
            int roleid = PartnerManager.GetFightLinePosid(i, teamsort);
            if (roleid != 0)
            {
                Vector3 cpos = GetFightCenterPos(0, i);
                Vector3 roleTrans = AllObjBaseClass.GetOwnSidePosByPoint(cpos, i);
                GameObject lineObj = null;
                int sex = 1;
                int profession = 1;
                int role = 0;
                // Id 999 is the owner's role. It takes the own role's sex and school under
                // openFight, or those of FightObjlist[0] otherwise.
                if (roleid == 999)
                {
                    if (openFight)
                    {
                        sex = RoleManager.getInstance().GetMainRoleSex();
                        profession = RoleManager.getInstance().GetMyRoleSchool();
                    }
                    else
                    {
                        sex = RoleManager.getInstance().GetFightRoleInfo(teamsort).Sex;
                        profession = RoleManager.getInstance().GetFightRoleInfo(teamsort).School;
                    }
                    lineObj = CreateRoleObj(1, roleid, sex, profession, roleTrans);
                }
                else
                {
                    role = 1;
                    int spriteId = PartnerManager.GetPartnerIconId(roleid);
                    // A partner with icon id 0 is skipped: it gets no object, no strips and no
                    // table entry.
                    if (spriteId == 0)
                    {
                        continue;
                    }
                    lineObj = CreateMonsterObj(spriteId, 0, roleTrans, 1);
                    lineObj.GetComponent<RoleUpdate>().roletype = 1;
                }
                
                if (lineObj != null)
                {
                    lineObj.GetComponent<RoleUpdate>().SetLinesPos(i, role);
                    CreateLifeStripObj(0, i);
                    CreateAngreStripObj(0, i);
                    mPartnerObjTable[i] = lineObj;
                }
            }
        }
    }

    /// <summary>
    /// Side 0 for FightType 5, with the slot equal to the list index from XyCgManager. Role id 999
    /// with type 0 uses the own role's look. Other entries with id 999 use the friend selected in
    /// XyManager, and nonzero ids are created as partners.
    /// </summary>
    private void LoadXyFightLeftObj()
    {
        List<XyCgManager.lineStru> friendList = new List<XyCgManager.lineStru>();
        XyCgManager.getInstance().GetXyTeamLine(ref friendList);
        for (int i = 0; i < friendList.Count; i++)
        {
            XyCgManager.lineStru friendStru = friendList[i];
            GameObject linesprite = null;
            string rolename = string.Empty;
            int sex = 1; 
            int roleid = friendStru.roleid;
            int profession = 0;
            if (roleid == 0)
            {
                continue;
            }
            Vector3 cpos = GetFightCenterPos(0, i);
            Vector3 pos = AllObjBaseClass.GetOwnSidePosByPoint(cpos, i);
            if (roleid == 999)
            {
                if (friendStru.type == 0)
                {
                    sex = RoleManager.getInstance().GetMainRoleSex();
                    profession = RoleManager.getInstance().GetMyRoleSchool();
                }
                else
                {
                    int friendid = XyManager.getInstance().selectfriendid;
                    sex = FriendManager.GetFriendSex(friendid);
                    profession = FriendManager.GetFriendProfession(friendid);
                }
                linesprite = CreateRoleObj(1, roleid, sex, profession, pos);
            }
            else
            {
                int monsterid = PartnerManager.GetPartnerIconId(roleid);
                if (monsterid == 0)
                    continue;
                linesprite = CreateMonsterObj(monsterid, 0, pos, 1);
                linesprite.GetComponent<RoleUpdate>().roletype = 1;
            }
            CreateLifeStripObj(0, i);
            CreateAngreStripObj(0, i);
            mPartnerObjTable[i] = linesprite;
        }
    }

    /// <summary>
    /// Registers or replaces a unit object at a slot from outside. Type 0 goes to the partner
    /// table; any other type goes to the PvP enemy table.
    /// </summary>
    public void AddPartnerObjTotable(GameObject instanObj,int pos,int type = 0)
    {
        if (type != 0)
        {
            mJJEnemyTable[pos] = instanObj;
        }
        else
        {
            mPartnerObjTable[pos] = instanObj;
        }
    }
    /// <summary>
    /// Side 1 for PvP, built like LoadRoleAndPartner but from FightObjlist[1]'s line-up. It uses
    /// the enemy placement and passes the extra argument 1 to CreateRoleObj and side 1 to
    /// CreateMonsterObj.
    /// </summary>
    private void LoadJJEnemy()
    {
        int teamsort = FightObjlist[1];
        for (int i = 0; i < 9; i++)
        {
            int roleid = PartnerManager.GetFightLinePosid(i, teamsort);
            if (roleid != 0)
            {
                Vector3 cpos = GetFightCenterPos(1, i);
                Vector3 roleTrans = AllObjBaseClass.GetEnemyPosByPoint(cpos, i);
                GameObject lineObj = null;
                string rolename = string.Empty;
                int sex = 1;
                int profession = 1;
                int role = 0;
                if (roleid == 999)
                {
                    sex = RoleManager.getInstance().GetFightRoleInfo(teamsort).Sex;
                    profession = RoleManager.getInstance().GetFightRoleInfo(teamsort).School;
                    lineObj = CreateRoleObj(1, roleid, sex, profession, roleTrans, 1);
                }
                else
                {
                    role = 1;
                    int spriteId = PartnerManager.GetPartnerIconId(roleid);
                    if (spriteId == 0)
                    {
                        continue;
                    }
					lineObj = CreateMonsterObj(spriteId, 1, roleTrans,1);
					lineObj.GetComponent<RoleUpdate>().roletype = 1;                    
                }
                if (lineObj != null)
                {
                    lineObj.GetComponent<RoleUpdate>().SetLinesPos(i,role);
                    CreateLifeStripObj(1, i);
                    CreateAngreStripObj(1, i);
                    mJJEnemyTable[i] = lineObj;
                }
            }
        }
    }


    /// <summary>
    /// Creates an anger strip for a slot. It is recorded only when angretable already holds a value
    /// for that slot, and the stored LifeStru carries the strip in lifeObj and the anger in
    /// currLife. UpdateAngreValue must therefore run before this for UpdateAngreStrip to track the
    /// strip.
    /// </summary>
    private void CreateAngreStripObj(int attackobj, int pos)
    { 
        GameObject angreObj = UIManager.AddSinglePrefabObj("Anchor_Center", "Ad_AngreStrip");
        if (angreObj != null)
        {
            LifeStru lifeStru = new LifeStru();
            lifeStru.lifeObj = angreObj;
            int keyValue = 10 * attackobj + pos;
            if (attackobj == 0)
            {
                if (angretable[keyValue] != null)
                {
                    lifeStru.currLife = (int)angretable[keyValue];
                    mAttackAngreTable[pos] = lifeStru;
                }
            }
            else
            {
                if (angretable[keyValue] != null)
                {
                    lifeStru.currLife = (int)angretable[keyValue];
                    mDefensceAngreTable[pos] = lifeStru;
                }
            }
        }
        UpdateAnger(attackobj, pos);
    }

    /// <summary>
    /// Creates a life strip for a slot. Side 1 scales the foreground by the monster's life ratio,
    /// capped at 1, so a ratio of 0.6 gives 48 of 80; side 0 starts full. The strip is recorded
    /// only when UpdateLifeValue already created an entry for the slot.
    /// </summary>
    private void CreateLifeStripObj(int attackobj, int pos)
    {
		int monstertype = 0;
        GameObject lifeObj = UIManager.AddSinglePrefabObj("Anchor_Center","Ad_LifeStrip");
        if (lifeObj != null)
        {
            float ratio = 1;
            int currlife = 0;
            if (attackobj == 1)
            {
                currlife = MonsterManager.getInstatce().GetMonserInitLifeByID(mCurrTeam, pos);
                ratio = MonsterManager.getInstatce().GetLifeRatio(mCurrTeam, pos);
				ratio = ratio > 1 ? 1 : ratio;
            }
				Transform ForeTrans = lifeObj.transform.FindChild("Foreground");
                Vector3 tempWidh = ForeTrans.localScale;
                ForeTrans.localScale = new Vector3(maxlifebar * ratio, tempWidh.y, 1);
            if (attackobj == 0)
            {
                if (mAttackLifeTable[pos] != null)
                {
                    LifeStru lifeStru = (LifeStru)mAttackLifeTable[pos];
                    lifeStru.lifeObj = lifeObj;
                    mAttackLifeTable[pos] = lifeStru;
                }
            }
            else
            {
                if (mDefensceLifeTable[pos] != null)
                {
                    LifeStru lifeStru = (LifeStru)mDefensceLifeTable[pos];
                    lifeStru.lifeObj = lifeObj;
                    // Side 1's current life starts at the monster's initial life, or at the stored
                    // maximum when that is 0. For example, an initial life of 0 and a maximum of
                    // 5000 give 5000.
                    lifeStru.currLife = currlife == 0 ? lifeStru.maxLife : currlife;
                    mDefensceLifeTable[pos] = lifeStru;
                }
            }

        }
    }

    /// <summary>
    /// Extra damage waiting to be shown. The outer key is the attacker's side * 10 + slot and the
    /// inner key is the target's. For example, side 0 slot 2 hitting side 1 slot 5 is stored under
    /// 2 and then 15.
    /// </summary>
    private Hashtable additionTable = new Hashtable();

    /// <summary>
    /// Shows each waiting extra damage of this attacker through AttackHurtlife with the sign
    /// flipped, so a stored 120 is drawn as -120. The whole table is cleared afterwards, including
    /// other attackers' entries.
    /// </summary>
    public void AdditionHurtlift(int attack,int pos)
    {
        int keyvalue = attack * 10 + pos;
        if(additionTable[keyvalue] != null)
        {
           Hashtable itemTable = (Hashtable)additionTable[keyvalue];
            foreach (DictionaryEntry de in itemTable)
            {
                additionStru addstru = (additionStru)de.Value;
                AttackHurtlife(addstru.battack, addstru.bpos, -addstru.hurt);
            }
            additionTable.Clear();
        }
    }
    /// <summary>
    /// One entry per attacker and target pair. A second call for the same pair overwrites the
    /// first.
    /// </summary>
    public void AddAdditionHurt(int attack,int pos,int battack,int bpos,int hurt)
    {
        int keyvalue = attack * 10 + pos;
        int itemkey = battack * 10 + bpos;
        additionStru addstru = new additionStru();
        addstru.battack = battack;
        addstru.bpos = bpos;
        addstru.hurt = hurt;
        if (additionTable[keyvalue] != null)
        {
            Hashtable itemTable = (Hashtable)additionTable[keyvalue];
            itemTable[itemkey] = addstru;
            additionTable[keyvalue] = itemTable;
        }
        else
        {
            Hashtable itemTable = new Hashtable();
            itemTable[itemkey] = addstru;
            additionTable[keyvalue] = itemTable;
        }
    }

    /// <summary>
    /// Draws the bar as if hurt were added to current life and shows floating text, but stores
    /// nothing. For example, currLife 800 with hurt -120 draws 680 while 800 stays stored. A slot
    /// without a life entry draws no bar but still shows text when its unit exists.
    /// </summary>
    public void AttackHurtlife(int battack,int bpos,int hurt)
    {
         GameObject currobj = null;
         GameObject lifeObj = null;
         int maxlife = 0;
         int currlife = 0;
        if (battack == 0)
        {
            if (mAttackLifeTable[bpos] != null)
            { 
                LifeStru lifeStru = (LifeStru)mAttackLifeTable[bpos];
                lifeObj = lifeStru.lifeObj;
                maxlife = lifeStru.maxLife;
                currlife = lifeStru.currLife;
            }
            currobj = (GameObject)mPartnerObjTable[bpos];
        }
        else
        {
            if (mCurrTeam == 3)
            {
                currobj = (GameObject)mJJEnemyTable[bpos];
            }
            else
            {
                currobj = (GameObject)mMonsterObjTable[bpos];
            }
            
            if (mDefensceLifeTable[bpos] != null)
            {
                LifeStru lifeStru = (LifeStru)mDefensceLifeTable[bpos];
                lifeObj = lifeStru.lifeObj;
                maxlife = lifeStru.maxLife;
                currlife = lifeStru.currLife;
            }
        }

        if (lifeObj)
        {
            SetLifeValue(lifeObj.transform, (currlife + hurt), maxlife);
        }
        if (currobj != null)
        {
            FightEffectUpdate.LoadHurtText(hurt, currobj.transform.localPosition, 0, battack, bpos);
        }
    }

    public void DestoryHurtTable(int sort)
    { 
        
    }

    /// <summary>
    /// Stores newlife, 999999 by default, as the slot's current life and shows the difference as
    /// floating text, so 500 becoming 320 shows -180. It then redraws the bar and queues a death at
    /// zero or below. With no life entry the previous life counts as 0, so the text shows all of
    /// newlife.
    /// </summary>
    public void SetCurrLife(int battackobj, int bpos,int newlife = 999999)
    {
        GameObject currobj = null;
        GameObject lifeObj = null;
        int maxlife = 0;
        int precurrlife = 0;
        if (battackobj == 0)
        {
            if (mAttackLifeTable[bpos] != null)
            {
                LifeStru lifeStru = (LifeStru)mAttackLifeTable[bpos];
                lifeObj = lifeStru.lifeObj;
                maxlife = lifeStru.maxLife;
                precurrlife = lifeStru.currLife;
                lifeStru.currLife = newlife;
                mAttackLifeTable[bpos] = lifeStru;
            }
            currobj = (GameObject)mPartnerObjTable[bpos];
        }
        else
        {
            if (mCurrTeam == 3)
            {
                currobj = (GameObject)mJJEnemyTable[bpos];
            }
            else
            {
                currobj = (GameObject)mMonsterObjTable[bpos];
            }

            if (mDefensceLifeTable[bpos] != null)
            {
                LifeStru lifeStru = (LifeStru)mDefensceLifeTable[bpos];
                lifeObj = lifeStru.lifeObj;
                maxlife = lifeStru.maxLife;
                precurrlife = lifeStru.currLife;
                lifeStru.currLife = newlife;
                mDefensceLifeTable[bpos] = lifeStru;
            }
        }

        if (currobj != null)
        {
            int hurtvalue = newlife - precurrlife;
            FightEffectUpdate.LoadHurtText(hurtvalue, currobj.transform.localPosition, 0, battackobj, bpos);
        }

        if (lifeObj)
        {
            SetLifeValue(lifeObj.transform, newlife, maxlife);
        }
        if (newlife <= 0)
        {
            SavetoDielist(battackobj, bpos);

        }
    }

    /// <summary>
    /// Returns the life strip's transform for a side and slot, or null when none exists.
    /// </summary>
    private Transform GetlifeValueObj(int attack, int pos)
    {
        GameObject lifeObj = null;
        if (attack == 0)
        {
            if (mAttackLifeTable[pos] != null)
            {
                lifeObj = ((LifeStru)mAttackLifeTable[pos]).lifeObj;
            }
        }
        else
        {
            if (mDefensceLifeTable[pos] != null)
            {
                lifeObj = ((LifeStru)mDefensceLifeTable[pos]).lifeObj;
            }
        }

        if (lifeObj == null)
        {
            return null;
        }

        return lifeObj.transform;
    }
    
    /// <summary>
    /// Rounds current life up to whole segments of maxlife / LifeDivide and gives each segment 80 /
    /// LifeDivide width, using integer division. For example, max 2000 and current 1234 make
    /// segments of 100; that is 13 segments of 4, width 52. A maxlife of 0 or a current life of 0
    /// or below gives width 1e-05.
    /// </summary>
    private void SetLifeValue(Transform ptrans, int currlife, int maxlife)
    {
        Transform fore = ptrans.FindChild("Foreground");
        UISlicedSprite foresp = fore.GetComponent<UISlicedSprite>();
        float value = 0;
        if (maxlife != 0)
        {
            int divlife = maxlife / LifeDivide;
            if (currlife > 0)
            {
                int temdiv = currlife % divlife == 0 ? (currlife / divlife) : (currlife / divlife + 1);
                value = (80 / LifeDivide) * temdiv;
            }
        }
        value = value > 80 ? 80 : value;
        float temweidth = value > 0 ? value : 1e-05f;
        foresp.transform.localScale = new Vector3(temweidth, 6, 1);
    }

    /// <summary>
    /// Life sent from the server. It stores the maximum and current values, redraws the bar when
    /// the strip exists and queues a death at zero or below. Unlike SetCurrLife, no floating text
    /// is shown.
    /// </summary>
    public void UpdateServerLife(int attack, int pos, int maxlife, int life)
    {

        int keyvalue = attack * 10 + pos;
        
        UpdateLifeValue(attack, maxlife, life, pos);
        Transform lifeValueObj = GetlifeValueObj(attack, pos);
        if (lifeValueObj != null)
        {
            SetLifeValue(lifeValueObj, life, maxlife); 
        }
        if (life <= 0)
        {
            SavetoDielist(attack, pos);
            
        }
    }

    /// <summary>
    /// Stores the anger value and redraws that slot's anger bar straight away.
    /// </summary>
    public void UpdateServerAnger(int attack,int pos,int anger)
    {
        int keyvalue = attack * 10 + pos;
       
        UpdateAngreValue(attack, pos, anger);
        UpdateAnger(attack, pos);
    }
    /// <summary>
    /// Queues the unit at the slot for UpdateRoleDie with the current time. The object is chosen by
    /// the same rule ClearDieObj uses. A slot reported dead twice is queued twice.
    /// </summary>
    private void SavetoDielist(int attackobj, int pos)
    {
        GameObject currobj = null;
        if (attackobj == 0)
        {
            currobj = (GameObject)mPartnerObjTable[pos];
        }
        else
        { 
            if( mCurrTeam == 3)
            {
                currobj = (GameObject)mJJEnemyTable[pos];
            }
            else
            {
                currobj = (GameObject)mMonsterObjTable[pos];
            }
            
        }
        DieStru diestru;
        diestru.line = attackobj;
        diestru.pos = pos;
        diestru.obj = currobj;
        diestru.dietime = Time.time;
        mDieList.Add(diestru);
        // For side 1 the slot's boss effect is destroyed and removed, followed by
        // UnloadUnusedAssets and GC.Collect.
        if (attackobj == 1)
        {
            Destroy((GameObject)BossEffecttable[pos]);
            BossEffecttable.Remove(pos);
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
    }

    /// <summary>
    /// Plays the "diao_luo" animation of the "TQDL" effect 0.15 below srcpos. Each child
    /// PackedSprite gets the main camera to render with. The effect is kept for ClearDropoutRes;
    /// when loading fails, nothing is added.
    /// </summary>
    private void SetDropoutEff(Vector3 srcpos)
    {
        GameObject effectObj = FightSkillManager.getInstance().LoadEffectRes("TQDL", Vector3.zero);
        if (effectObj == null)
        {
            return;
        }
        for (int i = 0;i < effectObj.transform.childCount; i++)
        {
            Transform chiTrans = effectObj.transform.GetChild(i);
           PackedSprite pSprite=chiTrans.GetComponent<PackedSprite>();
            if (pSprite)
            {
                pSprite.RenderCamera = CameraManager.getInstance().mainCameraObj.camera;
            }
        }
        SuperSprite pSuper = effectObj.GetComponent<SuperSprite>();
        pSuper.PlayAnim("diao_luo");
        srcpos.y -= 0.15f;
        effectObj.transform.position = srcpos;
        mDropoutObjlist.Add(effectObj);
    }
    /// <summary>
    /// Instantiates the "AdItem_Dropout" prefab 0.25 below srcpos, fully transparent, so
    /// DropoutItemUpdate can fade it in.
    /// </summary>
    private void SetDropoutItem(Vector3 srcpos)
    {
         GameObject dropObj = Resources.Load("AdItem_Dropout") as GameObject;
         GameObject effectObj = (GameObject)GameObject.Instantiate(dropObj); 
        srcpos.y -= 0.25f;
         effectObj.transform.position = srcpos;
         effectObj.transform.localScale = new Vector3(0.003076923f, 0.003076923f, 1);
         effectObj.GetComponentInChildren<UISprite>().alpha = 0;
         mDropoutObjlist.Add(effectObj);
    }

    /// <summary>
    /// Raises the alpha of each drop-out object by alphaSpeed / 2, which is 0.005, until it reaches
    /// 1. From 0 that takes about 200 calls.
    /// </summary>
    private void DropoutItemUpdate()
    {
        if (mDropoutObjlist.Count <= 0)
        {
            return;
        }
        for (int i = 0; i < mDropoutObjlist.Count; i++)
        {
            GameObject currobj =  mDropoutObjlist[i];
            if (currobj.GetComponentInChildren<UISprite>().alpha < 1)
            {
                currobj.GetComponentInChildren<UISprite>().alpha += alphaSpeed / 2;
            }
        }
    }

    /// <summary>
    /// Creates or updates a slot's LifeStru and keeps any lifeObj already attached. The parameter
    /// order is side, maximum, current, slot, while the public callers pass slot second.
    /// </summary>
    private void UpdateLifeValue(int attackobj, int maxlife, int currlife, int pos)
    {
        LifeStru liftStru = new LifeStru();
        if (attackobj == 0)
        {
            if (mAttackLifeTable[pos] != null)
            {
                liftStru = (LifeStru)mAttackLifeTable[pos];
            }
            
            liftStru.currLife = currlife;
            liftStru.maxLife = maxlife;
            mAttackLifeTable[pos] = liftStru;
        }
        else
        {
            if (mDefensceLifeTable[pos] != null)
            {
                liftStru = (LifeStru)mDefensceLifeTable[pos];
            }
            liftStru.currLife = currlife;
            liftStru.maxLife = maxlife;
            mDefensceLifeTable[pos] = liftStru;
        }
    }

    /// <summary>
    /// Returns null when the slot has no side 0 unit.
    /// </summary>
    public GameObject GetPartnerObj(int pos)
    {
        return (GameObject)mPartnerObjTable[pos];
    }

    /// <summary>
    /// World position of a slot: the side's centre from GetFightCenterPos, adjusted by the slot
    /// through the own-side or enemy layout.
    /// </summary>
    public Vector3 GetFightObjPos(int line,int pos)
    {
        Vector3 rlt = Vector3.zero;
        Vector3 cpos = getInstance().GetFightCenterPos(line, pos);
        if (line == 0)
        {
            rlt = AllObjBaseClass.GetOwnSidePosByPoint(cpos, pos);
        }
        else
        { 
            rlt = AllObjBaseClass.GetEnemyPosByPoint(cpos, pos);
        }
        return rlt;
    }

    private GameObject GetMonsterObj(int pos)
    {
        return (GameObject)mMonsterObjTable[pos];
    }

    private GameObject GetEnemyObj(int pos)
    {
        return (GameObject)mJJEnemyTable[pos];
    }


    /// <summary>
    /// Destroys the slot's monster and removes its entry.
    /// </summary>
    private void DestoryMonster(int pos)
    {
        Destroy((GameObject)mMonsterObjTable[pos]);
        mMonsterObjTable.Remove(pos);
    }


    /// <summary>
    /// Destroys the slot's side 0 unit and removes its entry.
    /// </summary>
    private void DestoryPartner(int pos)
    {
        Destroy((GameObject)mPartnerObjTable[pos]);
        mPartnerObjTable[pos] = null;
        mPartnerObjTable.Remove(pos);
    }

    /// <summary>
    /// Destroys the slot's PvP enemy and removes its entry.
    /// </summary>
    private void DestoryJJEnemy(int pos)
    {
        Destroy((GameObject)mJJEnemyTable[pos]);
        mJJEnemyTable[pos] = null;
        mJJEnemyTable.Remove(pos);
    }

    /// <summary>
    /// 获取每方9个位置的中心位置
    /// </summary>
    /// <returns>The center position.</returns>
    /// <param name="type">Type.</param>
    public Vector3 GetFightCenterPos(int type = 0,int pos = 0)
    {
        // Also refreshes mCameraPos. Side 0 sits 0.8 left of the camera's x and side 1 0.8 right,
        // both at y -0.2; other type values leave x at 0. z depends on pos % 3: 0 gives -13, 1
        // gives -14 and 2 gives -15, so slot 7 gets -14. Slots outside 0 to 8 keep z 0.
        Camera camera = CameraManager.getInstance().mainCameraObj.camera;
        mCameraPos = camera.transform.position.x;
        Vector3 rlt = Vector3.zero;
        if (type == 0)
        {
            rlt = new Vector3(mCameraPos - 0.8f, -0.2f);
        }
        else if (type == 1)
        {
            Vector3 hhPos = new Vector3(mCameraPos + 0.8f, -0.2f);
            rlt = hhPos;
        }
        if (pos == 0 || pos == 3 || pos == 6)
        {
            rlt.z = -13;
        }
        else if (pos == 1 || pos == 4 || pos == 7)
        {
            rlt.z = -14;
        }
        else if (pos == 2 || pos == 5 || pos == 8)
        {
            rlt.z = -15;
        }

        return rlt;
    }

    /// <summary>
    /// Resets only the type, which makes JudgeIfDuplicateReward false; the other reward fields keep
    /// their values.
    /// </summary>
    public void ClearDuplicateReward()
    {
        mDuplicateRewardStru.type = 0;
    }

    /// <summary>
    /// Empties both message lists and ends replay mode; Replay and StartPlayFight have nothing to
    /// copy after this.
    /// </summary>
    public void ClearTempFightMess()
    {
        mTempFightMessList.Clear();
        mFightMessList.Clear();
        isReplay = false;
    }

    /// <summary>
    /// Destroys every drop-out object and empties the list.
    /// </summary>
    public void ClearDropoutRes()
    {
        for (int i = 0; i < mDropoutObjlist.Count; i++)
        {
            Destroy(mDropoutObjlist[i]);
        }
        mDropoutObjlist.Clear();
    }
    /// <summary>
    /// Destroys every buff icon object and empties the buff table.
    /// </summary>
    private void ClearBufftable()
    {
        foreach (DictionaryEntry de in mFightBufftable)
        {
            BuffStru buffstru = (BuffStru)de.Value;
            Destroy(buffstru.currobj);
        }
        mFightBufftable.Clear();
    }
    /// <summary>
    /// Tears the battle down: timers, deaths, queue, windows, unit objects, background, strips and
    /// effects, and then forces an asset unload and a GC.Collect. mTempFightMessList and angretable
    /// are left as they are. An exception is logged, and the steps after it are skipped.
    /// </summary>
    public void ClearAllFightSrc()
    {
        try
        {
            // With FightObjlist empty, GetFightObjId returns 0 and GetIfMainrolebypos returns
            // false until ids are added again.
            FightObjlist.Clear();
            PartnerManager.ClearFightline();
            ClearBufftable();
            SetStartControl();
            mDieList.Clear();
            mFightMessList.Clear();
            mFanjPoslist.Clear();
            Destroy(mLowLifeWndObj);
            mLowLifeWndObj = null;
            Destroy(mExitFightObj);
            mExitFightObj = null;
            ClearDropoutRes();
            if (mFightHHWndObj != null)
            {
                Destroy(mFightHHWndObj);
                mFightHHWndObj = null;
            }
            FightBuffManager.getInstance().ClearAllBuffIcon();
            FightSkillManager.getInstance().ClearSkillRes();
            FightEffectUpdate.DestroyFightEffect();
            foreach (DictionaryEntry de in mMonsterObjTable)
            {
                GameObject tempobj = (GameObject)de.Value;
                Destroy(tempobj);
                tempobj = null;
            }
            mMonsterObjTable.Clear();
            foreach (DictionaryEntry de in mPartnerObjTable)
            {
                GameObject tempobj = (GameObject)de.Value;
                Destroy(tempobj);
                tempobj = null;
            }
            mPartnerObjTable.Clear();
            foreach (DictionaryEntry de in mJJEnemyTable)
            {
                GameObject tempobj = (GameObject)de.Value;
                Destroy(tempobj);
                tempobj = null;
            }
            mJJEnemyTable.Clear();
            Destroy(mFightBackground);
            mFightBackground = null;
            BossEffecttable.Clear();
            DestroyAllLifeStrip();
            DestroyAllAngreStrip();
            mLeftLifetable.Clear();
            mRightLifetable.Clear();
            Resources.UnloadUnusedAssets();
            GC.Collect();
        }
        catch (Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    /// <summary>
    /// Destroys every life strip on both sides and drops the stored life values along with them.
    /// </summary>
    private void DestroyAllLifeStrip()
    {
        foreach (DictionaryEntry de in mAttackLifeTable)
        {
            LifeStru lifestru = (LifeStru)de.Value;
            GameObject tempobj = lifestru.lifeObj;
            Destroy(tempobj);
            tempobj = null;
        }
        mAttackLifeTable.Clear();
        foreach (DictionaryEntry de in mDefensceLifeTable)
        {
            LifeStru lifestru = (LifeStru)de.Value;
            GameObject tempobj = lifestru.lifeObj;
            Destroy(tempobj);
            tempobj = null;
             
        }
        mDefensceLifeTable.Clear();
    }

    /// <summary>
    /// Destroys every anger strip on both sides; angretable keeps its values.
    /// </summary>
    private void DestroyAllAngreStrip()
    {
        foreach (DictionaryEntry de in mAttackAngreTable)
        {
            LifeStru lifestru = (LifeStru)de.Value;
            GameObject tempobj = lifestru.lifeObj;
            Destroy(tempobj);
        }
        mAttackAngreTable.Clear();
        foreach (DictionaryEntry de in mDefensceAngreTable)
        {
            LifeStru lifestru = (LifeStru)de.Value;
            GameObject tempobj = lifestru.lifeObj;
            Destroy(tempobj);
            tempobj = null;
        }
        mDefensceAngreTable.Clear();
    }
    /// <summary>
    /// Destroys and removes both the life strip and the anger strip of one slot. The slot's stored
    /// life entry goes with them, so later totals count it as 0.
    /// </summary>
    public void DestroyLifeStrip(int attackobj,int pos)
    {
       
        if (attackobj == 0)
        {
            if (mAttackLifeTable[pos] != null)
            { 
                LifeStru lifestru = (LifeStru)mAttackLifeTable[pos];
                GameObject tempobj = lifestru.lifeObj;
                Destroy(tempobj);
                tempobj = null;
                mAttackLifeTable.Remove(pos);
            }
            if (mAttackAngreTable[pos] != null)
            { 
                LifeStru lifestru = (LifeStru)mAttackAngreTable[pos];
                GameObject tempobj = lifestru.lifeObj;
                Destroy(tempobj);
                tempobj = null;
                mAttackAngreTable.Remove(pos);
            }
            
        }
        else
        {
            if (mDefensceLifeTable[pos] != null)
            {
                LifeStru lifestru = (LifeStru)mDefensceLifeTable[pos];
                GameObject tempobj = lifestru.lifeObj;
                Destroy(tempobj);
                tempobj = null;
                mDefensceLifeTable.Remove(pos);
            }
            if (mDefensceAngreTable[pos] != null)
            {
                LifeStru lifestru = (LifeStru)mDefensceAngreTable[pos];
                GameObject tempobj = lifestru.lifeObj;
                Destroy(tempobj);
                tempobj = null;
                mDefensceAngreTable.Remove(pos);
            }
        }
    }

    /// <summary>
    /// Stores reward data for the result window. In the MopUp state the data goes straight to
    /// MopUpManager; in the Stop state it is dropped. Type 4 fills mDuplicateRewardStru, which also
    /// makes JudgeIfDuplicateReward true; other types fill mRewarddata.
    /// </summary>
    public void SaveFightResult(int userid, int type, int exp, int giftnum, int tongqian, int prestige, int seevalue,
    int prop1, int num1, int prop2, int num2, int prop3, int num3, int prop4, int num4, int prop5, int num5)
    {
        if (GlobalObject.g_CurrSate == GlobalObject.CURR_STATE.MopUp)
        {
            MopUpManager.getInstance().ShowMopUpResult(type, seevalue, giftnum, tongqian, 
                exp, prestige, prop1, prop2, prop3, prop4, prop5, num1, num2, num3, num4, num5);
            return;
        }
        if (GlobalObject.g_CurrSate == GlobalObject.CURR_STATE.Stop)
        {
            return;
        }
        if (type == 4)
        {
            JudgeItemAdd(ref mDuplicateRewardStru, prop1, num1, prop2, num2, prop3, num3, prop4, num4, prop5, num5);
            mDuplicateRewardStru.jiny = exp;
            mDuplicateRewardStru.lij = giftnum;
            mDuplicateRewardStru.shengw = prestige;
            mDuplicateRewardStru.type = type;
            mDuplicateRewardStru.tongqian = tongqian;
            mDuplicateRewardStru.yuel = seevalue;
        }
        else
        {
            JudgeItemAdd(ref mRewarddata, prop1, num1, prop2, num2, prop3, num3, prop4, num4, prop5, num5);
            mRewarddata.jiny = exp;
            mRewarddata.lij = giftnum;
            mRewarddata.shengw = prestige;
            mRewarddata.type = type;
            mRewarddata.tongqian = tongqian;
            mRewarddata.yuel = seevalue;
        }
        
        
    }

    /// <summary>
    /// Merges repeated item ids into the first slot holding that id and zeroes the later slots.
    /// Props {5,7,5,9,7} with counts {1,2,3,4,5} become props {5,7,0,9,0} and counts {4,7,0,4,0}.
    /// Item id 0 is never merged.
    /// </summary>
    private void JudgeItemAdd(ref FightRewardStru rewardStru, int prop1, int num1, int prop2, int num2, int prop3, int num3, 
        int prop4, int num4, int prop5, int num5)
    {
        int[] numjg1 = new int[] { prop1, prop2, prop3, prop4, prop5 };
        int[] numjg2 = new int[] { num1, num2, num3, num4, num5 };
        for (int i = 0; i < numjg1.Length - 1; i++)
        {
            for (int j = i + 1; j < numjg1.Length; j++)
            {
                if (numjg1[i] != 0 && numjg1[i] == numjg1[j])
                {
                    numjg2[i] += numjg2[j];
                    numjg1[j] = 0;
                    numjg2[j] = 0;
                }
            }
        }
        rewardStru.item1 = numjg1[0];
        rewardStru.num1 = numjg2[0];
        rewardStru.item2 = numjg1[1];
        rewardStru.num2 = numjg2[1];
        rewardStru.item3 = numjg1[2];
        rewardStru.num3 = numjg2[2];
        rewardStru.item4 = numjg1[3];
        rewardStru.num4 = numjg2[3];
        rewardStru.item5 = numjg1[4];
        rewardStru.num5 = numjg2[4];
    }

    /// <summary>
    /// True after SaveFightResult stored a type 4 reward, until ClearDuplicateReward or
    /// SaveDeuplicateFightState resets it.
    /// </summary>
    public  bool JudgeIfDuplicateReward()
    {
        if (mDuplicateRewardStru.type != 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    public bool GetIfReward()
    {
        return mFightReward;
    }

    public int GetCurrTeamType()
    {
        return mCurrTeam;
    }
    public void SetCurrTeam(int teamtype)
    {
        mCurrTeam = teamtype;
    }

    /// <summary>
    /// Ends the battle on the screen. openFight ends through OpenFightOver and FightType 9 through
    /// JJFightHandle. Otherwise the first call only stores the result and arms UpdateFight's timer.
    /// The delayed call from UpdateFight passes result alone, so overtype is 0 there.
    /// </summary>
    public void ShowFightResult(int result,int overtype = 0)
    {
        if (openFight)
        {
            OpenFightOver();
            return;
        }
        if (FightType == 9)
        {
            JJFightHandle(result);
            return;
        }

        mFightResult = result;
        if(!mShowFightOverUI)
        {
            startFEffecttime = Time.time;
            mShowFightOverUI = true;
            return;
        }
        
        ClearLeaveBut();
        Destroy(mLowLifeWndObj);
        mLowLifeWndObj = null;
        FightEffectUpdate.DestroyFightEffect();
        if (result != 0 )
        {
            // A win with an instance reward checks the map's end story task. If that task is
            // unfinished and the map is nonzero, PlayStoryId is set. An auto task then sends two
            // server messages and becomes TaskUpdateId. The instance reward window follows.
            if (JudgeIfDuplicateReward())
            {
                int mapid = 0;
                int taskid = 0;
                TaskManager.getInstance().GetEndStroy(GlobalObject.gCurrMapId, ref mapid, ref taskid);
                if (taskid != 0)
                {
                    bool isOver = TaskManager.getInstance().GetTaskFinish(taskid);
                    if (!isOver && mapid != 0)
                    {
                        PlayStoryId = mapid;
                        int aucotask = TaskManager.getInstance().GetTaskInfoStru(taskid).autotaskid;
                        if (aucotask != 0)
                        {
                            SocketSend.SendDataToServer("d%d", 553, taskid);
                            SocketSend.SendDataToServer("d%d", 551, aucotask);
                            TaskUpdateId = aucotask;
                        }
                    }
                } 
                ShowFightVictory(1, 1);
            }
            else
            {
                ShowFightVictory(overtype);
            }
            MusicEffectUpdate.PlayOneShotByID(1023);
           
        }
        else
        {
            ShowFightVictory(overtype, 0);
            MusicEffectUpdate.PlayOneShotByID(1024);
        }
        // FightObjlist is emptied here, after the windows have read it.
        ClearFightObjId();
    }

    /// <summary>
    /// Short end messages keyed on FightType: 4 shows win or loss text, and 9 shows the instance
    /// copper and prestige. Other types pass FightObjlist[0] and the result to
    /// ShowJCCFightOverFram.
    /// </summary>
    private void JJFightHandle(int result)
    {
        switch (FightType)
        { 
              case 4:
                string fightwarn = result == 1 ? "战斗胜利!":"战斗失败!";
                WarnInfoManager.getInstance().ShowWarnFram(fightwarn, 5);
                break;
              case 9:
                string rewardinfo = "获得奖励 铜钱:" + mDuplicateRewardStru.tongqian + " 声望:" + mDuplicateRewardStru.shengw;
                WarnInfoManager.getInstance().ShowWarnFram(rewardinfo, 6);
                break;
              default:
                WarnInfoManager.getInstance().ShowJCCFightOverFram(FightObjlist[0], result);
                break;
        }
    }
    /// <summary>
    /// Builds the win window or the loss window. PvP goes to JJFightHandle instead. Exceptions are
    /// caught and the rest of the window is skipped.
    /// </summary>
    public void ShowFightVictory(int overtype = 0,int result = 1)
    {

        try
        {

            ClearDropoutRes();
            if (mCurrTeam == 3)
            {
                JJFightHandle(result);
                return;
            }
            if (result == 1)
            {
                // A win window that already exists blocks a second one.
                if (zdslWndObj != null)
                {
                    return;
                }
                zdslWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_ZDSL");
                List<int> itemIconlist = new List<int>();
                List<int> itemNumlist = new List<int>();
                int exp = 0;
                int jjgold = 0;
                int libao = 0;

                // overtype 1 shows the instance reward and switches FightType to 4.
                if (overtype == 1)
                {
                    FightType = 4;
                    if (mDuplicateRewardStru.item1 != 0)
                    {
                        itemIconlist.Add(mDuplicateRewardStru.item1);
                    }
                    if (mDuplicateRewardStru.item2 != 0)
                    {
                        itemIconlist.Add(mDuplicateRewardStru.item2);
                    }
                    if (mDuplicateRewardStru.item3 != 0)
                    {
                        itemIconlist.Add(mDuplicateRewardStru.item3);
                    }
                    if (mDuplicateRewardStru.item4 != 0)
                    {
                        itemIconlist.Add(mDuplicateRewardStru.item4);
                    }
                    if (mDuplicateRewardStru.item5 != 0)
                    {
                        itemIconlist.Add(mDuplicateRewardStru.item5);
                    }
                    // Icons and counts are gathered into two lists in slot order, each skipping
                    // zero entries.
                    if (mDuplicateRewardStru.num1 != 0)
                    {
                        itemNumlist.Add(mDuplicateRewardStru.num1);
                    }
                    if (mDuplicateRewardStru.num2 != 0)
                    {
                        itemNumlist.Add(mDuplicateRewardStru.num2);
                    }
                    if (mDuplicateRewardStru.num3 != 0)
                    {
                        itemNumlist.Add(mDuplicateRewardStru.num3);
                    }
                    if (mDuplicateRewardStru.num4 != 0)
                    {
                        itemNumlist.Add(mDuplicateRewardStru.num4);
                    }
                    if (mDuplicateRewardStru.num5 != 0)
                    {
                        itemNumlist.Add(mDuplicateRewardStru.num5);
                    }
                    exp = mDuplicateRewardStru.jiny;
                    jjgold = mDuplicateRewardStru.tongqian;
                    libao = mDuplicateRewardStru.lij;
                }
                else
                {
                    if (mRewarddata.item1 != 0)
                    {
                        itemIconlist.Add(mRewarddata.item1);
                    }
                    if (mRewarddata.item2 != 0)
                    {
                        itemIconlist.Add(mRewarddata.item2);
                    }
                    if (mRewarddata.item3 != 0)
                    {
                        itemIconlist.Add(mRewarddata.item3);
                    }
                    if (mRewarddata.item4 != 0)
                    {
                        itemIconlist.Add(mRewarddata.item4);
                    }
                    if (mRewarddata.item5 != 0)
                    {
                        itemIconlist.Add(mRewarddata.item5);
                    }
                    if (mRewarddata.num1 != 0)
                    {
                        itemNumlist.Add(mRewarddata.num1);
                    }
                    if (mRewarddata.num2 != 0)
                    {
                        itemNumlist.Add(mRewarddata.num2);
                    }
                    if (mRewarddata.num3 != 0)
                    {
                        itemNumlist.Add(mRewarddata.num3);
                    }
                    if (mRewarddata.num4 != 0)
                    {
                        itemNumlist.Add(mRewarddata.num4);
                    }
                    if (mRewarddata.num5 != 0)
                    {
                        itemNumlist.Add(mRewarddata.num5);
                    }

                    exp = mRewarddata.jiny;
                    jjgold = mRewarddata.tongqian;
                    libao = mRewarddata.lij;
                }
                

                Transform rewardTrans = null;
                rewardTrans = zdslWndObj.transform.FindChild("JL_HB_DJ");

                // Collects names for occupied side 0 slots of FightObjlist[0]. The loop below
                // fills rows item1 to item6 and clears the rest.
                List<string> teamNamelist = new List<string>();
                for (int i = 0; i < 9; i++)
                {
                    int roleid = PartnerManager.GetFightLinePosid(i, FightObjlist[0]);
                    if (roleid == 0)
                    {
                        continue;
                    }
                    string teamname = string.Empty;
                    if (roleid != 999)
                    {
                        teamname = PartnerManager.getName(roleid);
                    }
                    else
                    {
                        if (FightObjlist[0] == GlobalObject.gMySelfId)
                        {
                            teamname = RoleManager.getInstance().GetMainRoleName();
                        }
                        else
                        {
                            teamname = RoleManager.getInstance().GetFightRoleInfo(FightObjlist[0]).Name;
                        }
                    }
                    teamNamelist.Add(teamname);
                }

                Transform jyTrans = zdslWndObj.transform.FindChild("Dw_JL");
                for (int i = 1; i < 7; i++)
                {
                    Transform itemTrans = jyTrans.FindChild("item" + i);
                    if (i <= teamNamelist.Count)
                    {
                        SetFightOverJyItem(itemTrans, i, teamNamelist[i - 1]);
                    }
                    else
                    {
                        SetFightOverJyItem(itemTrans, i, string.Empty);
                    }
                }
                zdslWndObj.GetComponent<FightResultUpdate>().SetJYRewardAni(exp);
                if (jjgold != 0)
                {
                    zdslWndObj.GetComponent<FightResultUpdate>().SetRewardAni((int)RewardType.TONGQIAN, jjgold);
                    // The copper label is emptied when copper is shown through SetRewardAni.
                    rewardTrans.FindChild("tongqian").GetComponent<UILabel>().text = string.Empty;
                }
                GameObject lightObj = FightSkillManager.getInstance().LoadEffectRes("9000002", Vector3.zero);
                lightObj.transform.parent = zdslWndObj.transform;
                lightObj.transform.localPosition = new Vector3(210, 90, -20);

                // A nonzero libao amount takes Icon1, which moves items to Icon2 through Icon5;
                // otherwise they use Icon1 through Icon4. For example, two items with libao go to
                // Icon2 and Icon3.
                if (libao != 0)
                {
                    Transform libaoTrans = rewardTrans.FindChild("Icon1");
                    mRewardItemlist.Add(libaoTrans);
                    UISprite iconsp = libaoTrans.FindChild("Icon").GetComponent<UISprite>();
                    UILabel daojuName = libaoTrans.FindChild("name").GetComponent<UILabel>();
                    iconsp.spriteName = "dlyb";
                    daojuName.text = "[FF0000]元宝 x" + libao + "[-]";
                    zdslWndObj.GetComponent<FightResultUpdate>().SetRewardAni((int)RewardType.YUANBAO, 1);
                    libaoTrans.gameObject.SetActive(false);
                }
                for (int i = 1; i < 5; i++)
                {
                    int temi = libao != 0 ? (i + 1) : i;
                    Transform lafei = rewardTrans.FindChild("Icon" + temi);
                    if (i <= itemIconlist.Count)
                    {
                        int raewardid = itemIconlist[i - 1];
                        mRewardItemlist.Add(lafei);
                        UISprite iconsp = lafei.FindChild("Icon").GetComponent<UISprite>();
                        UILabel daojuName = lafei.FindChild("name").GetComponent<UILabel>();
                        string spName = ItemManager.GetItemIconName(raewardid);
                        iconsp.spriteName = spName;
                        daojuName.text = ItemManager.GetItemName(raewardid) + " x" + itemNumlist[i - 1];
                        zdslWndObj.GetComponent<FightResultUpdate>().SetRewardAni(raewardid, temi);

                    }
                    // Every slot in this loop is hidden. Slots holding rewards are also queued in
                    // mRewardItemlist so ShowAddItem can reveal them.
                    lafei.gameObject.SetActive(false);
                }
            }
            else
            {
                GameObject wndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_ZDSB");
                ControlFightSbShow(wndObj);
            }
        }
        catch (System.Exception e)
        {
        }
        
       
    }

    /// <summary>
    /// Six buttons on the loss window, bg1 to bg6, are tied to function ids. ControlSbFunBut
    /// disables any whose function is not open.
    /// </summary>
    private void ControlFightSbShow(GameObject sbwndObj)
    {
        ControlSbFunBut(sbwndObj, 1, 102);
        ControlSbFunBut(sbwndObj, 2, 117);
        ControlSbFunBut(sbwndObj, 3, 1068);
        ControlSbFunBut(sbwndObj, 4, 1041);
        ControlSbFunBut(sbwndObj, 5, 1043);
        ControlSbFunBut(sbwndObj, 6, 121);
        
    }

    /// <summary>
    /// A locked function's button is deactivated and tinted with the colour (0, 1, 1); open ones
    /// are left as loaded.
    /// </summary>
    private void ControlSbFunBut(GameObject sbwndObj, int sort, int funid)
    {
        Transform trans = sbwndObj.transform.FindChild("Icon/bg" + sort);
        bool openfun = NewHandManager.getInstance().GetPartFunOpen(funid);
        if (!openfun)
        {
            trans.GetComponent<AdButtonUpdate>().SetActiveState(false);
            trans.GetComponent<UISprite>().color = new Color(0, 1, 1);
        }
    }

    /// <summary>
    /// Fills one experience row with "name:" or blanks it when name is empty. The experience label
    /// is emptied in both cases.
    /// </summary>
    private void SetFightOverJyItem(Transform itemtrans, int sort, string name)
    {
        Transform nameTrans = itemtrans.FindChild("1");
        Transform jyvalue = itemtrans.FindChild("jy1");
        if (name != string.Empty)
        {
            nameTrans.GetComponent<UILabel>().text = name + ":";
            jyvalue.GetComponent<UILabel>().text = string.Empty;
        }
        else
        {
            nameTrans.GetComponent<UILabel>().text = string.Empty;
            jyvalue.GetComponent<UILabel>().text = string.Empty;
        }
    }

    /// <summary>
    /// Activates the reward icons hidden by ShowFightVictory, skipping destroyed ones, then forgets
    /// them.
    /// </summary>
    public void ShowAddItem()
    {
        for (int i = 0; i < mRewardItemlist.Count; i++)
        {
            Transform itemobj = mRewardItemlist[i];
            if (itemobj)
            {
                itemobj.gameObject.SetActive(true);
            }
        }
        mRewardItemlist.Clear();
    }

    /// <summary>
    /// Grades side 0's remaining life against its total maximum in integer arithmetic: above 90%
    /// gives 5, above 70% gives 4, above 50% gives 3, above 30% gives 2, above 10% gives 1,
    /// otherwise 0. For example, 650 of 1000 gives 3.
    /// </summary>
    private int getStar()
    {
        int result = 0;
        int allphlife = 0;
        int currlife = 0;
        for (int i = 0; i < 9; i++)
        {
            allphlife += PartnerManager.GetAllMaxLife(0, i);
            currlife += GetAttackCurrLife(i);
        }
        if (currlife > allphlife * 9/10)
        {
            result = 5;
        }
        else if (currlife > allphlife * 7 / 10)
        {
            result = 4;
        }
        else if (currlife > allphlife / 2)
        {
            result = 3;
        }
        else if (currlife > allphlife * 3 / 10)
        {
            result = 2;
        }
        else if (currlife > allphlife / 10)
        {
            result = 1;
        }
        else 
        {
            result = 0;
        }

        return result;
    }

    

    /// <summary>
    /// Joins the nonzero fields of mRewarddata into one line, each a label with "+" and the value,
    /// separated by two spaces.
    /// </summary>
    private string GetRewardText()
    {
        string rewardText = string.Empty;
        if (mRewarddata.jiny != 0)
        {
            rewardText += "经验+" + mRewarddata.jiny;
        }
        if (mRewarddata.lij != 0)
        {
            rewardText += "  礼金+" + mRewarddata.lij;
        }
        if (mRewarddata.shengw != 0)
        {
            rewardText += "  声望+" + mRewarddata.shengw;
        }
        if (mRewarddata.tongqian != 0)
        {
            rewardText += "  铜钱+" + mRewarddata.tongqian;
        }
        if (mRewarddata.yuel != 0)
        {
            rewardText += "  阅历+" + mRewarddata.yuel;
        }
        return rewardText;
    }
    /// <summary>
    /// Same as GetRewardText, but reads mDuplicateRewardStru.
    /// </summary>
    private string GetDuplicateRewardText()
    {
        string rewardText = string.Empty;
        if (mDuplicateRewardStru.jiny != 0)
        {
            rewardText += "经验+" + mDuplicateRewardStru.jiny;
        }
        if (mDuplicateRewardStru.lij != 0)
        {
            rewardText += "  礼金+" + mDuplicateRewardStru.lij;
        }
        if (mDuplicateRewardStru.shengw != 0)
        {
            rewardText += "  声望+" + mDuplicateRewardStru.shengw;
        }
        if (mDuplicateRewardStru.tongqian != 0)
        {
            rewardText += "  铜钱+" + mDuplicateRewardStru.tongqian;
        }
        if (mDuplicateRewardStru.yuel != 0)
        {
            rewardText += "  阅历+" + mDuplicateRewardStru.yuel;
        }
        return rewardText;
    }

    /// <summary>
    /// Experience line for the instance reward; empty when jiny is 0.
    /// </summary>
    private string GetExpRewardText()
    {
        string rewardText = string.Empty;
        if (mDuplicateRewardStru.jiny != 0)
        {
            rewardText += "经验: +" + mDuplicateRewardStru.jiny;
        }
        return rewardText;
    }

    /// <summary>
    /// Comma-separated list of the nonzero non-experience instance reward fields; empty when all of
    /// them are 0.
    /// </summary>
    private string GetOtherRewardText()
    {
        string rewardText = string.Empty;
        if (mDuplicateRewardStru.lij != 0)
        {
            if (rewardText != string.Empty)
            {
                rewardText += ",";
            }
            rewardText += "礼金x" + mDuplicateRewardStru.lij;
        }
        if (mDuplicateRewardStru.shengw != 0)
        {
            if (rewardText != string.Empty)
            {
                rewardText += ",";
            }
            rewardText += "声望x" + mDuplicateRewardStru.shengw;
        }
        if (mDuplicateRewardStru.tongqian != 0)
        {
            if (rewardText != string.Empty)
            {
                rewardText += ",";
            }
            rewardText += "铜钱x" + mDuplicateRewardStru.tongqian;
        }
        if (mDuplicateRewardStru.yuel != 0)
        {
            if (rewardText != string.Empty)
            {
                rewardText += ",";
            }
            rewardText += "阅历x" + mDuplicateRewardStru.yuel;
        }
        return rewardText;
    }

    /// <summary>
    /// Fills the "role" + proppos row: a count of 0 empties the item name, and an icon of 0 shows
    /// the "Null" sprite.
    /// </summary>
    private void SetRewardIcon(Transform ptrans, int proppos, int iconid = 0, int num = 0)
    {
        Transform rolename = ptrans.FindChild("role" + proppos).FindChild("daoju");
        if (num == 0)
        {
            rolename.GetComponent<UILabel>().text = string.Empty;
        }
        else
        {
            rolename.GetComponent<UILabel>().text = ItemManager.GetItemName(iconid) + "x" + num;
        }
        rolename = ptrans.FindChild("role" + proppos).FindChild("ico");
        if (iconid == 0)
        {
            rolename.GetComponent<UISprite>().spriteName = "Null";
        }
        else
        {
            rolename.GetComponent<UISprite>().spriteName = IconManager.getInstance().GetbagIconName(iconid);
        }
        
    }

    /// <summary>
    /// Chooses the unit table by mCurrTeam and side: side 0 reads partners, and side 1 reads PvP
    /// enemies or monsters. Returns null when the slot is empty.
    /// </summary>
    public GameObject GetFightObj(int attack, int pos)
    {
        GameObject motionObj = null;
        if (mCurrTeam == 3)
        {
            if (attack == 0)
            {
                motionObj = getInstance().GetPartnerObj(pos);
            }
            else
            {
                motionObj = getInstance().GetEnemyObj(pos);
            }
        }
        else
        {
            if (attack == 0)
            {
                motionObj = getInstance().GetPartnerObj(pos);
            }
            else
            {
                motionObj = getInstance().GetMonsterObj(pos);
            }
        }

        return motionObj;
    
    }

    /// <summary>
    /// Moves each live buff icon up 0.01 per call, or down when movetype is nonzero, for 1.5 s
    /// after it was added. After that the icon object is destroyed.
    /// </summary>
    private void BufferUpdate()
    {
        int index = 0;
        foreach (DictionaryEntry de in mFightBufftable)
        {
            BuffStru byNewLocalArgs = (BuffStru)de.Value;
            if (byNewLocalArgs.currobj)
            {
                float tempy, speed;
                Vector3 tempPos = (Vector3)byNewLocalArgs.currobj.transform.localPosition;
                tempy = tempPos.y;
                speed = 0.01f;
                if (byNewLocalArgs.movetype != 0)
                {
                    speed = -0.01f;
                }
                    
                if ((Time.time - byNewLocalArgs.starttime) < 1.5f)
                {
                    byNewLocalArgs.currobj.transform.Translate(0, speed, 0);
                }
                else
                {
                    Destroy(byNewLocalArgs.currobj);
                    mFightBufftable.Remove(index);
                }
            }
        }
    }
    /// <summary>
    /// Display state of one buff icon. pos holds side * 10 + slot so ChangeLastPos can find the
    /// icons of a slot.
    /// </summary>
    private struct BuffStru
    {
        public int ttype;
        public int movetype;
        public int pos;
        public float starttime;
        public GameObject currobj;
    }

    /// <summary>
    /// Type 1 adds a buff. When BufferManager gives both icon names, an icon is shown just above
    /// the unit: any icon of the same buff is removed first, and the slot's other icons are lifted.
    /// The buff effect plays either way. Other types remove the buff.
    /// </summary>
    public  void LoadFightBuff(int attack ,int pos,int buffid,int type)
    {
        if (type == 1)
        {
            if (buffid != 0)
            {
                string buffleft = string.Empty;
                string buffright = string.Empty;
                int moveType = 0;
                GameObject buffobj = null;
                BufferManager.getInstance().GetBuffAddEffect(buffid, ref buffleft, ref buffright, ref moveType);
                if (buffleft != string.Empty && buffright != string.Empty)
                {
                    buffobj = UIManager.AddSinglePrefabObj("Anchor_Center", "AdBuffer_DirIcon"); //加载划线特效 
                    GameObject attackside = getInstance().GetFightObj(attack, pos);
                    if (attackside)
                    {
                        DestoryBuff(attack, pos, buffid);
                        ChangeLastPos(attack, pos);
                        Vector3 srcpos = attackside.transform.position;
                        srcpos.y += 0.05f;
                        srcpos.z = -20;
                        buffobj.transform.position = srcpos;
                        Transform pTrans = buffobj.transform.FindChild("LeftIcon");
                        pTrans.GetComponent<UISlicedSprite>().spriteName = buffleft;
                        pTrans = buffobj.transform.FindChild("RightIcon");
                        pTrans.GetComponent<UISlicedSprite>().spriteName = buffright;
                        BuffStru pstru = new BuffStru();
                        pstru.currobj = buffobj;
                        pstru.starttime = Time.time;
                        pstru.movetype = moveType;
                        pstru.pos = attack * 10 + pos;
                        mFightBufftable[buffid] = pstru;
                    }
                } 
                FightBuffManager.getInstance().PlayBuffEffect(attack, pos, buffid);
            }
        }
        else
        {
            DestoryBuff(attack, pos, buffid);
        }
    }

    /// <summary>
    /// Removes the buff's icon, if one is stored, and asks FightBuffManager to remove its effect at
    /// the slot.
    /// </summary>
    private void DestoryBuff(int attack, int pos, int buffid)
    {
        if (mFightBufftable[buffid] != null)
        {
             BuffStru pstru = (BuffStru)mFightBufftable[buffid];
             Destroy(pstru.currobj);
             mFightBufftable.Remove(buffid);
        }
        FightBuffManager.getInstance().DestoryBuffEffect(attack, pos, buffid);
    }


    /// <summary>
    /// Lifts every icon already shown for this slot by 0.15, so a new icon placed at the base
    /// height sits below them.
    /// </summary>
    private void ChangeLastPos(int attack,int pos)
    {
        foreach (DictionaryEntry de in mFightBufftable)
        {
            BuffStru buffstru = (BuffStru)de.Value;
            if (buffstru.pos == (attack * 10 + pos) && buffstru.currobj != null)
            {
                Vector3 pScale = buffstru.currobj.transform.position;
                pScale.y += 0.15f;
                buffstru.currobj.transform.position = pScale;
            }
        }
    }

    /// <summary>
    /// Acts only for the own user id. It marks an instance fight, stores its id as gFightMapId and
    /// resets the instance reward type.
    /// </summary>
    public void SaveDeuplicateFightState(int userid, int state, int duplicateid, int team1, int team2, int team3)
    {
        if (userid != GlobalObject.gMySelfId)
        { 
            return;
        }
        DuplicateFight = true;
        GlobalObject.gFightMapId = duplicateid;
        ClearDuplicateReward();
    }

    /// <summary>
    /// Profession of the unit at a side and slot. It reads the own line-up, the XyCgManager line-up
    /// for FightType 5, or the PvP enemy's line-up. Returns 0 when no case applies, including side
    /// 1 against monsters.
    /// </summary>
    public int GetFightProfession(int attack,int pos)
    {
        int profession = 0;

        switch (mCurrTeam)
        { 
            case 0:
            case 1:
            case 2:
                if (FightType != 5)
                {
                    if (attack == 0)
                    {
                        profession = getMyselfProfession(pos);
                    }
                }
                else
                {
                    if (attack == 0)
                    {
                        List<XyCgManager.lineStru> friendList = new List<XyCgManager.lineStru>();
                        XyCgManager.getInstance().GetXyTeamLine(ref friendList);
                        // The XyCgManager line-up must have an entry at pos, or the list indexer
                        // throws.
                        XyCgManager.lineStru friendStru = friendList[pos];
                        int roleid = friendStru.roleid;
                        if (roleid == 999)
                        {
                            if (friendStru.type == 0)
                            {
                                profession = RoleManager.getInstance().GetMyRoleSchool();
                            }
                            else
                            {
                                int friendid = XyStart.friendId;
                                profession = FriendManager.GetFriendProfession(friendid);
                            }
                        }
                        else if(roleid != 0)
                        {
                            profession = PartnerManager.GetPartnerInfo(roleid).FamilyID;
                        }
                    }
                }
               
                break;
            case 3:
                if (attack == 0)
                {
                    profession = getMyselfProfession(pos);
                }
                else
                {
                    int enemyId = GetFightObjId(1);
                    int roleid = PartnerManager.GetFightLinePosid(pos, enemyId);
                    if (roleid == 999)
                    {
                        profession = RoleManager.getInstance().GetFightRoleInfo(enemyId).School;
                    }
                    else 
                    {
                        profession = PartnerManager.GetPartnerInfo(roleid).FamilyID;
                    }
                }
                break;
        }

        return profession;
    }

    /// <summary>
    /// Id 999 in the own line-up is the own role and uses its school; other ids use the partner's
    /// FamilyID.
    /// </summary>
    private int getMyselfProfession(int pos)
    {
        int profession = 0;
        int roleid = PartnerManager.GetFightLinePosid(pos, GlobalObject.gMySelfId);
        if (roleid == 999)
        {
            profession = RoleManager.getInstance().GetMyRoleSchool();
        }
        else
        {
            profession = PartnerManager.GetPartnerInfo(roleid).FamilyID;
        }

        return profession;
    }

    public void AddFightObjId(int id)
    {
        FightObjlist.Add(id);
    }

    /// <summary>
    /// Returns 0 when sort is past the end of the list.
    /// </summary>
    public int GetFightObjId(int sort)
    {
        if (sort >= FightObjlist.Count)
        {
            return 0;
        }
        return FightObjlist[sort];
    }

    public void ClearFightObjId()
    {
        FightObjlist.Clear();
    }

    /// <summary>
    /// Ends an openFight battle: stops updates, empties both message lists, clears the scene and
    /// sends message 515 with fixed values to the server.
    /// </summary>
    public void OpenFightOver()
    {
        GlobalObject.gbStartFight = false;
        openFight = false;
        ClearTempFightMess();
        ClearAllFightSrc();
        SocketSend.SendDataToServer("d%d%d%d", 515, 11, -10, -4);
    }

    /// <summary>
    /// One queued battle message: treaty selects the handler in SocketReceive.ReceiveMessage and
    /// data is its payload.
    /// </summary>
    public struct FightMessStru
    {
        public int treaty;
        public byte[] data;
    }

    /// <summary>
    /// A queued death: side, slot, time of death and the unit object to fade.
    /// </summary>
    struct DieStru
    {
        public int line;
        public int pos;
        public float dietime;
        public GameObject obj; 
    }

    /// <summary>
    /// Life or anger state of one slot; the anger tables reuse lifeObj and currLife for the anger
    /// strip and value.
    /// </summary>
    struct LifeStru
    {
        public GameObject lifeObj;
        public int maxLife;
        public int currLife;
        public int currAngry;
    }

    /// <summary>
    /// Reward data from SaveFightResult. The five item and count pairs are merged by JudgeItemAdd.
    /// </summary>
    struct FightRewardStru
    {
        public int type;
        public int yuel;
        public int lij;
        public int tongqian;
        public int jiny;
        public int shengw;
        public int item1;
        public int item2;
        public int item3;
        public int item4;
        public int item5;
        public int num1;
        public int num2;
        public int num3;
        public int num4;
        public int num5;
    }

    /// <summary>
    /// An anger effect and the unit object it follows.
    /// </summary>
    struct EffectStru
    {
        public GameObject stateobj;
        public GameObject effectobj;
    }

    /// <summary>
    /// Extra damage waiting to be shown on a target side and slot.
    /// </summary>
    struct additionStru
    {
        public int battack;
        public int bpos;
        public int hurt;
    }
    public enum BattleType { Npc = 0, Elite = 1, Boss = 2 }   //mCurrTeam: 副本第一二三队, 3为PVP
    public enum RoleObjType { OtherRole = 0 }   //非战斗中的角色, 战斗中为1
}
