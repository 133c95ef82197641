/*
 * Moves one role each frame and times its attack steps, both in the scene and in fights. Update
 * always runs MoveUpdate, which picks exactly one mover from ptyMove, mMapMove and
 * GlobalObject.gbStartFight, then fires any pending attack effect; only the local player outside a
 * fight goes on to MouseLeftDownEvent, which turns presses and held drags into MoveRole calls.
 * MoveRole stores mAimPos, sets mSceneMove or mMapMove and may send CS_MOVE; the movers then step
 * toward mAimPos each frame, with ControlRoleIfMove clamping or refusing each target.
 * StartAttackdata prepares a fight action and arms the bnextani timer, after which FightRoleMove
 * asks NewFightManager for the next fight message.
 */
using UnityEngine;
using System;
using LitJson;

public class RoleUpdate : AniObjBaseClass
{
    /// <summary>
    /// Target the movers step toward; MoveRole sets it, while StopRoleMove and a refused step in
    /// NormalRoleMove reset it to the current position.
    /// </summary>
    private Vector3 mAimPos = Vector3.zero;
    /// <summary>
    /// World units per second for MoveTowards in NormalRoleMove and MapRoleMove; SetSceneUp
    /// replaces it, and JudgeMoveAimPos uses twice this value as its near radius.
    /// </summary>
    private float mfMoveSpeed = 1f;

    /// <summary>
    /// Scale applied before truncating positions to int for CS_MOVE: x 0.421 becomes 421, and
    /// -0.4219 becomes -421 because the int cast drops the fraction toward zero.
    /// </summary>
    private const int mRolePosMul = 1000;
    /// <summary>
    /// Horizontal edges used by ControlRoleIfMove; they only block a target lying further out when
    /// the role already stands at or beyond that edge.
    /// </summary>
    private const float mMapLeft = -2f;
    private const float mMapRight = 6.4f;
    /// <summary>
    /// Upper y limit: ControlRoleIfMove pulls higher targets down to it, and SetSceneUp overwrites
    /// both vertical limits for each scene.
    /// </summary>
    private float mMapUp = 0.1f;		//区域上限刷新
    private float mMapDown = -0.6f;		//区域下限刷新
    /// <summary>
    /// Minimum seconds between CS_MOVE sends while downstate marks a held-button drag; with 1
    /// second and a drag event every frame, at most one message goes out per second even though
    /// mAimPos changes each frame.
    /// </summary>
    private float spacetime = 1f;

    /// <summary>
    /// Set only by MoveRole with movetype 9; while true, MoveUpdate runs MapRoleMove instead of the
    /// scene or fight mover.
    /// </summary>
    private bool mMapMove = false;
    /// <summary>
    /// Ordinary walk in progress; NormalRoleMove does nothing while it is false and clears it on
    /// arrival.
    /// </summary>
    private bool mSceneMove = false;
    private int mSceneId = 0;

    /// <summary>
    /// When true, arriving at the target opens the talk for mNpcId; when false with a nonzero
    /// mNpcId, starting a walk closes the open talk and drops the id.
    /// </summary>
    private bool mShowNpcTalk = false;
    private int mNpcId = 0;

    // 角色Id
    public int mRoleId = 0;

    /// <summary>
    /// Armed by JumpAinFinish together with fstarttime; FightRoleMove clears it once fnextanitime
    /// seconds have passed and loads the next fight message.
    /// </summary>
    private bool bnextani = false;
    private float fstarttime = 0.0f;
    /// <summary>
    /// Time of the last throttled CS_MOVE send during a drag.
    /// </summary>
    private float starttime = 0f;
    private bool downstate = false;                 //判断是否是按下游戏移动状态，如果是就检测时间间隔

    //普通攻击播放动作时间
    private bool attackanimstart = false;      //判断是否开始播放普通攻击动作
    /// <summary>
    /// Milliseconds from GetFightSkillTime; Update divides by 1000, so 1500 fires the effect 1.5
    /// seconds after startattacktime.
    /// </summary>
    private float battackPlaytime = 0f;       //普通攻击动作播放时间
    private float startattacktime = 0f;      //开始攻击的动作时间

    /// <summary>
    /// Seconds from JumpAinFinish to the next fight message; Awake scales the default by
    /// NewFightManager.FightSpeed, and StartAttackdata overwrites it for every action.
    /// </summary>
    private float fnextanitime = 0.5f;

    public bool ptyMove = false;
    public bool stopMove = false;
    /// <summary>
    /// Z pinned onto both the target and the position in PtyRoleMove; Start sets it to -10 on
    /// Android.
    /// </summary>
    private float ptyPosZ = -3.6f;          //蟠桃园人物动态Z轴

    // 引导中是否可任意移动
    private bool controlGuideMove = true;

    //引导到传送位置
    private Vector3 roleTransmitPos = new Vector3(5.95f, -0.15f, -2.3f);
    /// <summary>
    /// Where the click effect is drawn when walking to roleTransmitPos; only its y and z differ
    /// from that target.
    /// </summary>
    private Vector3 choiceTransmitPos = new Vector3(5.95f, -0.38f, -1.2f);

    //data update
    private float inittime = 0;             //初始时间
    /// <summary>
    /// Minimum seconds between RoleManager.UpdateSceneRole calls while the local player walks.
    /// </summary>
    private float updsapcetime = 0.3f;      //差异更新时间

    /// <summary>
    /// Last value from PanTaoYManager.GetPtyMovePos; a different value triggers a CS_LIVEH_ACT
    /// report and replaces it.
    /// </summary>
    private int movelastpos = 5;    		//角色移动前九宫格

    //移动解析
    private int roleMoveType = 0;          //人物移动类型 client 1   system 9   others 10
    /// <summary>
    /// Phase of the dodge in FightRoleMove: 0 while moving back, 1 while returning; it is reset to
    /// 0 when the dodge ends.
    /// </summary>
    private int moveaim = 0;               //人物移动方向标识  用于控制击中方向的

    /// <summary>
    /// Set when a press hits an NPC, role or effect, so holding the button afterwards starts no
    /// drag move; a press on the floor clears it.
    /// </summary>
    private bool butState = false;

    /// <summary>
    /// Reports only ordinary walks; a movetype 9 map move is not included.
    /// </summary>
    public bool GetRoleIfMove()
    {
        return mSceneMove;
    }

    public void StopRoleMove()
    {
        // Clearing the walk flag stops NormalRoleMove from stepping, and setting mAimPos to the
        // current position makes later distance checks see the role as arrived.
        mSceneMove = false;
        DoCurrAim("wait");
        mAimPos = transform.position;
        ClickFloorManager.getInstatnce().DestroyClickEffect();
    }

    void Awake()
    {
        // Fetches SuperSprite into the inherited currSprite; DoCurrAim, PlayCurrAim and
        // ControlAttackAim do nothing while it is missing.
        fnextanitime = 0.5f * NewFightManager.FightSpeed;
        currSprite = transform.GetComponent<SuperSprite>();
    }

    /// <summary>
    /// Shared by every RoleUpdate; each Start overwrites it with the main camera, and
    /// MouseLeftDownEvent returns while it is null.
    /// </summary>
    static Camera currCamera = null;

    void Start()
    {
        // The start position becomes the home point the fight dodge snaps back to; StartAttackdata
        // overwrites it before a melee jump.
        srcPos = transform.position;
        currCamera = CameraManager.getInstance().mainCameraObj.camera;

        if (Application.platform == RuntimePlatform.Android)
        {
            ptyPosZ = -10;
        }
    }

    void Update()
    {
        // The attack timer below runs before the fight and ownership checks, so pending effects
        // fire for every role, while input is read only for the local player outside fights.
        StoryManager.getInstance().JudgePlayStory();
        MoveUpdate();
        //角色普通攻击
        if (attackanimstart)
        {
            float floattime = battackPlaytime / 1000.0f;
            if (Time.time - startattacktime >= floattime)
            {
                LoadAttackEffect();
                battackPlaytime = 0;
                attackanimstart = false;
            }
        }

        if (GlobalObject.gbStartFight)
        {
            return;
        }

        if (GlobalObject.gMySelfId != mRoleId)
        {
            return;
        }

        
        MouseLeftDownEvent();
        
    }

    //计算teffect 时间
    private void SetStAttacktime()
    {
        // Starts the effect timer only when this fight slot has a nonzero skill id; with id 0,
        // attackanimstart stays false and ControlAttackAim handles the effect instead.
        int stid = FightSkillManager.getInstance().GetSTid(roleline, linepos);
        if (stid != 0)
        {
            startattacktime = Time.time;
            battackPlaytime = (FightSkillManager.getInstance().GetFightSkillTime(stid));
            attackanimstart = true;
        }
    }

    public int GetTalkNpcid()
    {
        return mNpcId;
    }

    /// <summary>
    /// 开始运行动作跳回,并进入下一步
    /// </summary>
    private void JumpAinFinish()
    {
        // Only FightRoleMove checks this timer, so the next fight message is requested only while
        // GlobalObject.gbStartFight holds and neither ptyMove nor mMapMove is set.
        fstarttime = Time.time;
        bnextani = true;
        GlobalObject.AddLog(mRoleId + "主角伙伴动作跳回");
    }

    /// <summary>
    /// Fires once per attack, guarded by playattack, when the attack or buffattack animation
    /// reaches its last four frames; with 12 frames that is frame 8. Skill id 0 or 1110 loads the
    /// projectile effect here, only id 0 applies damage directly, and the slot's skill state is
    /// destroyed afterwards.
    /// </summary>
    private void ControlAttackAim()
    {
        if (currSprite)
        {
            if (currSprite.GetCurrAnimName() == "attack" || currSprite.GetCurrAnimName() == "buffattack")
            {
                int iframeindex = currSprite.GetCurrFrame();
                if (playattack && iframeindex >= currSprite.GetCountFrame() - 4)
                {
                    playattack = false;
                    int stid = FightSkillManager.getInstance().GetSTid(roleline, linepos);
                    if (stid == 0 || stid == 1110) //不走特效 加载箭
                    {
                        LoadAttackEffect();
                    }

                    if (stid == 0)     //播特效，则特效来扣血，不加
                    {
                        ChangeAttackHurt();
                    }

                    FightSkillManager.getInstance().DestoryST(roleline, linepos);
                }
            }
        }
    }

    /// <summary>
    /// ptyMove takes precedence over everything and skips ControlAttackAim; otherwise mMapMove
    /// chooses MapRoleMove, and fight state chooses between FightRoleMove and NormalRoleMove.
    /// </summary>
    private void MoveUpdate()
    {
        if (ptyMove)
        {
            PtyRoleMove();
            return;
        }
        if (!mMapMove)
        {
            if (GlobalObject.gbStartFight)
            {
                FightRoleMove();
            }
            else
            {
                NormalRoleMove();
            }
        }
        else
        {
            MapRoleMove();
        }

        ControlAttackAim();
    }

    /// <summary>
    /// 客户端角色移动入口
    /// </summary>
    public void MoveRole(Vector3 aimpos, int movetype, bool bmove = true, int sceneid = 0)
    {
        // Faces the role toward the target first: direction 1 when the target lies left, 2 when
        // right, unchanged on equal x. Movetype 9 only stores the map-move target and scene and
        // sends nothing. Other types start the walk, tell RoleManager, and send CS_MOVE when bmove
        // is true and ptyMove is false; a fresh press sends at once, a drag only once spacetime
        // has passed since starttime.
        if (transform.position.x > aimpos.x)
        {
            ChangeDirection(transform, 1);
        }
        else if (transform.position.x < aimpos.x)
        {
            ChangeDirection(transform, 2);
        }

        ShengjiRot(transform);

        roleMoveType = movetype;

        if (movetype == 9)
        {
            mMapMove = true;
            mSceneId = sceneid;
            mAimPos = aimpos;
            return;
        }

        // Only the local player's moves collapse the function buttons.
        if (mRoleId == GlobalObject.gMySelfId)
        {
            MainUIManager.getInstance().ContractFunBut();
        }

        mAimPos = aimpos;
        mSceneMove = true;

        RoleManager.getInstance().SingleRoleMoveUpd(gameObject, aimpos);

        // ptyMove roles report their position through CS_LIVEH_ACT in PtyRoleMove instead of
        // CS_MOVE.
        if (ptyMove)
        {
            return;
        }

        // 人物移动这里会发移动消息
        if (bmove)
        {
            MeditationManager.CloseMeditationState();
            if (downstate)
            {
                if (Time.time - starttime >= spacetime)
                {
                    Debug.Log("发送移动消息" + aimpos.x + " " + aimpos.y);
                    MainClientUpdate.mSendSign = true;
                    //x的格式为 0.421，需要注意下传输为int
                    SocketSend.SendDataToServer("d%d%d", (int)GameMessage.CS_MOVE, (int)(aimpos.x * mRolePosMul), (int)(aimpos.y * mRolePosMul));
                    starttime = Time.time;
                }
            }
            else
            {
                Debug.Log("发送移动消息2" + aimpos.x + " " + aimpos.y);
                MainClientUpdate.mSendSign = true;
                SocketSend.SendDataToServer("d%d%d", (int)GameMessage.CS_MOVE, (int)(aimpos.x * mRolePosMul), (int)(aimpos.y * mRolePosMul));
            }
        }
    }

    /// <summary>
    /// 场景切换角色移动
    /// </summary>
    private void MapRoleMove()
    {
        // Walks straight with no ControlRoleIfMove check and no Z adjustment. Within 0.001 of the
        // target it ends the map move and either returns through WorldMapBackScene when mSceneId
        // is already the current map, or requests CS_CHG_SCENE with the fixed extra values -10 and
        // -4.
        if (Vector3.Distance(transform.position, mAimPos) > 0.001f)
        {
            //这里无等待
            DoCurrAim("walk");
            Vector3 newpos = Vector3.MoveTowards(transform.position, mAimPos, Time.deltaTime * mfMoveSpeed);
            transform.position = newpos;
        }
        else
        {
            mMapMove = false;
            if (GlobalObject.gCurrMapId == mSceneId)
            {
                WorldMapManager.getInstance().WorldMapBackScene();
            }
            else
            {
                SocketSend.SendDataToServer("d%d%d%d", (int)GameMessage.CS_CHG_SCENE, mSceneId, -10, -4);
            }
        }
    }

    //蟠桃园角色移动
    private void PtyRoleMove()
    {
        // Works in local coordinates at a fixed 1 unit per second with Z pinned. The target's Z is
        // set before the distance test, so a Z difference alone never keeps the role walking.
        // Region changes from GetPtyMovePos are sent only by the local player, as action 2 with
        // the current room.
        mAimPos.z = ptyPosZ;
        if (Vector3.Distance(transform.localPosition, mAimPos) > 0.001f)
        {
            if (ControlRoleIfMove(ref mAimPos))     //控制移动
            {
                DoCurrAim("walk");
                Vector3 newpos = Vector3.MoveTowards(transform.localPosition, mAimPos, Time.deltaTime * 1.0f);
                newpos.z = ptyPosZ;
                transform.localPosition = newpos;

                int curmovepos = PanTaoYManager.getInstance().GetPtyMovePos(transform.position);
                if (curmovepos != movelastpos)
                {
                    movelastpos = curmovepos;
                    int currmoveroomid = PanTaoYManager.getInstance().currRoomId;
                    //发协议 room值，和后台判断dataroot
                    if (mRoleId == GlobalObject.gMySelfId)
                    {
                        SocketSend.SendDataToServer("d%d%d%d", (int)GameMessage.CS_LIVEH_ACT, 2, currmoveroomid, movelastpos);
                        GlobalObject.AddLog("发送蟠桃园角色移动: " + mRoleId + "");
                    }
                }
            }
            else
            {
                MoveChangeWait();
            }
        }
        else
        {
            MoveChangeWait();
        }
    }

    /// <summary>
    /// 角色移动方法 设置翻转问题
    /// </summary>
    private void NormalRoleMove()
    {
        // Each frame steps toward mAimPos while more than 0.001 away, setting Z from y through
        // GetRolePosZ unless roleMoveType is 10. If ControlRoleIfMove refuses the target, the aim
        // collapses onto the current position and the role waits. On arrival it opens a pending
        // NPC talk, opens the duplicate map UI when the local player stands within 0.1 of
        // roleTransmitPos, then waits and ends the walk.
        if (mSceneMove)
        {
            // 判断移动前是否有Npc对话
            if (mNpcId != 0 && !mShowNpcTalk)
            {
                NpcManager.getInstance().CloseNpcTalk(0);
                mNpcId = 0;
            }
            if (Vector3.Distance(transform.position, mAimPos) > 0.001f)
            {
                // ControlRoleIfMove may rewrite mAimPos through ref, so a clamped target persists
                // for later frames.
                if (ControlRoleIfMove(ref mAimPos))     //控制移动
                {
                    DoCurrAim("walk");
                    Vector3 newpos = Vector3.MoveTowards(transform.position, mAimPos, Time.deltaTime * mfMoveSpeed);
                    // x == 10 是玩家传送进入的npc传送门
                    if (roleMoveType != 10)
                    {
                        newpos.z = AllObjBaseClass.GetRolePosZ(newpos.y);
                    }
                    transform.position = newpos;
                    if (mRoleId == GlobalObject.gMySelfId)
                    {
                        // With 0.3 seconds at 60 frames per second, UpdateSceneRole runs about
                        // every 18th frame.
                        if (Time.time - inittime >= updsapcetime)
                        {
                            RoleManager.getInstance().UpdateSceneRole();
                            inittime = Time.time;
                        }
                        MusicEffectUpdate.PlayZoulu();
                    }
                }
                else
                {
                    mAimPos = transform.position;
                    MoveChangeWait();
                    //移动位置不够，停止行走音效
                    if (mRoleId == GlobalObject.gMySelfId)
                        MusicEffectUpdate.StopZoulu();
                }
            }
            else
            {
                // 移动后显示Npc对话
                if (mShowNpcTalk)
                {
                    NpcManager.getInstance().ShowNpcTalk(mNpcId, false);
                    mShowNpcTalk = false;
                    AutoFindWayManager.getInstance().FindWay = false;
                    NewHandManager.getInstance().ButtonNpcEvent(mNpcId);
                }
                if (GlobalObject.gMySelfId == mRoleId)
                {
                    if (Vector3.Distance(transform.position, roleTransmitPos) < 0.1f)
                    {
                        DuplicateManager.getInstance().LoadDuplicateMapUI(0);
                        AutoFindWayManager.getInstance().FindWay = false;
                    }
                    MusicEffectUpdate.StopZoulu();
                }
                MoveChangeWait();
                mSceneMove = false;
            }
        }
    }

    /// <summary>
    /// Acts only when the recorded animation is not already wait, so calling it every frame neither
    /// restarts the animation nor repeats the click-effect removal.
    /// </summary>
    private void MoveChangeWait()
    {
        if (currAniName != "wait")
        {
            ClickFloorManager.getInstatnce().DestroyClickEffect();
            DoCurrAim("wait");
        }
    }

    /// <summary>
    /// 位置跳跃设置方法
    /// </summary>
    private void JumpPos(Vector3 newpos, bool attack)
    {
        // A non-attack jump clears the inherited ifattack flag so it is not left true from an
        // earlier attack; an attack jump leaves the flag as it is.
        transform.position = newpos;
        //避免移动类型，攻击设了true，攻击完毕之后攻击还是true
        if (!attack)
        {
            ifattack = false;
        }
    }

    /// <summary>
    /// 战斗中每方移动到位合计
    /// </summary>
    private void FightRoleMove()
    {
        // While Dodge is set, the role translates by backspeed until it is backpos away from
        // srcPos, then by gospeed until it passes gopos on the other side, then snaps to srcPos
        // and ends the dodge. Attackline 0 measures the back phase as srcPos.x minus x and the
        // return as x minus srcPos.x; other lines use the mirror of both.
        BackSrcPosUPdate(transform, roleline);

        if (Dodge)
        {
            if (Attackline == 0)
            {
                if (moveaim == 0)
                {
                    if (srcPos.x - transform.position.x < backpos)
                    {
                        transform.Translate(backspeed, 0, 0);
                    }
                    else
                    {
                        moveaim = 1;
                    }

                }
                else if (moveaim == 1)
                {
                    if (transform.position.x - srcPos.x > gopos)
                    {
                        moveaim = 0;
                        transform.position = srcPos;
                        Dodge = false;
                    }
                    else
                    {
                        transform.Translate(gospeed, 0, 0);
                    }
                }
            }
            else
            {
                if (moveaim == 0)
                {
                    if (transform.position.x - srcPos.x < backpos)
                    {
                        transform.Translate(backspeed, 0, 0);
                    }
                    else
                    {
                        moveaim = 1;
                    }
                }
                else if (moveaim == 1)
                {
                    if (srcPos.x - transform.position.x > gopos)
                    {
                        moveaim = 0;
                        transform.position = srcPos;
                        Dodge = false;
                    }
                    else
                    {
                        transform.Translate(gospeed, 0, 0);
                    }
                }
            }
        }

        if (bnextani)
        {
            // With fnextanitime 1.2, the next fight message loads on the first frame more than 1.2
            // seconds after JumpAinFinish.
            if (Time.time - fstarttime > fnextanitime)
            {
                bnextani = false;
                GlobalObject.AddLog("阵位" + roleline + "位置 " + linepos + "运行执行下一步");
                NewFightManager.getInstance().StartLoadFightMess();
            }
        }
    }

    /// <summary>
    /// 玩家点击鼠标左键 更新方法
    /// </summary>
    private void MouseLeftDownEvent()
    {
        // Input is skipped while PanTaoYManager.bPtyActive is set for a role without ptyMove,
        // while a story plays, or before the camera is known.
        if (PanTaoYManager.getInstance().bPtyActive && !ptyMove)
            return;
        if (StoryManager.getInstance().JudgePlayStory())
            return;
        if (currCamera == null)
            return;

        Vector3 mousepos = Input.mousePosition;        //屏幕坐标
        Ray ray = currCamera.ScreenPointToRay(mousepos);    //判断是那个层
        RaycastHit hit;
        string clickTag = string.Empty;
        int clicklayer = 0;
        // The target is the world point under the cursor shifted up 0.25, with Z from GetRolePosZ
        // so depth follows height as in NormalRoleMove.
        Vector3 newpos = currCamera.ScreenToWorldPoint(mousepos);  //世界坐标
        newpos.y += 0.25f;
        newpos.z = AllObjBaseClass.GetRolePosZ(newpos.y);

        if (Physics.Raycast(ray, out hit))
        {
            clickTag = hit.collider.gameObject.tag;
            clicklayer = hit.collider.gameObject.layer;
        }

        // A press must hit a collider whose tag is not UItag; hitting nothing ends handling, so
        // floor clicks need a tagged floor collider.
        if (clickTag == "UItag" || clickTag == string.Empty)
        {
            return;
        }

        if (stopMove)
        {
            return;
        }

        // On a fresh press, Npctag walks to the NPC with the talk pending, Roletag outside layer
        // 12 opens the check window, Effecttag heads for the transmit point, and any other tag is
        // a floor move.
        if (Input.GetMouseButtonDown(0))
        {
            mShowNpcTalk = false;
            // With downstate false, MoveRole sends this move immediately instead of throttling it.
            downstate = false;

            if (MopUpManager.getInstance().IfMopuping())  //扫荡判定
            {
                WarnInfoManager.getInstance().ShowWarnInfo("扫荡中...", 4);
                return;
            }
            CheckRoleManger.getInstance().DestroyCheckWndData();        //摧毁查看界面
            // 点击单位
            if (clickTag == "Npctag")        //对话，两种方向判断，随机设置表情方向
            {
                butState = true;
                // The NPC object's name must be its integer id; Convert.ToInt32 throws on a
                // non-numeric name.
                mNpcId = Convert.ToInt32(hit.collider.gameObject.name);
                if (!JudgeIfGuide(clickTag, mNpcId))
                {
                    return;
                }
                mShowNpcTalk = true;
                // NPC的寻找 根据剧情优先级确定
                NpcManager.getInstance().ChoiceNpcJudge(mNpcId);
                Vector3 npcpos = NpcManager.getInstance().GetNpcPos(mNpcId);
                if (Vector3.Distance(transform.position, npcpos) > 0.1f)
                {
                    ClickFloorManager.getInstatnce().LoadClickEffect(npcpos, "9000003", true);
                }
                MoveRole(npcpos, 1, true, 0);
                return;
            }
            else if (clickTag == "Roletag" && clicklayer != 12)     //不能查看自己之外的玩家
            {
                butState = true;
                string name = hit.collider.gameObject.name;

                int id = Convert.ToInt32(name);
                if (!JudgeIfGuide(clickTag, id))
                {
                    return;
                }

                if (name != "Mainrole" && name != "Wndrole")
                {
                    CheckRoleManger.getInstance().LoadCheckRoleWnd(Convert.ToInt32(name));
                }
                return;
            }
            else if (clickTag == "Effecttag")
            {
                butState = true;

                // Within 0.1 of the transmit point the duplicate map opens at once; otherwise the
                // role walks there and NormalRoleMove opens it on arrival.
                if (Vector3.Distance(transform.position, roleTransmitPos) < 0.1f)
                {
                    DuplicateManager.getInstance().LoadDuplicateMapUI(0);
                }
                else
                {
                    ClickFloorManager.getInstatnce().LoadClickEffect(choiceTransmitPos, "9000003", false);
                    MoveRole(roleTransmitPos, 1, true, 0);
                }
                return;
            }
            // A floor press clears butState so a following hold can drag, and stops auto path
            // finding.
            butState = false;
            AutoFindWayManager.getInstance().FindWay = false;
            if (ControlRoleIfMove(ref newpos))      //控制移动
            {
                if (ptyMove)
                {
                    // ptyMove targets get Z -3.6 here, and PtyRoleMove then pins Z to ptyPosZ.
                    newpos.z = -3.6f;
                }
                //点击也得判断是否是引导
                int guidenpcid = NewHandManager.getInstance().GuideNpcId;
                // During a guide the warning shows, but the move still happens, with x already
                // clamped near the guide NPC.
                if (guidenpcid != 0)
                {
                    WarnInfoManager.getInstance().ShowWarnInfo("请按箭头点击", 4);
                }

                // 场景下点击鼠标左键播放特效 只在鼠标左键按下时产生
                ClickFloorManager.getInstatnce().LoadClickEffect(newpos, "clickfloor", true);
                MoveRole(newpos, 1, true, 0);
            }
        }
        else if (Input.GetMouseButton(0))
        {
            // A held button starts a drag move only when the press hit no target, no drag UI is
            // active, no sweep runs, the cursor is not over a role, the point is more than 0.05
            // away and no NPC talk is pending; downstate then throttles the messages MoveRole
            // sends.
            if (butState)       //优先目标点击
                return;
            if(UIImageCursor.GetIfDrag())
            {
                return;
            }
            if (MopUpManager.getInstance().IfMopuping())  //扫荡判定
            {
                WarnInfoManager.getInstance().ShowWarnInfo("扫荡中...", 4);
                return;
            }
            if (clickTag == "Roletag")  //从角色开始移动，不行
            {
                return;
            }
            if (Vector3.Distance(transform.position, newpos) <= 0.05f)  //比较小场景区域时候，放开限制
            {
                return;
            }
            if (mShowNpcTalk)
            {
                return;
            }
            if (ControlRoleIfMove(ref newpos))      //控制移动
            {
                downstate = true;
                MoveRole(newpos, 1, true, 0);
            }
        }
    }

    /// <summary>
    /// Returns the tag of the first collider under the cursor, or an empty string when nothing is
    /// hit.
    /// </summary>
    private string JudgeIfDownTag()
    {
        Vector3 mousepos = Input.mousePosition;       //屏幕坐标
        Ray ray = currCamera.ScreenPointToRay(mousepos);    //判断是那个层
        RaycastHit hit;
        string tagname = string.Empty;
        if (Physics.Raycast(ray, out hit))
        {
            tagname = hit.collider.gameObject.tag;
        }
        return tagname;
    }

    private bool JudgeMoveAimPos()
    {
        // True within twice mfMoveSpeed of the target; at speed 1 that is 2 units.
        if (Vector3.Distance(transform.position, mAimPos) <= mfMoveSpeed * 2.0f)
        {
            return true;
        }

        return false;
    }

    //判断当前点击是否有Y 值上限，有则返回上限的XY值
    private Vector3 JudegeRolePos(Vector3 aimpos)
    {
        // For a target above mMapUp, returns the point where the line from the current position to
        // the target crosses y = mMapUp. From (0, 0) toward (2, 1) with mMapUp 0.1: x = 0 + (0.1 -
        // 0) * (2 - 0) / (1 - 0) = 0.2, giving (0.2, 0.1) with Z unchanged. Lower targets come
        // back as given.
        Vector3 pos = transform.position;

        if (aimpos.y > mMapUp)
        {
            pos.x = pos.x + (mMapUp - pos.y) * (aimpos.x - pos.x) / (aimpos.y - pos.y);
            aimpos.x = pos.x;
            aimpos.y = mMapUp;
        }

        return aimpos;
    }

    /// <summary>
    /// 判断当前角色是否可移动
    /// </summary>
    private bool ControlRoleIfMove(ref Vector3 aimPos)
    {
        // 活动副本内可随便走
        if (DuplicateManager.getInstance().GetDupType(GlobalObject.gCurrMapId) == 9)
        {
            // The checks run in order and may rewrite aimPos. In a type 9 duplicate where
            // ActivityManager reports no free movement, x is capped at -0.3 and y at mMapUp, and
            // the target is accepted without the remaining checks.
            bool iftig = ActivityManager.getInstance().GetIfMove();
            if (!iftig)
            {
                aimPos.x = (aimPos.x > -0.3f) ? -0.3f : aimPos.x;
                aimPos.y = aimPos.y > this.mMapUp ? mMapUp : aimPos.y;
                aimPos.z = AllObjBaseClass.GetRolePosZ(aimPos.y);
                return true;
            }
        }

        //战斗中限制
        if (GlobalObject.gCurrMapId > 10000)
        {
            // Maps above 10000 are fight maps here: FightType 0 reads mMonsterPos[1]. A role
            // already at or right of that x may only aim left of it, and that answer is final.
            int pos = NewFightManager.getInstance().FightType + 1;
            if (pos < 3)
            {
                if (transform.position.x >= MonsterManager.getInstatce().mMonsterPos[pos].x)
                {
                    if (aimPos.x < MonsterManager.getInstatce().mMonsterPos[pos].x)
                    {
                        return true;
                    }
                    return false;
                }
            }
        }

        // Targets above mMapUp are pulled down to it with matching Z, but x is kept, unlike in
        // JudegeRolePos.
        if (aimPos.y > mMapUp)
        {
            aimPos.y = this.mMapUp;
            aimPos.z = AllObjBaseClass.GetRolePosZ(mMapUp);
        }

        if (controlGuideMove)
        {
            int guidenpcid = NewHandManager.getInstance().GuideNpcId;
            // With a guide NPC, x is clamped to within 1 of it and the target is accepted without
            // edge checks: NPC at x 2 and target 4.5 gives 3.
            if (guidenpcid != 0)        //引导Npc控制距离
            {
                Vector3 npcpos = NpcManager.getInstance().GetNpcPos(guidenpcid);
                if (aimPos.x > npcpos.x + (float)1.0)
                {
                    aimPos.x = npcpos.x + (float)1.0;
                }

                if (aimPos.x < npcpos.x - (float)1.0)
                {
                    aimPos.x = npcpos.x - (float)1.0;
                }
                return true;
            }
        }

        // Edge checks refuse only when the role already stands at or beyond an edge and the target
        // lies further out: at x 6.5 a target at 7 is refused, at x 6 the same target is accepted.
        if (transform.position.y <= this.mMapDown)
        {
            if (aimPos.y < this.mMapDown)
            {
                return false;
            }
        }
        if (transform.position.x >= mMapRight)
        {
            if (aimPos.x > mMapRight)
            {
                return false;
            }
        }
        if (transform.position.x <= mMapLeft)
        {
            if (aimPos.x < mMapLeft)
            {
                return false;
            }
        }

        return true;
    }

    //是否是引导Npc    相同引导之间可以移动
    private bool JudgeIfGuide(string tagname,int id)
    {
        // For NPCs, an active guide NPC allows only that NPC; with none, NPCs, roles and effects
        // are allowed only while NewHandManager.mCurrGuideId is 0. Any other tag returns false.
        switch (tagname)
        {
            case "Npctag":
                if (NewHandManager.getInstance().GuideNpcId != 0)
                {
                    if (NewHandManager.getInstance().GuideNpcId == id)
                    {
                        return true;
                    }
                    return false;
                }
                if (NewHandManager.mCurrGuideId == 0)      //引导的时候有时候控制Npc点击
                {
                    return true;
                }
                break;
            case "Roletag":
                if (NewHandManager.mCurrGuideId == 0)      //引导的时候有时候控制Npc点击
                {
                    return true;
                }
                break;
            case "Effecttag":
                if (NewHandManager.mCurrGuideId == 0)      //引导的时候有时候控制Npc点击
                {
                    return true;
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// 存储参战信息
    /// </summary>
    public void StartAttackdata(GameObject aimobj, int attpos, int attline, int battline, int beattackpos, int result, int hurt1, int hurt2 = 0, bool controltime = false)
    {
        // Resets and records the fight slot before anything reads roleline and linepos. A melee
        // action (skill id 0 or 1110, not aimed at itself, not long distance) jumps 0.4 in front
        // of the target, toward lower x when battline is nonzero. Skill actions start PlaySkill,
        // and a main role uses buffattack unless the id is 1110.
        ResetFightParm();
        linepos = attpos;
        roleline = attline;
        battObj = aimobj;
        SaveAttacklinePos(gameObject, aimobj, battline, attpos, beattackpos, result, hurt1, hurt2);

        Vector3 aimpos = NewFightManager.getInstance().GetFightObjPos((battline), beattackpos);

        string aniname = "attack";
        //判断是否 瞬间移动到对方身前，是否是长远距离攻击
        int stid = FightSkillManager.getInstance().GetSTid(roleline, linepos);
        bool iflongmove = FamilyManager.getInstance().GetifLongDis(attline, attpos);
        if (aimobj != transform.gameObject && iflongmove == false)       //给自己加Buff也不会动
        {
            if (stid == 0 || stid == 1110)
            {
                // srcPos keeps the pre-jump position as the return point.
                srcPos = transform.position;
                Vector3 jumppos = aimpos;
                if (battline != 0)
                {
                    jumppos.x -= 0.4f;
                }
                else
                {
                    jumppos.x += 0.4f;
                }
                JumpPos(jumppos, true);       //普通攻击，瞬间移动
            }
        }

        if (stid != 0)
        {
            //加载辅助加Buboth移动
            Vector3 aimposst = NewFightManager.getInstance().GetFightObjPos(battline, beattackpos);
            FightSkillManager.getInstance().PlaySkill(roleline, linepos, battline, beattackpos, transform.localPosition, aimposst, result, hurt1, 0);
            //加数值
            bool ifmainrole = NewFightManager.getInstance().GetIfMainrolebypos(roleline, linepos);
            if (ifmainrole)
            {
                if (stid == 1110)
                {
                    aniname = "attack";
                }
                else
                {
                    aniname = "buffattack";
                }
            }
        }
        else     //普通攻击特效
        {
            MusicEffectUpdate.PlayOneShotByID(1000);
        }
        //移动
        ChangeCurrObjPos(aimpos, aniname);
        SetStAttacktime();
        // playattack arms ControlAttackAim's once-per-attack check.
        playattack = true;

        // controltime forces 1.5 seconds; a skill uses its play time plus 1 second capped at
        // NewFightManager.NextFightTime, so 800 ms gives 1.8, or 1.5 when NextFightTime is 1.5; a
        // plain attack uses 1.2.
        if (controltime)
        {
            fnextanitime = 1.5f;
        }
        else
        {
            if (stid != 0)
            {
                float flmin = battackPlaytime / 1000.0f + 1.0f;
                fnextanitime = flmin > NewFightManager.NextFightTime ? NewFightManager.NextFightTime : flmin;
            }
            else
            {
                fnextanitime = 1.2f;
            }
        }

        // A positive hurt2 leaves the next-step timer unarmed here; JumpAinFinish runs only when
        // hurt2 is zero or negative.
        bool isgo = hurt2 > 0 ? true : false;      //等于真则跳走，特效一起出来，断了武器消失，所以延时出来         

        if (isgo == false)
        {
            //运行动作跳回
            GlobalObject.AddLog("运行执行下一步2");
            JumpAinFinish();
        }
    }

    /// <summary>
    /// 设置角色显示角色对话
    /// </summary>
    public void ShowNpcTalk(int npcid)
    {
        // Queues a talk for after the walk; NormalRoleMove shows it only when an active walk
        // reaches its target.
        mNpcId = npcid;
        mShowNpcTalk = true;
    }

    /// <summary>
    /// Same marker and walk as pressing a transmit effect, without the guide check.
    /// </summary>
    public void SetToTransmitPosmove()
    {
        ClickFloorManager.getInstatnce().LoadClickEffect(choiceTransmitPos, "9000003", false);
        MoveRole(roleTransmitPos, 1, true, 0);
    }

    /// <summary>
    /// 激活指定Aim，并记录当前状态
    /// </summary>
    public void PlayCurrAim(string aniname)
    {
        // Both animation setters record currAniName only when a sprite exists, and MoveChangeWait
        // relies on that record.
        if (currSprite)
        {
            currSprite.PlayAnim(aniname);
            currAniName = aniname;
        }
    }

    public void DoCurrAim(string aniname)
    {
        if (currSprite)
        {
            currSprite.DoAnim(aniname);
            currAniName = aniname;
        }
    }

    /// <summary>
    /// 设置场景区域上下限
    /// </summary>
    public void SetSceneUp(float fup, float fdown, float movespeed)
    {
        // New limits apply from the next ControlRoleIfMove check, and the speed from the next
        // step.
        mMapUp = fup;
        mMapDown = fdown;
        mfMoveSpeed = movespeed;
    }

    public void ClearAutoNpcTalk()
    {
        // Clears the auto path flag and any pending NPC talk, so arrival opens nothing.
        AutoFindWayManager.getInstance().FindWay = false;
        mNpcId = 0;
        mShowNpcTalk = false;
    }
}
