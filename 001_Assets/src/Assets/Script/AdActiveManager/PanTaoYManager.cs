/*
 * Runs a timed room activity for several players. Room records from the server fill a table, and
 * open rooms are paged into a join list three at a time. Entering a room builds a scene window
 * with one role object and name label per participant. Server callbacks update Hashtables keyed by
 * room id, user id or slot position, and UpdateScene, which scales growth by Time.deltaTime and so
 * expects per-frame calls, animates items growing, shaking and falling, moves reward text,
 * releases the freeze and runs the countdowns. ClearAllRes destroys what was built and resets the
 * shared state so LoadPanTyScene can run again.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class PanTaoYManager : MonoBehaviour
{
    private GameObject PtyWndObj = null;
    /// <summary>
    /// Local positions inside the scene window where items appear, indexed by slot 0 to 4.
    /// LoadTaozi places an item at one of these and then moves it 10 units lower.
    /// </summary>
    private Vector3[] dropupPos = new Vector3[5]
    {
        new Vector3(192.8f, -20.4f, -5f),
        new Vector3(385f, -101f, -5f),
        new Vector3(533.2f, 4.1f, -5f),
        new Vector3(668f, -86f, -5f),
        new Vector3(786f, 1f, -5f)
    };
    /// <summary>
    /// Local y below which a falling item is destroyed. PtReward raises it to -200 so the next
    /// falling item is removed sooner, and UpdateScene puts it back to -380 after each removal.
    /// </summary>
    private float disappearPos = -380f;
    /// <summary>
    /// Standing spots as x offsets from the camera x minus 0.55, so spot i lies at cameraX - 0.55 +
    /// rolePos[i]. GetVecPos and GetPtyMovePos both use this table.
    /// </summary>
    private float[] rolePos = new float[5] { -0.5f, 0.3f, 0.9f, 1.47f, 1.96f };
    /// <summary>
    /// UpdateScene moves falling items by half of this (-0.1) per call, so the fall speed depends
    /// on the frame rate.
    /// </summary>
    private float moveSpeed = -0.2f;
    private float ptMaxScale = 1f;
    /// <summary>
    /// Scale added per second while an item grows. Starting from 0.025 in PtCreate, an item reaches
    /// ptMaxScale 1 after about (1 - 0.025) / 0.7 ≈ 1.4 s.
    /// </summary>
    private float ptGrowSpeed = 0.7f;
    private int roomMaxPeople = 6;
    /// <summary>
    /// Seconds the main role stays frozen after a reward with a nonzero stoptime, measured from
    /// stopMoveTime.
    /// </summary>
    private int stopTime = 5;
    /// <summary>
    /// Activity length in seconds. Updatetime and the state-1 branch of XyHdRoomInfo overwrite it
    /// with the room's continuetime.
    /// </summary>
    private int hdCountDown = 120;
    /// <summary>
    /// Whole-second Time.time when the freeze began. 0 means no freeze is pending.
    /// </summary>
    private int stopMoveTime = 0;
    /// <summary>
    /// One item per slot in mLoadInfotable. dropup switches it from growing to falling, and type 3
    /// selects the "zc" sprite.
    /// </summary>
    struct PanTaoStru
    {
        public bool dropup;
        public GameObject ptobj;
        public int continuetime;
        public int loadtime;
        public int pos;
        public int type;
    }
    /// <summary>
    /// Running reward totals for one player. ptnum goes up on every reward event, whatever its
    /// kind.
    /// </summary>
    private struct RewardDataStru
    {
        public int ptnum;
        public int zcnum;
        public int tongqian;
        public int shengw;
        public int jingy;
        public int liw;
        public int tl;
    }
    /// <summary>
    /// Floating reward text and its whole-second start time. UpdateScene removes it after 3
    /// seconds.
    /// </summary>
    private struct RewardStru
    {
        public GameObject textobj;
        public int starttime;
    }
    private RewardDataStru myRewardStru;

    /// <summary>
    /// Texts created by PtReward and animated by UpdateScene.
    /// </summary>
    private List<RewardStru> mRewardTextlist = new List<RewardStru>();
    /// <summary>
    /// Other players' totals, keyed by user id and filled by PtReward.
    /// </summary>
    private Hashtable mOtherRewardtable = new Hashtable();
    /// <summary>
    /// Objects destroyed in bulk by ClearAllRes.
    /// </summary>
    private List<GameObject> ResObj = new List<GameObject>();

    /// <summary>
    /// Slot position to PanTaoStru, written by PtCreate and PtDropup.
    /// </summary>
    private Hashtable mLoadInfotable = new Hashtable();
    /// <summary>
    /// User id to role object. mRoleNameObjtable uses the same keys, which UpdateSceneName relies
    /// on to pair each label with its role.
    /// </summary>
    private Hashtable mRoleObjtable = new Hashtable();
    private Hashtable mRoleNameObjtable = new Hashtable();

    //创建和参与的房间
    private Hashtable mXyPtyRoomtable = new Hashtable();

    /// <summary>
    /// A room record from the server. roomnum is the head count. roomstate is 0 while open, 1 once
    /// started, 8 when over, and 9 when the room is removed, as XyHdRoomInfo handles it.
    /// </summary>
    private struct XyActiveStru
    {
        public int roomtype;
        public int createtime;
        public int starttime;
        public int continuetime;
        public int roomnum;
        public int roomstate;
        public string fzname;

    }
    /// <summary>
    /// Room types. XyHdRoomInfo keeps only PTY rooms.
    /// </summary>
    private enum XyActiveType
    {
        XYCG = 1,
        PTY = 2,
    }
    //活动进行参加房间的人
    private Hashtable mRoomParetable = new Hashtable();
    /// <summary>
    /// One shared instance handed out by getInstance.
    /// </summary>
    private static PanTaoYManager panTaoYMgr = new PanTaoYManager();
    public static PanTaoYManager getInstance()
    {
        return panTaoYMgr;
    }
    /// <summary>
    /// Guards LoadPanTyScene against running twice and gates all work in UpdateScene. ClearAllRes
    /// resets it.
    /// </summary>
    public bool bPtyActive { get; set; }
    /// <summary>
    /// Only events for this room are processed. A room whose id equals GlobalObject.gMySelfId is
    /// treated as the local player's own room. ClearAllRes resets it to 0.
    /// </summary>
    public int currRoomId { get; set; }
    public PanTaoYManager()
    {
    }
    /// <summary>
    /// Opens the join-list window, shows page 1 and fills the remaining-count labels.
    /// </summary>
    public void LoadActiveAdd()
    {
        ActiveAddWndObj = UIManager.AddSinglePrefabObj("AdUI_HY", "AdUI_PTY");
        ActiveAddWndObj.transform.localPosition = new Vector3(0, 0, -100);
        LoadPtyTeam(1);
        SetSurplustime();
    }
    private void SetSurplustime()
    {
        if (ActiveAddWndObj == null)
        {
            return;
        }
        Transform tsubName = ActiveAddWndObj.transform.FindChild("cjsynum");
        // The labels show 1 minus TimePty and 5 minus JoinPtyNum. For example, JoinPtyNum 2 shows
        // 3.
        tsubName.GetComponent<UILabel>().text = "" + (1 - XyManager.getInstance().TimePty);
        tsubName = ActiveAddWndObj.transform.FindChild("sycjnum");
        tsubName.GetComponent<UILabel>().text = "" + (5 - XyManager.getInstance().JoinPtyNum);
    }
    private int maxShowTeam = 3;
    public int currPtyPage = 1;
    /// <summary>
    /// Rebuilds the grid for one page and remembers the page in currPtyPage. It returns false when
    /// there is no window or the page is out of range. The page label and buttons are updated
    /// before the range check, so they change even when the page is rejected.
    /// </summary>
    public bool LoadPtyTeam(int page)
    {
        if (ActiveAddWndObj == null)
        {
            return false;
        }
        int sumPage = GetSumPage();
        ModifyPageShow(page);
        if (page > sumPage || page < 1)
        {
            return false;
        }
        Transform tsubName = ActiveAddWndObj.transform.FindChild("ActiveTeamGrid");
        UIManager.ClearGridlist(tsubName);
        int index = 0;
        // Uses the same filter as GetSumPage (state 0 and fewer than 6 people), so index counts
        // only open rooms. With 3 per page, page 2 shows open rooms 3 to 5 in Hashtable
        // enumeration order, which is not insertion order.
        foreach (DictionaryEntry pitem in mXyPtyRoomtable)
        {
            XyActiveStru ptstru = (XyActiveStru)pitem.Value;
            if (ptstru.roomstate != 0 || ptstru.roomnum >= 6)
            {
                continue;
            }
            if (index >= page * maxShowTeam)
            {
                break;
            }
            if (index >= (page - 1) * maxShowTeam)
            {
                UpdateHDAddUI((int)pitem.Key, ptstru.roomnum, ptstru.createtime, ptstru.starttime, ptstru.continuetime, ptstru.roomstate, ptstru.fzname);
            }
            index++;
        }
        currPtyPage = page;
        return true;
    }
    private void ModifyPageShow(int currpage)
    {
        if (ActiveAddWndObj == null)
        {
            return;
        }
        int sumPage = GetSumPage();
        ControlPageBut(currpage, sumPage);
        Transform pageTrans = ActiveAddWndObj.transform.FindChild("Page");
        if (sumPage > 0)
        {
            (pageTrans.GetComponent<UILabel>()).text = currpage + "/" + sumPage;
        }
        else
        {
            (pageTrans.GetComponent<UILabel>()).text = string.Empty;
        }
    }
    /// <summary>
    /// The left button is hidden on page 1 or less, and the right button on the last page. With 0
    /// pages both are hidden.
    /// </summary>
    private void ControlPageBut(int page, int sumpage)
    {
        Transform tsubName = ActiveAddWndObj.transform.FindChild("LeftBut");
        if (page <= 1)
        {
            tsubName.gameObject.SetActive(false);
        }
        else
        {
            tsubName.gameObject.SetActive(true);
        }
        tsubName = ActiveAddWndObj.transform.FindChild("RightBut");
        if (page >= sumpage)
        {
            tsubName.gameObject.SetActive(false);
        }
        else
        {
            tsubName.gameObject.SetActive(true);
        }
    }
    /// <summary>
    /// Counts open rooms and rounds up to whole pages of maxShowTeam. For example, 7 open rooms
    /// give 7 / 3 = 2, plus 1 for the remainder, so 3 pages.
    /// </summary>
    private int GetSumPage()
    {
        int sumPage = mXyPtyRoomtable.Count;
        if (sumPage <= 0)
        {
            return 0;
        }
        sumPage = 0;
        foreach (DictionaryEntry pitem in mXyPtyRoomtable)
        {
            XyActiveStru ptstru = (XyActiveStru)pitem.Value;
            if (ptstru.roomstate == 0 && ptstru.roomnum < 6)
            {
                sumPage++;
            }
        }
        if (sumPage <= 0)
        {
            return 0;
        }
        int sPage = sumPage / maxShowTeam;
        sPage = ((sumPage % maxShowTeam) != 0) ? (sPage + 1) : sPage;
        return sPage;
    }
    /// <summary>
    /// Zero or negative remaining time shows "00:00" instead of a formatted time.
    /// </summary>
    private void UpdateHdCountDown(int spacetime)
    {
        Transform thdTimetrans = PtyWndObj.transform.FindChild("Aditem_ptyUI/Right_testbox/Label");
        if (spacetime > 0)
        {
            thdTimetrans.GetComponent<UILabel>().text = UIManager.Gettimestring(spacetime);
        }
        else
        {
            thdTimetrans.GetComponent<UILabel>().text = "00:00";
        }
    }
    /// <summary>
    /// Writes six totals onto the window's left panel. The argument order (jy, lw, sw, zc, tq, tl)
    /// differs from the RewardDataStru field order, so callers pass each field by position.
    /// </summary>
    private void UpdateReward(int jy = 0, int lw = 0, int sw = 0, int zc = 0, int tq = 0, int tl = 0)
    {
        UnityEngine.Transform ptrans = PtyWndObj.transform.FindChild("Aditem_ptyUI/Left_testbox");
        Transform jingyantrans = ptrans.FindChild("jingyan");
        (jingyantrans.GetComponent<UILabel>()).text = "经验:" + jy;
        jingyantrans = ptrans.FindChild("liwu");
        (jingyantrans.GetComponent<UILabel>()).text = "礼物:" + lw;
        jingyantrans = ptrans.FindChild("shengwang");
        (jingyantrans.GetComponent<UILabel>()).text = "声望:" + sw;
        jingyantrans = ptrans.FindChild("zhuchong");
        (jingyantrans.GetComponent<UILabel>()).text = "蛀虫:" + zc;
        jingyantrans = ptrans.FindChild("money");
        (jingyantrans.GetComponent<UILabel>()).text = "铜钱:" + tq;
        jingyantrans = ptrans.FindChild("tili");
        (jingyantrans.GetComponent<UILabel>()).text = "体力:" + tl;
    }

    public void HideZbBtn(bool isShow)
    {
        if (PtyWndObj)
        {
            Transform readyobj = PtyWndObj.transform.FindChild("Button_Ready");
            readyobj.gameObject.SetActive(isShow);
        }
    }
    /// <summary>
    /// Per-frame driver. Name labels follow their roles as soon as the scene is active. Item, text,
    /// freeze and countdown work starts only after startActive is set by state 1.
    /// </summary>
    public void UpdateScene()
    {
        if (!bPtyActive)
        {
            return;
        }
        UpdateSceneName();
        if (!startActive)
        {
            return;
        }
        foreach (DictionaryEntry pitem in mLoadInfotable)
        {
            PanTaoStru ptstru = (PanTaoStru)pitem.Value;
            if (ptstru.ptobj == null)
            {
                continue;
            }
            if (ptstru.dropup)
            {
                // The sprite is chosen by the reward type that PtDropup stored. Type 3 uses "zc"
                // and every other type uses "pt".
                if (ptstru.type == 3)
                {
                    (ptstru.ptobj.transform.FindChild("Background").GetComponent<UISprite>()).spriteName = "zc";
                }
                else
                {
                    (ptstru.ptobj.transform.FindChild("Background").GetComponent<UISprite>()).spriteName = "pt";
                }
                Vector3 moveVec = ptstru.ptobj.transform.localPosition;
                if (moveVec.y > disappearPos)
                {
                    ptstru.ptobj.transform.Translate(0f, moveSpeed / 2, 0f);
                }
                else
                {
                    disappearPos = -380f;
                    // Destroys an item that has fallen below disappearPos and restores the default
                    // threshold.
                    Destroy(ptstru.ptobj);
                    Resources.UnloadUnusedAssets();
                    GC.Collect();
                    mLoadInfotable.Remove(pitem.Key);
                    // The Hashtable was changed during its own enumeration, so the loop must stop
                    // here; moving on would throw. Any other item is handled on a later call, so
                    // at most one item is removed per frame.
                    break;
                }
            }
            else
            {
                Vector3 scaleVec = ptstru.ptobj.transform.localScale;
                float cscale = scaleVec.x;
                if (cscale < ptMaxScale)
                {
                    // The item grows until its x scale reaches ptMaxScale. After that it shakes in
                    // place until the server drops it.
                    ptstru.ptobj.transform.localScale += new Vector3(Time.deltaTime * ptGrowSpeed, Time.deltaTime * ptGrowSpeed, 1f);
                }
                else
                {
                    PtShake(ptstru.ptobj);
                }
            }
        }
        // Each text rises 0.005 per call for 3 seconds, then is destroyed.
        for (int rindex = 0; rindex < mRewardTextlist.Count; rindex++)
        {
            RewardStru rwstru = mRewardTextlist[rindex];
            float sTime = Time.time - rwstru.starttime;
            if (sTime < 3)
            {
                rwstru.textobj.transform.Translate(0f, 0.005f, 0f);
            }
            else
            {
                Destroy(rwstru.textobj);
                Resources.UnloadUnusedAssets();
                GC.Collect();
                mRewardTextlist.Remove(rwstru);
            }
        }
        // Releases the freeze set by PtReward. stopMoveTime was truncated to whole seconds, so for
        // a reward at 10.6 s the check passes once Time.time exceeds 15, about 4.4 s later.
        if (stopMoveTime > 0 && (Time.time - stopMoveTime) > stopTime)
        {
            activeMainRoleObj.GetComponent<RoleUpdate>().stopMove = false;
            stopMoveTime = 0;
        }

        //倒计时
        int spaceTime = hdCountDown - (int)(Time.time - startTime);
        UpdateHdCountDown(spaceTime);

        if (startCountDown)
        {
            CountDownUpdate();
        }
    }
    private bool startCountDown = false;
    private float startCounttime;
    private int countTimeNumber = 3;
    /// <summary>
    /// Fires once per second. The first message shows 1 s after startCounttime is set, giving 3, 2,
    /// 1 and then the start message, after which it turns itself off.
    /// </summary>
    private void CountDownUpdate()
    {
        if (Time.time - startCounttime >= 1f)
        {
            if (countTimeNumber <= 0)
            {
                WarnInfoManager.getInstance().ShowWarnInfo("开始......", 1);
                startCountDown = false;
            }
            else
            {
                WarnInfoManager.getInstance().ShowWarnInfo("" + countTimeNumber, 1);
            }
            countTimeNumber--;
            startCounttime = Time.time;
        }
    }
    /// <summary>
    /// Puts each name label 0.28 above its role's world position, matching labels to roles by user
    /// id.
    /// </summary>
    private void UpdateSceneName()
    {
        foreach (DictionaryEntry item in mRoleObjtable)
        {
            GameObject roleobj = (GameObject)item.Value;
            if (roleobj != null)
            {
                Vector3 nameVec = roleobj.transform.position;
                nameVec.y += 0.28f;
                GameObject rolenameObj = (GameObject)mRoleNameObjtable[item.Key];
                if (rolenameObj != null)
                {
                    rolenameObj.transform.position = nameVec;
                }
            }
        }
    }

    int framenum = 1;
    /// <summary>
    /// Five-call cycle of offsets (-,-), (-,+), (+,-), (+,+) and none. Both axes sum to zero, so
    /// the item returns to its start every five calls. framenum is shared by every shaking item.
    /// </summary>
    private void PtShake(GameObject ptObj)
    {
        float ft = 0.02f;
        float fq = 0.02f;

        if (framenum % 5 == 1)
        {
            ptObj.transform.Translate(-ft, -fq, 0);
        }
        if (framenum % 5 == 2)
        {
            ptObj.transform.Translate(-ft, fq, 0);
        }
        else if (framenum % 5 == 3)
        {
            ptObj.transform.Translate(ft, -fq, 0);
        }
        else if (framenum % 5 == 4)
        {
            ptObj.transform.Translate(ft, fq, 0);
        }
        framenum++;
    }

    /// <summary>
    /// Builds the scene once per session: window, 15 background textures, effect, prepare window
    /// and the local role.
    /// </summary>
    public void LoadPanTyScene()
    {
        if (bPtyActive)
        {
            return;
        }
        bPtyActive = true;
        PtyWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_PtyScene");
        if (Application.platform == RuntimePlatform.Android)
        {
            PtyWndObj.transform.localPosition = new Vector3(-500, 198, -1200f);
        }
        else
        {
            PtyWndObj.transform.localPosition = new Vector3(-500, 198, -1200f);
        }
        PtyWndObj.name = "Scene_Single";
        Transform SceneBack = PtyWndObj.transform.FindChild("PtySceneBack");
        for (int i = 1; i < 16; i++)
        {
            Transform FightFTrans = SceneBack.FindChild("FightF_" + i);
            // The names pty_1 to pty_15 match those queued by LoadPtyRes, which has to have loaded
            // them first.
            Texture2D currIcon = (Texture2D)LoadingManager.getInstance().GetResObj("pty_" + i + ".unity3d");
            FightFTrans.renderer.material.mainTexture = currIcon;
            MainSceneUpdate.SetSceneRGBValue("PtySceneBack", "_Color", 0.28f);
        }
        GameObject sceneObj = FightSkillManager.getInstance().LoadEffectRes("Pty_Seffect", Vector3.zero, 1);
        if (sceneObj != null)
        {
            // The effect is placed relative to the camera x, so it lines up with the current view
            // like the roles from GetVecPos.
            float ccPos = GetCurrCameraPos();
            sceneObj.transform.localPosition = new Vector3(ccPos + 2.8f, 0.2f, -10);
            ResObj.Add(sceneObj);
        }

        // Opens the prepare window for the current room. If the room has already started, it only
        // resumes the activity.
        LoadPtyPareUI(currRoomId);
        // Type 0 reads the local player's data. The role goes to spot 3 and is stored under the
        // local user id.
        activeMainRoleObj = CreateActiveRole(GlobalObject.gMySelfId, 3);
        mRoleObjtable[GlobalObject.gMySelfId] = activeMainRoleObj;
        //礼物 jingyan shengwang zhuchong tongqian tili
        UpdateReward(0, 0, 0, 0, 0, 0);
    }
    private float GetCurrCameraPos()
    {
        GameObject currCamera = GameObject.Find("Camera");
        Camera pCamera = currCamera.GetComponent<Camera>();
        return pCamera.transform.position.x;
    }
    /// <summary>
    /// Type 0 builds the local player from RoleManager's main-role getters. Any other type reads
    /// the other player's info by user id. The name label is stored here, but the caller must store
    /// the returned role in mRoleObjtable.
    /// </summary>
    private GameObject CreateActiveRole(int userid, int roleopos, int type = 0)
    {
        int roleId = userid;
        int sex = 0;
        int shape = 0;
        Vector3 getRenderVec;
        string rolename = string.Empty;
        if (type == 0)
        {
            rolename = RoleManager.getInstance().GetMainRoleName();
            sex = RoleManager.getInstance().GetMainRoleSex();
            shape = RoleManager.getInstance().GetMyRoleSchool();

        }
        else
        {
            RoleManager.RoleInfoStruct roleinfo = RoleManager.getInstance().GetOtherRoleInfo(userid);
            rolename = roleinfo.Name;
            shape = roleinfo.School;
            sex = roleinfo.Sex;
        }
        GameObject roleObj = NewFightManager.getInstance().CreateRoleObj(0, roleId, sex, shape, Vector3.zero, 0);

        roleObj.GetComponent<RoleUpdate>().SetSceneUp(-0.45f, -0.75f, 0.06f);
        // GetVecPos picks a random x within 0.15 of the spot, so roles on the same spot do not
        // line up exactly.
        roleObj.transform.localPosition = GetVecPos(roleopos);
        roleObj.GetComponent<RoleUpdate>().StopRoleMove();
        roleObj.GetComponent<RoleUpdate>().ptyMove = true;
        GameObject roleNamge = AllObjBaseClass.CreateSceneRoleName(rolename, Vector3.zero, userid);
        mRoleNameObjtable[roleId] = roleNamge;

        return roleObj;
    }
    /// <summary>
    /// pos must be 0 to 4 because it indexes dropupPos. The item is created at full scale, and
    /// PtCreate then shrinks it.
    /// </summary>
    public GameObject LoadTaozi(int pos = 0)
    {
        if (PtyWndObj == null)
        {
            return null;
        }
        GameObject codObj = UIManager.AddSinglePrefabObj(PtyWndObj.transform, "Ad_Taozi");
        codObj.transform.localPosition = dropupPos[pos];
        codObj.transform.localPosition += new Vector3(0f, -10f, 0f);
        codObj.transform.localScale = new Vector3(ptMaxScale, ptMaxScale, 1f);
        return codObj;
    }

    /// <summary>
    /// Handles a room update from the server and stores it under roomid. For any room other than
    /// the current one, it refreshes the join list and returns. For the current room, it starts the
    /// activity on state 1, shows results on 8 and drops the room on 9.
    /// </summary>
    public void XyHdRoomInfo(int roomtype, int roomid, string fzname, int createtime, int starttime, int ctime, int peoplenum, int state)
    {
        if (roomid == GlobalObject.gMySelfId)
        {
            // When the local player's own room ends, everything is cleared, unless the result
            // window is open, in which case it stays visible.
            if (state == 9)
            {
                if (GameObject.Find("AdUI_PtyOver") == null)
                {
                    ClearAllRes();
                }
            }
            currRoomId = roomid;
        }
        XyActiveStru roomItem;
        roomItem.continuetime = ctime;
        roomItem.createtime = createtime;
        roomItem.roomnum = peoplenum;
        roomItem.roomstate = state;
        roomItem.roomtype = roomtype;
        roomItem.fzname = fzname;
        // A positive server start time is replaced by the local Time.time at arrival, so join-list
        // timers count from when this message was received.
        roomItem.starttime = (starttime > 0) ? (int)Time.time : 0;
        // Rooms of any other type are not stored. Only the own-room block above applies to them.
        if (roomtype == (int)XyActiveType.PTY)
        {
            mXyPtyRoomtable[roomid] = roomItem;
            // State 0 refreshes the current page, and states 1 and 9 take the row out. State 8 is
            // only stored.
            if (roomid != currRoomId)
            {
                if (state == 0)
                {
                    LoadPtyTeam(currPtyPage);
                }
                else if (state == 1)
                {
                    RemoveListUI(roomid);
                }
                else if (state == 9)
                {
                    RemoveListUI(roomid);
                }
                ShowNoTeam();
                return;
            }
            if (state == 1)
            {
                if (roomid == GlobalObject.gMySelfId)
                {
                    if (PtyWndObj)
                    {
                        Transform cancelobj = PtyWndObj.transform.FindChild("Button_Exit");
                        cancelobj.gameObject.SetActive(false);
                    }
                }
                if (ActivePareWndObj != null)
                {
                    UIManager.DestroyCurrWnd((ActivePareWndObj).name, true);
                }
                Destroy(ActivePareWndObj);
                ActivePareWndObj = null;
                HideZbBtn(false);
                // startActive ensures that a repeated state-1 message does not restart the
                // countdown or move startTime.
                if (!startActive)
                {
                    startTime = Time.time;
                    hdCountDown = ctime;
                    countTimeNumber = 3;
                    startCountDown = true;
                    startCounttime = Time.time;
                }
                startActive = true;
            }
            else if (state == 8)
            {
                // Results appear only if the scene has been loaded.
                if (bPtyActive)
                {
                    LoadHDOverUI();
                }
            }
            else if (state == 9)
            {
                RemoveListUI(roomid);
            }
        }
    }
    public void OverPTY()
    {
        LoadHDOverUI();
    }
    /// <summary>
    /// Fills the result window, reusing it if it is already open. The local player's row is looked
    /// up under the plain prefab name, and other rows under that name plus the user id, so calling
    /// again updates rows instead of adding new ones.
    /// </summary>
    private void LoadHDOverUI()
    {
        GameObject ptyoverWnd = GameObject.Find("AdUI_PtyOver");
        if (ptyoverWnd == null)
        {
            ptyoverWnd = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_PtyOver", "Button_Close", true);
            ptyoverWnd.transform.localPosition = new Vector3(0, 0, -4500);
            ResObj.Add(ptyoverWnd);
        }
        Transform ptMemgrid = ptyoverWnd.transform.FindChild("grid/grid");
        GameObject myPtyItem = null;
        if (ptMemgrid.FindChild("AdUI_PtyOverItem"))
        {
            myPtyItem = (ptMemgrid.FindChild("AdUI_PtyOverItem")).gameObject;
        }
        else
        {
            myPtyItem = UIManager.AddSinglePrefabObj(ptMemgrid, "AdUI_PtyOverItem");
            Vector3 localm = myPtyItem.transform.localPosition;
            localm.z = -1;
            myPtyItem.transform.localPosition = localm;
        }
        int aqingmd = GameSetManager.getInstance().GetTypeSet("Hd_QmdAdd");
        Transform ptrans = myPtyItem.transform.FindChild("Member Info");
        // 礼物 jingyan shengwang zhuchong tongqian tili
        MyRoleRewardText(ptrans, "jingyan", "经验: " + myRewardStru.jingy);
        MyRoleRewardText(ptrans, "jinqian", "铜钱: " + myRewardStru.tongqian);
        MyRoleRewardText(ptrans, "liwu", "礼物: " + myRewardStru.liw);
        MyRoleRewardText(ptrans, "pantao", "蟠桃: " + myRewardStru.ptnum);
        MyRoleRewardText(ptrans, "shengwang", "声望: " + myRewardStru.shengw);
        MyRoleRewardText(ptrans, "zhuchong", "蛀虫: " + myRewardStru.zcnum);
        MyRoleRewardText(ptrans, "tili", "体力: " + myRewardStru.tl);
        int rewordfriend = GetRewardFriendSum();
        // The local player's intimacy is the per-friend setting times the number of rewarded
        // players who are friends. SetQmdMlz derives charm from it.
        SetQmdMlz(ptrans, aqingmd * rewordfriend);

        Transform tSprite = ptrans.FindChild("IconBack/Icon");
        int mylv = RoleManager.getInstance().GetMainRoleGrade();
        string roleName = RoleManager.getInstance().GetMainRoleName();
        string sIconName = IconManager.getInstance().GetLineIconName(999, 0);
        SetSingleIconInfo(ptrans, "Lv." + mylv, roleName, sIconName);

        ClearPareAllPos(ptyoverWnd);
        //参与人reward
        Transform preTrans = ptyoverWnd.transform.FindChild("RewardText");
        // A row is created for every rewarded user id except 0, but name, icon and rewards are
        // filled only for players in mRoomParetable.
        foreach (DictionaryEntry item in mOtherRewardtable)
        {
            int roomid = (int)item.Key;
            if (roomid == 0)
            {
                continue;
            }
            RewardDataStru reddStru = (RewardDataStru)item.Value;
            GameObject otherPtyItem = null;
            if (ptMemgrid.FindChild("AdUI_PtyOverItem" + roomid))
            {
                otherPtyItem = (ptMemgrid.FindChild("AdUI_PtyOverItem" + roomid)).gameObject;
            }
            else
            {
                otherPtyItem = UIManager.AddSinglePrefabObj(ptMemgrid, "AdUI_PtyOverItem");
                otherPtyItem.name = "AdUI_PtyOverItem" + roomid;
            }
            if (mRoomParetable[roomid] != null)
            {
                RoleManager.RoleInfoStruct roleinfo = RoleManager.getInstance().GetOtherRoleInfo(roomid);
                roleName = roleinfo.Name;
                sIconName = IconManager.getInstance().GetOtherLineIconName(roomid, 1);
                (otherPtyItem.transform.FindChild("Member Info/IconBack/Icon").GetComponent<UISprite>()).spriteName = sIconName;
                (otherPtyItem.transform.FindChild("Member Info/IconBack/name").GetComponent<UILabel>()).text = roleName;
                int csort = (int)mRoomParetable[roomid];
                ptMemgrid.GetComponent<UIGrid>().repositionNow = true;
                Transform otherptrans = otherPtyItem.transform.FindChild("Member Info");
                OtherRoleRewardText(otherptrans, reddStru, csort);
                // Each friend's row shows the single per-friend amount, not the multiplied total.
                if (FriendManager.GetIfFriendByid(roomid))
                {
                    SetQmdMlz(otherptrans, aqingmd);
                }
            }
        }
    }
    private int GetRewardFriendSum()
    {
        int rfsum = 0;
        foreach (DictionaryEntry item in mOtherRewardtable)
        {
            int roomid = (int)item.Key;
            if (FriendManager.GetIfFriendByid(roomid))
            {
                rfsum++;
            }
        }
        return rfsum;
    }
    /// <summary>
    /// Non-friend ids padded with zeros to at least five, because HdAddHySure always sends exactly
    /// the first five entries.
    /// </summary>
    private List<int> GetCanAddHylist()
    {
        List<int> sendHyList = new List<int>();
        foreach (DictionaryEntry item in mOtherRewardtable)
        {
            int roomid = (int)item.Key;
            if (!FriendManager.GetIfFriendByid(roomid))
            {
                sendHyList.Add(roomid);
            }
        }
        for (int i = sendHyList.Count; i < 5; i++)
        {
            sendHyList.Add(0);
        }
        return sendHyList;
    }
    /// <summary>
    /// Comma-joined names of rewarded players who are not friends, for example "A,B". It is empty
    /// when all of them are friends.
    /// </summary>
    private string GetRewardOtherName()
    {
        string otherName = string.Empty;
        foreach (DictionaryEntry item in mOtherRewardtable)
        {
            int roomid = (int)item.Key;
            string pname;
            RoleManager.RoleInfoStruct roleinfo = RoleManager.getInstance().GetOtherRoleInfo(roomid);
            pname = roleinfo.Name;
            if (!FriendManager.GetIfFriendByid(roomid))
            {
                otherName += otherName != string.Empty ? ("," + pname) : pname;
            }
        }
        return otherName;
    }
    /// <summary>
    /// With no one to offer, it clears the scene and opens the friend UI. Otherwise it shows a
    /// prompt and leaves the scene in place.
    /// </summary>
    public void PtyHdExit()
    {
        string otherName = GetRewardOtherName();
        if (otherName == string.Empty)
        {
            ClearAllRes();
            FriendManager.LoadFriendsUI();
        }
        else
        {
            string ptyWarn = otherName + "与您一起参加活动，加为好友马上获得亲密度和魅力值！";
            WarnInfoManager.getInstance().ShowWarnFram5(ptyWarn, 41);
        }
    }
    /// <summary>
    /// The request is sent only when confirmed. Either answer clears the scene and opens the friend
    /// UI.
    /// </summary>
    public void HdAddHySure(bool sure)
    {
        if (sure)
        {
            List<int> sendHyList = GetCanAddHylist();
            GlobalObject.AddLog("发送添加活动好友0x539");
            SocketSend.SendDataToServer("d%d%d%d%d%d%d", (int)NetLabel.LABEL_ADACTIVE, (int)NetActiveLink.ADDHY_XY, sendHyList[0], sendHyList[1], sendHyList[2], sendHyList[3], sendHyList[4]);
        }
        ClearAllRes();
        FriendManager.LoadFriendsUI();
    }
    //亲密度 魅力值
    private void SetQmdMlz(Transform ptrans, int baseqmd = 0)
    {
        // Integer division. For example, baseqmd 6 gives (60 + 2) / 12 = 5, and 0 gives 0.
        int mlzint = (baseqmd * 10 + 2) / 12;
        MyRoleRewardText(ptrans, "meilz", "魅力值: " + mlzint);
        MyRoleRewardText(ptrans, "qingmd", "亲密度: " + baseqmd);
    }
    private void MyRoleRewardText(Transform ptrans, string wndname, string rewardtext)
    {
        // A missing label is skipped. OtherRoleRewardText, by contrast, expects every label to
        // exist.
        Transform ptext = (ptrans.FindChild(wndname));
        if (ptext != null)
        {
            ptext.GetComponent<UILabel>().text = rewardtext;
        }
    }
    private void OtherRoleRewardText(Transform ptrans, RewardDataStru ors, int sort)
    {
        if (ptrans != null)
        {
            Transform ptext = ptrans.FindChild("pantao");
            (ptext.GetComponent<UILabel>()).text = "蟠桃: " + ors.ptnum;
            ptext = ptrans.FindChild("zhuchong");
            (ptext.GetComponent<UILabel>()).text = "蛀虫: " + ors.zcnum;
            ptext = ptrans.FindChild("shengwang");
            (ptext.GetComponent<UILabel>()).text = "声望: " + ors.shengw;
            ptext = ptrans.FindChild("jingyan");
            (ptext.GetComponent<UILabel>()).text = "经验: " + ors.jingy;
            ptext = ptrans.FindChild("liwu");
            (ptext.GetComponent<UILabel>()).text = "礼物: " + ors.liw;
            ptext = ptrans.FindChild("jinqian");
            (ptext.GetComponent<UILabel>()).text = "铜钱: " + ors.tongqian;
            ptext = ptrans.FindChild("tili");
            (ptext.GetComponent<UILabel>()).text = "体力: " + ors.tl;
        }
    }
    /// <summary>
    /// The room leaves the table even when no window is open. The matching row is detached before
    /// Destroy because Destroy takes effect only at the end of the frame, and detaching removes the
    /// row from the grid's children at once.
    /// </summary>
    private void RemoveListUI(int roomid)
    {
        mXyPtyRoomtable.Remove(roomid);
        if (ActiveAddWndObj == null)
        {
            return;
        }
        Transform pgridtrans = ActiveAddWndObj.transform.FindChild("ActiveTeamGrid");
        ItemAddUpdate[] itemAddscripts = pgridtrans.GetComponentsInChildren<ItemAddUpdate>();
        foreach (ItemAddUpdate itemScript in itemAddscripts)
        {
            if (itemScript.GetRoomId() == roomid)
            {
                itemScript.transform.parent = null;
                GameObject.Destroy(itemScript.gameObject);
                return;
            }
        }
        pgridtrans.GetComponent<UIGrid>().repositionNow = true;
    }
    /// <summary>
    /// Reuses the row named with the room id or creates it. Either way it updates the head count
    /// out of 6 and the time text.
    /// </summary>
    private void UpdateHDAddUI(int roomid, int peoplenum, int createtime, int starttime, int ctime, int state, string fzname)
    {
        if (ActiveAddWndObj == null)
        {
            return;
        }
        Transform pitem = ActiveAddWndObj.transform.FindChild("ActiveTeamGrid/AdUI_PTY_Item" + roomid);
        GameObject itemObj = null;
        if (pitem == null)
        {
            itemObj = UIManager.AddSinglePrefabObj("ActiveTeamGrid", "AdUI_PTY_Item");
            itemObj.name = "AdUI_PTY_Item" + roomid;
        }
        else
        {
            itemObj = pitem.gameObject;
        }
        itemObj.transform.localScale = new Vector3(0.9f, 1f, 1f);

        itemObj.GetComponent<ItemAddUpdate>().Set(roomid, state);
        int maxNum = itemObj.GetComponent<ItemAddUpdate>().peopleMaxNum;
        Transform tsubName = itemObj.transform.FindChild("TeamName");
        string teamname = fzname + "的小队     " + peoplenum + "/6";
        tsubName.GetComponent<UILabel>().text = teamname;
        tsubName = itemObj.transform.FindChild("time");
        string ttstring = string.Empty;
        if (starttime != 0)
        {
            // For a started room, the row gets its end time: the local start time plus the
            // duration.
            int rT = starttime + ctime;
            itemObj.GetComponent<ItemAddUpdate>().SetTime(rT);
        }
        else
        {
            // The estimate is redrawn only when the head count rises above the row's recorded
            // maximum. The time is 90 + 30 × people seconds: 3 people give 180 s, shown as 3
            // minutes, and 4 give 210 s, shown as 3 minutes 30 seconds.
            if (peoplenum > maxNum)
            {
                itemObj.GetComponent<ItemAddUpdate>().peopleMaxNum = peoplenum;
                int spToFight = 90 + 30 * peoplenum;
                ttstring = "活动剩余时间: " + (spToFight / 60) + "分钟";
                ttstring += (spToFight % 60) != 0 ? (spToFight % 60 + "秒") : string.Empty;
                tsubName.GetComponent<UILabel>().text = ttstring;
            }
        }
        GameObject gridObj = GameObject.Find("ActiveTeamGrid");
        gridObj.GetComponent<UIGrid>().repositionNow = true;
        ShowNoTeam();
    }
    private void ShowNoTeam()
    {
        if (ActiveAddWndObj)
        {
            Transform tsubName = ActiveAddWndObj.transform.FindChild("NoTeam");
            // Based on the whole table, so full or started rooms that the list filters out still
            // hide the "no team" label.
            tsubName.gameObject.SetActive(mXyPtyRoomtable.Count <= 0);
        }
    }
    private GameObject ActiveAddWndObj = null;
    private GameObject ActivePareWndObj = null;
    /// <summary>
    /// 房间活动人走动
    /// </summary>
    public void XyHdRoomMove(int userid, int roomtype, int roomid, int newpos)
    {
        // Moves are ignored for other rooms, for position 5 and above (GetPtyMovePos returns 5 for
        // no spot), and for the local player, whose role moves itself.
        if (roomid != currRoomId)
        {
            return;
        }
        if (newpos >= 5)
        {
            return;
        }
        if (userid == GlobalObject.gMySelfId)
        {
            return;
        }
        GameObject roleObj = (GameObject)mRoleObjtable[userid];
        if (roleObj != null)
        {
            Vector3 gotoVec = GetVecPos(newpos);
            roleObj.GetComponent<RoleUpdate>().MoveRole(gotoVec, 3, false);
        }
    }
    /// <summary>
    /// Opens the loading window with the 15 background textures and the effect that LoadPanTyScene
    /// uses.
    /// </summary>
    public void LoadPtyRes()
    {
        GameObject LoadWnd = UIManager.AddUIPrefabObj("Anchor_Center", "Ad_ResLoading");
        LoadWnd.transform.localPosition = new Vector3(0, 0, -4500f);
        List<string> ptyReslist = new List<string>();
        for (int i = 1; i < 16; i++)
        {
            ptyReslist.Add("pty_" + i);
        }
        ptyReslist.Add("Pty_Seffect");
        LoadWnd.GetComponent<LoadResUpdate>().uiobjlist = ptyReslist;
        LoadWnd.GetComponent<LoadResUpdate>().loadingtype = (int)OtherActive.HOPE_CANYON;
    }
    public void OpenLoadPtyZBUI()
    {
        if (ActivePareWndObj)
        {
            return;
        }
        LoadPtyPareUI(currRoomId);
    }
    /// <summary>
    /// The room must already be in mXyPtyRoomtable. If it has started, the activity resumes without
    /// a prepare window. Otherwise the prepare window is built with every known member except the
    /// local player.
    /// </summary>
    private void LoadPtyPareUI(int roomid)
    {
        XyActiveStru ptystru = (XyActiveStru)mXyPtyRoomtable[roomid];
        if (ptystru.roomstate == 1)
        {
            startActive = true;
            // startTime is set to the room's stored start minus GlobalObject.gServerTime.
            startTime = ptystru.starttime - GlobalObject.gServerTime;
            HideZbBtn(false);
            if (ActiveAddWndObj)
            {
                Destroy(ActiveAddWndObj);
            }
            return;
        }
        ActivePareWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_PtyTeam", "Button_Close", true);
        ResObj.Add(ActivePareWndObj);
        // Only the room owner (room id equal to the local user id) keeps the start button and
        // auto-start checkbox.
        if (roomid != GlobalObject.gMySelfId)
        {
            if (ActivePareWndObj)
            {
                Transform startObj = ActivePareWndObj.transform.FindChild("Button_Start");
                startObj.gameObject.SetActive(false);
            }
        }
        ActivePareWndObj.GetComponent<PareActiveUpdate>().roomid = roomid;
        ClearPareAllPos(ActivePareWndObj);
        foreach (DictionaryEntry pitem in mRoomParetable)
        {
            int userid = (int)pitem.Key;
            if (userid == 0)
            {
                continue;
            }
            if (userid == GlobalObject.gMySelfId)
            {
                UpdateHDPrepare(ActivePareWndObj, userid, 3);
            }
            else
            {
                UpdateHDPrepare(ActivePareWndObj, userid, 1);
            }
        }
        Updatetime(ActivePareWndObj);
        Transform pstart = ActivePareWndObj.transform.FindChild("Button_Start");
        Transform pauos = ActivePareWndObj.transform.FindChild("checkbox_auto");
        Transform pautostart = ActivePareWndObj.transform.FindChild("autostart");
        if (roomid == GlobalObject.gMySelfId)
        {
            (pauos.GetComponent<UICheckbox>()).upEvent = true;
            (pauos.GetComponent<UICheckbox>()).isChecked = true;
        }
        else
        {
            pautostart.gameObject.SetActive(false);
            pauos.gameObject.SetActive(false);
            ActivePareWndObj.GetComponent<PareActiveUpdate>().type = (int)XyActiveType.XYCG;
        }
    }
    /// <summary>
    /// Another player joining gets a join-order value, so the first one gets 1, and a role at the
    /// given spot. Resources load once per session when on the map. loadHdWnd is reset only by
    /// ClearAllRes.
    /// </summary>
    public void XyHdInRoom(int userid, int roomtype, int roomid, int pos)
    {
        if (roomid != currRoomId)
        {
            return;
        }
        if (userid != GlobalObject.gMySelfId)
        {
            mRoomParetable[userid] = mRoomParetable.Count + 1;
            GameObject roleObj = CreateActiveRole(userid, pos, 1);
            mRoleObjtable[userid] = roleObj;
        }
        if (!loadHdWnd)
        {
            if (GlobalObject.gbEnterMap)
            {
                loadHdWnd = true;
                LoadPtyRes();
            }
        }
        XyActiveStru ptystru = (XyActiveStru)mXyPtyRoomtable[roomid];
        int proomstate = ptystru.roomstate;
        // Once the room has left state 0, the prepare list is no longer changed.
        if (proomstate > 0)
        {
            return;
        }
        UpdateHDPrepare(ActivePareWndObj, userid, 1);
    }

    bool loadHdWnd = false;

    /// <summary>
    /// If the local player or the owner leaves, the scene is cleared, except in states 8 and 9 so
    /// results stay up. Anyone else loses their role, name label and prepare slot.
    /// </summary>
    public void XyHdOutRoom(int userid, int roomtype, int roomid)
    {
        if (roomid != currRoomId)
        {
            return;
        }
        if (userid == GlobalObject.gMySelfId || userid == currRoomId)
        {
            if (mXyPtyRoomtable[roomid] == null)
            {
                return;
            }
            XyActiveStru ptystru = (XyActiveStru)mXyPtyRoomtable[roomid];
            int roomstate = ptystru.roomstate;
            UpdateHdCountDown(hdCountDown);
            if (roomstate != 8 && roomstate != 9)
            {
                ClearAllRes();
            }
        }
        else
        {
            Destroy((GameObject)mRoleObjtable[userid]);
            mRoleObjtable.Remove(userid);
            Destroy((GameObject)mRoleNameObjtable[userid]);
            mRoleNameObjtable.Remove(userid);
            UpdateHDPrepare(ActivePareWndObj, userid, 0);
        }
    }
    /// <summary>
    /// Type 1 adds the user, type 0 removes them, and any other type only refreshes the time. The
    /// local player is never added to the list.
    /// </summary>
    private void UpdateHDPrepare(GameObject pwndobj, int userid, int type = 0)
    {
        if (pwndobj != null && userid != GlobalObject.gMySelfId)
        {
            if (type == 1)
            {
                pwndobj.GetComponent<PareActiveUpdate>().AddUserId(userid);
            }
            else if (type == 0)
            {
                pwndobj.GetComponent<PareActiveUpdate>().RemoveUserId(userid);
            }
        }
        Updatetime(pwndobj);
    }
    /// <summary>
    /// Resets hdCountDown to the current room's full duration and shows it in the scene and in the
    /// prepare window.
    /// </summary>
    private void Updatetime(GameObject pwndobj)
    {
        XyActiveStru ptystru = (XyActiveStru)mXyPtyRoomtable[currRoomId];
        hdCountDown = ptystru.continuetime;
        UpdateHdCountDown(hdCountDown);
        if (pwndobj != null)
        {
            Transform ptime = pwndobj.transform.FindChild("activetime");
            if (ptime != null)
            {
                (ptime.GetComponent<UILabel>()).text = "本次活动时间: " + UIManager.Gettimestring(hdCountDown);
            }
        }
    }

    private void ClearPareAllPos(GameObject pwndobj)
    {
        if (pwndobj == null)
        {
            return;
        }
    }

    /// <summary>
    /// Writes the icon sprite and the name label.
    /// </summary>
    private void SetSingleIconInfo(Transform ptrans, string grade = "", string name = "", string iconname = "Null")
    {
        Transform tSprite = ptrans.FindChild("IconBack/Icon");
        (tSprite.GetComponent<UISprite>()).spriteName = iconname;
        tSprite = ptrans.FindChild("IconBack/name");
        (tSprite.GetComponent<UILabel>()).text = name;
    }
    //摇了一个出来
    public void PtCreate(int roomtype, int roomid, int pos, int growtime)
    {
        if (currRoomId != roomid)
        {
            return;
        }
        if (mLoadInfotable[pos] != null)
        {
            PanTaoStru ptstru = (PanTaoStru)mLoadInfotable[pos];
            Destroy(ptstru.ptobj);
            mLoadInfotable.Remove(pos);
        }
        GameObject codObj = LoadTaozi(pos);
        if (codObj)
        {
            codObj.transform.localScale = new Vector3(0.025f, 0.025f, 1f);
            ResObj.Add(codObj);
            PanTaoStru prt;
            prt = new PanTaoStru();
            prt.dropup = false;
            prt.ptobj = codObj;
            prt.loadtime = (int)Time.time;
            prt.continuetime = growtime;
            prt.pos = pos;
            mLoadInfotable[pos] = prt;
        }
    }
    /// <summary>
    /// The struct is stored boxed in the Hashtable, so the changed copy must be written back;
    /// otherwise the drop would be lost. An empty slot is ignored.
    /// </summary>
    public void PtDropup(int roomtype, int roomid, int pos, int rewardtype)
    {
        if (roomid != currRoomId)
        {
            return;
        }
        if (mLoadInfotable[pos] != null)
        {
            PanTaoStru ptstru = (PanTaoStru)mLoadInfotable[pos];
            ptstru.dropup = true;
            ptstru.type = rewardtype;
            mLoadInfotable[pos] = ptstru;
        }
    }

    /// <summary>
    /// Each later nonzero argument overwrites the text, so only one line shows, in priority tl,
    /// item, stop, jy, sw, tq. For example, tq 50 with jy 20 shows only the jy line.
    /// </summary>
    private string AddRewardText(int tq, int sw, int jy, int stop, int item, int tl)
    {
        string rewardstring = string.Empty;
        if (tq != 0)
        {
            rewardstring = "铜钱 +" + tq;
        }
        if (sw != 0)
        {
            rewardstring = "声望 +" + sw;
        }
        if (jy != 0)
        {
            rewardstring = "经验 +" + jy;
        }
        if (stop != 0)
        {
            rewardstring = "蛀虫 +1\n暂停5秒";
        }
        if (item != 0)
        {
            rewardstring = "礼物 +1";
        }
        if (tl != 0)
        {
            rewardstring = "体力 +" + tl;
        }
        return rewardstring;
    }
    /// <summary>
    /// 获得奖励
    /// </summary>
    public void PtReward(int userid, int roomtype, int roomid, int pos, int tqreward, int swreward, int jyreward, int stoptime, int itemreward, int tlreward)
    {
        if (roomid != currRoomId)
        {
            return;
        }
        if (activeMainRoleObj == null)
        {
            return;
        }
        GameObject rolebase = null;
        if (userid == GlobalObject.gMySelfId)
        {
            myRewardStru.ptnum++;
            myRewardStru.jingy += jyreward;
            myRewardStru.shengw += swreward;
            myRewardStru.tongqian += tqreward;
            if (stoptime != 0)
            {
                myRewardStru.zcnum++;
                // A nonzero stoptime freezes the local role. UpdateScene clears the freeze after
                // stopTime.
                activeMainRoleObj.GetComponent<RoleUpdate>().stopMove = true;
                stopMoveTime = (int)Time.time;
            }
            if (itemreward != 0)
            {
                myRewardStru.liw++;
            }
            if (tlreward != 0)
            {
                myRewardStru.tl += tlreward;
            }
            rolebase = activeMainRoleObj;
            UpdateReward(myRewardStru.jingy, myRewardStru.liw, myRewardStru.shengw, myRewardStru.zcnum, myRewardStru.tongqian, myRewardStru.tl);
        }
        else
        {
            rolebase = (GameObject)mRoleObjtable[userid];
            RewardDataStru reddStru;
            reddStru = new RewardDataStru();
            // Totals start from zero for a player with no entry yet.
            if (mOtherRewardtable[userid] != null)
            {
                reddStru = (RewardDataStru)mOtherRewardtable[userid];
            }
            reddStru.jingy += jyreward;
            reddStru.shengw += swreward;
            reddStru.tongqian += tqreward;
            if (itemreward != 0)
            {
                reddStru.liw++;
            }
            reddStru.ptnum++;
            if (stoptime != 0)
            {
                reddStru.zcnum++;
            }
            if (tlreward != 0)
            {
                reddStru.tl += tlreward;
            }
            mOtherRewardtable[userid] = reddStru;
        }

        if (rolebase != null)
        {
            Vector3 textVec = rolebase.transform.localPosition;
            textVec.y += 0.2f;
            textVec.z = -10;
            GameObject txtObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdText_Hurt");
            txtObj.transform.position = textVec;
            Transform txtTrans = txtObj.transform.FindChild("Label");
            (txtTrans.GetComponent<UILabel>()).text = AddRewardText(tqreward, swreward, jyreward, stoptime, itemreward, tlreward);
            // Other players' text is white. The local player keeps the prefab's colour.
            if (userid != GlobalObject.gMySelfId)
            {
                (txtTrans.GetComponent<UILabel>()).color = UnityEngine.Color.white;
            }
            RewardStru rwwstru;
            rwwstru.textobj = txtObj;
            rwwstru.starttime = (int)Time.time;
            mRewardTextlist.Add(rwwstru);
        }
        disappearPos = -200f;
    }

    bool startActive = false;
    float startTime;
    GameObject activeMainRoleObj;
    /// <summary>
    /// An unknown room counts as joinable. A room that is started or full shows a warning and
    /// returns false.
    /// </summary>
    public bool GetPTyRoomState(int roomid)
    {
        if (mXyPtyRoomtable[roomid] != null)
        {
            XyActiveStru ptystru = (XyActiveStru)mXyPtyRoomtable[roomid];
            if (ptystru.roomstate != 0 || ptystru.roomnum >= 6)
            {
                WarnInfoManager.getInstance().ShowWarnInfo("抱歉，您来晚了！", 4);
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// Destroys every item, text, label, role and listed object, then zeroes the rewards, flags and
    /// currRoomId so a new scene can load. mXyPtyRoomtable is kept.
    /// </summary>
    public void ClearAllRes()
    {
        foreach (DictionaryEntry item in mLoadInfotable)
        {
            PanTaoStru ptstru = (PanTaoStru)item.Value;
            Destroy(ptstru.ptobj);
        }
        mLoadInfotable.Clear();
        for (int rindex = 0; rindex < mRewardTextlist.Count; rindex++)
        {
            RewardStru rwstru = mRewardTextlist[rindex];
            Destroy(rwstru.textobj);
        }
        mRewardTextlist.Clear();
        foreach (DictionaryEntry item in mRoleNameObjtable)
        {
            Destroy((GameObject)item.Value);
        }
        mRoleNameObjtable.Clear();
        foreach (DictionaryEntry item in mRoleObjtable)
        {
            Destroy((GameObject)item.Value);
        }
        mRoleObjtable.Clear();
        myRewardStru = default(RewardDataStru);
        mOtherRewardtable.Clear();
        mRoomParetable.Clear();
        bPtyActive = false;
        loadHdWnd = false;
        startActive = false;
        for (int index = 0; index < ResObj.Count; index++)
        {
            Destroy(ResObj[index]);
        }
        ResObj.Clear();
        Destroy(PtyWndObj);
        PtyWndObj = null;
        currRoomId = 0;
        ClickFloorManager.getInstatnce().DestroyClickEffect();
        Resources.UnloadUnusedAssets();
        GC.Collect();
    }
    //获得霸道当前位置
    public int GetPtyMovePos(Vector3 rolepos)
    {
        float currpos = GetCurrCameraPos() - 0.55f;
        for (int i = 0; i < rolePos.Length; i++)
        {
            if (Mathf.Abs((rolepos.x + 0.191f) - (currpos + rolePos[i])) < 0.3f)
            {
                return i;
            }
        }
        return 5;
    }
    //获得某位置
    private Vector3 GetVecPos(int pos)
    {
        if (pos > 4)
        {
            pos = UnityEngine.Random.Range(0, 4);
        }
        float currpos = GetCurrCameraPos() - 0.55f;
        float rwidth = UnityEngine.Random.Range(rolePos[pos] - 0.15f, rolePos[pos] + 0.15f);
        return new Vector3(currpos + rwidth, -0.7f, -3.6f);
    }
}
