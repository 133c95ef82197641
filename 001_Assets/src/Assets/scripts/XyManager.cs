/*
 * Singleton that holds a level table loaded row by row from text and fills the relationship
 * window. The window shows up to five linked-friend slots, the selected friend's portrait and
 * text, an activity item, and the player's own level with its rates and progress bar. The
 * selection lives in the static XyStart.friendId and is reached through selectfriendid. The class
 * also checks and sends connect requests and opens a friend-picker panel. It turns server results
 * into dialogs or notices, reloading the window after a successful link.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class XyManager : MonoBehaviour
{
    public static int XyCgFriendPos = 0;
    /// <summary>
    /// Single shared instance returned by getInstance, so every caller reads and writes the same
    /// fields.
    /// </summary>
    private static XyManager xyMgr = new XyManager();
    public static XyManager getInstance()
    {
        return xyMgr;
    }
    int needgrade = 15;//仙友可以建立关系的等级
    int needlikeability = 100;//建立仙缘所需亲密度
    int needJygrade = 7;//仙缘级别
    int needXlgrade = 8;
    /// <summary>
    /// One row of the level table. level comes from the id column, and intimate is the total at
    /// which that level is reached.
    /// </summary>
    struct XyStru
    {
        public int level;
        public int intimate;
        public string title;
        public int exp_rate;
        public int intimate_rate;
        public int prestige_rate;
        public int cash_rate;
        public int yueli_rate;        
    }
    /// <summary>
    /// Keyed by boxed int level. Levels that were never loaded return null, which callers check
    /// before unboxing.
    /// </summary>
    private System.Collections.Hashtable mXianyuanTable = new System.Collections.Hashtable();
    /// <summary>
    /// Maps one row onto a fresh XyStru by header name and stops at the shorter array. Unknown
    /// columns are ignored, and a row with no id is stored under level 0. A later row with the same
    /// id replaces the earlier one. Example: headers id,intimate with items 3,500 store level 3
    /// with threshold 500.
    /// </summary>
    public void LoadXyDataFromTxt(string[] headstr, string[] itemstr)
    {       

        XyStru mLevel = new XyStru();

        for (int referLen = 0; referLen < headstr.Length; referLen++)
        {
            if (referLen >= itemstr.Length) break;
            switch (headstr[referLen])
            {
                case "id":
                    mLevel.level = DataManager.getInstance().ConvertToInt(itemstr[referLen]);
                    break;
                case "intimate":
                    mLevel.intimate = DataManager.getInstance().ConvertToInt(itemstr[referLen]);
                    break;
                case "title":
                    mLevel.title = itemstr[referLen];                   
                    break;
                case "exp_rate":
                    mLevel.exp_rate = DataManager.getInstance().ConvertToInt(itemstr[referLen]);
                    break;
                case "intimate_rate":
                    mLevel.intimate_rate = DataManager.getInstance().ConvertToInt(itemstr[referLen]);
                    break;
                case "prestige_rate":
                    mLevel.prestige_rate = DataManager.getInstance().ConvertToInt(itemstr[referLen]);
                    break;
                case "cash_rate":
                    mLevel.cash_rate = DataManager.getInstance().ConvertToInt(itemstr[referLen]);                   
                    break;
            }
        }
        mXianyuanTable[mLevel.level] = mLevel;
    }

    public GameObject xyMainWndObj = null;

    /// <summary>
    /// Backed by the static XyStart.friendId, so list items and XyStart see the same value. 0 means
    /// none.
    /// </summary>
    public int selectfriendid
    {
        get
        {
            return XyStart.friendId;
        }
        set
        {
            XyStart.friendId = value;
        }
    }
    int maxXyHy = 5;//仙友最大个数

    public int TimeXycg;
    public int TimePty;
    public int JoinPtyNum;
    /// <summary>
    /// Top level scanned by GetQmdGrade and the cap used by GetUpdateGradeXyDesc.
    /// </summary>
    int xyMaxGrade = 10;
    /// <summary>
    /// Adopts a given window object and clears the selection, so LoadXyWndData selects the first
    /// linked friend.
    /// </summary>
    public void LoadXyChildWnd(GameObject xywndobj)
    {
        xyMainWndObj = xywndobj;
        selectfriendid = 0;//清空选择好友
        ControlActiviteState();  //加活动
        LoadXyWndData();  //加 缔结仙缘
    }

    /// <summary>
    /// Acts as a toggle. An open window is destroyed and forgotten. Otherwise the window is created
    /// under Anchor_Center and filled.
    /// </summary>
    public void LoadXyWnd()
    {
        if (xyMainWndObj != null)
        {
            Destroy(xyMainWndObj);
            UIManager.DestroyCurrWnd(xyMainWndObj.name, true);
            xyMainWndObj = null;
        }
        else
        {
            selectfriendid = 0;
            xyMainWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_Xiany", "Button_Close", true, string.Empty);
            ControlActiviteState();  //加活动
            LoadXyWndData();  //加 缔结仙缘
        }
    }


    /// <summary>
    /// Blanks the selected-friend text and sets the portrait sprite name to Null.
    /// </summary>
    void ClearXyWnddata()
    {
        if (xyMainWndObj == null)
        {
            return;
        }

        Transform destext = xyMainWndObj.transform.FindChild("Title_list/desctext");
        destext.GetComponent<UILabel>().text = string.Empty;

        Transform roleiconsp = xyMainWndObj.transform.FindChild("Title_list/roleicon");
        roleiconsp.GetComponent<UISprite>().spriteName = "Null";
    }
    /// <summary>
    /// Fills the five slots in list order. Slots within the count allowed by the player's grade
    /// show a friend, or hide their icon area when empty. The first slot beyond that count shows
    /// its opening grade, and later slots are hidden. With no selection, the first linked friend is
    /// selected and highlighted; with no linked friends the selection stays 0.
    /// </summary>
    public void LoadXyWndData()
    {
        if (xyMainWndObj == null)
        {
            return;
        }
        List<int> xyList = FriendManager.GetXyFriendsList();
        Transform btnJcxy = xyMainWndObj.transform.FindChild("Buttons/Button_Jcxy");
        // Button_Jcxy is shown only when at least one linked friend exists.
        if (xyList.Count <= 0)
        {
            btnJcxy.gameObject.SetActive(false);
        }
        else
        {
            btnJcxy.gameObject.SetActive(true);
        }
        int opengrade = 0;
        int canaddnum = GetCanConXyNum(ref opengrade);
        int locationid = 0;

        Transform locationTrans = null;
        bool isfirst = true;
        for (int i = 0; i < maxXyHy; i++)
        {
            // Slot objects are named TeamBack1 to TeamBack5, hence the one-based index.
            int showpos = i + 1;
            int friendid = 0;
            Transform IconBackTrans = xyMainWndObj.transform.FindChild("Friendlist/TeamBack" + showpos + "/IconBack");
            // Highlights are cleared only when nothing is selected, because a new selection is
            // made below.
            if (selectfriendid == 0)
            {
                IconBackTrans.parent.GetComponent<AddXyFriendUpdate>().SetChiceState(false);
            }
            if (xyList.Count > i)
            {
                friendid = xyList[i];
                if (locationid == 0)
                {
                    locationTrans = IconBackTrans;
                    locationid = friendid;
                }
            }
            // Example: grade 22 gives canaddnum 2 and opengrade 25. Slot 3 then shows 25 as its
            // opening grade, and slots 4 and 5 are hidden.
            if (showpos > canaddnum)
            {
                if (isfirst)
                {
                    isfirst = false;
                    SetOpenOtherHide(IconBackTrans.parent, opengrade);
                }
                else
                {
                    IconBackTrans.parent.gameObject.SetActive(false);
                }
            }
            else
            {
                SetXyItemInfo(IconBackTrans, friendid);
            }
        }
        if (selectfriendid == 0)
        {
            if (locationid != 0)
            {
                locationTrans.parent.GetComponent<AddXyFriendUpdate>().SetChiceState(true);
                SetFriendXyInfo(locationid);
            }
            selectfriendid = locationid;
        }
        else
        {
            SetFriendXyInfo(selectfriendid);
        }
        //加载自己亲密度等级信息
        ShowMyRoleInfo();
    }
    /// <summary>
    /// Hides the IconBack, ChoseBack and add children of a locked slot and writes the opening grade
    /// into opentext.
    /// </summary>
    void SetOpenOtherHide(Transform ptrans, int opengrade)
    {
        ptrans.FindChild("IconBack").gameObject.SetActive(false);
        ptrans.FindChild("ChoseBack").gameObject.SetActive(false);
        ptrans.FindChild("add").gameObject.SetActive(false);
        ptrans.FindChild("opentext").GetComponent<UILabel>().text = opengrade + "级开放";

    }
    /// <summary>
    /// Finds the player's level and rates from the FriendManager total and writes them into the
    /// labels. The Color bar is scaled by the whole-number percentage of the way from this level's
    /// threshold to the next. Example: thresholds 100 and 300 with a total of 200 give 50 percent,
    /// so the bar is 110 wide out of 220. A width of zero or less becomes 0.01.
    /// </summary>
    void ShowMyRoleInfo()
    {
        int qmd = FriendManager.GetFriendsQmdNum();

        int maxWidth = 220;

        // These defaults stay if no loaded level's threshold is reached: level 1 and zero rates.
        int xygrade = 1;
        int exprate = 0;
        int swrate = 0;
        int tqrate = 0;
        GetQmdGrade(qmd, ref xygrade, ref exprate, ref swrate, ref tqrate);

        Transform text = xyMainWndObj.transform.FindChild("Buff/Exp_Text");
        text.GetComponent<UILabel>().text = exprate + "%";
        text = xyMainWndObj.transform.FindChild("Buff/Mon_Text");
        text.GetComponent<UILabel>().text = tqrate + "%";
        text = xyMainWndObj.transform.FindChild("Buff/Sw_Text");
        text.GetComponent<UILabel>().text = swrate + "%";

        Transform xyjdt = xyMainWndObj.transform.FindChild("Xy_Jdt");

        text = xyjdt.FindChild("xygrade");
        text.GetComponent<UILabel>().text = xygrade + string.Empty;

        text = xyjdt.FindChild("text");
        text.GetComponent<UILabel>().text = GetUpdateGradeXyDesc(qmd, xygrade);

        int lastgrade = GetlevelQmd(xygrade);
        int nextgrade = GetlevelQmd(xygrade + 1);
        int intiper = (qmd - lastgrade) * 100 / (nextgrade - lastgrade);
        Transform backtrans = xyjdt.FindChild("Color");
        float wlen = maxWidth * intiper/ 100f <= 0 ? 0.01f : maxWidth * intiper / 100f;
        backtrans.localScale = new Vector3(wlen, 14, 1);
    }

    /// <summary>
    /// At xyMaxGrade or above, returns the fixed top text. Below that, returns the points still
    /// needed (next threshold minus total) and the next level number.
    /// </summary>
    string GetUpdateGradeXyDesc(int qmd, int xygrade)
    {
        string str = "已达最高仙缘等级";
        if (xygrade < xyMaxGrade)
        {
            int grade = GetlevelQmd(xygrade + 1);
            str = "再累计";
            str += (grade - qmd);
            str += "点亲密度即可升至仙缘";
            str += (xygrade + 1);
            str += "级";
        }
        return str;
    }

    /// <summary>
    /// Threshold of the given level, or 0 if that level is not loaded.
    /// </summary>
    public int GetlevelQmd(int grade)
    {
        int xhValue = 0;
        if (mXianyuanTable[grade] != null)
        {
            XyStru tLevel2 = (XyStru)mXianyuanTable[grade];
            xhValue = tLevel2.intimate;
        }
        return xhValue;
    }

    /// <summary>
    /// Scans from xyMaxGrade down to 1 and takes the first loaded level whose threshold the total
    /// reaches. If thresholds rise with level, that is the highest level reached. With no match the
    /// ref values are left unchanged. swrate gets prestige_rate and tqrate gets cash_rate.
    /// </summary>
    public void GetQmdGrade(int qmd, ref int qmdgrade, ref int exprate, ref int swrate, ref int tqrate)
    {
        for (int i = xyMaxGrade; i > 0; i--)
        {
            if (mXianyuanTable[i] != null)
            {
                XyStru tLevel2 = (XyStru)mXianyuanTable[i];
                if (qmd >= tLevel2.intimate)
                {
                    qmdgrade = tLevel2.level;
                    exprate = tLevel2.exp_rate;
                    swrate = tLevel2.prestige_rate;
                    tqrate = tLevel2.cash_rate;
                    break;
                }
            }
        }
    }
    /// <summary>
    /// Id 0 hides the icon area. Otherwise fills name, portrait and grade, tinted by online state
    /// with an NGUI colour tag, and stores the id on the slot's AddXyFriendUpdate.
    /// </summary>
    void SetXyItemInfo(Transform ctrans, int hyid = 0)
    {
        if (hyid == 0)
        {
            ctrans.gameObject.SetActive(false);
        }
        else
        {
            ctrans.gameObject.SetActive(true);

            FriendManager.FriendStru strInfo = FriendManager.GetFriendInfoStru(hyid);
            string colorflag = strInfo.onlinesign != 0 ? "[d2af78]" : "[aaaaaa]";


            Transform destext = ctrans.FindChild("name");
            destext.GetComponent<UILabel>().text = colorflag + strInfo.name;

            destext = ctrans.FindChild("Icon");
            int prof = FriendManager.GetFriendProfession(hyid);
            int sex = FriendManager.GetFriendSex(hyid);
            string icon = IconManager.getInstance().GetRole80FangIcon(prof, sex);
            destext.GetComponent<UISprite>().spriteName = icon;

            destext = ctrans.FindChild("Level_test");
            destext.GetComponent<UILabel>().text = colorflag + strInfo.grade;

            ctrans.parent.GetComponent<AddXyFriendUpdate>().hyId = hyid;
        }
    }
    /// <summary>
    /// Writes name, grade and likeability on three lines. The atlas key is profession times ten
    /// plus sex; for example, profession 2 and sex 1 give 21.
    /// </summary>
    public void SetFriendXyInfo(int friendid)
    {
        FriendManager.FriendStru strInfo = FriendManager.GetFriendInfoStru(friendid);
        Transform destext = xyMainWndObj.transform.FindChild("Title_list/desctext");
        string showstr = string.Concat(strInfo.name, "\n", strInfo.grade, "级\n亲密度 ", strInfo.likeability);
        destext.GetComponent<UILabel>().text = showstr;

        string patchname = string.Empty;
        string iconname = string.Empty;
        int atlastype = strInfo.profession * 10 + strInfo.sex;
        RoleManager.getInstance().GetAtlasName(atlastype, 4, ref patchname, ref iconname);
        UIAtlas atlas = AtlasManager.getInstance().GetResAtlasObj(patchname);
        Transform roleiconsp = xyMainWndObj.transform.FindChild("Title_list/roleicon");
        roleiconsp.GetComponent<UISprite>().atlas = atlas;
        roleiconsp.GetComponent<UISprite>().spriteName = iconname;
    }

    /// <summary>
    /// Adds one activity item of type 2 to the XyHdGrid under XyHdList.
    /// </summary>
    void ControlActiviteState()
    {
        Transform ptrans2 = xyMainWndObj.transform.FindChild("XyHdList");
        LoadXyHdItem(ptrans2, 2);

    }
    /// <summary>
    /// Types 1 and 2 pick different icons, and any other type leaves the sprite name empty. The
    /// type is copied to the item's XyActivityUpdate.
    /// </summary>
    void LoadXyHdItem(Transform ptrans, int type)
    {
        GameObject hditem = UIManager.AddSinglePrefabObj(ptrans.FindChild("XyHdGrid"), "AdItem_XyHd");
        string icon = string.Empty;
        switch (type)
        {
            case 1:
                icon = "I_other_lgxb";
                break;
            case 2:
                icon = "I_xiany_pty";
                break;
        }
        hditem.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = icon;
        hditem.GetComponent<XyActivityUpdate>().type = type;
    }

    void ChangeXyItemdata(GameObject itemobj, string friendname, string likeability, string xygrade)
    {
        Transform nametext = itemobj.transform.FindChild("Name");
        nametext.GetComponent<UILabel>().text = friendname;

    }
    /// <summary>
    /// Below 3, below 5, and 5 or more each give a different hex colour.
    /// </summary>
    string getFriendNameColor(int level)
    {
        string tcolor = "000000";
        if (level < 3)
        {
            tcolor = "00ff00";
        }
        else if (level < 5)
        {
            tcolor = "0000ff";
        }
        else
        {
            tcolor = "ff00ff";
        }
        return tcolor;
    }

    /// <summary>
    /// Creates one entry prefab under XyHyGrid.
    /// </summary>
    GameObject Addxylist()
    {
        GameObject obj = UIManager.AddUIPrefabObj("XyHyGrid", "AdItem_XyHy", string.Empty, false, string.Empty);
        return obj;
    }

    /// <summary>
    /// Picker panel made by LoadConnectXyWnd; null while closed.
    /// </summary>
    GameObject tjXyHyObj = null;
    /// <summary>
    /// A second call closes the picker. Otherwise it is created under the main window at z -100.
    /// </summary>
    void LoadConnectXyWnd()
    {
        if (tjXyHyObj != null)
        {
            DestroyTjXyHyObj();
        }
        else
        {
            tjXyHyObj = UIManager.AddDownloadPrefabObj(xyMainWndObj.transform, "AdUI_XzHy");
            tjXyHyObj.transform.localPosition = new Vector3(0, 0, -100);
        }
    }

    /// <summary>
    /// Because LoadConnectXyWnd toggles, calling this while the picker is open only closes it. A
    /// newly opened picker is filled by FriendManager. If there are no candidates, the picker is
    /// closed again and a warning is shown.
    /// </summary>
    public void ConnectXyEvent()
    {
        LoadConnectXyWnd();
        if (tjXyHyObj != null)
        {
            bool canconnect = FriendManager.ShowCanConnectFriends(tjXyHyObj, 1);
            if (!canconnect)
            {
                DestroyTjXyHyObj();
                WarnInfoManager.getInstance().ShowWarnInfo("没有可缔结仙缘的好友!", 4);
            }

        }
    }

    /// <summary>
    /// Nulling the field lets the next LoadConnectXyWnd call create a fresh panel.
    /// </summary>
    public void DestroyTjXyHyObj()
    {
        Destroy(tjXyHyObj);
        tjXyHyObj = null;
    }

    /// <summary>
    /// Checks in order: own grade, friend's grade, likeability, existing link, free slots for the
    /// player's grade, and online state. The first failure warns and returns. Example: grade 30
    /// allows 3 links, so a fourth is refused.
    /// </summary>
    public void SendConnectXy(int connectid)
    {
        string frindname = FriendManager.GetFriendName(connectid);
        int mygrade = RoleManager.getInstance().GetMainRoleGrade();
        if (mygrade < needgrade)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("自己等级未达到15级,无法缔结仙缘。", 4);
            return;
        }
        if (FriendManager.GetFriendGrade(connectid) < needgrade)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("玩家" + frindname + "尚未达到15级,无法缔结仙缘。", 4);
            return;
        }
        if (FriendManager.GetFriendlikeability(connectid) < needlikeability)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("双方亲密度不足100,无法缔结仙缘。", 4);
            return;
        }
        if (FriendManager.GetFriendIfXy(connectid))
        {
            WarnInfoManager.getInstance().ShowWarnInfo("玩家" + frindname + "已和您缔结仙缘。", 4);
            return;
        }
        int opengrade = 0;
        int canconnectnum = GetCanConXyNum(ref opengrade);
        if (FriendManager.GetXyFriendsNum() >= canconnectnum)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("当前等级可有仙缘好友数已满，请提升等级结交更多仙缘好友.", 4);
            return;
        }

        if (!FriendManager.GetIfOnline(connectid))
        {
            WarnInfoManager.getInstance().ShowWarnInfo("该好友不在线，不能缔结仙缘.", 4);
            return;
        }

        //基本条件通过 发送给服务器申请缔结
        SocketSend.SendDataToServer("d%d%d%d", new object[] { 1281, connectid, 1, 0 });
    }

    /// <summary>
    /// Maps the player's grade to the number of slots and sets opengrade to the grade of the next
    /// slot. Below 15 gives 0 and 15, and 15 to 19 gives 1 and 20. At 45 and above it gives 5, with
    /// opengrade left at 15.
    /// </summary>
    int GetCanConXyNum(ref int opengrade)
    {
        int mygrade = RoleManager.getInstance().GetMainRoleGrade();
        int num = 0;
        opengrade = 15;
        if (mygrade >= 45)
        {
            num = 5;
        }
        else if (mygrade >= 40)
        {
            num = 4;
            opengrade = 45;
        }
        else if (mygrade >= 25)
        {
            num = 3;
            opengrade = 40;
        }
        else if (mygrade >= 20)
        {
            num = 2;
            opengrade = 25;
        }
        else if (mygrade >= 15)
        {
            num = 1;
            opengrade = 20;
        }

        return num;
    }

    /// <summary>
    /// Ignored until GlobalObject.gbEnterMap is true. Types 1 and 3 go to CanConnectShow with
    /// different labels and values. Type 2 and any other type do nothing.
    /// </summary>
    public void XyControlResult(int myselfid, int friendid, int type, int result)
    {
        if (!GlobalObject.gbEnterMap)
            return;
        switch (type)
        {
            case 1:
                CanConnectShow(myselfid, friendid, result, "仙缘", 10);
                break;
            case 2:              
                break;
            case 3:
                CanConnectShow(myselfid, friendid, result, "仙侣", 12);
                break;
        }
    }
    /// <summary>
    /// Result 0 asks the player to accept, passing canshu to ShowWarnFram5. Result 1 reports
    /// success and reloads an open window. Result 2 reports a refusal, and result 3 reports a
    /// removal. Any other result shows nothing.
    /// </summary>
    void CanConnectShow(int myselfid, int friendid, int result, string name, int canshu)
    {
        string frindname = FriendManager.GetFriendName(friendid);
        if (result == 0)
        {
            string str = frindname + "欲与您结为" + name + "。\n是否接受?";
            WarnInfoManager.getInstance().ShowWarnFram5(str, canshu, string.Empty, friendid, 1, string.Empty, 0);
        }
        else if (result == 1)
        {
            WarnInfoManager.getInstance().ShowWarnInfo(frindname + "与您成功缔结" + name + "。", 4);
            if (xyMainWndObj != null)
            {
                LoadXyWndData();
            }
        }
        else if (result == 2)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("缔结" + name + "失败！\n" + frindname + "拒绝与您缔结" + name + "。", 4);
        }
        else if (result == 3)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("您解除与" + frindname + "的" + name + "关系", 4);
        }
    }

    /// <summary>
    /// 获取缘分buff值
    /// </summary>
    public int getXyBuffValue(int type, int level, ref string buffIconName)
    {
        // Types 0 to 4 each select one rate and its icon name. An unknown type or unloaded level
        // returns 0 and leaves buffIconName unchanged.
        if (mXianyuanTable[level] != null)
        {
            XyStru tLevel2 = (XyStru)mXianyuanTable[level];
            if (type == 0)
            {
                buffIconName = "I_other_jyzj";
                return tLevel2.exp_rate;
            }
            else if (type == 1)
            {
                buffIconName = "I_other_swzj";
                return tLevel2.prestige_rate;
            }
            else if (type == 2)
            {
                buffIconName = "I_other_tqzj";
                return tLevel2.cash_rate;
            }
            else if (type == 3)
            {
                buffIconName = "I_other_qmzj";
                return tLevel2.intimate_rate;
            }
            else if (type == 4)
            {
                buffIconName = "I_other_ylzj";
                return tLevel2.yueli_rate;
            }

        }       
        return 0;
    }

    /// <summary>
    /// Returns true only once 86400 units of UIManager.GetCurrTime have passed since
    /// FriendManager.getXyTime. Otherwise it warns and returns false.
    /// </summary>
    public bool RemoveXyCheck(int friendId)
    {
        int sjtime = FriendManager.getXyTime(friendId);
        if (UIManager.GetCurrTime() - sjtime >= 3600 * 24)
        {
            return true;
        }
        else
        {
            WarnInfoManager.getInstance().ShowWarnInfo("缔结仙缘时间未满一天，不能解除仙缘。", 4);
        }
        return false;
    }
}
