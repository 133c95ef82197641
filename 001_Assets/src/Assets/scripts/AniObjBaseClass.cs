/*
 * Base behaviour for animated fighters that records one pending attack exchange and acts on it in
 * steps. SaveAttacklinePos fills the shared currBattackStru record and the ifFanji flag.
 * LoadAttackEffect then reads the record to play the dodge, hit or counter reaction on the target,
 * and ChangeAttackHurt applies the damage. BackSrcPosUPdate sends the object back to its slot once
 * its attack or counter animation ends. SetSrcPos blanks the record by calling SaveAttacklinePos
 * with defaults, so a new record must be saved before the effect and hurt steps run again.
 */
using UnityEngine;

public class AniObjBaseClass : MonoBehaviour
{
    protected string currAniName = string.Empty;
    /// <summary>
    /// Sprite animator that is both driven and queried; when it is unset, PlayCurrAim does nothing
    /// and JudgeCurrAniName reports "wait".
    /// </summary>
    protected SuperSprite currSprite;
    protected bool Dodge;
    protected float backspeed = -0.08f;
    protected float gospeed = 0.04f;
    protected float backpos = 0.15f;
    protected float gopos = 0.1f;
    protected float Backtime;
    protected int Attackline;
    /// <summary>
    /// Side this object fights on; LoadAttackEffect compares it with the stored target line and
    /// skips the effect when they are equal.
    /// </summary>
    protected int roleline;
    /// <summary>
    /// Set by ChangeCurrObjPos when an attack animation starts and cleared by SetSrcPos;
    /// BackSrcPosUPdate only checks for attack completion while it is true.
    /// </summary>
    protected bool ifattack;
    protected bool playbj;
    /// <summary>
    /// Slot index within the side, set by SetLinesPos and used by SetSrcPos to look up the home
    /// position.
    /// </summary>
    protected int linepos;

    public int roletype = 0;

    protected bool playattack = true;
    /// <summary>
    /// True once a hit reaction has started on this object; LoadAttackEffect sets it on the target,
    /// while SaveAttacklinePos, SetSrcPos and ResetFightParm clear it.
    /// </summary>
    protected bool playbattack;
    protected GameObject battObj;
    protected Vector3 srcPos = Vector3.zero;

    /// <summary>
    /// The single pending exchange; each SaveAttacklinePos call overwrites every field.
    /// </summary>
    private bAttackStru currBattackStru = new bAttackStru();

    public void PlayCurrAim(string aniname)
    {
        if (currSprite)
        {
            currSprite.DoAnim(aniname);
        }
    }

    /// <summary>
    /// Counter flag: SaveAttacklinePos sets it when hurt2 is positive, and ResetFightParm or
    /// JudgeFanjfinish clears it; while it is set, JudgeAttackfinish never reports completion.
    /// </summary>
    public bool ifFanji { get; set; }
    

    /// <summary>
    /// Marks a dodge in progress, with its line and its start time taken from Time.time.
    /// </summary>
    public void SetDodge(int line)
    {
        Dodge = true;
        Attackline = line;
        Backtime = Time.time;
    }

    /// <summary>
    /// True only for result 1, the same value LoadAttackEffect routes to SetDodge.
    /// </summary>
    protected bool GetifDodge()
    {
        if (currBattackStru.attackresult == 1)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// True only for the -999 marker in hurt2; a positive hurt2 instead sets ifFanji in
    /// SaveAttacklinePos.
    /// </summary>
    protected bool GetifFanji()
    {
        if (currBattackStru.hurt2 == -999)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Resets to identity first, so any dir other than 1 ends unrotated; dir 1 gets the fixed
    /// quaternion.
    /// </summary>
    protected void ChangeDirection(Transform anitrans, int dir)
    {
        anitrans.rotation = Quaternion.identity;
        if (dir == 1)
        {
            anitrans.rotation = new Quaternion(0f, 180f, 0f, 1f);
        }
    }

    /// <summary>
    /// Same rotation rule as ChangeDirection, applied to an effect child transform.
    /// </summary>
    protected void ControlEffRat(Transform chitrans, int dir)
    {
        chitrans.rotation = Quaternion.identity;
        if (dir == 1)
        {
            chitrans.rotation = new Quaternion(0f, 180f, 0f, 1f);
        }
    }

    /// <summary>
    /// Falls back to "wait" when there is no sprite, so the finish checks below treat a missing
    /// sprite as not attacking.
    /// </summary>
    protected string JudgeCurrAniName()
    {
        if (currSprite)
        {
            return currSprite.GetCurrAnimName();
        }
        return "wait";
    }


    /// <summary>
    /// Snapshot of one attack: the attacker and target objects, the target's line, both slot
    /// positions, a result code and two hurt values.
    /// </summary>
    public struct bAttackStru
    {
        public GameObject attackobj;
        public GameObject battackobj;
        public int battackline;
        public int attackpos;
        public int battackpos;
        public int attackresult;
        public int hurt1;
        public int hurt2;  //1、伤害值。2、-999,表示反击
    }

    /// <summary>
    /// Clears playbattack and overwrites the record. ifFanji is only ever set here and never
    /// cleared, so an earlier counter flag survives a call with hurt2 of 0 or less. Called with
    /// defaults, as SetSrcPos does, it leaves result -1 and null objects.
    /// </summary>
    public void SaveAttacklinePos(GameObject attackobj, GameObject aimobj, int lines = 0, int attackpos = 0, int battackpos = 0, int result = -1, int hurt1 = 0, int hurt2 = 0)
    {
        playbattack = false;
        currBattackStru.battackline = lines;
        currBattackStru.attackobj = attackobj;
        currBattackStru.battackobj = aimobj;
        currBattackStru.attackpos = attackpos;
        currBattackStru.battackpos = battackpos;
        currBattackStru.attackresult = result;
        currBattackStru.hurt1 = hurt1;
        currBattackStru.hurt2 = hurt2;
        if (hurt2 > 0)
        {
            ifFanji = true;
        }
    }

    protected void LoadAttackEffect()
    {
        if (currBattackStru.battackline == roleline)  //同阵营直接返回
        {
            return;
        }
        // Uses the target stored in the record, not the battObj field; without a target nothing is
        // shown.
        GameObject battObj = currBattackStru.battackobj;
        if (battObj == null)
        {
            return;
        }
        Vector3 objpos = battObj.transform.localPosition;
        // Result 4 is not shown here; ChangeAttackHurt shows it through BaojiEffect together with
        // the damage.
        if (currBattackStru.attackresult != 4) //暴击单独处理
        {
            FightEffectUpdate.AttackEffect(currBattackStru.attackresult, objpos, ifFanji);
        }
        if (currBattackStru.attackresult == 1)  //闪避
        {
            if (currBattackStru.battackline == 0)
            {
                battObj.GetComponent<RoleUpdate>().SetDodge(0);
            }
            else
            {
                if (JJCManager.startJJ == 1)
                {
                    battObj.GetComponent<RoleUpdate>().SetDodge(1);  //竞技场特殊处理
                }
                else
                {
                    battObj.GetComponent<MonsterUpdate>().SetDodge(1);
                }
            }
        }
        else if (currBattackStru.attackresult == 2)
        {
            FightSkillManager.getInstance().LoadEffectRes("9000012", battObj.transform.position, 1, 0);

            ////如果反击则处理反击流程
            if (ifFanji)
            {
                //处理反击
                int line = currBattackStru.battackline == 0 ? 1 : 0;
                // Swaps the roles. The former target's line and slot become the attacker. The
                // opposite line (0 gives 1, anything else gives 0) and the old attacker's slot
                // become the target. hurt2 is passed as the damage, with -999 as the final
                // argument.
                NewFightManager.getInstance().FightAnimation(currBattackStru.battackline, line, currBattackStru.battackpos,
                    currBattackStru.attackpos, 0, 0, currBattackStru.hurt2, -999);
            }

        }
        else  //普通攻击
        {
            // Any other result, including -1 and 4, plays "shouji" and starts "beattack" on the
            // target. Setting the target's playbattack lets its JudgeFanjfinish fire later.
            FightSkillManager.getInstance().LoadEffectRes("shouji", battObj.transform.position, 1, 0);
            if (currBattackStru.battackline == 0)
            {
                battObj.GetComponent<RoleUpdate>().DoCurrAim("beattack");
                battObj.GetComponent<RoleUpdate>().playbattack = true;
            }
            else
            {
                if (JJCManager.startJJ == 1)
                {
                    battObj.GetComponent<RoleUpdate>().DoCurrAim("beattack");
                    battObj.GetComponent<RoleUpdate>().playbattack = true;
                }
                else
                {
                    battObj.GetComponent<MonsterUpdate>().DoCurrAim("beattack");
                    battObj.GetComponent<MonsterUpdate>().playbattack = true;
                }
            }
        }
    }

    /// <summary>
    /// Replaces only the target; line, positions and damage stay as saved.
    /// </summary>
    protected void SetBaAttackObj(GameObject battackobj)
    {
        currBattackStru.battackobj = battackobj;
    }

    /// <summary>
    /// A hurt1 of 0 means there is nothing to apply. A crit (result 4) only shows BaojiEffect and
    /// keeps hurt1. Any other result subtracts hurt1 through AttackHurtlife and then zeroes it, so
    /// repeated calls apply it once. Example: hurt1 150 sends -150, and later calls return at the
    /// first check.
    /// </summary>
    protected void ChangeAttackHurt()
    {
        if (currBattackStru.hurt1 == 0)
        {
            return;
        }
        if (currBattackStru.attackresult == 4)
        {
            GameObject battObj = currBattackStru.battackobj;
            if (battObj == null)
            {
                return;
            }
            Vector3 objpos = battObj.transform.localPosition;
            FightEffectUpdate.BaojiEffect(currBattackStru.hurt1, objpos, ifFanji, currBattackStru.battackline);
        }
        else
        {
            NewFightManager.getInstance().AttackHurtlife(currBattackStru.battackline, currBattackStru.battackpos, -currBattackStru.hurt1);
            currBattackStru.hurt1 = 0;
        }
    }

    /// <summary>
    /// Finished when the sprite no longer plays "attack", unless a counter is pending; that case
    /// waits for JudgeFanjfinish.
    /// </summary>
    protected bool JudgeAttackfinish()
    {
        if (JudgeCurrAniName() != "attack" && !ifFanji)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Fires once: it clears ifFanji when the hit reaction has begun and the sprite has left
    /// "beattack", so later calls return false.
    /// </summary>
    protected bool JudgeFanjfinish()
    {
        if (playbattack && ifFanji && JudgeCurrAniName() != "beattack")
        {
            ifFanji = false;
            return true;
        }
        return false;
    }

    /// <summary>
    /// SetSrcPos clears ifattack and playbattack, so at most one of the two branches moves the
    /// object per call.
    /// </summary>
    protected void BackSrcPosUPdate(Transform objtrans, int line)
    {
        if (playbattack && JudgeFanjfinish())
        {
            SetSrcPos(objtrans, line);
        }
        if (ifattack && JudgeAttackfinish())
        {
            SetSrcPos(objtrans, line);
        }
    }

    /// <summary>
    /// Forces the "shengji" and "name" children to identity rotation, for example after
    /// ChangeDirection has turned the parent; a missing child is skipped.
    /// </summary>
    protected void ShengjiRot(Transform ptrans)
    {
        Transform shengji = ptrans.FindChild("shengji");
        if (shengji != null)
        {
            shengji.rotation = new Quaternion(0f, 0f, 0f, 1f);
        }
        shengji = ptrans.FindChild("name");
        if (shengji != null)
        {
            shengji.rotation = new Quaternion(0f, 0f, 0f, 1f);
        }
    }

    private void ResetPos(Transform ctrans)
    {
        Vector3 srcpos = ctrans.localPosition;
        ctrans.localPosition = srcpos;
    }

    /// <summary>
    /// Moves the object to the world position NewFightManager gives for its line and linepos, then
    /// clears both flags and blanks the attack record.
    /// </summary>
    protected void SetSrcPos(Transform objtrans, int line)
    {
        objtrans.position = NewFightManager.getInstance().GetFightObjPos(line, linepos);
        ifattack = false;
        playbattack = false;
        SaveAttacklinePos(null, null);
    }

    /// <summary>
    /// Starts the given animation ("attack" by default) and flags the attack so BackSrcPosUPdate
    /// watches for its end.
    /// </summary>
    protected void ChangeCurrObjPos(Vector3 newpos, string aniname = "attack")
    {
        PlayCurrAim(aniname);
        ifattack = true;
    }

    /// <summary>
    /// Clears the three exchange flags without touching the record or the position.
    /// </summary>
    protected void ResetFightParm()
    {
        playbattack = false;
        ifFanji = false;
        ifattack = false;
    }

    public void SetLinesPos(int pos, int type)  //阵营，队伍站位
    {
        // pos becomes linepos for SetSrcPos; type overwrites roletype.
        linepos = pos;
        roletype = type;
    }
}
