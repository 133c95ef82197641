/*
 * Treasure digging window with nine dig slots. Start paints each slot's background from its level
 * and sets each slot's countdown. It subscribes to level and time refreshes from ActivityManager,
 * and shows the VIP buttons only when VIP value 30 for the player's level is positive.
 * AdTips_WabaoUpdate reads the static type when it sends a dig request. Awake resets type to 0,
 * and SetGetTq and SetGetJy set it to 1 or 2.
 */
using UnityEngine;

public class AdUI_WabaoUpdate : AllWndEvent {
    public static int type = 0;
    Transform[] BtnTrans = new Transform[9];
    Transform VipBtns;
    bool isGetTq = false;
    bool isGetJy = false;
	void Awake () {
        type = 0;
        Transform btns = transform.FindChild("Buttons");
        for (int i = 0; i < 9; i++)
        {
            BtnTrans[i] = btns.FindChild("Button_KD" + (i + 1));
        }
        VipBtns = transform.FindChild("VipBtns");
    }

    void Start()
    {
        cWndId = 135;
        SetKuang(ActivityManager.getInstance().KuangLevel);
        SetTime(ActivityManager.getInstance().KuangCDTime);
        ActivityManager.getInstance().onRefreshKCDTime += SetTime;
        ActivityManager.getInstance().onRefreshKLv += SetKuang;
        int vipLevel = VipManager.getInstance().currLevel;
        bool isOpenGet = VipManager.getInstance().GetVipValue(vipLevel, 30) > 0;
        VipBtns.gameObject.SetActive(isOpenGet);
    }


    //设置矿工信息
    private void SetKuang(int[] kuang)
    {
        // kuang must hold at least nine levels, one per button in order.
        for (int i = 0; i < BtnTrans.Length; i++)
        {
            string kuangBg = GetKuangBg(kuang[i]);
            Transform kuangTrans = BtnTrans[i].FindChild("KD/Bg");
            kuangTrans.GetComponent<UISprite>().spriteName = kuangBg;
        }
        ShowLevelUp();
    }
    //根据等级获取背景图
    private string GetKuangBg(int klevel)
    {
        // Levels not listed fall back to the same sprite as TIE.
        string kuangBg = "I_icon_fkd";
        switch (klevel)
        {
            case KuangConst.TIE: kuangBg = "I_icon_fkd"; break;
            case KuangConst.TONG: kuangBg = "I_icon_tkd"; break;
            case KuangConst.YIN: kuangBg = "I_icon_ykd"; break;
            case KuangConst.JIN: kuangBg = "I_icon_kkd"; break;
            default: break ;
        }
        return kuangBg;
    }
    //显示有有东西可升
    private void ShowLevelUp()
    {
        int vipLevel = VipManager.getInstance().currLevel;
        bool ylevelup = false;
        bool jlevelup = false;
        // VIP values 28 and 29 cap how many slots may be YIN and JIN. A TONG slot gets an upgrade
        // button while YIN slots are under their cap, and a YIN slot while JIN slots are under
        // theirs; e.g. a YIN cap of 3 with 3 YIN slots hides every TONG upgrade.
        int yNumLimt = VipManager.getInstance().GetVipValue(vipLevel, 28);
        int jNumLimt = VipManager.getInstance().GetVipValue(vipLevel, 29);
        int sumy = 0;
        int sumj = 0;
        foreach (int k in ActivityManager.getInstance().KuangLevel)
        {
            if (k == KuangConst.YIN) { sumy++; }
            else if (k == KuangConst.JIN) { sumj++; }
        }
        ylevelup = sumy < yNumLimt ? true : false;
        jlevelup = sumj < jNumLimt ? true : false;
        int[] kuang = ActivityManager.getInstance().KuangLevel;
        for (int i = 0; i < kuang.Length; i++)
        {
            bool isActive = (kuang[i] == KuangConst.TONG && ylevelup) || (kuang[i] == KuangConst.YIN && jlevelup);
            BtnTrans[i].FindChild("Button_shengji").gameObject.SetActive(isActive);
        }
    }
    //设置挖宝时间
    private void SetTime(int[] cdtime)
    {
        for (int i = 0; i < BtnTrans.Length; i++)
        {
            KDUpdate btnKD = BtnTrans[i].FindChild("KD").GetComponent<KDUpdate>();
            // Remaining seconds, capped at 28800; e.g. end 5000, gServerTime 1000 and Time.time
            // 200 give 3800.
            int time = (int)(cdtime[i] - GlobalObject.gServerTime - Time.time);
            btnKD.time = time > 28800 ? 28800 : time;
            // Start time and index are reset only on a slot whose countdown is not already
            // running.
            if (!btnKD.counttime)
            {
                btnKD.starttime = (int)Time.time;
                btnKD.sort = i;
            }
        }
    }

    /// <summary>
    /// Turning one option off resets type to 0 only when the other is off too; otherwise type keeps
    /// its current value, e.g. Tq on, Jy on, then Jy off leaves 2.
    /// </summary>
    private void SetGetTq(bool isGetTq)
    {
        this.isGetTq = isGetTq;
        if (isGetTq)
        {
            type = 1;
        }
        else if(!isGetJy)
        {
            type = 0;
        }
    }
    private void SetGetJy(bool isGetJy)
    {
        this.isGetJy = isGetJy;
        if (isGetJy)
        {
            type = 2;
        }
        else if (!isGetTq)
        {
            type = 0;
        }
    }

    void OnDestroy()
    {
        ActivityManager.getInstance().onRefreshKCDTime -= SetTime;
        ActivityManager.getInstance().onRefreshKLv -= SetKuang;
    }
}
