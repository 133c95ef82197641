/*
 * Loads skill rows from text into a table keyed by skill id and plays each skill as up to three
 * timed visual stages. Fight code first records which skill and tier each attacker slot uses
 * (SavePlaySt). PlaySkill then queues a copy of that skill, stamped with battle positions, hurt
 * value and start time, and shows a name icon. effectUpdate must be called regularly from outside.
 * It fires each queued stage once its delay, scaled by NewFightManager.FightSpeed, has passed,
 * moves the single travelling effect, and expires name icons. ClearSkillRes empties the queue, the
 * slot table and every spawned object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class FightSkillManager : MonoBehaviour {
    /// <summary>
    /// Name icons created by PlaySkill; StNameUpdate destroys each one about a second after its
    /// start time.
    /// </summary>
    private List<StNameStru> mStNamelist = new List<StNameStru>();
    /// <summary>
    /// Maps an int skill id to a boxed SkillStru; a later row with the same id overwrites the
    /// earlier one.
    /// </summary>
    Hashtable mSkillInfotable = new Hashtable();
    /// <summary>
    /// Only one travelling stage-2 effect exists at a time; launching another destroys the current
    /// one first.
    /// </summary>
    private GameObject mMoveEffectObj;
    /// <summary>
    /// Per-step distance for the travelling effect, recomputed at each launch in SkillUpdate; its
    /// unit depends on mTracktype (see there).
    /// </summary>
    private float mMoveSpeed = 0.02f;
    private int mTracktype = 1;
    /// <summary>
    /// Travel lifetime in milliseconds, already scaled by FightSpeed.
    /// </summary>
    private int mLifetime = 1;
    private float mMoveStarttime;
    private Vector3 mMoveAimPos = Vector3.zero;
    private WWW mSkilleffect;
    private static Dictionary<string, int> bq;

    /// <summary>
    /// One skill row from the text data, plus per-play fields that PlaySkill fills in on a queued
    /// copy.
    /// </summary>
    public struct SkillStru
    {
        public int skillid;
        /// <summary>
        /// Stage 1: effect spawned at the attacker's position after delaytime1 ms.
        /// </summary>
        public int effectid1;
        public int delaytime1;
        public int playnum1;
        public int effectid1_soundeff;

        /// <summary>
        /// Stage 2: effect that travels from the attacker to the target; tracktype 2 selects
        /// ParabolaMove, any other value a straight line.
        /// </summary>
        public int effectid2;
        public int tracktype;
        public int delaytime2;
        public int playtime;
        public int effectid2_soundeff;

        /// <summary>
        /// Stage 3: effect spawned at the target's position after delaytime3 ms.
        /// </summary>
        public int effectid3;
        public int delaytime3;
        public int playtime2;
        public int playnum2;
        public int effectid3_soundeff;

        /// <summary>
        /// From here to hurt, the fields are set by PlaySkill and not by loading.
        /// </summary>
        public int attack;
        public int battack;
        public int pos;
        public int bpos;
        public int titer;

        public int family;
        public int level;
        public int replace;
        public int special;
        public int target;

        public int result;
        public int hurt;

        public Vector3 battackpos;
        public Vector3 localpos;

        /// <summary>
        /// Time.time when queued; every stage delay is measured from this in milliseconds.
        /// </summary>
        public float starttime;

        public string skillname;
        public string skilldesc;
        public string stjs;
        public int min_anger;
        public int Sort;
    }
    /// <summary>
    /// Orders skills by ascending Sort for getSkillList.
    /// </summary>
    public class SkillSort : IComparer<SkillStru>
    {
        public int Compare(SkillStru s1, SkillStru s2)
        {
            return s1.Sort.CompareTo(s2.Sort);
        }
    }
    /// <summary>
    /// Static queue of skills being played. A fired stage has its effect id zeroed so it never
    /// fires again; entries are dropped only by ClearSkillRes.
    /// </summary>
    static List<SkillStru> meffectlist = new List<SkillStru>();

    /// <summary>
    /// Per-slot skill choice, keyed by attack*10 + position, holding StDataStru values.
    /// </summary>
    private Hashtable mSTtable = new Hashtable();
    private struct StDataStru
    {
        public int stid;
        public int sttier;
    }
    private struct StNameStru
    {
        public float starttime;
        public GameObject nameObj;
    }

    /// <summary>
    /// getInstance always returns this one static instance, not a component found in the scene.
    /// </summary>
    static FightSkillManager skillMgr = new FightSkillManager();
    public static FightSkillManager getInstance()
    {
        return skillMgr;
    }

    /// <summary>
    /// Matches each header name to a SkillStru field and converts the cell at the same index.
    /// Unknown headers are ignored, and reading stops at the shorter array. Absent columns leave
    /// ints at 0 and strings null. A row without an "id" column is stored under key 0.
    /// </summary>
    public void LoadSkillDataFromtxt(string[] headstr, string[] itemstr)
    {
        SkillStru skill = new SkillStru();
        for (int i= 0; i < headstr.Length; i++)
        {
            if (i >= itemstr.Length)
            {
                break;
            }
            switch (headstr[i])
            {
                case "id":
                    skill.skillid = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "family":
                    skill.family = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "level":
                    skill.level = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "special":
                    skill.special = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "replace":
                    skill.replace = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "target":
                    skill.target = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "name":
                    skill.skillname = itemstr[i];
                    break;
                case "misc":
                    skill.skilldesc = itemstr[i];
                    break;
                case "long":
                    skill.stjs = itemstr[i];
                    break;
                case "effect_id_1":
                    skill.effectid1 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "t_1":
                    skill.delaytime1 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "total_1":
                    skill.playnum1 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "effect_wav_1":
                    skill.effectid1_soundeff = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "effect_id_2":
                    skill.effectid2 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "effect_type_2":
                    skill.tracktype = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "t_2":
                    skill.delaytime2 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "tt_2":
                    skill.playtime = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "effect_wav_2":
                    skill.effectid2_soundeff = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "effect_id_3":
                    skill.effectid3 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "t_3":
                    skill.delaytime3 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "total_3":
                    skill.playnum2 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "tt_3":
                    skill.playtime2 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "effect_wav_3":
                    skill.effectid3_soundeff = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "min_anger":
                    skill.min_anger = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "sort":
                    skill.Sort = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
            }
        }
        mSkillInfotable[skill.skillid] = skill;
    }


    /// <summary>
    /// Returns the later of the stage-1 and stage-3 delays, scaled by FightSpeed; e.g. 300 and 800
    /// at speed 0.5 gives 400. An unknown id gives 0.
    /// </summary>
    public int GetFightSkillTime(int stid)
    {
        int temptime = 0;
        if (mSkillInfotable[stid] != null)
        {

            SkillStru skill = (SkillStru)mSkillInfotable[stid];
            temptime = skill.delaytime3 > skill.delaytime1 ? skill.delaytime3 : skill.delaytime1;
        }
        return (int)(temptime * NewFightManager.FightSpeed);
    }

    /// <summary>
    /// Returns an empty string when the id is not in the table.
    /// </summary>
    public string GetSkillNmae(int id)
    {
        string strname = string.Empty;
        if (mSkillInfotable[id] != null)
        {
            strname = ((SkillStru)(mSkillInfotable[id])).skillname;
        }

        return strname;
    }

    public string GetSkillDesc(int id)
    {
        string skilldesc = string.Empty;
        if (mSkillInfotable[id] != null)
        {
            skilldesc = ((SkillStru)(mSkillInfotable[id])).skilldesc;
        }

        return skilldesc;
    }

    /// <summary>
    /// Per-frame driver: fires due stages first, so an effect launched this frame moves in the same
    /// call, then ages the name icons.
    /// </summary>
    public void effectUpdate()
    {
        SkillUpdate();
        SkillMoveUpdate();
        StNameUpdate();
    }

    /// <summary>
    /// Destroys and removes each name icon more than one second old.
    /// </summary>
    void StNameUpdate()
    {
        if (mStNamelist.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < mStNamelist.Count; i++)
        {
            StNameStru st = mStNamelist[i];
            if (Time.time - st.starttime > 1.0f)
            {
                Destroy(st.nameObj);
                mStNamelist.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// A straight track moves by mMoveSpeed per call with MoveTowards, so it stops at the aim point
    /// without overshooting. Either track is destroyed once the elapsed milliseconds reach
    /// mLifetime.
    /// </summary>
    void SkillMoveUpdate()
    {
        if (mMoveEffectObj != null)
        {
            if (mTracktype == 2)
            {
                ParabolaMove();
            }
            else
            {
                Vector3 movePos = Vector3.MoveTowards(mMoveEffectObj.transform.localPosition, mMoveAimPos, mMoveSpeed);
                mMoveEffectObj.transform.localPosition = movePos;
            }
            if ((Time.time - mMoveStarttime) * 1000 >= mLifetime)
            {
                Destroy(mMoveEffectObj);
                mMoveEffectObj = null;
            }
        }
    }

    /// <summary>
    /// Start-to-target distance captured at launch; ParabolaMove divides the remaining distance by
    /// it.
    /// </summary>
    float distanceToTarget = 1.0f;
    /// <summary>
    /// Faces the target, then pitches by a negative x angle. errorRatio = min(1, remaining/initial)
    /// * 60, so the clamp gives -10 until the effect is within 1/6 of the initial distance. At 1/12
    /// it gives -5, and 0 at arrival. It then steps forward by mMoveSpeed * deltaTime, capped at
    /// the remaining distance. It is destroyed once under 0.05 units away.
    /// </summary>
    void ParabolaMove()
    {
        mMoveEffectObj.transform.LookAt(mMoveAimPos);
        float errorRatio = Mathf.Min(1.0f, Vector3.Distance(mMoveEffectObj.transform.localPosition, mMoveAimPos) / distanceToTarget) * 60;
        mMoveEffectObj.transform.rotation = mMoveEffectObj.transform.rotation * Quaternion.Euler(Mathf.Clamp(-errorRatio, -10, 5), 0, 0);
        float stepLength = Vector3.Distance(mMoveEffectObj.transform.localPosition, mMoveAimPos);
        mMoveEffectObj.transform.Translate(Vector3.forward * Mathf.Min(mMoveSpeed * Time.deltaTime, stepLength));

        if (stepLength < 0.05f)
        {
            Destroy(mMoveEffectObj);
            mMoveEffectObj = null;
        }

    }

    /// <summary>
    /// Stores a download by file name; a later save under the same name replaces it.
    /// </summary>
    Hashtable mSkillWWWTable = new Hashtable();
    public void SaveSkillLoaddata(string filename, WWW www)
    {
        mSkillWWWTable[filename] = www;
    }

    /// <summary>
    /// True only when a non-null download was saved under this name.
    /// </summary>
    public bool JudgeifExist(string filename)
    {
        if (mSkillWWWTable[filename] != null)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Effects spawned by LoadEffectRes, except those named "Transfer"; destroyed together by
    /// ClearAllEffectObj or ClearSkillRes.
    /// </summary>
    List<GameObject> effectObjlist = new List<GameObject>();
    public void ClearAllEffectObj()
    {
        for (int i = 0; i < effectObjlist.Count; i++)
        {
            GameObject obj = effectObjlist[i];
            Destroy(obj);
            obj = null;
        }
        effectObjlist.Clear();
    }

    /// <summary>
    /// Instantiates the resource "&lt;filename&gt;.unity3d" from LoadingManager. If it is absent,
    /// the fixed resource "1200.unity3d" is used instead. Any exception is swallowed, so the caller
    /// gets the object or null.
    /// </summary>
    public GameObject LoadEffectRes(string filename, Vector3 pos, int playnum = 1, int playtime = 0)
    {
        GameObject returnobj = null;
	    try
	    {
            string filename2 = filename + ".unity3d";
            object skillprefab = LoadingManager.getInstance().GetResObj(filename2);
            if (skillprefab == null)
            {
                skillprefab = LoadingManager.getInstance().GetResObj("1200.unity3d");                 
            }

            if (skillprefab != null)
            {
                returnobj = (GameObject)GameObject.Instantiate((GameObject)skillprefab);

                // In the editor, each renderer's shader is reassigned by looking up its own name
                // with Shader.Find, on the root and its direct children only.
                if (Application.isEditor)
                {
                    Transform tempTran = returnobj.transform;
                    string shadername = string.Empty;
                    if (tempTran.renderer != null)
                    {
                        shadername = tempTran.renderer.material.shader.name;
                        tempTran.renderer.material.shader = Shader.Find(shadername);
                    }

                    for (int i = 0; i < tempTran.childCount; i++)
                    {
                        Transform tempTran2 = tempTran.GetChild(i);
                        if (tempTran2.renderer != null)
                        {
                            shadername = tempTran2.renderer.material.shader.name;
                            tempTran2.renderer.material.shader = Shader.Find(shadername);
                        }
                    }
                }

                EffectTimeUpdate effectTime = returnobj.GetComponent<EffectTimeUpdate>();
                if (effectTime != null)
                {
                    // A play count of 0 is treated as 1.
                    effectTime.playnum = playnum == 0 ? 1 : playnum;
                }
                // Moves the spawned effect one unit toward the camera on z.
                pos.z--;
                returnobj.transform.position = pos;
                if (filename != "Transfer")
                {
                    effectObjlist.Add(returnobj);
                }
            }
            returnobj.name = filename;
	    }
	    catch (System.Exception)
	    {	
		
	    }
        return returnobj;
    }

    /// <summary>
    /// teststid, when nonzero, replaces the slot lookup. A skill id of 0 does nothing. A known id
    /// queues a stamped copy, leaving the table entry untouched. Any nonzero id gets a name icon
    /// 0.32 above the attacker, whether or not it is in the table.
    /// </summary>
    public void PlaySkill(int attack, int pos, int beattack, int beattackpos, Vector3 attackpos, Vector3 battackpos, int result, int hurt, int teststid = 0)
    {
        int stid = 0;
        if (teststid != 0)
        {
            stid = teststid;
        }
        else
        {
            stid = GetSTid(attack, pos);
        }

        if (stid == 0)
        {
            return;
        }

        if (mSkillInfotable[stid] != null)
        {
            // Tier recorded by SavePlaySt for this slot, or 0; used for the stage-1 profession
            // effect.
            int titer = GetSttiter(attack, pos);
            #region
            SkillStru skillstru = (SkillStru)mSkillInfotable[stid];
            skillstru.starttime = Time.time;
            skillstru.battackpos = battackpos;
            skillstru.attack = attack;
            skillstru.battack = beattack;
            skillstru.pos = pos;
            skillstru.bpos = beattackpos;
            skillstru.localpos = attackpos;
            skillstru.titer = titer;
            skillstru.result = result;
            skillstru.hurt = hurt;

            meffectlist.Add(skillstru);
            #endregion

        }
        
        string stname = GetSkillNmae(stid);
        attackpos.y += 0.32f;
        GameObject nameObj = AllObjBaseClass.CreateSTNameIcon(stid, 0, attackpos);
        StNameStru st = new StNameStru();
        st.nameObj = nameObj;
        st.starttime = Time.time;
        mStNamelist.Add(st);
    }

    /// <summary>
    /// Leaves the ref arguments unchanged when the id is unknown.
    /// </summary>
    public void GetSTSkillId(int stid, ref int skillid1, ref int skillid2, ref int skillid3)
    {
        if (mSkillInfotable[stid] != null)
        {
            SkillStru skillstru = (SkillStru)mSkillInfotable[stid];
            skillid1 = skillstru.effectid1;
            skillid2 = skillstru.effectid2;
            skillid3 = skillstru.effectid3;
        }
    }

    /// <summary>
    /// Returns the nonzero effect ids as strings, in stage order 1, 2, 3.
    /// </summary>
    public List<string> GetSTSkillId(int stid)
    {
        List<string> effectId = new List<string>();
        if (mSkillInfotable[stid] != null)
        {
            SkillStru skillstru = (SkillStru)mSkillInfotable[stid];
            if (skillstru.effectid1 != 0)
            {
                effectId.Add(Convert.ToString(skillstru.effectid1));
            }
            if (skillstru.effectid2 != 0)
            {
                effectId.Add(Convert.ToString(skillstru.effectid2));
            }
            if (skillstru.effectid3 != 0)
            {
                effectId.Add(Convert.ToString(skillstru.effectid3));
            }
        }
        return effectId;
    }

    /// <summary>
    /// A stage fires when elapsed ms &gt;= delay * FightSpeed, e.g. a delay of 500 at speed 0.5
    /// fires after 250 ms. A stage is cleared only if its spawn returned an object; otherwise it is
    /// retried next frame. The hit is applied once: by stage 1 when there is no stage 3, else by
    /// stage 3 once stage 1 is zero.
    /// </summary>
    void SkillUpdate()
    {
        for (int i = 0; i < meffectlist.Count; i++)
        {
            SkillStru skillstru = meffectlist[i];
            if (skillstru.effectid1 != 0 && (Time.time - skillstru.starttime) * 1000 >= skillstru.delaytime1 * NewFightManager.FightSpeed)
            {
                //加载显示效果
                //加载职业效果
                string professionEffect = GetProfession(1, skillstru.titer);
                if (professionEffect != string.Empty)
                {
                    LoadEffectRes(professionEffect, skillstru.localpos, skillstru.playnum1);
                }

                GameObject effectObj = LoadEffectRes(skillstru.effectid1 + string.Empty, skillstru.localpos, skillstru.playnum1);

                if (effectObj)
                {
                    skillstru.effectid1 = 0;
                    meffectlist[i] = skillstru;

                    SetEffectRotation(effectObj, skillstru.attack);

                    MusicEffectUpdate.PlayOneShotByID(skillstru.effectid1_soundeff);
                    if (skillstru.effectid3 == 0)
                    {
                        // Result 4 shows BaojiEffect with the hurt value instead of changing life.
                        if (skillstru.result != 4)
                        {
                            NewFightManager.getInstance().AttackHurtlife(skillstru.battack, skillstru.bpos, -skillstru.hurt);
                            //加血量
                            NewFightManager.getInstance().AdditionHurtlift(skillstru.attack, skillstru.pos);
                        }
                        else
                        {
                            FightEffectUpdate.BaojiEffect(skillstru.hurt, skillstru.battackpos, false, skillstru.battack);
                        }
                    }
                }
            }
            // Stage 2 replaces any effect still travelling, and its target is the defender's
            // position.
            if (skillstru.effectid2 != 0 && (Time.time - skillstru.starttime) * 1000 >= skillstru.delaytime2 * NewFightManager.FightSpeed)
            {
                //加载显示效果
                if(mMoveEffectObj != null)
                {
                    Destroy(mMoveEffectObj);
                    mMoveEffectObj = null;
                }
                mMoveEffectObj = LoadEffectRes(skillstru.effectid2 + string.Empty, skillstru.localpos, 1, skillstru.playtime);
                if (mMoveEffectObj)
                {
                    mTracktype = skillstru.tracktype;
                    SetEffectRotation(mMoveEffectObj, skillstru.attack);
                    MusicEffectUpdate.PlayOneShotByID(skillstru.effectid2_soundeff);
                    mLifetime = (int)(skillstru.playtime * NewFightManager.FightSpeed);
                    mMoveStarttime = Time.time;

                    mMoveAimPos = skillstru.battackpos;
                    distanceToTarget = Vector3.Distance(mMoveEffectObj.transform.localPosition, mMoveAimPos);

                    // With tracktype 2 the speed is units per second, used with deltaTime.
                    // Otherwise it is divided by GlobalObject.gCurrFrame into a per-call step. For
                    // example, 3 units over 600 ms gives 5 units per second.
                    mMoveSpeed = (distanceToTarget * 1000 / mLifetime) / (mTracktype == 2 ? 1 : GlobalObject.gCurrFrame);

                    skillstru.effectid2 = 0;                    
                    meffectlist[i] = skillstru;
                }
            }
            if (skillstru.effectid3 != 0 && (Time.time - skillstru.starttime) * 1000 >= skillstru.delaytime3 * NewFightManager.FightSpeed)
            {
                GameObject effectObj = LoadEffectRes(skillstru.effectid3 + string.Empty, skillstru.battackpos, skillstru.playnum2);
                if (effectObj)
                {
                    skillstru.effectid3 = 0;
                    meffectlist[i] = skillstru;
                    SetEffectRotation(effectObj, skillstru.attack);
                    MusicEffectUpdate.PlayOneShotByID(skillstru.effectid3_soundeff);
                    // effectid1 is zero here if stage 1 already fired or never existed, so this
                    // branch applies the hit in those cases.
                    if (skillstru.effectid1 == 0)
                    {
                        if (skillstru.result != 4)
                        {
                            NewFightManager.getInstance().AttackHurtlife(skillstru.battack, skillstru.bpos, -skillstru.hurt);
                            //加血量
                            NewFightManager.getInstance().AdditionHurtlift(skillstru.attack, skillstru.pos);
                        }
                        else
                        {
                            FightEffectUpdate.BaojiEffect(skillstru.hurt, skillstru.battackpos, false, skillstru.battack);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Attacker 0 gets the identity rotation; any other value gets the fixed quaternion (0, 180, 0,
    /// 0).
    /// </summary>
    void SetEffectRotation(GameObject effectObj, int attack)
    {
        if (effectObj == null)
        {
            return;
        }

        if (attack == 0)
        {
            effectObj.transform.rotation = Quaternion.identity;
        }
        else
        {
            effectObj.transform.rotation = new Quaternion(0, 180, 0, 0);
        }
    }

    /// <summary>
    /// Resets all play state: the queue, name icons, the slot table, spawned effects and the
    /// travelling effect. Skill data and saved downloads are kept.
    /// </summary>
    public void ClearSkillRes()
    {
        meffectlist.Clear();
        for (int i = 0; i < mStNamelist.Count; i++)
        {
            StNameStru st = mStNamelist[i];
            Destroy(st.nameObj);
        }
        mStNamelist.Clear();
        mSTtable.Clear();
        for (int i = 0; i < effectObjlist.Count; i++)
        {
            GameObject obj = effectObjlist[i];
            Destroy(obj);
            obj = null;
        }
        effectObjlist.Clear();

        Destroy(mMoveEffectObj);
        mMoveEffectObj = null;
    }


    /// <summary>
    /// Key is attack*10 + attackpos, e.g. attack 1, pos 3 gives 13; keys stay distinct only while
    /// attackpos is 0–9.
    /// </summary>
    public void SavePlaySt(int attack, int attackpos, int stid, int sttier)
    {
        StDataStru st;
        st.stid = stid;
        st.sttier = sttier;
        int index = attack * 10 + attackpos;
        mSTtable[index] = st;
    }

    /// <summary>
    /// Returns 0 when the slot has no recorded skill, which PlaySkill treats as nothing to play.
    /// </summary>
    public int GetSTid(int attack, int attackpos)
    {
        int index = attack * 10 + attackpos;
        if (mSTtable[index] != null)
        {
            return ((StDataStru)mSTtable[index]).stid;
        }
        return 0;
    }

    int GetSttiter(int attack, int pos)
    {
        int index = attack * 10 + pos;
        if (mSTtable[index] != null)
        {
            return ((StDataStru)mSTtable[index]).sttier;
        }

        return 0;
    }

    /// <summary>
    /// Removes the slot's record; later lookups for it return 0.
    /// </summary>
    public void DestoryST(int attack, int attackpos)
    {
        int index = attack * 10 + attackpos;
        mSTtable.Remove(index);
    }

    /// <summary>
    /// 取技能列表,自身技能加特殊技能
    /// </summary>
    public List<SkillStru> getSkillList(int roleId, int partnerId)
    {

        // Profession comes from the role's school when partnerId equals roleId or is 999, else
        // from the partner's FamilyID.
        int profession = 0;
        if (partnerId == roleId || partnerId == 999)
        {
            profession = (roleId == GlobalObject.gMySelfId)
                ? RoleManager.getInstance().GetMyRoleSchool()
                : RoleManager.getInstance().GetOtherRoleSchool(roleId);
        }
        else
        {
            PartnerManager.PartnerInfoStruct pInfo = PartnerManager.getPartnerInfo(partnerId);
            profession = pInfo.FamilyID;
        }
        List<SkillStru> skillList = new List<SkillStru>();
        // First pass keeps the profession's base skills (special 0) whose Sort is nonzero.
        foreach (DictionaryEntry entry in mSkillInfotable)
        {
            SkillStru skillInfo = (SkillStru)entry.Value;

            if (skillInfo.Sort == 0)
                continue;

            if (skillInfo.family == profession && skillInfo.special == 0)
            {
                skillList.Add(skillInfo);
            }

        }

        // Second pass swaps in skills whose special equals partnerId, placing each where the kept
        // skill's id equals its replace value. This pass does not check Sort.
        foreach (DictionaryEntry entry in mSkillInfotable)
        {
            SkillStru skillInfo = (SkillStru)entry.Value;
            if (skillInfo.family == profession && skillInfo.special == partnerId)
            {
                for (int i = 0; i < skillList.Count; i++)
                {
                    SkillStru skS = skillList[i];
                    if (skS.skillid == skillInfo.replace)
                    {
                        skillList[i] = skillInfo;
                    }
                }
            }
        }

        // Hashtable order is unspecified, so the final order comes only from Sort.
        skillList.Sort(new SkillSort());
        return skillList;
    }

    /// <summary>
    /// 根据技能id获得技能简介和技能典藏介绍
    /// </summary>
    /// <param name="skillId"></param>
    public void getStjs(int skillId, ref string stjs, ref string skilldesc)
    {
        // Id 0 yields empty strings.
        if (skillId == 0)
        {
            stjs = string.Empty;
            skilldesc = string.Empty;
            return;
        }
        SkillStru skillInfo = (SkillStru)mSkillInfotable[skillId];
        stjs = skillInfo.stjs;
        skilldesc = skillInfo.skilldesc;
        return;
    }

    /// <summary>
    /// Integer addition happens before the string append. For example, profession 2 and stage 3
    /// gives 2003 and then "20031". Profession 0 gives an empty string.
    /// </summary>
    public string GetProfession(int profession, int stage)
    {
        if (profession == 0)
        {
            return string.Empty;
        }

        return profession * 1000 + stage + "1";
    }

    public int getStMinAnger(int stId)
    {
        int minAnger = 0;
        minAnger = ((SkillStru)mSkillInfotable[stId]).min_anger;
        return minAnger;
    }
}
