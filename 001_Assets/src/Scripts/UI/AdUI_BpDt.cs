/*
 * Shows the player's own gang event log. Start clears the stored event list, subscribes GridUpt to
 * onBpEventUpt and only then asks the server for events, so no reply can arrive before the handler
 * is attached. GridUpt turns each event into a row of text and elapsed time. OnDestroy removes the
 * handler.
 */
using UnityEngine;

public class AdUI_BpDt : AllWndEvent
{
    Transform grid;
    string bhName = string.Empty;

    void Awake()
    {
        grid = transform.FindChild("grid");
        bhName = BanghuiManager.getInstance().GetMyBhName();
    }

    void Start()
    {
        cWndId = 165;
        BanghuiManager.getInstance().ClearBpEventList();
        BanghuiManager.getInstance().onBpEventUpt		+= GridUpt;
        SocketSend.SendDataToServer("d%s", (int)FunIntDefineServer.E_ADC2S_GBHGDZO, bhName);
    }

    void GridUpt()
    {
        UIManager.ClearGridlist(grid);
        var infoList = BanghuiManager.getInstance().GetBpEventList();
        foreach (var info in infoList)
        {
            // Events of type 9 are skipped and never become rows.
            if (9 == info.type) continue;
            var obj						= UIManager.AddSinglePrefabObj(grid, "AdUI_BpDtItem");
            obj.transform.FindChild("info").GetComponent<UILabel>().text = GetInfo(info);
            obj.transform.FindChild("time").GetComponent<UILabel>().text = GetTime(info.time);
        }
    }

    string GetInfo(BanghuiManager.BpEventStru stru)
    {
        string txt = string.Empty;

        // Builds the text for types 0 to 7. Any other type returns an empty string, but that row
        // is still added by GridUpt.
        switch (stru.type)
        {
            case 0:
                txt = stru.name + "创建帮派";
                break;
            case 1:
                // Type 1 uses the same canshu value for both numbers.
                txt = stru.name + "获得" + stru.canshu + "声望，为帮会贡献" + stru.canshu + "经验。";
                break;
            case 2:
                txt = stru.name + "批准" + stru.tName + "加入帮派";
                break;
            case 3:
                txt = stru.name + "免去" + stru.tName + "副帮主";
                break;
            case 4:
                txt = stru.name + "任命" + stru.tName + "副帮主";
                break;
            case 5:
                txt = stru.name + "转让帮主给" + stru.tName;
                break;
            case 6:
                txt = stru.name + "开除" + stru.tName + "出帮";
                break;
            case 7:
                txt = stru.name + "退出帮派";
                break;
        }

        return txt;
    }

    string GetTime(int eventTime)
    {
        string time		= string.Empty;
        // Seconds since the event, using server time plus the seconds since startup. Integer
        // division sets the bucket: 90 gives 1 minute, 4000 gives 1 hour, 200000 gives 2 days.
        int subTime		= (int)(GlobalObject.gServerTime + Time.time - eventTime);
        if (subTime < 60)
            time = "当前";
        else if (subTime < 3600)
            time = subTime / 60 + "分钟前";
        else if (subTime < 86400)
            time = subTime / 3600 + "小时前";
        else
            time = subTime / 86400 + "天前";
        return time;
    }

    void Update()
    {
    }

    void OnDestroy()
    {
        BanghuiManager.getInstance().onBpEventUpt -= GridUpt;
    }
}
