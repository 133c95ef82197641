/*
 * Drives the in-fight world boss panel: portrait and health bar, a top ten damage list with the
 * player's own share, the attack bonus and a cooldown countdown. Start fills all of these from
 * ActivityManager and subscribes five handlers, which OnDestroy removes, so later server updates
 * refresh the panel in place. Each frame Update formats the cooldown while the boss is open and,
 * once it runs out, removes the shared effect created by SetZlObj. CdTime and zlObj are static, so
 * every instance and the static SetZlObj and DestroyZlObj share them.
 */
using UnityEngine;

public class AdUI_WBossSUpdate : MonoBehaviour {

    private UISprite BossIcon;
    private Transform TLifeJdt;
    private UILabel LBossName;
    private UILabel LBossLv;
    private UILabel LLifeJdt;
    private UILabel Jiacheng;
    private UILabel LCdTime;
    private AdButtonUpdate CdBtn;
    /// <summary>
    /// Ten rows, filled in Awake from children named 1 to 10 under shuchu.
    /// </summary>
    private UILabel[] OutInfo = new UILabel[10];
    private UILabel Mine;
    private Transform HurtEffectPos;
    /// <summary>
    /// Cooldown end as a Time.time value in whole seconds; static so the static SetZlObj can read
    /// it.
    /// </summary>
    private static int CdTime;

    void Awake()
    {
        //获取boss信息
        Transform infoTrans = transform.FindChild("BossInfo");
        BossIcon = infoTrans.FindChild("BossIcon").GetComponent<UISprite>();
        TLifeJdt = infoTrans.FindChild("lifejdt");
        LBossName = infoTrans.FindChild("name").GetComponent<UILabel>();
        LBossLv = infoTrans.FindChild("lv").GetComponent<UILabel>();
        LLifeJdt = infoTrans.FindChild("shengmingzhi").GetComponent<UILabel>();
        //获取鼓舞
        Jiacheng = transform.FindChild("jiacheng/shuzi").GetComponent<UILabel>();
        //获取冷却时间
        LCdTime = transform.FindChild("lengque/time").GetComponent<UILabel>();
        CdBtn = transform.FindChild("lengque/Button_LQJS").GetComponent<AdButtonUpdate>();
        HurtEffectPos = transform.Find("HurtEffectPos");
        //获取输出信息
        infoTrans = transform.FindChild("shuchu");
        for (int i = 0; i < 10; i++)
        {
            OutInfo[i] = infoTrans.FindChild((i + 1) + "").GetComponent<UILabel>();
        }
        Mine = infoTrans.FindChild("wode").GetComponent<UILabel>();
        
    }
    /// <summary>
    /// At most one instance is kept; SetZlObj creates one only while this is null.
    /// </summary>
    private static GameObject zlObj = null;

    void Start()
    {
        int bossId = ActivityManager.getInstance().BossId;
        int bosshp = ActivityManager.getInstance().BossHp;
        int bosshpmax = ActivityManager.getInstance().BossHpMax;

        SetBossInfo(bossId, bosshp, bosshpmax);
        RefHarm();
        //cd时间
        SetCDTime(ActivityManager.getInstance().BossCdTime);
        SetGuwu(ActivityManager.getInstance().Guwu);

        //事件增加
        ActivityManager.getInstance().onSetBossInfo += SetBossInfo;
        ActivityManager.getInstance().onRefreshCdtime += SetCDTime;
        ActivityManager.getInstance().onRefHarm += RefHarm;
        ActivityManager.getInstance().onSetGuwu += SetGuwu;
        ActivityManager.getInstance().onBossGetHurt += BossHarm;
    }

	// Update is called once per frame
	void Update () {
        //CD时间
        CDTimeUpdate();
	}

    //cd time 处理
    private void CDTimeUpdate()
    {
        int state = ActivityManager.getInstance().GetCurrBossState();
        // The countdown runs only while the current boss is open; otherwise the label keeps its
        // last text.
        if (state != ActivityManager.STATE_OPENING) return;
        // E.g. CdTime 130 at Time.time 45.7 leaves 130 - 45 = 85 seconds, shown as 冷却:01:25.
        int time = CdTime - (int)Time.time;
        if (time > 0)
        {
            System.TimeSpan timeSpan = new System.TimeSpan(0, 0, time);
            string strM = (timeSpan.Minutes < 10 ? "0" : "") + timeSpan.Minutes;
            string strS = (timeSpan.Seconds < 10 ? "0" : "") + timeSpan.Seconds;
            LCdTime.text = "冷却:" + strM + ":" + strS;
        }
        else
        {
            // At zero or below, every frame that reaches here destroys and clears the shared
            // effect object.
            LCdTime.text = "冷却:0:00";
            DestroyZlObj();
        }
    }
    /// <summary>
    /// Sends option 0 of message 4115 only while the current boss has not ended and getMLZ returns
    /// at least 500; Ybgw below does the same with option 1 after checking for at least 20 gold.
    /// </summary>
    private void Mlgw()
    {
        int bossSort = ActivityManager.getInstance().CurrBossId;
        int state = ActivityManager.getInstance().GetBossState(bossSort);
        if (state != ActivityManager.STATE_END)
        {
            int mlz = RoleManager.getInstance().getMLZ();
            if (mlz < 500)
            {
                WarnInfoManager.getInstance().ShowWarnInfo("魅力值不足", WarnWndType.WANRN_INFO);
                return;
            }
            else
            {
                SocketSend.SendDataToServer("d%d", new object[] { 4115, 0 });
            }
        }
    }
    //元宝鼓舞
    private void Ybgw()
    {
        int bossSort = ActivityManager.getInstance().CurrBossId;
        int state = ActivityManager.getInstance().GetBossState(bossSort);
        if (state != ActivityManager.STATE_END)
        {
            int yb = RoleManager.getInstance().GetRoleMOnyInfo().GoldNum;
            if (yb < 20)
            {
                WarnInfoManager.getInstance().ShowWarnInfo("元宝不足", WarnWndType.WANRN_INFO);
                return;
            }
            else
            {
                SocketSend.SendDataToServer("d%d", new object[] { 4115, 1 });
            }
        }
    }

    //冷却刷新
    private void RefreshCD()
    {
        // Does nothing once the cooldown is over. Otherwise it asks for confirmation at a cost
        // that grows by 5 per earlier use, e.g. BossUseCdTime 2 gives (2 + 1) * 5 = 15.
        if (ActivityManager.getInstance().BossCdTime - (int)Time.time <= 0) return;
        int cost = 0;
        cost = (ActivityManager.getInstance().BossUseCdTime + 1) * 5;
        WarnInfoManager.getInstance().ShowWarnFram5("是否消耗" + cost + "元宝结束冷却时间?", (int)WarnWndType.WARN_BTN_YESNO, "", cost, 0, "", 0);
    }

    //设定boss信息
    private void SetBossInfo(int bossId, int bossHp, int bossHpMax)
    {
        // Negative hp is clamped to 0 so the bar width and label never go below zero.
        bossHp = bossHp > 0 ? bossHp : 0;
        // Boss ids other than the two handled keep the Null sprite name and an empty name.
        string bIcon = "Null";
        string bName = "";
        string bLifeJdt = "";
        if (bossId == BossConst.DAOKANG)
        {
            bIcon = "D_panel_dk";
            bName = "当康";
        }
        else if(bossId == BossConst.XUANWU)
        {
            bIcon = "D_panel_xw";
            bName = "玄武";
        }
        BossIcon.spriteName = bIcon;
        bLifeJdt = bossHp + "/" + bossHpMax;
        // The bar is 300 units wide at full health, e.g. 4000 of 10000 gives 120.
        float ratio = (float)bossHp / (float)bossHpMax;
        TLifeJdt.localScale = new Vector3(300.0f * ratio, 14f, 1f);
        //低于20%机械变化
        float minjdt = 300.0f * (bossHpMax * 0.2f) / bossHpMax;
        if(TLifeJdt.localScale.x <= minjdt && TLifeJdt.localScale.x >= 1.0f)
        {
            TLifeJdt.localScale = new Vector3(minjdt, 14f, 1f);
            bLifeJdt = bossHpMax * 0.2f + "/" + bossHpMax;
        }
        LBossName.text = bName;
        LLifeJdt.text = bLifeJdt;
        LBossLv.text = "";
    }

    //刷新输出
    private void RefHarm()
    {
        // Own damage as a share of max hp, e.g. 2500 of 10000 shows 25.00%.
        int mh = ActivityManager.getInstance().MyHarm;
        float ratio = (float)mh / (float)ActivityManager.getInstance().BossHpMax;
        Mine.text = "我的伤害:" + DataManager.getInstance().ConvertString(mh) + " (" + (ratio * 100).ToString("f2") + "%)";

        // Rows past the end of BossHarmList, and rows whose name is empty, are blanked.
        for (int i = 0; i < 10; i++)
        {
            string name = "";
            int hurt = 0;
            float hratio = 0.0f;
            if(i < ActivityManager.getInstance().BossHarmList.Count){
                ActivityManager.BossHarmStru bhs = ActivityManager.getInstance().BossHarmList[i];
                name = bhs.name;
                hurt = bhs.harm;
                hratio = (float)bhs.harm / (float)ActivityManager.getInstance().BossHpMax;
            }
            string txt = name == "" ? "" : (i + 1)+"."+ name + " "+ DataManager.getInstance().ConvertString(hurt) + " (" + (hratio * 100).ToString("f2") + "%)";
            OutInfo[i].text = txt;
            
        }
    }

    //cd刷新
    private void SetCDTime(int cdTime)
    {
        // The new end time must be stored before SetZlObj, which reads CdTime to decide whether to
        // create the effect.
        CdTime = cdTime;
        SetZlObj(); RoleManager.getInstance().SetRoleResetPos();
    }

    //鼓舞刷新
    private void SetGuwu(int guwu)
    {
        // Each bonus level shows as 20% attack, e.g. 3 shows 攻击力+60%.
        Jiacheng.text = "攻击力+" + (guwu * 20) + "%";
    }

    //受伤掉血
    private void BossHarm(int hurt)
    {
        // A zero hit shows nothing; any other hit appears as a negative floating number parented
        // at HurtEffectPos.
        if (hurt == 0) return;
        GameObject go = FightEffectUpdate.LoadHurtText(-hurt, HurtEffectPos.position);
        go.transform.parent = HurtEffectPos;
        go.transform.position = HurtEffectPos.position;
    }

    /// <summary>
    /// Removes every handler Start added, so ActivityManager events stop reaching a destroyed
    /// panel.
    /// </summary>
    void OnDestroy()
    {
        ActivityManager.getInstance().onSetBossInfo -= SetBossInfo;
        ActivityManager.getInstance().onRefreshCdtime -= SetCDTime;
        ActivityManager.getInstance().onRefHarm -= RefHarm;
        ActivityManager.getInstance().onSetGuwu -= SetGuwu;
        ActivityManager.getInstance().onBossGetHurt -= BossHarm;
    }
    //无敌护体
    public static void SetZlObj()
    {
        // Creation is skipped once the cooldown has run out, unless the boss is still waiting.
        // While zlObj is null, the prefab is taken from the loading cache and one instance is
        // placed at a fixed world position. If the resource is not loaded, nothing is created and
        // a later call can try again.
        int state = ActivityManager.getInstance().GetCurrBossState();
        int time = CdTime - (int)Time.time;
        if (time <= 0 && state != ActivityManager.STATE_WAITING)
        {
            return;
        }
        if (zlObj == null)
        {
            object res = LoadingManager.getInstance().GetResObj("9000022.unity3d");
            if (res != null)
            {
                zlObj = (GameObject)GameObject.Instantiate((GameObject)res);
                zlObj.transform.position = new Vector3(-0.6f, -0.5f, 0);
            }
        }
    }
    /// <summary>
    /// Clearing the reference lets the next SetZlObj create a new instance.
    /// </summary>
    public static void DestroyZlObj()
    {
        Destroy(zlObj);
        zlObj = null;

    }
}
