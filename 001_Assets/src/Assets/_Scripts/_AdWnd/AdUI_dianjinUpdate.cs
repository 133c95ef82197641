/*
 * 点金 window that shows the gold cost, the coins gained and the tries left, and sends message 597
 * on a press. The next try number is ActivityManager.djsTime plus one. onRefreshDjs is subscribed
 * in Awake and removed in OnDestroy, and recalculates the figures for each new count. The batch
 * option, shown only when VIP value 20 is positive, makes SetValue sum up to ten tries and the
 * request ask for 10. After a press, the button stays locked for one second until Update releases
 * it.
 */
using UnityEngine;

public class AdUI_dianjinUpdate : AllWndEvent
{

    private AdButtonUpdate checkbox;
    private AdButtonUpdate shitou;
    private UILabel LbMoney;
    private UILabel LbTime;
    private int needYb;
    private int SurplusTime;
    private bool isPldj;
    private GameObject PldjBox;
    private Transform ShitouBtn;
    private float SleepTime;
    void Awake()
    {
        LbMoney = transform.FindChild("Info/money").GetComponent<UILabel>();
        LbTime = transform.FindChild("Info/time").GetComponent<UILabel>();
        checkbox = transform.FindChild("checkbox").GetComponent<AdButtonUpdate>();
        shitou = transform.FindChild("Button_shitou").GetComponent<AdButtonUpdate>();
        PldjBox = transform.FindChild("checkbox").gameObject;
        ShitouBtn = transform.FindChild("Button_shitou");
        ActivityManager.getInstance().onRefreshDjs += SetValue;
    }

    void Start()
    {
        cWndId = 136;
        int vipLevel = VipManager.getInstance().currLevel;
        bool isOpenGet = VipManager.getInstance().GetVipValue(vipLevel, 20) > 0;
        PldjBox.SetActive(isOpenGet);
        int time = ActivityManager.getInstance().djsTime + 1;
        SetValue(time);
    }

    //设置值
    private void SetValue(int time)
    {
        int needyb = 0;
        int jinbay = 0;
        int leftTime = 0;
        int vipLevel = VipManager.getInstance().currLevel;
        // Tries left are VIP value 2 minus the next try number plus one, e.g. limit 20 and time 6
        // give 15; a batch covers at most ten of them.
        leftTime = VipManager.getInstance().GetVipValue(vipLevel, 2) - time + 1;
        int isTen = leftTime > 10 ? 10 : leftTime;
        int rolelv = RoleManager.getInstance().GetMainRoleGrade();
        if (isPldj)
        {
            // The batch cost sums the price of each upcoming try, e.g. time 8 gives 16 + 18 + 8 *
            // 20 = 194, and the coins are the per-try amount added once per try.
            for (int i = time; i < time + isTen; i++)
            {
                needyb += getNeedYb(i);
                jinbay += GoldenManager.getInstance().GetCoin(rolelv);
            }
        }
        else
        {
            needyb = getNeedYb(time);
            jinbay = GoldenManager.getInstance().GetCoin(rolelv);
        }
        LbMoney.text = "使用" + needyb + "元宝可获得" + jinbay + "铜钱";
        LbTime.text = "剩余点金次数:" + leftTime;
        needYb = needyb;
        SurplusTime = leftTime;
        // With no tries left the cost line is blanked while the count still shows.
        if (leftTime <= 0) LbMoney.text = "";
    }

    //根据次数来原价
    private int getNeedYb(int time)
    {
        int needyb = 0;
        if (time < 10)
        {
            needyb = time * 2;
        }
        else if (time <= 30)
        {
            needyb = 20;
        }
        else if (time <= 50)
        {
            needyb = 50;
        }
        else if (time <= 100)
        {
            needyb = 100;
        }
        else
        {
            needyb = 200;
        }
        return needyb;
    }

    private void DianJin()
    {
        // Presses within the one-second lock are ignored; the lock starts before the gold check,
        // so a press without enough gold also locks.
        if (SleepTime > 0) return;
        //判断次数
        if (SurplusTime <= 0)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("点金次数已用完", WarnWndType.WANRN_INFO);
            return;
        }
        shitou.SetActiveState(false);
        ShitouBtn.FindChild("LabelUp").gameObject.SetActive(false);
        ShitouBtn.FindChild("dj").gameObject.SetActive(true);
        SleepTime = 1f;
        //判断元宝数
        int playerYb = RoleManager.getInstance().GetRoleMOnyInfo().GoldNum;
        if (playerYb >= needYb)
        {
            MusicEffectUpdate.PlayOneShotByID(1011);
            SocketSend.SendDataToServer("d%d", new object[] { 597, isPldj ? 10 : 1 });
        }
        else
        {
            WarnInfoManager.getInstance().ShowWarnInfo("元宝不足", WarnWndType.WANRN_INFO);
        }
    }
    void Update()
    {
        if (SleepTime > 0)
        {
            SleepTime -= Time.deltaTime;
            if (SleepTime <= 0)
            {
                ShitouBtn.FindChild("LabelUp").gameObject.SetActive(true);
                ShitouBtn.FindChild("dj").gameObject.SetActive(false);
                shitou.SetActiveState(true);
            }
        }
    }

    /// <summary>
    /// Recalculates at once so the cost line matches the batch setting.
    /// </summary>
    private void SetPldj(bool isPldj)
    {
        this.isPldj = isPldj;
        int time = ActivityManager.getInstance().djsTime+1;
        SetValue(time);
    }

    void OnDestroy()
    {
        ActivityManager.getInstance().onRefreshDjs -= SetValue;
    }
}
