/*
 * Sets up the main scene when it starts and drives its per-frame updates through many singleton
 * managers. Start prepares the UI anchors and calls MainSceneInit, which chooses instance or field
 * setup by comparing the map id with 10000. Update ticks each manager once per frame in a fixed
 * order. The static helpers tint scene meshes, show or hide HUD anchors, and tear down loading,
 * scene and role data, with some teardown steps wrapped in try/catch. The static transformObj
 * effect is created during init and released by DestroyBackRes.
 */
using UnityEngine;
using System;

public class MainSceneUpdate : MonoBehaviour {
    private int sort = 1;
    private int ii = 17;
    private static int mJJZ ;
    private bool openguide = true;
	/// <summary>
	/// Registers this transform as the UI centre and clears the stored positions of function and
	/// top buttons before MainSceneInit runs, then starts auto path finding, refreshes the role
	/// panel, sets the team number to 1 and resets both chat counters to zero.
	/// </summary>
	void Start () {
        LoadUIManager.getInstance().CenterTrans = transform;
        FunctionButtonMgr.getInstance().ClearAllPos();
        TopPosManager.getInstance().ClearAllPos();
        LoadingManager.getInstance().ChangeSceneBackImage();
        GlobalObject.gbEnterMap = true;
        MainSceneInit();
         
        AutoFindWayManager.getInstance().StartFindWay();
        MainUIManager.getInstance().UpdateMyRoleInfo();
        NewFightManager.teamNum = 1;
        ChatManager.ClearChatNum(0,0);
	}
	
	/// <summary>
	/// Runs every frame: debug key handling first, then client data, then name labels, monsters,
	/// arena, buffs, effects, story, fight, skills, mop-up and scene updates, each in its own
	/// manager.
	/// </summary>
	void Update () 
	{
        TestEffectUpdate();
        MainClientUpdate.UpdateData();
        RoleManager.getInstance().UpdateRoleNameUI();
        NpcManager.getInstance().UpdateNpcNameUI();
        MonsterManager.getInstatce().UpdateMonster();
        PartnerManager.UpdatePartnerNameUI();
        JJCManager.JJCUpdate();
        BufferManager.getInstance().BufferShineUpdate();
        XffectManager.getInstance().XffectUpdate();
        StoryManager.getInstance().UpdateStoryUI();
        NewFightManager.getInstance().UpdateFight();
        FightSkillManager.getInstance().effectUpdate();
        BaGManager.getInstance().UpdateBaGuaEffect();
        MopUpManager.getInstance().MopUpUpdate();
        FightBuffManager.getInstance().UpdateBuffIcon();
        PanTaoYManager.getInstance().UpdateScene();
	}

    /// <summary>
    /// Debug key handling. F7 and F9 are only checked on frames where Left Ctrl is not released. A
    /// frame where F6 is released returns before either of them.
    /// </summary>
    private void TestEffectUpdate()
    {
        if (Input.GetKeyUp(KeyCode.LeftControl))
        {
            if (Input.GetKey(KeyCode.P))
            {
                // Runs only when Left Ctrl is released while P is held. The file name is the data
                // path followed directly by the current DateTime text.
                Application.CaptureScreenshot(Application.dataPath + System.DateTime.Now + ".png");
            }
        }
        else
        {
            if(Input.GetKeyUp(KeyCode.F6))
            {
                return;
            }
            if (Input.GetKeyUp(KeyCode.F7))
            {
                // Any timeScale other than exactly 1 goes back to 1. So F7 switches between normal
                // speed and 10x.
                Time.timeScale = Time.timeScale == 1 ? 10 : 1;
            }
            else if (Input.GetKeyUp(KeyCode.F9))
            {
                GameObject loadObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_StoryWnd", "Button_Close", true);
                Vector3 pos = loadObj.transform.localPosition;
                // Keeps the window's x and y but moves it to z -3500.
                loadObj.transform.localPosition = new Vector3(pos.x, pos.y, -3500);
            }
        }
    }

    /// <summary>
    /// Reads the orthographic size of the object named "Camera" and truncates it to an int, so 3.8
    /// becomes 3.
    /// </summary>
    private int  GetCameraSize()
    {
        GameObject FBCameraRMobj = GameObject.Find("Camera");
        Camera currCamer = FBCameraRMobj.GetComponent<Camera>();
        return (int)currCamer.orthographicSize;
    }

    /// <summary>
    /// Order matters here. Roles, buffs, NPCs and monsters load before the instance or field
    /// branch. The map name chosen in that branch feeds the WorldmapName label further down.
    /// </summary>
    private void MainSceneInit()
    {

        GlobalObject.g_CurrSate = GlobalObject.CURR_STATE.None; //设置当前状态
        if (GlobalObject.gCurrMapId == 30001)
        {
            NewHandManager.getInstance().StartNewbieGuide(11); //设置第一次进入场景的新手指引
        }
        if (GlobalObject.gCurrMapId < 10000)
            NewHandManager.getInstance().StartNewbieGuide(12); //设置第二次进入场景的新手指引

        VipManager.getInstance().SetVipLevel();
        ActivityManager.getInstance().ShowWBossUIInScene();
         RoleManager.getInstance().CreateSceneRole();
        BufferManager.getInstance().InitShowBuffer();
        NpcManager.getInstance().LoadSceneNpc();
        MonsterManager.getInstatce().LoadMonster();

        string ChinaLab = string.Empty;
        // Map id 10000 itself falls into the else branch. The checks at the 10000 boundary
        // elsewhere use "< 10000", so that id counts as field here but neither guide is started
        // for it.
        if (GlobalObject.gCurrMapId > 10000) //副本
        {
            GameObject destroyObj = GameObject.Find("GuideBtn");
            Destroy(destroyObj);
            destroyObj = GameObject.Find("WorldBtn");
            Destroy(destroyObj);
            destroyObj = GameObject.Find("HideBtn");
            Destroy(destroyObj);
            ChinaLab = DuplicateManager.getInstance().GetDuplicateName(GlobalObject.gCurrMapId);
            if (DuplicateManager.getInstance().GetDupType(GlobalObject.gCurrMapId) == DUP_TYPE.WLBOSS
                   && ActivityManager.getInstance().GetCurrBossState() == WORLD_BOSS_STATE.FIGHT)
            {
               AdUI_WBossSUpdate.SetZlObj();
            }
        }
        else//野外
        {
            ShowMapEffect(); //显示场景动画
            // The effect is kept in the static transformObj so that DestroyBackRes can destroy it
            // on the next scene change. It is tagged only when loading returned an object.
            transformObj = FightSkillManager.getInstance().LoadEffectRes("Transfer", new Vector3(6F, -0.16f, -1.4f));
            if (transformObj != null)
                transformObj.tag = "Effecttag";

            GameObject destroyObj = GameObject.Find("ExitBtn");
            Destroy(destroyObj);
            MsgManager.showRewardBtn();
            AdUI_MRQD_Update.showIcon();          
            ActivityManager.getInstance().ShowNoviceGift();
            TaskManager.getInstance().ShowTaskIcon(true);
            MsgManager.showUIMsg();
            ChinaLab = RoomManager.getInstance().GetRoomInfoStru(GlobalObject.gCurrMapId).Name;
        }
        RoleManager.getInstance().ControlUpGradeEff(); //升级特效显示

        MusicManager.getInstance().InitConMusic();
        GameObject gameObject = GameObject.Find("WorldmapName");
        if (gameObject != null)
        {
            // The label is written only if a "WorldmapName" object exists in the scene. The name
            // goes through DataManager.GetStrbyByte first.
            string tmpStr = DataManager.getInstance().GetStrbyByte(ChinaLab, 5, 6, 1);
            gameObject.GetComponentInChildren<UILabel>().text = tmpStr;
        }

        LoadSceneTopIcon();
         int dupType = DuplicateManager.getInstance().GetDuplicateData(GlobalObject.gCurrMapId).Type;
        // Field maps and world-boss instances get the AdHideBtn at (-150, -60, -1200). Other
        // instances do not, since their HideBtn was destroyed above.
        if (GlobalObject.gCurrMapId < 10000 || dupType == (int)DUP_TYPE.WLBOSS)
        {
            GameObject obj = UIManager.AddSinglePrefabObj("Anchor_BottomLeft", "AdHideBtn");
            obj.transform.localPosition = new Vector3(-150f, -60f, -1200.0f);
        }
        NewHandManager.getInstance().LoadSceneLGBut();
        // With the default colorvale of 1, each mesh under these three map roots gets its "_Tint"
        // set to opaque white (1,1,1,1).
        SetSceneRGBValue("MainMapA", "_Tint");
        SetSceneRGBValue("MainMapB", "_Tint");
        SetSceneRGBValue("MainMapC", "_Tint");

        ControlInfoBut();
        NewFightManager.getInstance().PlayStoryId = 0;
        NewHandManager.getInstance().SetDefFunBut();
    }

    /// <summary>
    /// Only map ids 12 and 15 get an ambient effect. Every other id loads nothing.
    /// </summary>
    private void ShowMapEffect()
    {
        int currmapid = GlobalObject.gCurrMapId;
        switch (currmapid)
        {
            case 12: //怪物洞穴
                // The loop runs for i = 0 through 16, so 17 copies of effect "9000010" are placed.
                // Each gets a random offset from this transform: x from -1.1 to +6.6, y from -1.1
                // to +0.5, z from -2.8 to +3.
                for (int i = 0; i <= 16; i++)
				{
                    float X = UnityEngine.Random.Range(transform.position.x - 1.1f, transform.position.x+6.6f); 
                    float Y = UnityEngine.Random.Range(transform.position.y - 1.1f, transform.position.y+0.5f);
                    float Z = UnityEngine.Random.Range(transform.position.z - 2.8f, transform.position.z + 3f); 
                    FightSkillManager.getInstance().LoadEffectRes("9000010", new Vector3(X, Y, Z));
				}
          
                break;
                case 15: //焦石岭
                FightSkillManager.getInstance().LoadEffectRes("9000025", new Vector3(3f, 0.0f, 0f));
                break;
        }
    }

    /// <summary>
    /// Hides the auto-task button in instances (id &gt; 10000) and the exit-instance button
    /// everywhere else. Nothing happens if "Control_Info" is absent.
    /// </summary>
    private void ControlInfoBut()
    {
        GameObject control_Info = GameObject.Find("Control_Info");
        if(control_Info != null)
        {
            if ( GlobalObject.gCurrMapId > 10000 )
            {
                control_Info.transform.FindChild("Button_Autotask").gameObject.SetActive(false);
            }
            else
                control_Info.transform.FindChild("Button_ExitFb").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Finds the root by name and applies one grey level to the given colour property. Only direct
    /// children are visited, and children without a MeshRenderer are skipped. Using .material
    /// changes each renderer's own material rather than the shared one.
    /// </summary>
    public static void SetSceneRGBValue (string mapname, string propname,float colorvale=1)
    {
        GameObject gameObject = GameObject.Find(mapname);
        if (gameObject != null)
        {
            for (int i = gameObject.transform.GetChildCount() - 1; i >= 0; i--)
            {
                Transform destroyChild = gameObject.transform.GetChild(i);
                MeshRenderer currRender = destroyChild.GetComponent<MeshRenderer>();
                if (currRender != null)
                {
                    currRender.material.SetColor(propname, new Color(colorvale, colorvale, colorvale, 1));
                }
            }
        }
    }

    /// <summary>
    /// Same as the overload above, but takes the root object directly and does nothing when it is
    /// null.
    /// </summary>
    public static void SetSceneRGBValue(GameObject backobj, string propname, float colorvale = 1)
    {
        if (backobj != null)
        {
            for (int i = backobj.transform.GetChildCount() - 1; i >= 0; i--)
            {
                Transform destroyChild = backobj.transform.GetChild(i);
                MeshRenderer currRender = destroyChild.GetComponent<MeshRenderer>();
                if (currRender != null)
                {
                    currRender.material.SetColor(propname, new Color(colorvale, colorvale, colorvale, 1));
                }
            }
        }
    }

    private static void LoadSceneTopIcon()
    {
        NewHandManager.getInstance().LoadRightTopFun(); 
    }

    /// <summary>
    /// Shows or hides the bottom-left, top-right and top-left anchors under "Camera", recursively.
    /// All three children must exist under that object.
    /// </summary>
    public static void ControlJJCScene(bool bshow)
    {
        Transform camtrans = GameObject.Find("Camera").transform;
        GameObject control_Info = camtrans.FindChild("Anchor_BottomLeft").gameObject;
        control_Info.SetActiveRecursively(bshow);
        control_Info = camtrans.FindChild("Anchor_TopRight").gameObject;
        control_Info.SetActiveRecursively(bshow);
        control_Info = camtrans.FindChild("Anchor_TopLeft").gameObject;
        control_Info.SetActiveRecursively(bshow);
    }

    /// <summary>
    /// Effect loaded in MainSceneInit for field maps and destroyed in DestroyBackRes. It stays null
    /// for instances.
    /// </summary>
    private static GameObject transformObj;
    private static int vip;
    private static int vsort = 1;

    //释放进度界面资源
    public static void DestroyBackRes()
    {
        // If any step throws, the exception is logged and the remaining release steps are skipped.
        try
        {
            Debug.Log("释放Backres1");
            Destroy(transformObj);
            transformObj = null;
            StoryManager.getInstance().DestoryAllStoryObj();
            UIManager.DestroyAllWnd();
            GameObject loginObj = GameObject.Find("LoginPanel");
            if(loginObj)
            {
                loginObj.SetActive(false);
            }
            loginObj = GameObject.Find("AdUI_WorldMap");
            if(loginObj)
            {
                WorldMapManager.getInstance().DestroyMapRole();
                loginObj.SetActive(false);
            }
            LoadingManager.getInstance().ClearCsmEff();
            AdUI_WBossSUpdate.DestroyZlObj();
            MeditationManager.CloseMeditationState();
            Debug.Log("释放Backres2");
        }
        catch(Exception ex)
        {
            Debug.Log(ex.ToString());
        }
        
    }

    /// <summary>
    /// Clears buffs, warnings, the boss window, rewards, NPCs, roles and outline icons, then
    /// unloads resource packs before the arena cleanup. As above, an exception stops the remaining
    /// steps.
    /// </summary>
    public static void  DestroySceneRes()
    {
        try
        {
            BufferManager.getInstance().DestroyAllBuffer();
            WarnInfoManager.getInstance().DestoryWarnType1();
            ActivityManager.getInstance().DestroyWBossWnd();
            NewFightManager.getInstance().ClearDuplicateReward();
            NpcManager.getInstance().DeleteAllSceneNpc();
            RoleManager.getInstance().DeleteAllSceneRole();
            MsgManager.ClearOutlineIcon();
            LoadingManager.getInstance().UnloadAllResPack(true); //卸载资源
            JJCDestroysrc();
            CheckRoleManger.getInstance().DestroyCheckWndData();
        }
        catch(Exception ex)
        {
            Debug.Log(ex.ToString());
        }
        
    }

   /// <summary>
   /// Deletes the arena challenge role and clears monsters, partners, fight, effect and buff data.
   /// It finishes by clearing the gbStartFight flag.
   /// </summary>
   public static void JJCDestroysrc()
   {
       int myPlayId = JJCManager.GetChallengeId();
       RoleManager.getInstance().DeleteSceneRole(myPlayId);
       MonsterManager.getInstatce().DestroyMonsterData();
       WarnInfoManager.getInstance().ClearWarnInfo();
       PartnerManager.DestroyAllPartner();
       NewFightManager.getInstance().ClearAllFightSrc();
       XffectManager.getInstance().DestroyScenexffect();
       BufferManager.getInstance().ClearBufferList();
       OutlineManager.getInstance().ClearChatName();
       // Placed after the managers drop their objects, because UnloadUnusedAssets only frees
       // assets that nothing references anymore.
       Resources.UnloadUnusedAssets(); //卸载已经不用的图片等资源
	        System.GC.Collect();
       GlobalObject.gbStartFight = false;
   }

   /// <summary>
   /// Resets static UI selections to their starting values (button 0 or -1, window types 0 and 7),
   /// then clears arena, bag, role, partner and guild data.
   /// </summary>
   public static void ClearRoledata()
   {
       PyPropManager.currBtn = 0;
       AdUI_LB.currBtn = 0;
       AdUI_LB.currWndType = 0;
       AdUI_RoleUpdate.currBtn = -1;
       AdUI_RoleUpdate.currWndType = 7;
       JJCManager.ClearJJCdata();
       BagManager.getInstance().DetoryBagdata();
       RoleManager.getInstance().DeleteAllSceneRole();
       PartnerManager.ClearPartnerdata();
       BanghuiManager.getInstance().ClearBhAllData();
   }
}
