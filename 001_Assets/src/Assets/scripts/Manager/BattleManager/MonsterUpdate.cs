/*
 * Drives one monster in battle each frame. Before a fight it walks the monster toward a target
 * point. During a fight it plays a back-and-forth dodge and watches the attack animation's frames
 * to fire the hit effects. After a delay it asks NewFightManager to load the next fight step.
 * StartAttackline sets up an attack: it places the monster, starts a skill or a plain attack
 * sound, and picks the next-step delay. The delay starts through JumpAinFinish unless hurt2 is
 * positive. Update then reads the shared timers (attackanimstart, battackPlaytime, startattacktime
 * and bnextanisleep, fstarttime, fnextanitime).
 */
using UnityEngine;

public class MonsterUpdate : AniObjBaseClass {

	private GameObject mainRoleObj;
	
	private bool bmove = false;
	
	private bool bnextanisleep = false;
	private float fstarttime;
	
	private bool attackanimstart = false;                    //到达时间开始播放特效
	private float battackPlaytime = 0f;
	private float startattacktime;
	
	private int moveaim = 0;                           //移动状态 0 向前 1 向后
	
	private float moveSpeed = 0.05f;
	
	private Vector3 moveAim = Vector3.zero;
	
	private float fnextanitime=0.5f;//下一步时间

	void Awake(){
		// Scaled start value only; StartAttackline overwrites it with a per-attack delay.
		fnextanitime = 0.5f * NewFightManager.FightSpeed;
		currSprite = this.transform.GetComponent<SuperSprite>();
	}
	
	void Start(){
		srcPos = this.transform.position;
		mainRoleObj = RoleManager.getInstance().GetMainRoleObj ();
	}

	void Update () {
		
		//每帧循环检测
		MonsterMoveUpdate();
		
		//位移 走后退
		if(Dodge){
			// Phase 0 translates by backspeed until the x offset from srcPos reaches backpos.
			// Phase 1 translates by gospeed until srcPos.x minus x exceeds gopos, then snaps back
			// to srcPos and ends the dodge. Steps are per frame, not scaled by time.
			if(moveaim == 0){
				if(this.transform.position.x - srcPos.x < backpos){
					this.transform.Translate(backspeed, 0, 0);
				}else{
					moveaim = 1;
				}
			}else if(moveaim == 1){
				if(srcPos.x - this.transform.position.x > gopos){
					moveaim = 0;
					this.transform.position = srcPos;
					
					Dodge = false;
				}else{
					this.transform.Translate(gospeed, 0, 0);
				}
				
				
			}	
		}
		
		//判断攻击时间
		ControlAttackAim();
		//判断发起性攻击时间
		if(attackanimstart)
		{
			// battackPlaytime is in milliseconds, so 800 means the effect fires 0.8 s after
			// startattacktime.
			float atime = battackPlaytime/1000f;
			if(Time.time - startattacktime >= atime)
			{
				LoadAttackEffect();
				battackPlaytime = 0;
				attackanimstart = false;
			}
		}
	}
	
	private void SetStAttacktime()
	{
		// An id of 0 means no skill effect, so no delayed-effect timer is started.
		int steffid = FightSkillManager.getInstance().GetSTid(1,linepos);
		if(steffid != 0)
		{
			startattacktime = Time.time;
			battackPlaytime = FightSkillManager.getInstance().GetFightSkillTime(steffid);
			attackanimstart = true;
		}
	}
	
	private void ControlAttackAim()
	{
		if(currSprite)
		{
			string aniname = currSprite.GetCurrAnimName();
		
			if(aniname == "attack" || aniname == "buffattack")
			{
				if(playattack)
				{
				
					int curFram = currSprite.GetCurrFrame();
					GlobalObject.AddLog("怪物当前帧数： "+curFram+" 总帧数： "+currSprite.GetCountFrame());
					// Fires near the end of the animation, e.g. with 20 frames from frame 16 on;
					// clearing playattack makes it run once per attack.
					if(curFram >= currSprite.GetCountFrame()-4)
					{
						playattack = false;
						//如果发起性攻击使用性动作开始减血动作 在计时器中
						int ststid = FightSkillManager.getInstance().GetSTid(1,linepos);
						// Ids 0 and 1110 show the hit at once; other ids wait for the timer in
						// Update. Only id 0 also applies the hurt here. The skill entry for this
						// slot is then removed.
						if(ststid == 0 || ststid == 1110)
						{
						
							//开始减血动作
							LoadAttackEffect();
						}
						if(ststid == 0)
						{
							ChangeAttackHurt();
						}
						FightSkillManager.getInstance().DestoryST(1,linepos);
					}
				}
			}
		}
	}
	
	private void JumpAinFinish()
	{
		fstarttime = Time.time;
		bnextanisleep = true;
		GlobalObject.AddLog("下一步"+bnextanisleep);
	}
	
	private void MonsterMoveUpdate()
	{
		BackSrcPosUPdate(this.transform,1);
		// After JumpAinFinish, the next fight step starts once fnextanitime seconds have passed,
		// and only once.
		if(bnextanisleep && Time.time - fstarttime > fnextanitime){
			bnextanisleep = false;
			GlobalObject.AddLog("阵位"+roleline+"位置 "+linepos+"运行执行下一步");
			NewFightManager.getInstance().StartLoadFightMess();
		}
		
		if(!bmove)
			return;
		
		// The step is moveSpeed*30/gCurrFrame, e.g. 0.05*30/30 = 0.05 per frame. Movement ends
		// within 2*moveSpeed (0.1) and switches to "wait".
		if(!GlobalObject.gbStartFight){
			if(mainRoleObj){
				if(Vector3.Distance(this.transform.position,moveAim)> 2 * moveSpeed){
					this.transform.position = Vector3.MoveTowards(this.transform.position,moveAim, moveSpeed * 30 / GlobalObject.gCurrFrame);	
				}else{
					bmove=false;
					DoCurrAim("wait");
				}
			}
		}
	}
	
	public void ChangeMoveAim(Vector3 moveaim)
	{
		// Direction code 1 when the target lies at smaller x, else 2.
		if(this.transform.position.x > moveaim.x)
		{
			ChangeDirection(this.transform,1);
		}
		else
		{
			ChangeDirection(this.transform,2);
		}
		
		ShengjiRot(this.transform);
		
		SuperSprite aimsuper = this.transform.GetComponent<SuperSprite>();
		if(aimsuper)
		{
			aimsuper.DoAnim("walk");
		}
		moveAim = moveaim;
		bmove = true;
	}
	
	public void StartAttackline(GameObject aimobj,int attpos,int attline,int battline,int battackepos,int result,int hurt1,int hurt2,bool controltime)
	{
		ResetFightParm();
		battObj = aimobj;
		roleline = attline;
		linepos = attpos;

		SaveAttacklinePos(this.gameObject,aimobj,battline,attpos,battackepos,result,hurt1,hurt2);//保存攻击与被攻击阵位
		
		// Taken before any move to the target, so the dodge and the return use the pre-attack
		// spot.
		srcPos = this.transform.position;
		Vector3 aimpos = aimobj.transform.position;

		string aniName = "attack";

		int steffid = 0;
		bool bLongDis = FamilyManager.getInstance().GetifLongDis(attline,attpos);
		//是否动画
		if(aimobj != this.transform.gameObject)
		{	
			
			steffid = FightSkillManager.getInstance().GetSTid(1,attpos);
			if(bLongDis == false)
			{
				// A short-range attacker with no skill or id 1110 jumps to 0.4 past the target's
				// x.
				if(steffid == 0 || steffid == 1110)
				{
					aimpos.x = aimpos.x+0.4f;
					this.transform.position = aimpos;
					GlobalObject.AddLog("攻击位置移动到"+battackepos);
				}
			}
			
			//如果是发起性攻击语音开始
			if(steffid != 0)
			{
				Vector3 ItarLocalPos = aimobj.transform.localPosition;

				FightSkillManager.getInstance().PlaySkill(1,linepos,battline,battackepos,this.transform.localPosition,ItarLocalPos,result,hurt1,0);
				//播放发起性的特效
			}
			else
			{
				MusicEffectUpdate.PlayOneShotByID(1000);//播放发起性攻击的语音
			}
		}
		
		ChangeCurrObjPos(aimpos,aniName);
		SetStAttacktime();
		
		playattack = true;
	
		//取下一步时间，根据每个技能的时间
		if(controltime)
		{
			fnextanitime = 1.5f;
		}
		else
		{
			if(steffid != 0)
			{
				// battackPlaytime comes from SetStAttacktime just above; e.g. 1200 gives 2.2 s,
				// capped at NextFightTime. controltime instead forces 1.5 s.
				float stimes = battackPlaytime/1000f+1f;
				fnextanitime = stimes > NewFightManager.NextFightTime ? NewFightManager.NextFightTime : stimes;
			}
			else
			{
				fnextanitime = 1f;
			}
		}
		
		// When hurt2 is positive the next step is not scheduled from here.
		bool bpet = hurt2 > 0 ? true : false;
		
		if(!bpet)
		{
			GlobalObject.AddLog("运行执行下一步"+fnextanitime);
			JumpAinFinish();
		}
		
	}
	
	
	public void PlayCurrAim(string aniname)
	{
		if(currSprite){
			currSprite.PlayAnim(aniname);
		}
	}
	
	public void DoCurrAim(string aniname)
	{
		if(currSprite){
			currSprite.DoAnim(aniname);
		}
	}
	
}
