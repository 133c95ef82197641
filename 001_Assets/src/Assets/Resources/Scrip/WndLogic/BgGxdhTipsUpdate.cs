/*
 * Shows a bagua offered in exchange and, on buy, hands the choice on to a confirmation prompt.
 * setValue stores the id and cost and fills the labels. buy checks both and closes the tooltip in
 * every path.
 */
using UnityEngine;

public class AdTipsGxdhUpdate : AllWndEvent
{
    int bgid;
    int needlynum;
    void Start()
    {
    }
    void Update()
    {
    }

    public void setValue(int id, int need)
    {
        this.bgid = id;
        this.needlynum = need;
        transform.FindChild("Name").GetComponent<UILabel>().text = BaGManager.getInstance().getLuckyGuaName(id);
        transform.FindChild("info").GetComponent<UILabel>().text = GetShowText();
    }

    /// <summary>
    /// Builds the name wrapped in NGUI colour tags ([colour]...[-]) and adds the five-element line
    /// only when GetWuxing returns non-empty text. The property text from GetControlProp comes
    /// last.
    /// </summary>
    string GetShowText()
    {
        string str = string.Empty;
        BaGManager.BaGStru _stru = new BaGManager.BaGStru();
        BaGManager.getInstance().GetBaGuaInfo(bgid, ref _stru);
        string bgcolor = BaGManager.getInstance().GetBaGuaColor(_stru.grade);
        str += "[" + bgcolor + "]" + _stru.name + "[-]";
        string wuxingstr = BaGManager.getInstance().GetWuxing(_stru.fivex);
        if (wuxingstr != string.Empty)
        {
            str += "\n五行所属：" + wuxingstr;
        }
        str += BaGManager.getInstance().GetControlProp(this.bgid, 0, 0);
        return str;
    }

    void buy()
    {
        if (this.bgid == 0)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("吉卦对象为空!", 4);
            Destroy(this.gameObject);
            return;
        }
        // For example, 5 held against 8 needed shows the shortage message and closes.
        if (BaGBagManager.getInstance().bGLinYNum < needlynum)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("灵爻数量不足!", 4);
            Destroy(this.gameObject);
            return;
        }
        string str = "是否花费" + needlynum + "灵爻兑换此卦象";
        // Passes 18 and bgid to the prompt; 18 is the value SureEvent branches on to send 1540
        // with mCanshu.
        WarnInfoManager.getInstance().ShowWarnFram5(str, 18, string.Empty, bgid, 0, string.Empty, 0);
        Destroy(this.gameObject);
    }
}
