/*
 * World boss entry window for two bosses, indexed 0 and 1 across the sprite, description,
 * schedule, copy id and boss id arrays, which must stay in the same order. setBoss fills the panel
 * for one index, enables the join button and its effect only while that boss is waiting or open,
 * and records the boss id in ActivityManager.CurrBossId. Start opens on index 0 and listens for
 * state changes. A state change touches the button only when it concerns the boss currently shown.
 */
using UnityEngine;

public class AdUI_WBossUpdate : AllWndEvent {
    private int currBossSort;
    private UISprite BossSprite;
    private string[] BossSpriteName = { "D_panel_dangk" , "D_panel_xuanw" };

    private UILabel BossInfo;
    private string[] BossInfoStr = {
        "当康\n本是瑞兽，但因外形凶恶，被魔族盯上，灌注魔气改造成一只绝世凶兽，战斗力十分强悍。" ,
        "玄武\n四灵之一，被魔族设计擒获，以血祭之术强行灌注魔气而被控制，法力高强。" };

    private UILabel Info;
    private string[] InfoStr = 
    {
        "开启时间:12:40,结束时间:13:00\n1.参与世界BOSS可获得声望和铜钱奖励。\n2.世界BOSS造成最后一击的玩家将获得大量声望和铜钱。" ,
        "开启时间:20:40,结束时间:21:00\n1.参与世界BOSS可获得声望和铜钱奖励。\n2.世界BOSS造成最后一击的玩家将获得大量声望和铜钱。"
    };
    
    private AdButtonUpdate EnterBtn;

    /// <summary>
    /// Copy id sent when entering, one per boss index.
    /// </summary>
    int[] duplicateId = { 90001, 90002 };
    int[] BossId = { 9001, 9002 };

    void Awake()
    {
        BossSprite = transform.FindChild("AdItem_Boss/BOSS_message/BOSS").GetComponent<UISprite>();
        BossInfo = transform.FindChild("AdItem_Boss/BOSS_message/ChatLabel").GetComponent<UILabel>();
        Info = transform.FindChild("AdItem_Boss/Info").GetComponent<UILabel>();
        EnterBtn = transform.FindChild("AdItem_Boss/Button_Join").GetComponent<AdButtonUpdate>();
    }

	void Start () {
        cWndId = 137;
        setBoss(0);
        ActivityManager.getInstance().onSaveWBossState += refreshBossState;
	}

    //刷新bos状态
    private void refreshBossState(int bossId, int state)
    {
        if (BossId[currBossSort] == bossId)
        {
            //参加按钮的设定
            EnterBtn.SetActiveState(state == ActivityManager.STATE_WAITING || state == ActivityManager.STATE_OPENING);
        }
   }
    //设定bomss
    private void setBoss(int bossSort)
    {
        ActivityManager.getInstance().ClearWBossphInfo();
        currBossSort = bossSort;
        BossSprite.spriteName = BossSpriteName[bossSort];
        BossInfo.text = BossInfoStr[bossSort];
        Info.text = InfoStr[bossSort];
        //参加按钮的设定
        int state = ActivityManager.getInstance().GetBossState(BossId[bossSort]);
        EnterBtn.SetActiveState(state == ActivityManager.STATE_WAITING || state == ActivityManager.STATE_OPENING);
        bool isOpen = state == ActivityManager.STATE_WAITING || state == ActivityManager.STATE_OPENING;
        // The effect child is found by name, so switching bosses never stacks a second one. It is
        // created when the boss is open and the effect is missing, and destroyed when the boss is
        // not open.
        Transform effect = EnterBtn.transform.FindChild("Effect");
        if (isOpen)
        {
            if (effect == null)
            {
                GameObject effectObj = FightSkillManager.getInstance().LoadEffectRes("" + 9000021, EnterBtn.transform.position);
                effectObj.transform.parent = EnterBtn.transform;
                effectObj.transform.position = EnterBtn.transform.position;
                effectObj.transform.localPosition = new Vector3(.45f, 0f, -0.0f);
                effectObj.transform.localScale = new Vector3(312.78f, 316.10f, 100f);
                effectObj.name = "Effect";
            }
        }
        else
        {
            if (effect != null) Destroy(effect.gameObject);
        }
        ActivityManager.getInstance().CurrBossId = BossId[bossSort];
    }

    //选择BOSS
    private void ChoiceDK()
    {
        setBoss(0);
    }
    // 选择BOSS
    private void ChoiceXW()
    {
        setBoss(1);
    }

    //参与
    private void enter()
    {
        // Message 515 carries the copy id of the boss shown plus two fixed values, and the window
        // then closes.
        SocketSend.SendDataToServer("d%d%d%d", new object[] { 515, duplicateId[currBossSort], -10, -4 });
        DestroyWndClick();
    }

    void OnDestroy()
    {
        ActivityManager.getInstance().onSaveWBossState -= refreshBossState;
    }
}
