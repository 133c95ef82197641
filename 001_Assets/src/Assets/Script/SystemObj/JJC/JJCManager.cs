/*
 * Keeps the client-side arena state in static fields: ranked opponents, challenge records, hero
 * rankings and two countdowns. It writes that state into NGUI labels and sprites of the arena
 * window whenever that window exists. Server data arrives through the Save methods, which store
 * entries and redraw at once if the window is open. OpenJJCUI toggles the window, and on opening
 * UpdateJJCInfo draws everything from the stored collections. The countdown labels change only
 * when JJCUpdate runs, and both countdowns are computed from Unix-second start stamps. Small
 * components send server requests when a name or ranking icon is clicked, and JJCRewardManager
 * maps a ranking to reward rows loaded from a text table.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

 /// <summary>
 /// Every member is static, so there is one shared arena state. Most drawing methods return early
 /// when mJJCWndObj is null, and Unity's overloaded null test also treats a destroyed window as
 /// null.
 /// </summary>
 public class JJCManager
{
    //冷却时间10分钟
    private const int mCoolTime = 600;

    private static int mpos = 0;

    /// <summary>
    /// The player's own ranking as last set by MySelfInfo. It picks the reward row and fills the
    /// Title/paiming label.
    /// </summary>
    private static int mMyRanking = 0;

    /// <summary>
    /// Remaining challenge count. JJCRankingUpdate reads it directly and refuses a challenge when
    /// it is zero or less.
    /// </summary>
    public static int mChallengetime = 0;

    /// <summary>
    /// Rows per page of the hero list. GetSumPage divides by the same value, so the paging and the
    /// page count change together.
    /// </summary>
    private static int mMaxLine = 10;

    //当前冷却时间
    private static int mCurrCooltime = 0;

    //开始冷却时间
    private static long mStarttime = 0;

    //开始领奖时间
    private static long mRewStarttime = 0;

    //领奖时间
    private static int mRewardtime = 0;

    //挑战目标
    private static int mChallengeId = 0;

    //倒计时物件
    private static GameObject mCoolWndObj = null;

    //倒计时物件
    private static GameObject mRankRewardWndObj = null;

    //竞技场物件
    public static GameObject mJJCWndObj = null;

    //是否处于冷却状态
    private static bool mbCooltime = false;

    //领奖时刻
    private static bool mbRewardtime = false;

    /// <summary>
    /// HeroesStru values keyed by user id and filled by SaveHeroesData. A later save with the same
    /// id replaces the entry.
    /// </summary>
    private static Hashtable mHeroesTable = new Hashtable();

    /// <summary>
    /// The same heroes keyed by ranking. loadHeroeslistpage reads keys 1 to Count, so it reaches
    /// only rankings numbered contiguously from 1.
    /// </summary>
    private static Hashtable mHeroesRankList = new Hashtable();

    /// <summary>
    /// Challenge records in arrival order. LoadChallengeResult sorts them newest first before
    /// drawing.
    /// </summary>
    private static List<ResultStru> mResultlist = new List<ResultStru>();

    /// <summary>
    /// Ranked opponents, at most one per ranking value, because SaveJJCRankingInfo overwrites
    /// entries with an equal ranking.
    /// </summary>
    private static List<RankingStru> mRankinglist = new List<RankingStru>();
    //刷新竞技场倒计时
    public static void JJCUpdate()
    {
        if (mbCooltime)
        {
            long currTime = DataManager.getInstance().ToUnixDateTime();
            // Remaining time is mCurrCooltime minus the seconds since mStarttime. For example, a
            // cooldown of 600 started 550 s ago leaves 50 s, which is formatted as a time string.
            int time = (int)(currTime - mStarttime);
            if (mCurrCooltime - time > 0)
            {
                SetCooltimeText(string.Empty + UIManager.Gettimestring(mCurrCooltime - time));
            }
            else
            {
                // When the remaining time reaches zero the cooldown ends. The empty text also
                // hides the refresh button inside SetCooltimeText.
                mStarttime = 0;
                mbCooltime = false;
                SetCooltimeText(string.Empty);
            }
        }
        // The reward countdown is redrawn on every call while the flag is on, and only OpenJJCUI
        // switches it on.
        if (mbRewardtime)
        {
            setRewardtimeText();
        }
    }

    //刷新竞技场冷却时间
    public static void refreshJJCCDTime()
    {
        long currTime = DataManager.getInstance().ToUnixDateTime();
        int warmtime = (int)(currTime - mStarttime);
        int currTimeneed = mCurrCooltime - warmtime;
        // The cost is one unit per started minute of the remaining cooldown. For example, 125 s
        // left gives Ceiling(125/60) = 3.
        int time = (int)Math.Ceiling(currTimeneed / 60d);
        // This only opens the warning dialog with the cost. Nothing here resets the cooldown.
        WarnInfoManager.getInstance().ShowWarnFram5("刷新竞技场冷却时间需要" + time + "元宝", 26, string.Empty, time, 0, string.Empty, 0);
    }

    /// <summary>
    /// Stores the values only. The labels change on the next UpdateJJCInfo or ChangeChallengetime.
    /// </summary>
    public static void MySelfInfo(int ranking, int challengetime)
    {
        mMyRanking = ranking;
        mChallengetime = challengetime;
    }

    /// <summary>
    /// Map id recorded each time OpenJJCUI runs.
    /// </summary>
    public static int srcSceneid
    {
        get;
        set;
    }

    /// <summary>
    /// Set to 1 by JJCRankingUpdate when a challenge request is sent. While it is 1,
    /// SaveJJCResultInfo stores records without drawing them.
    /// </summary>
    public static int startJJ
    {
        get;
        set;
    }

    /// <summary>
    /// Chooses the start of the reward countdown in GetRewardStarttime. Only 0, 1 and 2 are
    /// handled; any other value gives 0, which keeps the countdown label from updating.
    /// </summary>
    public static int rankReWard
    {
        get;
        set;
    }

    //排名找唯一id
    public static void SetchallengeId(int ranking)
    {
        // Linear search where the first match wins. If no entry has this ranking, mChallengeId
        // keeps its previous value.
        for (int i = 0; i < mRankinglist.Count; i++)
        {
            RankingStru rankobj = (RankingStru)mRankinglist[i];
            if (rankobj.ranking == ranking)
            {
                mChallengeId = (int)rankobj.userid;
                break;
            }
        }
    }

    public static int GetChallengeId()
    {
        return mChallengeId;
    }

    public static bool GetIfCooltime()
    {
        return mbCooltime;
    }

    public static int GetChallengetime()
    {
        return mChallengetime;
    }

    //挑战结果信息
    public static void SaveJJCResultInfo(int result, string name, int id, int ranking, string bname, int bid, int branking, int time, int sd)
    {
        // The record is kept even when it is not drawn, so a later LoadChallengeResult still shows
        // it.
        ResultStru resultsru = new ResultStru();
        resultsru.name = name;
        resultsru.result = result;
        resultsru.bname = bname;
        resultsru.ranking = ranking;
        resultsru.bid = bid;
        resultsru.branking = branking;
        resultsru.time = time;
        resultsru.SD = sd;
        mResultlist.Add(resultsru);
        // Draws at once only if the window is open and no challenge sent from it is pending
        // (startJJ != 1).
        if (mJJCWndObj != null && startJJ != 1)
        {
            LoadJJResult(resultsru);
        }
    }

    //竞技场排名人物信息
    public static void SaveJJCRankingInfo(int userid, string username, int sex, int profession, int grade, int ranking, int fightpower)
    {
        RankingStru rankingStru = new RankingStru();
        rankingStru.userid = userid;
        rankingStru.name = username;
        rankingStru.sex = sex;
        rankingStru.profession = profession;
        rankingStru.grade = grade;
        rankingStru.ranking = ranking;
        rankingStru.fightpower = fightpower;
        bool cover = false;
        // Entries are matched by ranking, not by user id, so a different player at an existing
        // ranking overwrites the old entry in place.
        for (int i = 0; i < mRankinglist.Count; i++)
        {
            if (ranking == mRankinglist[i].ranking)
            {
                cover = true;
                mRankinglist[i] = rankingStru;
            }
        }
        if (!cover)
        {
            mRankinglist.Add(rankingStru);
        }
        // The whole ranking panel is redrawn for each single entry received.
        LoadRankingInfo();
    }

    //载入自身信息
    private static void LoadMySelfInfo()
    {
        // UnityEngine.Object converts to bool, which is false for both a null and a destroyed
        // window.
        if (mJJCWndObj)
        {
            Transform title = mJJCWndObj.transform.FindChild("Title");
            Transform objtext = title.FindChild("paiming");
            objtext.GetComponent<UILabel>().text = string.Empty + mMyRanking;
        }
    }

    //显示职业图标
    private static void ShowZhiyeIcon()
    {
        int school = RoleManager.getInstance().GetMyRoleSchool();
        int sex = RoleManager.getInstance().GetMainRoleSex();
        string zhiyename = string.Empty;
        string anhname = "women";
        if (mJJCWndObj == null)
        {
            return;
        }
        Transform RoleBack = mJJCWndObj.transform.FindChild("RoleBack");
        zhiyename = IconManager.getInstance().GetRoleIcon(322);
        RoleBack.GetComponent<UISprite>().spriteName = zhiyename;
    }

    //载入竞技场排名信息
    private static void LoadRankingInfo()
    {
        if (mJJCWndObj == null)
        {
            return;
        }
        int copper = 0;
        int repu = 0;
        // The reward text is for the player's own ranking. copper and repu stay 0 when no reward
        // row matches.
        JJCRewardManager.GetJJCRewardData(mMyRanking, ref copper, ref repu);
        GameObject obj = (mJJCWndObj.transform.FindChild("Title/kedeSW")).gameObject;
        if (obj)
        {
            obj.GetComponent<UILabel>().text = DataManager.getInstance().ConvertString(repu) + "声望  " + DataManager.getInstance().ConvertString(copper) + "铜钱";
        }
        int i = 1;
        ClearJJCRankData();
        Transform tmpstr = mJJCWndObj.transform.FindChild("Item_Player");
        // Slots fill from Player5 downward. After the ascending sort the best-ranked entry goes to
        // Player5, the next to Player4, and so on; a reaches 0 after five entries and stops the
        // loop.
        int a = 5;
        // The sort is in place, so mRankinglist stays ordered by ranking afterwards.
        mRankinglist.Sort(new RankListSort());
        for (int j = 0; j < mRankinglist.Count; j++)
        {
            if (a < 1)
            {
                break;
            }
            if (j > 5)
            {
                break;
            }
            RankingStru rankobj = (RankingStru)mRankinglist[j];
            // a-- uses the slot number before decrementing it, so the first pass looks up Player5.
            GameObject addObj = (tmpstr.FindChild("Player" + a--)).gameObject;
            if (addObj == null)
            {
                return;
            }
            Transform trans = addObj.transform;
            if (trans == null)
            {
                return;
            }
            Transform uiTier = trans.FindChild("Ranking");
            if (uiTier)
            {
                uiTier.GetComponent<UILabel>().text = Convert.ToString(rankobj.ranking);
            }
            uiTier = trans.FindChild("IconBack");
            if (uiTier)
            {
                // The ranking is stored on the icon so that a click on it challenges this ranking.
                uiTier.GetComponent<JJCRankingUpdate>().currranking = rankobj.ranking;
            }
            uiTier = trans.FindChild("Grade");
            if (uiTier)
            {
                uiTier.GetComponent<UILabel>().text = "LV." + Convert.ToString(rankobj.grade);
            }
            uiTier = trans.FindChild("Name");
            // The user id on the Name component lets a click request that player's details.
            uiTier.GetComponent<JJCNameUpt>().id = rankobj.userid;
            if (uiTier)
            {
                uiTier.GetComponent<UILabel>().text = rankobj.name;
            }
            uiTier = trans.FindChild("Icon");
            string str = IconManager.getInstance().GetRole80FangIcon(rankobj.profession, rankobj.sex);
            uiTier.GetComponent<UISprite>().spriteName = str;
            i++;
        }
    }

    //清空竞技场排名显示信息
    private static void ClearJJCRankData()
    {
        // Resets slots Player1 to Player5, so any slot not refilled when there are fewer than five
        // entries shows empty.
        GameObject tmpstr = (mJJCWndObj.transform.FindChild("Item_Player")).gameObject;
        if (tmpstr)
        {
            string tmpname = "Player";
            string nametext = "Grade";
            string sprename = "Icon";
            string uinametext = "Name";
            string backname = "IconBack";
            for (int j = 1; j < 6; j++)
            {
                Transform addObj = tmpstr.transform.FindChild(tmpname + j);
                if (addObj)
                {
                    Transform uiTier = addObj.FindChild(nametext);
                    uiTier.GetComponent<UILabel>().text = string.Empty;
                    uiTier = addObj.FindChild(sprename);
                    uiTier.GetComponent<UISprite>().spriteName = "Null";
                    uiTier = addObj.FindChild(backname);
                    // A zero ranking makes the icon click do nothing, because ClickChallenge
                    // checks for currranking != 0.
                    uiTier.GetComponent<JJCRankingUpdate>().currranking = 0;
                    uiTier = addObj.FindChild(uinametext);
                    uiTier.GetComponent<UILabel>().text = string.Empty;
                    uiTier = addObj.FindChild("Ranking");
                    uiTier.GetComponent<UILabel>().text = string.Empty;
                }
            }
        }
    }

    //载入挑战记录信息
    private static void LoadChallengeResult()
    {
        // The grid is cleared first so reloading does not duplicate records already drawn.
        UIManager.ClearGridlist("JJCMsgGrid", true);
        JjcComparer jis = new JjcComparer();
        // JjcComparer places later times first.
        mResultlist.Sort(jis);
        for (int j = 0; j < mResultlist.Count; j++)
        {
            LoadJJResult((ResultStru)mResultlist[j]);
        }
    }

    /// <summary>
    /// Orders by time descending, because it compares y.time with x.time, the reverse of the
    /// natural order.
    /// </summary>
    private static int CompareResultStru(ResultStru x, ResultStru y)
    {
        int tempx = y.time;
        int tempy = x.time;
        int result = tempx.CompareTo(tempy);
        if (result != 0)
        {
            return result;
        }
        return tempx.CompareTo(tempy);
    }

    //载入挑战记录
    private static void LoadJJResult(ResultStru result)
    {
        // No-op when the window is closed; the record remains in mResultlist for a later full
        // reload.
        if (mJJCWndObj == null)
        {
            return;
        }
        string gettext = GettextString(result);
        // The prefab is loaded from a Resources folder on each call.
        GameObject adwnd = Resources.Load("AdItem_JJCMsg") as GameObject;
        if (adwnd != null)
        {
            GameObject grid = (mJJCWndObj.transform.FindChild("MidMessage/JJCMsgGrid")).gameObject;
            if (grid != null)
            {
                GameObject newItem = NGUITools.AddChild(grid, adwnd);
                GameObject scrollview = (mJJCWndObj.transform.FindChild("MidMessage")).gameObject;
                UIDraggablePanel panel = scrollview.GetComponent<UIDraggablePanel>();
                Vector3 pos = newItem.transform.localPosition;
                // Keeps the x and y that AddChild gave and overrides only the local z.
                newItem.transform.localPosition = new Vector3(pos.x, pos.y, -8);
                // Linking the draggable panel lets a drag on the item scroll the MidMessage view.
                newItem.GetComponent<UIDragPanelContents>().draggablePanel = panel;
                // The item is named by its time value, and JJCItemUpdate receives that time and
                // the SD serial.
                newItem.name = Convert.ToString(result.time);
                newItem.GetComponent<JJCItemUpdate>().fighttime = result.time;
                newItem.GetComponent<JJCItemUpdate>().fightserialnumber = result.SD;
                newItem.tag = "UItag";
                // The text label is found by its global name and then renamed with the opponent
                // id. A later Find by the plain name therefore no longer returns this label.
                GameObject tmpobj = GameObject.Find("leftinfotext");
                if (tmpobj)
                {
                    tmpobj.GetComponent<UILabel>().text = gettext;
                    tmpobj.name = "leftinfotext" + Convert.ToString(result.bid);
                }
            }
        }
    }
    
    //设置领奖倒计时
    private static void setRewardtimeText()
    {
        // Runs only while the window exists and a reward time is set.
        if (mJJCWndObj && mRewardtime != 0)
        {
            if (mRankRewardWndObj == null)
            {
                // The label is cached. Unity's null test finds it again after a previous window
                // was destroyed.
                mRankRewardWndObj = (mJJCWndObj.transform.FindChild("Title/EndTime")).gameObject;
            }
            if (mRankRewardWndObj)
            {
                long currTime = DataManager.getInstance().ToUnixDateTime();
                long Warmtime = currTime - mRewStarttime;
                // Remaining time is mRewardtime minus the seconds since mRewStarttime.
                int currTimeneed = (int)(mRewardtime - Warmtime);
                if (currTimeneed <= 0)
                {
                    // At zero or below, the shown value becomes 259200 s (three days of 86400 s)
                    // and mRewardtime takes that value.
                    currTimeneed = 259200;
                    mRewardtime = currTimeneed;
                }
                string timetext = string.Empty + UIManager.Gettimestring(currTimeneed);
                mRankRewardWndObj.GetComponent<UILabel>().text = timetext;
            }
        }
    }

    //发第几天算起
    private static int GetRewardStarttime(int rewardtime)
    {
        // Adds an offset to UIManager.GetToZerotime(): 172800 for 0, 86400 for 1 and nothing for
        // 2. For example, rewardtime 1 with a base of 3600 gives 90000. Any other value returns 0.
        int returnTime = 0;
        int currtime = UIManager.GetToZerotime();
        if (rewardtime == 0)
        {
            returnTime = 172800 + currtime;
        }
        else if (rewardtime == 1)
        {
            returnTime = 86400 + currtime;
        }
        else if (rewardtime == 2)
        {
            returnTime = currtime;
        }
        return returnTime;
    }

    //设置倒计时
    private static void SetCooltimeText(string timetext)
    {
        // The cached label lookup works as in setRewardtimeText. The refresh button is shown
        // exactly when the text is not empty.
        if (mJJCWndObj)
        {
            if (mCoolWndObj == null)
            {
                mCoolWndObj = (mJJCWndObj.transform.FindChild("Chance/lengque")).gameObject;
            }
            if (mCoolWndObj)
            {
                mCoolWndObj.GetComponent<UILabel>().text = timetext;
            }
            (mJJCWndObj.transform.FindChild("Chance/Button_Refresh")).gameObject.SetActive(!(timetext == string.Empty));
        }
    }

    //更改次数
    private static void ChangeChallengetime()
    {
        if (mJJCWndObj == null)
        {
            return;
        }
        GameObject tmp = (mJJCWndObj.transform.FindChild("Chance/cishu")).gameObject;
        if (tmp)
        {
            // Writes both the challenge count and the player's own ranking into their labels.
            string timetext = string.Empty + mChallengetime;
            tmp.GetComponent<UILabel>().text = timetext;
        }
        tmp = (mJJCWndObj.transform.FindChild("Title/paiming")).gameObject;
        if (tmp)
        {
            tmp.GetComponent<UILabel>().text = string.Empty + mMyRanking;
        }
    }

    //显示冷却时间
    public static void ShowCooltimetext(int cooltime)
    {
        int time = GlobalObject.gServerTime;
        // Starts a cooldown of cooltime seconds from now, which JJCUpdate then counts down.
        mCurrCooltime = cooltime;
        mStarttime = DataManager.getInstance().ToUnixDateTime();
        mbCooltime = true;
    }

    private static string GettextString(ResultStru result)
    {
        string resultstr = string.Empty;
        // The line starts with the formatted record time. The [RRGGBB] and [-] tokens are NGUI
        // color tags.
        resultstr = UIManager.GetTimeString(result.time);
        //自身被挑战
        if (result.bid == GlobalObject.gMySelfId)
        {
            // Defender branch: a result of 0 means the player kept the ranking. Otherwise the text
            // reports the new ranking branking.
            resultstr = resultstr + "[AA00BB]" + result.name;
            if (result.result == 0)
            {
                resultstr = resultstr + "[-]挑战你,你胜利了,排名不变";
            }
            else
            {
                resultstr = resultstr + "[-]挑战你,你失败了,排名降至";
                resultstr = resultstr + Convert.ToString(result.branking);
            }
        }
        //自身挑战他人
        else
        {
            // Attacker branch: a result of 0 is a loss. A win reports a rise only when branking >
            // ranking; for example, ranking 12 against branking 15 reads as a rise to 12.
            resultstr = resultstr + "你挑战[9999AA]";
            resultstr = resultstr + result.bname;
            if (result.result == 0)
            {
                resultstr = resultstr + "[-],你失败了,排名不变";
            }
            else if (result.branking > result.ranking)
            {
                resultstr = resultstr + "[-],你胜利了,排名升至[AA00BB]";
                resultstr = resultstr + Convert.ToString(result.ranking);
            }
            else
            {
                resultstr = resultstr + "[-],你胜利了,排名不变";
            }
        }
        return resultstr;
    }

    public static string GetHeroeName(int id)
    {
        string str = string.Empty;
        if (mHeroesTable[id] != null)
        {
            // Returns an empty string when no hero with this id is stored.
            str = ((HeroesStru)mHeroesTable[id]).name;
        }
        return str;
    }

    //同时更新自身信息以及挑战列表信息
    public static void UpdateJJCInfo()
    {
        // Redraws the own ranking, then every stored record, then the count labels, then the
        // ranking panel.
        LoadMySelfInfo();
        LoadChallengeResult();
        ChangeChallengetime();
        LoadRankingInfo();
    }

    private static void LoadHeroRank()
    {
        Transform toppanel = mJJCWndObj.transform.FindChild("TopMessage");
        for (int j = 1; j < 4; j++)
        {
            Transform uiTier = toppanel.FindChild("No." + j + "_Name");
            string str = ((HeroesStru)mHeroesRankList[j]).name;
            // Each top-three name is shortened with GetStrbyByte(str, 6, 6, 1) before display.
            str = DataManager.getInstance().GetStrbyByte(str, 6, 6, 1);
            uiTier.GetComponent<UILabel>().text = str;
        }
    }
    /// <summary>
    /// One hero-list entry. It is stored boxed in the hashtables, so reading it back yields a copy.
    /// </summary>
    public struct HeroesStru
    {
        public string name;

        public int id;

        public int sex;

        public int profession;

        public int grade;

        public int ranking;

        public int fightpower;
    }

    public static void ModifyUITier(int uihigh)
    {
        GameObject tmpObj;
        Vector3 scale;
        Vector3 scale3;
        Vector3 scale2;
    }

    /// <summary>
    /// Clears only the ranking list. ClearJJCdata, with a lower-case d, clears all four
    /// collections.
    /// </summary>
    public static void ClearJJCData()
    {
        mRankinglist.Clear();
    }

    /// <summary>
    /// Toggle: an existing window is destroyed and both countdowns stop. Otherwise the window is
    /// created and filled, and the reward countdown starts. The server message and srcSceneid are
    /// set in both cases.
    /// </summary>
    public static void OpenJJCUI()
    {
        if (mJJCWndObj != null)
        {
            mbCooltime = false;
            mbRewardtime = false;
            GameObject.Destroy(mJJCWndObj);
            // The name is still readable here because Destroy takes effect only at the end of the
            // frame.
            UIManager.DestroyCurrWnd(mJJCWndObj.name, true);
        }
        else
        {
            mJJCWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_JJC", string.Empty, true, string.Empty);
            // Moves the window 700 units along z from its anchored position.
            mJJCWndObj.transform.localPosition = mJJCWndObj.transform.localPosition + new Vector3(0, 0, 700);
            UpdateJJCInfo();
            // The reward countdown is anchored to now: mRewardtime seconds counted from
            // mRewStarttime.
            mRewardtime = GetRewardStarttime(rankReWard);
            mRewStarttime = DataManager.getInstance().ToUnixDateTime();
            mbRewardtime = true;
        }
        // Sends message code 821 with argument 1 in the "d%d" format.
        SocketSend.SendDataToServer("d%d", new object[] { 821, 1 });
        srcSceneid = GlobalObject.gCurrMapId;
    }

    public struct RankingStru
    {
        public int userid;

        public int sex;

        public int profession;

        public int grade;

        public int ranking;

        public int fightpower;

        public string name;
    }

    /// <summary>
    /// A result of 0 or nonzero selects the wording in GettextString. bid is compared with the
    /// player's own id to tell defence from attack, time orders the records and names the UI item,
    /// and SD is passed on as fightserialnumber.
    /// </summary>
    public struct ResultStru
    {
        public string name;

        public string bname;

        public int result;

        public int ranking;

        public int bid;

        public int branking;

        public int time;

        public int SD;
    }

    public static void SaveHeroesData(int id, string name, int sex, int profession, int grade, int ranking, int fightpower)
    {
        HeroesStru hero;
        hero.fightpower = fightpower;
        hero.grade = grade;
        hero.name = name;
        hero.sex = sex;
        hero.ranking = ranking;
        hero.profession = profession;
        hero.id = id;
        // The same hero is stored by id and by ranking. If another id takes an existing ranking,
        // mHeroesRankList is overwritten while the old id stays in mHeroesTable.
        mHeroesTable[id] = hero;
        mHeroesRankList[ranking] = hero;
        // The top three get a shortened name and a round icon under TopMessage/noN. Ranks 4 and 5
        // get a full "rank N: name" line and no icon.
        if (ranking == 1 || ranking == 2 || ranking == 3)
        {
            if (mJJCWndObj)
            {
                Transform toppanel = mJJCWndObj.transform.FindChild("TopMessage");
                Transform uiTier = toppanel.FindChild("no" + ranking + "/No." + ranking + "_Name");
                uiTier.GetComponent<UILabel>().text = DataManager.getInstance().GetStrbyByte(hero.name, 6, 6, 1);
                uiTier.GetComponent<JJCNameUpt>().id = hero.id;
                string str = IconManager.getInstance().GetRole80YuanIcon(hero.profession, hero.sex);
                uiTier = toppanel.FindChild("no" + ranking + "/Icon");
                uiTier.GetComponent<UISprite>().spriteName = str;
            }
        }
        if (ranking == 4 || ranking == 5)
        {
            if (mJJCWndObj)
            {
                Transform toppanel = mJJCWndObj.transform.FindChild("TopMessage");
                Transform uiTier = toppanel.FindChild("No." + ranking + "_Name");
                uiTier.GetComponent<UILabel>().text = "第" + ranking + "名：" + hero.name;
                uiTier.GetComponent<JJCNameUpt>().id = hero.id;
            }
        }
    }

    /// <summary>
    /// Returns a default struct, with a null name and zero fields, when the ranking is unknown.
    /// </summary>
    public static HeroesStru GetHeroesStru(int rank)
    {
        HeroesStru hero;
        hero = new HeroesStru();
        if (mHeroesRankList[rank] != null)
        {
            hero = (HeroesStru)mHeroesRankList[rank];
        }
        return hero;
    }

    public static int GetMySelfRanking(int userid)
    {
        // The userid has to be present in mHeroesTable; unboxing a missing (null) entry throws.
        return ((HeroesStru)mHeroesTable[userid]).ranking;
    }

    /// <summary>
    /// Toggle for the hero list window: it is destroyed if found by name; otherwise it is created
    /// and page 1 is shown.
    /// </summary>
    public static void LoadJJCHeroes()
    {
        GameObject obj = GameObject.Find("UI_Heroes");
        if (obj)
        {
            GameObject.Destroy(obj);
            UIManager.DestroyCurrWnd(obj.name, false);
        }
        else
        {
            obj = UIManager.AddUIPrefabObj("UI_JJCWnd", "UI_New_JJHero", "Button_Close", true, string.Empty);
            if (obj)
            {
                obj.transform.localPosition = new Vector3(0, 0, -50);
            }
            loadHeroeslistpage(1);
        }
    }

    public static void loadHeroeslistpage(int page)
    {
        UIManager.ClearGridlist("HeroesGrid", true);
        int i = 0;
        // Page p shows ranking keys (p-1)*mMaxLine+1 to p*mMaxLine. With mMaxLine 10, page 2 shows
        // keys 11 to 20. i always equals j here.
        for (int j = 1; j <= mHeroesRankList.Count; j++)
        {
            i++;
            if (i <= ((page - 1) * mMaxLine))
            {
                continue;
            }
            if (i > (page * mMaxLine))
            {
                break;
            }
            // Unboxing expects every key from 1 to Count to be present.
            HeroesStru hero = (HeroesStru)mHeroesRankList[j];
            GameObject openObj = UIManager.AddUIPrefabObj("HeroesGrid", "Item_New_Hero", string.Empty, false, string.Empty);
            if (openObj != null)
            {
                Vector3 scale = openObj.transform.localPosition;
                openObj.transform.localPosition = new Vector3(scale.x, scale.y, -2);
                // The item remembers its ranking key j.
                openObj.GetComponent<HeroesitemUpdate>().ranking = j;
                openObj.name = Convert.ToString(hero.id);
                openObj.tag = "UItag";
                Transform uiTier = openObj.transform.FindChild("Mingci");
                uiTier.GetComponent<UILabel>().text = Convert.ToString(hero.ranking);
                uiTier.name = "rankingtext" + Convert.ToString(hero.id);
                uiTier = openObj.transform.FindChild("Name");
                uiTier.GetComponent<UILabel>().text = hero.name;
                uiTier.name = "nametext" + Convert.ToString(hero.id);
                uiTier = openObj.transform.FindChild("Level");
                uiTier.GetComponent<UILabel>().text = Convert.ToString(hero.grade);
                uiTier.name = "gradetext" + Convert.ToString(hero.id);
                uiTier = openObj.transform.FindChild("Zhanli");
                uiTier.GetComponent<UILabel>().text = Convert.ToString(hero.fightpower);
                uiTier.name = "fightpowertext" + Convert.ToString(hero.id);
            }
        }
        ChangePageShow(page);
    }

    public static int GetSumPage()
    {
        // Ceiling of the hero count divided by mMaxLine: 25 heroes give 2, plus 1, so 3 pages. No
        // heroes give 0. It counts mHeroesTable, not the ranking table.
        int page = mHeroesTable.Count / mMaxLine;
        if (mHeroesTable.Count % mMaxLine != 0)
        {
            page++;
        }
        return page;
    }

    private static void ChangePageShow(int page)
    {
        if (mJJCWndObj == null)
        {
            return;
        }
        Transform uiTier = mJJCWndObj.transform.FindChild("UI_New_JJHero");
        uiTier = uiTier.FindChild("fanye");
        uiTier = uiTier.FindChild("Number");
        // The label reads "page/total".
        uiTier.GetComponent<UILabel>().text = Convert.ToString(page) + "/" + GetSumPage();
    }

    public static void ClearJJCdata()
    {
        mHeroesTable.Clear();
        mHeroesRankList.Clear();
        mResultlist.Clear();
        mRankinglist.Clear();
    }
}

//挑战记录按时间倒序
public class JjcComparer : IComparer<JJCManager.ResultStru>
{
    /// <summary>
    /// The later time sorts first.
    /// </summary>
    public int Compare(JJCManager.ResultStru x, JJCManager.ResultStru y)
    {
        return x.time > y.time ? -1 : 1;
    }
}

public class RankListSort : IComparer<JJCManager.RankingStru>
{
    public int Compare(JJCManager.RankingStru x, JJCManager.RankingStru y)
    {
        // Ascending ranking, so rank 1 comes first.
        return x.ranking.CompareTo(y.ranking);
    }
}

//竞技场名字挑战
public class JJCNameUpt : MonoBehaviour
{
    /// <summary>
    /// User id to inspect; 0 means nothing to show.
    /// </summary>
    public int id;

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// NGUI sends OnClick to the clicked object.
    /// </summary>
    void OnClick()
    {
        InquireDetail(id);
    }

    /// <summary>
    /// The player's own id shows a warning. Any other id sets the check-role window id 112 and the
    /// target, then sends message code 582 with that user id.
    /// </summary>
    void InquireDetail(int userid)
    {
        if (userid == 0)
        {
            return;
        }
        if (userid == GlobalObject.gMySelfId)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("不需要查看自己的详情!", 4);
        }
        else
        {
            CheckRoleManger.getInstance().pWndId = 112;
            CheckRoleManger.getInstance().SetCheckRoleId(userid);
            SocketSend.SendDataToServer("d%d", new object[] { 582, userid });
        }
        
    }
}

//竞技场等级图标点击挑战
public class JJCRankingUpdate : MonoBehaviour
{
    public int currranking;
    /// <summary>
    /// Click lock, set when a challenge request is sent.
    /// </summary>
    private bool bcoll;
    private float starttime;
    private float cooltime = 1;
    /// <summary>
    /// Releases the click lock once more than cooltime seconds (1) have passed since the request.
    /// </summary>
    void Update()
    {
        if (bcoll)
        {
            if (Time.time - starttime > cooltime)
            {
                bcoll = false;
            }
        }
    }

    /// <summary>
    /// Checks in order: a ranking on this icon, remaining challenges above 0, no active arena
    /// cooldown, then the one-second lock.
    /// </summary>
    void ClickChallenge()
    {
        
        if (currranking != 0)
        {
            int num = JJCManager.mChallengetime;
            if (num <= 0)
            {
                WarnInfoManager.getInstance().ShowWarnInfo("奖励次数为0", 4);
                return;
            }
            if (JJCManager.GetIfCooltime())
            {
                WarnInfoManager.getInstance().ShowWarnInfo("竞技场冷却中...", 4);
                return;
            }
            if (!bcoll)
            {
                JJCManager.startJJ = 1;
                NewFightManager.getInstance().ClearFightObjId();
                // The opponent id is looked up before ClearJJCData empties the ranking list. In
                // the reverse order the lookup would find nothing.
                JJCManager.SetchallengeId(currranking);
                SocketSend.SendDataToServer("d%d", new object[] { 819, currranking });
                JJCManager.ClearJJCData();
                starttime = Time.time;
                bcoll = true;
            }
        }
    }
}

//加载竞技场奖励txt
public class JJCRewardManager : MonoBehaviour
{
    struct rewardStru
    {
        public int id;
        public int type;
        public int copperreward;
        public int repureward;
        public int item_id;
        public int item_num;
        public string desc;
    }

    /// <summary>
    /// Reward rows keyed by their id column.
    /// </summary>
    public static Hashtable mRewardInfotable = new Hashtable();

    /// <summary>
    /// Maps one text row by header name. Columns beyond itemstr's length are ignored, unknown
    /// headers are skipped, a missing id gives key 0, and a repeated id replaces the earlier row.
    /// </summary>
    public static void LoadJJCRewardFromtxt(string[] headstr, string[] itemstr)
    {
        rewardStru tmpStru;
        tmpStru = new rewardStru();
        for (int i = 0; i < headstr.Length; i++)
        {
            if (i >= itemstr.Length)
            {
                break;
            }
            switch (headstr[i])
            {
                case "id":
                    tmpStru.id = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "type":
                    tmpStru.type = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "item_id":
                    tmpStru.item_id = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "item_num":
                    tmpStru.item_num = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "para_1":
                    tmpStru.copperreward = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "para_2":
                    tmpStru.repureward = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "notify":
                    tmpStru.desc = (itemstr[i]);
                    break;
            }
        }
        mRewardInfotable[tmpStru.id] = tmpStru;
    }

    static System.Collections.Generic.Dictionary<string, int> dg;

    /// <summary>
    /// copper and reputation keep the caller's values when no row matches.
    /// </summary>
    public static void GetJJCRewardData(int ranking, ref int copper, ref int reputation)
    {
        int rewardId;
        rewardId = ConverttxtRanking(ranking);
        if (mRewardInfotable[rewardId] != null)
        {
            rewardStru tmpStru = (rewardStru)mRewardInfotable[rewardId];
            copper = tmpStru.copperreward;
            reputation = tmpStru.repureward;
        }
    }

    public static int GetItemNum(int rewardId)
    {
        if (mRewardInfotable[rewardId] != null)
        {
            return ((rewardStru)mRewardInfotable[rewardId]).item_num;
        }
        return 0;
    }

    //竞技场排名与此表排名的转换
    private static int ConverttxtRanking(int ranking)
    {
        // Rankings below 100 map to rank+99, so rank 5 gives 104. Then 100-150 gives 200, 151-200
        // gives 201, each further hundred gives the next id up to 204, and above 500 gives 205.
        // Zero or negative rankings take the first branch, so 0 gives 99.
        int returnrank = 1;
        if (ranking < 100)
        {
            returnrank = ranking + 99;
        }
        else if (ranking >= 100 && ranking <= 150)
        {
            returnrank = 200;
        }
        else if (ranking >= 151 && ranking <= 200)
        {
            returnrank = 201;
        }
        else if (ranking >= 201 && ranking <= 300)
        {
            returnrank = 202;
        }
        else if (ranking >= 301 && ranking <= 400)
        {
            returnrank = 203;
        }
        else if (ranking >= 401 && ranking <= 500)
        {
            returnrank = 204;
        }
        else
        {
            returnrank = 205;
        }
        return returnrank;
    }

    public static string getBuffMsg(int buffId)
    {
        string str = string.Empty;
        if (mRewardInfotable[buffId] != null)
        {
            // Returns the notify column of the row with that id, or an empty string.
            str = ((rewardStru)mRewardInfotable[buffId]).desc;
        }
        return str;
    }

    public static int getItemId(int rewardId)
    {
        int itemId = 0;
        if (mRewardInfotable[rewardId] != null)
        {
            itemId = ((rewardStru)mRewardInfotable[rewardId]).item_id;
        }
        return itemId;
    }
}

//拜将
public class JJCUpdate : AllWndEvent
{
    /// <summary>
    /// Opens the hero list, or closes it if it is already shown.
    /// </summary>
    void ClickGetHeroes()
    {
        JJCManager.LoadJJCHeroes();
    }
}

/// <summary>
/// Each Load method writes the same window type into the static field and into LBManager, sets
/// cWndId, then asks LBManager to load the window.
/// </summary>
public class AdUI_LB : AllWndEvent
{
    public static int currWndType;

    public static int currBtn;

    public void LoadQh()
    {
        currWndType = 0;
        cWndId = 158;
        LBManager.getInstance().CurrWndType = 0;
        LBManager.getInstance().LoadCWnd();
    }

    public void LoadJj()
    {
        cWndId = 157;
        currWndType = 1;
        LBManager.getInstance().CurrWndType = 1;
        LBManager.getInstance().LoadCWnd();
    }

    public void LoadLd()
    {
        cWndId = 155;
        currWndType = 2;
        LBManager.getInstance().CurrWndType = 2;
        LBManager.getInstance().LoadCWnd();
    }
}

public class BtnMakeUpdate : MonoBehaviour
{
    void MakeEvent()
    {
        // Acts only when the sibling AdButtonUpdate reports active. MakeEvent calls LdMake(0) and
        // YuanbaoMakeEvent calls makeByMoney.
        if(this.GetComponent<AdButtonUpdate>().GetifActive())
        {
            LDManager.getInstance().LdMake(0);
        }
    }

    void YuanbaoMakeEvent()
    {
        if(this.GetComponent<AdButtonUpdate>().GetifActive())
        {
            LDManager.getInstance().makeByMoney();
        }
    }
}
