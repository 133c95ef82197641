/*
 * Loads a table of records keyed by integer id from text rows and answers lookups from it: price,
 * mutex, grade, five-element value, name, exchange cost and stat tooltip text. It also drives a
 * window with two swappable panels. Server results arrive through SaveBgInfo and BuGResult. For
 * the local player, postype 3 entries go into mTempSaveList, which has an icon in mTempObjList at
 * the same index while the window is open; other postypes are passed to BaGBagManager. Removing an
 * entry starts an animation that advances each time UpdateBaGuaEffect is called. Queued messages
 * are replayed in order, pausing on a timer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// All state lives in instance fields, and callers reach the one shared object through getInstance.
/// </summary>
public class BaGManager : MonoBehaviour
{
    /// <summary>
    /// Raised with no arguments by BuGResult after showZH has been updated, so handlers can read
    /// the new value.
    /// </summary>
    public delegate void OnShowZH();
    public event OnShowZH onShowZH;


    /// <summary>
    /// Root window; null means it is closed. LoadMainWnd toggles it, and most UI methods return
    /// early or need it to be non-null.
    /// </summary>
    public GameObject bGMainWndObj;
    /// <summary>
    /// Panel under the root window; it is destroyed and replaced each time LoadBgWnd or LoadGxdgWnd
    /// switches panels.
    /// </summary>
    public GameObject bGCWndObj;

    //type:0 布卦  type:1:卦象兑换
    private int currType = 0;

    /// <summary>
    /// Time.time when the replay timer started; 0 means the timer is stopped and UpdateBuGuatime
    /// does nothing.
    /// </summary>
    private float Starttime = 0;

    /// <summary>
    /// Last four values from BuGResult, kept so that LoadMainData can redraw the four icons after a
    /// panel reload.
    /// </summary>
    private RecordRoleStru CurrChoiceStru = new RecordRoleStru();
    /// <summary>
    /// Set by BuGResult to true exactly when its fourth argument (wwsG) is 0.
    /// </summary>
    public bool showZH = false;

    //导表文件
    private Hashtable mImportTxtTable = new Hashtable();
    /// <summary>
    /// Temporary-area entries in arrival order; the pos of a postype 3 removal in SaveBgInfo is an
    /// index into this list.
    /// </summary>
    private List<SaveStru> mTempSaveList = new List<SaveStru>();
    /// <summary>
    /// Icon objects for the temporary area, one per shown entry, in the same order as
    /// mTempSaveList.
    /// </summary>
    private List<GameObject> mTempObjList = new List<GameObject>();
    /// <summary>
    /// Floating text labels and their creation times; TextMove destroys each one after one second.
    /// </summary>
    private List<moveObjStru> moveObjList = new List<moveObjStru>();
    /// <summary>
    /// Icon sprites detached from removed items; each call to UpdateBaGuaEffect grows and fades
    /// them until they are destroyed.
    /// </summary>
    private List<Transform> scaleObjList = new List<Transform>();
    /// <summary>
    /// Grid spacing in UI units: maxpos icons per row, spacepos apart. For example, index 23 gives
    /// x = 3*75 = 225 and y = -2*75 = -150.
    /// </summary>
    private int spacepos = 75;
    private int maxpos = 10;
    /// <summary>
    /// Limit on shown icons; it also disables Button_YJBG once mTempSaveList reaches it.
    /// </summary>
    private int maxshow = 32;
    /// <summary>
    /// ShowBaguaIcon and GetXGNum handle entries with this id apart from all other ids; LY_ID gets
    /// a third button layout.
    /// </summary>
    private int XG_ID = 500601;
    private int LY_ID = 500604;
    /// <summary>
    /// Replay delay in milliseconds, set by SatartBuGTime; UpdateBuGuatime divides it by 1000 to
    /// compare against Time.time seconds.
    /// </summary>
    private int Sapcetime = 300;

    /// <summary>
    /// A sprite flying toward aimpos, moved by UpdateGxMove in local coordinates.
    /// </summary>
    struct GxMoveStru
    {
        public GameObject moveobj;
        public Vector3 aimpos;
    }

    private List<GxMoveStru> GxMoveTransList = new List<GxMoveStru>();

    /// <summary>
    /// Local-space target for pickup sprites, and the largest step (in units) a sprite moves per
    /// UpdateGxMove call.
    /// </summary>
    private Vector3 GxBagPos = new Vector3(308, -198, -5);
    private float moveSpeed = 12.0f;

    /// <summary>
    /// A received message stored for delayed replay: its treaty code and raw payload, passed
    /// unchanged to SocketReceive.ReceiveMessage.
    /// </summary>
    struct OneKeyBGStru
    {
        public int treaty;
        public byte[] data;
    }

    /// <summary>
    /// FIFO queue of messages: added at the end, taken from index 0.
    /// </summary>
    private List<OneKeyBGStru> mOneKeyBGlist = new List<OneKeyBGStru>();

    /// <summary>
    /// One value per icon group under the NPC node; a value of 1 means the group shows its "1"
    /// child.
    /// </summary>
    struct RecordRoleStru
    {
        public int pos1;
        public int pos2;
        public int pos3;
        public int pos4;
    }

    /// <summary>
    /// Id and the value that SaveBgInfo received as bgexp for one temporary-area entry.
    /// </summary>
    struct SaveStru
    {
        public int bgid;
        public int bgexp;
    }

    struct moveObjStru
    {
        public GameObject moveObj;
        public float starttime;
    }


    /// <summary>
    /// Shared instance that getInstance returns.
    /// </summary>
    private static BaGManager bagMgr = new BaGManager();
    public static BaGManager getInstance()
    {
        return BaGManager.bagMgr;
    }

    /// <summary>
    /// One imported row. Any column absent from the row leaves its field at 0 or null, and the
    /// lookups treat 0 as "no bonus".
    /// </summary>
    public struct BaGStru
    {
        public string name;
        public int grade;
        public int price;

        public int mutex;
        public int fivex;
        public int lingy;
        public int needgrade;

        public int mlife;
        public int anger;
        public int wlattack;
        public int wldefence;

        public int fsattack;
        public int fsdefence;
        public int mzgrade;
        public int sbgrade;

        public int zzgrade;
        public int gdgrade;
        public int bjgrade;
        public int rxgrade;

        public int pjgrade;
        public int bsgrade;
    }

    /// <summary>
    /// headstr holds the column names and itemstr the values at the same indexes. Unknown column
    /// names are ignored, and reading stops at the shorter array. A row with no id, or with id 0,
    /// is dropped. A repeated id replaces the earlier record.
    /// </summary>
    public void LoadBaGDataFromtxt(string[] headstr, string[] itemstr)
    {
        BaGStru newstru = new BaGStru();
        int currId = 0;

        for (int i = 0; i < headstr.Length; i++)
        {
            if (i >= itemstr.Length)
            {
                break;
            }

            switch (headstr[i])
            {
                case "id":
                    currId = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "name":
                    newstru.name = itemstr[i];
                    break;
                case "class":
                    newstru.grade = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    // Wraps the name read so far in a color tag. This relies on the "name" column
                    // coming before "class": if it comes after, the plain name overwrites the
                    // colored one.
                    newstru.name = GetBaGName(newstru.grade, newstru.name);
                    break;
                case "value_s":
                    newstru.price = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "mutex":
                    newstru.mutex = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "five":
                    newstru.fivex = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "yao":
                    newstru.lingy = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "need_levcel":
                    newstru.needgrade = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "m_life":
                    newstru.mlife = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "anger":
                    newstru.anger = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "phy_attack":
                    newstru.wlattack = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "phy_defend":
                    newstru.wldefence = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "spe_attack":
                    newstru.fsattack = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "spe_defend":
                    newstru.fsdefence = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "ap":
                    newstru.mzgrade = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "dp":
                    newstru.sbgrade = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "pp":
                    newstru.zzgrade = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "bp":
                    newstru.gdgrade = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "crit":
                    newstru.bjgrade = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "tenacity":
                    newstru.rxgrade = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "wreck":
                    newstru.pjgrade = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "slay":
                    newstru.bsgrade = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
            }
        }

        if (currId != 0)
        {
            mImportTxtTable[currId] = newstru;
        }
    }

    //获取售卖八卦的价格
    public int GetSaleBaGuaPrice(int bgid)
    {
        // Hashtable returns null for a missing key, so an unknown id gives a price of 0 instead of
        // throwing on the unbox.
        int price = 0;

        if (mImportTxtTable[bgid] != null)
        {
            price = ((BaGStru)mImportTxtTable[bgid]).price;
        }

        return price;
    }

    /// <summary>
    /// Returns the mutex column for the id, or 0 when the id is unknown.
    /// </summary>
    public int GetBaGuaMutex(int bgid)
    {
        int mutex = 0;

        if (mImportTxtTable[bgid] != null)
        {
            mutex = ((BaGStru)mImportTxtTable[bgid]).mutex;
        }
        return mutex;
    }

    //加载幸运挂
    public void LoadLuckyGuaData(GameObject wndObj)
    {
        // Adds one row to GXDHTable for each record with a nonzero lingy whose needgrade is within
        // the grade band from GetJGShowGrade. Hashtable order is unspecified, so rows are created
        // in no fixed order.
        int rolegrade = RoleManager.getInstance().GetMainRoleGrade();
        int showgrade = GetJGShowGrade(rolegrade);
        //白卦 绿卦 蓝卦 紫卦
        foreach (DictionaryEntry item in mImportTxtTable)
        {
            BaGStru currstru = (BaGStru)item.Value;

            if (currstru.needgrade <= showgrade && currstru.lingy != 0)
            {
                Transform parTrans = wndObj.transform;
                parTrans = parTrans.FindChild("Item_GuaXiang/GXDHTable");
                GameObject newLabel = UIManager.AddSinglePrefabObj(parTrans, "AdItem_GXDH");

                // The row's object name is its needgrade as text, and each row holds the record's
                // id and lingy in its ItemJGUpdate component.
                newLabel.name = currstru.needgrade + string.Empty;

                newLabel.GetComponent<ItemJGUpdate>().jgid = (int)item.Key;
                newLabel.GetComponent<ItemJGUpdate>().needlynum = currstru.lingy;

                parTrans = newLabel.transform.FindChild("name");
                parTrans.parent.GetComponent<BaGItemTooltips>().bgid = (int)item.Key;

                parTrans.GetComponent<UILabel>().text = currstru.name;

                parTrans = newLabel.transform.FindChild("jiage");
                parTrans.GetComponent<UILabel>().text = "灵爻:" + currstru.lingy;
            }
        }
    }

    /// <summary>
    /// Returns the stored, possibly color-tagged name, or an empty string for an unknown id.
    /// </summary>
    public string getLuckyGuaName(int id)
    {
        string guaname = string.Empty;

        if (mImportTxtTable[id] != null)
        {
            guaname = ((BaGStru)mImportTxtTable[id]).name;
        }

        return guaname;
    }

    //更新灵爻换八卦 顺序排序
    private void SortLuckGua()
    {
        int rolegrade = RoleManager.getInstance().GetMainRoleGrade();
        int showgrade = GetJGShowGrade(rolegrade);
        List<int> Tempidlist = new List<int>();

        foreach (DictionaryEntry item in mImportTxtTable)
        {
            BaGStru currstru = (BaGStru)item.Value;
            if (currstru.needgrade <= showgrade && currstru.lingy != 0)
            {

            }
            
        }


    }

    /// <summary>
    /// Returns lingy (the cost shown for exchange), or 0 when the id is unknown.
    /// </summary>
    public int GetExchangeLinY(int bgid)
    {
        int lingy = 0;

        if (mImportTxtTable[bgid] != null)
        {
            lingy = ((BaGStru)mImportTxtTable[bgid]).lingy;
        }

        return lingy;
    }

    #region 加载和计算

    /// <summary>
    /// Rounds the role grade up to the next band edge of 24, 50, 60 or 70, and uses the grade
    /// itself from 70 upward. For example, 30 gives 50, 59 gives 60 and 75 gives 75.
    /// </summary>
    private int GetJGShowGrade(int rolegrade)
    {
        int showgrade = 0;

        if (rolegrade < 24)
        {
            showgrade = 24;
        }
        else if (rolegrade < 50)
        {
            showgrade = 50;
        }
        else if (rolegrade < 60)
        {
            showgrade = 60;
        }
        else if (rolegrade < 70)
        {
            showgrade = 70;
        }
        else
        {
            showgrade = rolegrade;
        }

        return showgrade;
    }

    //获取八卦信息
    public void GetBaGuaInfo(int bgid, ref BaGStru currstru)
    {
        // Leaves currstru untouched when the id is unknown, so callers should set it beforehand.
        if (mImportTxtTable[bgid] != null)
        {
            currstru = (BaGStru)mImportTxtTable[bgid];
        }
    }

    //获取八卦颜色
    public string GetBaGuaColor(int level)
    {
        // Hex RGB strings for levels 1 to 5, with 4 and 5 sharing one color. Any other level falls
        // back to the gray default.
        string colorstr = "8e8e8e";

        switch (level)
        {
            case 1:
                colorstr = "92d050";
                break;
            case 2:
                colorstr = "37cbff";
                break;
            case 3:
                colorstr = "b07bd7";
                break;
            case 4:
                colorstr = "ffdb69";
                break;
            case 5:
                colorstr = "ffdb69";
                break;
            default:
                break;
        }

        return colorstr;
    }

    //获取卦像五行
    public void GetGuaWxGrade(int id, ref int wx, ref int level)
    {
        // wx and level keep their incoming values when the id is unknown.
        if (mImportTxtTable[id] != null)
        {
            BaGStru currstru = (BaGStru)mImportTxtTable[id];
            wx = currstru.fivex;
            level = currstru.grade;
        }
    }

    //获取八卦的等级
    public int GetBuaGGrade(int id)
    {
        int level = 0;

        if (mImportTxtTable[id] != null)
        {
            level = ((BaGStru)mImportTxtTable[id]).grade;
        }

        return level;
    }

    //获取八卦名字
    private string GetBaGName(int grade, string bgname)
    {
        // Adds NGUI inline color markup, [RRGGBB] text [-], for grades 1 to 4; other grades return
        // the name unchanged. Used only while importing, unlike the public overload, which looks
        // names up by id.
        string colorname = string.Empty;
        switch (grade)
        {
            case 1:
                colorname = "[00FF00]" + bgname + "[-]";
                break;
            case 2:
                colorname = "[37cbff]" + bgname + "[-]";
                break;
            case 3:
                colorname = "[800080]" + bgname + "[-]";
                break;
            case 4:
                colorname = "[FFD700]" + bgname + "[-]";
                break;
            default:
                colorname = bgname;
                break;
        }
        return colorname;
    }

    public string GetBaGName(int id)
    {
        string bagname = string.Empty;

        if (mImportTxtTable[id] != null)
        {
            bagname = ((BaGStru)mImportTxtTable[id]).name;
        }

        return bagname;
    }


    #endregion


    #region 加载物液

    /// <summary>
    /// Toggles the window. If it is open, it is destroyed and null is returned. If it is closed, it
    /// is created, any pending floating text entries are dropped, and Button_Bugua's event is set
    /// up.
    /// </summary>
    public GameObject LoadMainWnd()
    {
        if (bGMainWndObj != null)
        {
            MonoBehaviour.Destroy(bGMainWndObj);
            // Reads the name before the field is cleared; Unity's Destroy is deferred, so the
            // object is still usable here.
            UIManager.DestroyCurrWnd(bGMainWndObj.name);
            bGMainWndObj = null;
        }
        else
        {
            moveObjList.Clear();

            bGMainWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_BaGua", "Button_Close");

            bGMainWndObj.transform.FindChild("Buttons/Button_Bugua").GetComponent<AdButtonUpdate>().InitButEvent();
        }

        return bGMainWndObj;
    }

    //加载背景面板
    public void LoadBgWnd()
    {
        // Needs bGMainWndObj to be open, since the new panel is parented under it; currType 0
        // marks this panel as the active one.
        if (bGCWndObj)
        {
            MonoBehaviour.Destroy(bGCWndObj);
        }

        bGCWndObj = UIManager.AddSinglePrefabObj(bGMainWndObj.transform, "AdItem_BgWnd");

        currType = 0;

        LoadMainData();
    }

    //加载卦象兑换面板
    public void LoadGxdgWnd()
    {
        // LoadMainWnd only creates when the window is closed, so this call always opens it and
        // never toggles it shut.
        if (!bGMainWndObj)
        {
            LoadMainWnd();
        }

        if (bGCWndObj)
        {
            MonoBehaviour.Destroy(bGCWndObj);
        }

        bGCWndObj = UIManager.AddSinglePrefabObj(bGMainWndObj.transform, "AdItem_GxdhWnd");

        currType = 1;

        LoadLuckyGuaData(bGCWndObj);
    }

    /// <summary>
    /// Needs bGCWndObj, because ControlBugState looks up its NPC child; it redraws currency, the
    /// four icons and the temporary icons.
    /// </summary>
    public void LoadMainData()
    {
        UpdateYBTongQian();

        ControlBugState(CurrChoiceStru.pos1, CurrChoiceStru.pos2, CurrChoiceStru.pos3, CurrChoiceStru.pos4);

        UpdateTempSaveIcon();
    }

    public void UpdateYBTongQian()
    {
        if (bGMainWndObj == null)
        {
            return;
        }

        if (bGCWndObj)
        {
            // Only the panel loaded by LoadBgWnd is expected to have this child, so on the other
            // panel the currency labels are skipped.
            Transform ctrans = bGCWndObj.transform.FindChild("huobi/tongqian2");
            if (ctrans)
            {
                bGCWndObj.transform.FindChild("huobi/tongqian2").GetComponent<UILabel>().text = DataManager.getInstance().ConvertString(RoleManager.getInstance().GetTongQianNum());
                bGCWndObj.transform.FindChild("huobi/yuanbao2").GetComponent<UILabel>().text = (string.Empty + RoleManager.getInstance().GetYuanBaoNum());
            }
            
        }
    }

    /// <summary>
    /// Rebuilds every temporary icon from mTempSaveList. ShowBaguaIcon stops at maxshow, so entries
    /// past that limit get no icon and only a warning.
    /// </summary>
    private void UpdateTempSaveIcon()
    {
        if (bGMainWndObj == null)
        {
            return;
        }
        ClearTempSave();

        mTempObjList.Clear();
        UIManager.ClearTablelist("BaguaTable");

        for (int i = 0; i < mTempSaveList.Count; i++)
        {
            SaveStru currsave = mTempSaveList[i];

            ShowBaguaIcon(currsave.bgid);
        }

        ControlOneKeyState();
    }

    /// <summary>
    /// Destroys fading sprites and temporary icons, clears both lists and resets the dynamic
    /// tooltip text.
    /// </summary>
    private void ClearTempSave()
    {
        UIManager.ClearTablelist("BaguaTable", false);

        for (int i = 0; i < scaleObjList.Count; i++)
        {
            if (scaleObjList[i] == null)
            {
                continue;
            }

            MonoBehaviour.Destroy(scaleObjList[i].gameObject);
        }

        scaleObjList.Clear();

        for (int i = 0; i < mTempObjList.Count; i++)
        {
            if (mTempObjList[i] == null)
            {
                continue;
            }

            MonoBehaviour.Destroy(mTempObjList[i]);
        }

        mTempObjList.Clear();

        MyTooltip.ShowDynamicText(string.Empty, string.Empty);
    }

    //刷新坐标信息
    private void UpdateTempIconPos(int pos)
    {
        //暂存区
        for (int i = 0; i < mTempObjList.Count; i++)
        {
            int x = (i % maxpos) * spacepos;
            int y = -(int)(i / maxpos) * spacepos;

            GameObject newobj = mTempObjList[i];
            newobj.name = "GuaxiangItem" + i;
            // After a removal, every later icon is renamed and repositioned from its new index,
            // which keeps names and positions contiguous.
            newobj.GetComponent<BaGItemUpdate>().ChangeItemPos(i);
        }

        ControlOneKeyState();
    }

    /// <summary>
    /// Button_YJSQ is on only when entries other than XG_ID exist, Button_YJMC only when XG_ID
    /// entries exist, and Button_YJBG only while the list is below maxshow.
    /// </summary>
    private void ControlOneKeyState()
    {
        Transform wndtrans = bGMainWndObj.transform;
        Transform butTrans = wndtrans.FindChild("Button_YJSQ");

        if (GetXGNum(0) <= 0)
        {
            butTrans.GetComponent<AdButtonUpdate>().SetActiveState(false);
        }
        else
        {
            butTrans.GetComponent<AdButtonUpdate>().SetActiveState(true);
        }

        butTrans = wndtrans.FindChild("Button_YJMC");

        if (GetXGNum(XG_ID) <= 0)
        {
            butTrans.GetComponent<AdButtonUpdate>().SetActiveState(false);
        }
        else
        {
            butTrans.GetComponent<AdButtonUpdate>().SetActiveState(true);
        }

        butTrans = wndtrans.FindChild("Button_YJBG");
        //获取保存背包的数量
        if (mTempSaveList.Count >= maxshow)
        {
            butTrans.GetComponent<AdButtonUpdate>().SetActiveState(false);
        }
        else
        {
            butTrans.GetComponent<AdButtonUpdate>().SetActiveState(true);
        }
    }

    //获取暂存区卦的数量 bgid:0:非XG_ID的卦 非0:XG_ID的卦
    private int GetXGNum(int bgid)
    {
        // Counts temporary entries: with bgid 0 it counts those not equal to XG_ID, and with any
        // other bgid it counts XG_ID entries, whatever that bgid is.
        int num = 0;

        for (int i = 0; i < mTempSaveList.Count; i++)
        {
            SaveStru currstru = mTempSaveList[i];

            if (bgid != 0)
            {
                if (currstru.bgid == XG_ID)
                {
                    num++;
                }
            }
            else
            {
                if (currstru.bgid != XG_ID)
                {
                    num++;
                }
            }
        }
        return num;
    }
    #endregion

    #region 数据响应

    //bgid :0:清除 非0:保存
    public void SaveBgInfo(int userid, int postype, int pos, int bgid, int bgexp)
    {
        // For other users nothing local changes; bgexp is forwarded with postype to
        // CheckRoleManger.
        if (userid != GlobalObject.gMySelfId)
        {
            CheckRoleManger.getInstance().ControlLookUpBGExp(userid, postype, bgexp);
            return;
        }

        // A nonzero bgid adds an entry and zero removes one. postype above 100, 4 and 5 go to
        // BaGBagManager, 3 is the temporary area, and any other postype is ignored.
        if (bgid != 0)
        {
            SaveStru ststru;
            ststru.bgexp = bgexp;
            ststru.bgid = bgid;

            if (postype > 100)
            {
                BaGBagManager.getInstance().SaveGXBagData(postype, pos, bgid, bgexp);
            }
            else
            {
                if (postype == 3) //加入到缓冲区
                {
                    mTempSaveList.Add(ststru);

                    // The entry is stored even while the window is closed; the icons are rebuilt
                    // when the window is next drawn.
                    if (bGMainWndObj != null)
                    {
                        UpdateTempSaveIcon();
                    }
                }
                else if (postype == 4)
                {
                    BaGBagManager.getInstance().SaveGXBagData(4, pos, bgid, bgexp);
                }
                else if (postype == 5)
                {
                    BaGBagManager.getInstance().SaveGXBagData(5, pos, bgid, bgexp);
                }
            }
        }
        else
        {
            //bgid为0的加入清除预存
            if (postype > 100)
            {
                BaGBagManager.getInstance().UpdateBgEquipIcon(postype, pos, bgexp);
            }
            else
            {
                // pos indexes the temporary list and out-of-range values are ignored. With the
                // window open, bgexp 2 plays the fly-to-bag effect; any other value plays the
                // fade, and a nonzero bgexp also shows the coin price text.
                if (postype == 3) //从缓冲区移除
                {
                    if (pos < mTempSaveList.Count)
                    {
                        SaveStru currsave = mTempSaveList[pos];
                        int bgid1 = currsave.bgid;
                        mTempSaveList.RemoveAt(pos);
                        if (bGMainWndObj != null)
                        {
                            if (bgexp == 2)
                            {
                                // The animation reads the icon before its index is removed;
                                // UpdateTempIconPos then shifts the icons after it.
                                SetPickUpMove(mTempObjList[pos]);
                            }
                            else
                            {
                                SetClearObj(mTempObjList[pos], bgid1, bgexp);
                            }
                            mTempObjList.RemoveAt(pos);
                            UpdateTempIconPos(pos);
                        }
                    }
                }
                else if (postype == 4)
                {
                    BaGBagManager.getInstance().UpdateBGBagIcon(pos, bgexp);
                }
                else if (postype == 5)
                {
                    BaGBagManager.getInstance().UpdateBgEquipIcon(postype, pos, bgexp);
                }
            }
        }
    }

    /// <summary>
    /// Results for other users are ignored. The values are stored before the window check, so a
    /// later LoadMainData can redraw them.
    /// </summary>
    public void BuGResult(int userid, int hdxG, int ztsG, int wwsG, int fxsG)
    {
        if (userid != GlobalObject.gMySelfId)
        {
            return;
        }

        CurrChoiceStru.pos1 = hdxG;
        CurrChoiceStru.pos2 = ztsG;
        CurrChoiceStru.pos3 = wwsG;
        CurrChoiceStru.pos4 = fxsG;

        showZH = wwsG == 0;

        if (onShowZH != null)
        {
            onShowZH();
        }

        if (bGMainWndObj == null)
        {
            return;
        }

        ControlBugState(hdxG, ztsG, wwsG, fxsG);
    }

    /// <summary>
    /// The highest group set to 1 wins. For example, pos2 = 1 and pos3 = 1 give 4, and no group set
    /// gives 1.
    /// </summary>
    public int GetCurrBGPos()
    {
        int pos = 1;

        if (CurrChoiceStru.pos4 == 1)
        {
            pos = 5;
        }
        else if (CurrChoiceStru.pos3 == 1)
        {
            pos = 4;
        }
        else if (CurrChoiceStru.pos2 == 1)
        {
            pos = 3;
        }
        else if (CurrChoiceStru.pos1 == 1)
        {
            pos = 2;
        }

        return pos;
    }

    /// <summary>
    /// Maps 1 to 5 to one of five labels; any other value gives an empty string, which
    /// GetControlProp treats as "no line".
    /// </summary>
    public string GetWuxing(int five)
    {
        string wuxing = string.Empty;

        switch (five)
        {
            case 1:
                wuxing = "金";
                break;
            case 2:
                wuxing = "木";
                break;
            case 3:
                wuxing = "水";
                break;
            case 4:
                wuxing = "火";
                break;
            case 5:
                wuxing = "土";
                break;
            default:
                break;
        }

        return wuxing;
    }
    #endregion
    #region 显示

    //控制卜卦效果
    private void ControlBugState(int state1 = 0, int state2 = 0, int state3 = 0, int state4 = 0)
    {
        //获取npc预制体
        Transform cctrans = bGCWndObj.transform.FindChild("NPC");
        // Child names "2" to "5" match the values GetCurrBGPos returns for pos1 to pos4.
        ControlBgIconState(cctrans, "2", state1);
        ControlBgIconState(cctrans, "3", state2);
        ControlBgIconState(cctrans, "4", state3);
        ControlBgIconState(cctrans, "5", state4);
    }

    //控制具体四个图标
    private void ControlBgIconState(Transform ptrans, string cwndname, int state)
    {
        // State 1 shows child "1" and hides "2"; any other state does the reverse.
        Transform openTrans = ptrans.FindChild(cwndname);
        openTrans.FindChild("1").gameObject.SetActive(state == 1);
        openTrans.FindChild("2").gameObject.SetActive(state != 1);
    }

    //添加八卦图标
    private void ShowBaguaIcon(int bgid)
    {
        // The table's current child count is the new icon's index. This relies on
        // UpdateTempSaveIcon having emptied the table first.
        Transform parTrans = bGCWndObj.transform.FindChild("BaguaList/BaguaTable");
        int currnum = parTrans.GetChildCount();

        //检查是否满了
        if (currnum >= maxshow)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("显示已满!",4);
            return;
        }

        int xpos = (currnum % maxpos) * spacepos;
        int ypos = -(int)(currnum / maxpos) * spacepos;

        parTrans = bGCWndObj.transform.FindChild("BaguaList/BaguaTable");
        GameObject newobj = UIManager.AddSinglePrefabObj(parTrans, "AdItem_GuaXiang");
        newobj.name = "GuaxiangItem" + currnum;
        newobj.GetComponent<BaGItemUpdate>().SetItemInfo(bgid, currnum);

        parTrans = newobj.transform.FindChild("GuaName");
        parTrans.GetComponent<UILabel>().text = GetBaGName(bgid);

        parTrans = newobj.transform.FindChild("GuaxiangBack");
        parTrans.GetComponent<BaGItemTooltips>().bgid = bgid;

        parTrans = newobj.transform.FindChild("Guaxiang");
        parTrans.GetComponent<UISprite>().spriteName = IconManager.getInstance().GetBaGuaIconName(bgid);

        // XG_ID items show only the sell button, LY_ID items hide pickup and both sell buttons,
        // and all other ids show pickup.
        if (bgid == XG_ID)
        {
            newobj.transform.FindChild("pickup").gameObject.SetActive(false);
            newobj.transform.FindChild("sell").gameObject.SetActive(true);
            newobj.transform.FindChild("LYpickup").gameObject.SetActive(false);
        }
        else if (bgid == LY_ID)
        {
            newobj.transform.FindChild("pickup").gameObject.SetActive(false);
            newobj.transform.FindChild("sell").gameObject.SetActive(false);
            newobj.transform.FindChild("sellx").gameObject.SetActive(false);
        }
        else
        {
            newobj.transform.FindChild("pickup").gameObject.SetActive(true);
            newobj.transform.FindChild("sellx").gameObject.SetActive(false);
            newobj.transform.FindChild("LYpickup").gameObject.SetActive(false);
        }

        mTempObjList.Add(newobj);
    }

    /// <summary>
    /// Compares the number of icons, not data entries, with maxshow.
    /// </summary>
    public bool GetIfHaveTempPos()
    {
        if (mTempObjList.Count < maxshow)
        {
            return true;
        }
        return false;
    }

    #endregion
    #region 详情显示

    //获取八卦提示
    public string GetControlProp(int bgid, int bgtype = 0, int bgpos = 0)
    {
        // grade scales every stat: it is 1 when bgtype is 0, and otherwise comes from
        // BaGBagManager. For example, mlife 100 at grade 3 shows +300. Anger grows by addition
        // instead, and only for table grade 3 (+5 per level) or 4 (+10 per level). For example,
        // anger 20 at grade 4 gives 20 + 3*5 = 35 for a grade 3 record. Each nonzero field adds
        // one line starting with "\n".
        string textstr = string.Empty;
        int grade = 1;

        if (bgtype != 0)
        {
            grade = BaGBagManager.getInstance().GetGuaGrade(bgtype, bgid, bgpos);
        }

        int currgrade = GetBuaGGrade(bgid);

        if (mImportTxtTable[bgid] != null)
        {
            BaGStru bagstru = (BaGStru)mImportTxtTable[bgid];

            string wxstr = getInstance().GetWuxing(bagstru.fivex);
            if (wxstr != string.Empty)
            {
                textstr += "\n五行所属:" + wxstr;
            }


            if (bagstru.mlife != 0)
            {
                textstr += "\n生命上限+" + bagstru.mlife * grade;
            }

            if (bagstru.anger != 0)
            {
                if (currgrade == 3)
                {
                    textstr += "\n怒气+" + (bagstru.anger + (grade - 1) * 5);
                }
                else if (currgrade == 4)
                {
                    textstr += "\n怒气+" + (bagstru.anger + (grade - 1) * 10);
                }
            }

            if (bagstru.wlattack != 0)
            {
                textstr += "\n物理攻击+" + bagstru.wlattack * grade;
            }

            if (bagstru.wldefence != 0)
            {
                textstr += "\n物理防御+" + bagstru.wldefence * grade;
            }

            if (bagstru.fsattack != 0)
            {
                textstr += "\n法术攻击+" + bagstru.fsattack * grade;
            }

            if (bagstru.fsdefence != 0)
            {
                textstr += "\n法术防御+" + bagstru.fsdefence * grade;
            }

            if (bagstru.mzgrade != 0)
            {
                textstr += "\n命中等级+" + bagstru.mzgrade * grade;
            }

            if (bagstru.sbgrade != 0)
            {
                textstr += "\n闪避等级+" + bagstru.sbgrade * grade;
            }

            if (bagstru.zzgrade != 0)
            {
                textstr += "\n招架等级+" + bagstru.zzgrade * grade;
            }

            if (bagstru.gdgrade != 0)
            {
                textstr += "\n格档等级+" + bagstru.gdgrade * grade;
            }

            if (bagstru.bjgrade != 0)
            {
                textstr += "\n暴击等级+" + bagstru.bjgrade * grade;
            }

            if (bagstru.rxgrade != 0)
            {
                textstr += "\n韧性等级+" + bagstru.rxgrade * grade;
            }

            if (bagstru.pjgrade != 0)
            {
                textstr += "\n破击等级+" + bagstru.pjgrade * grade;
            }

            if (bagstru.bsgrade != 0)
            {
                textstr += "\n必杀等级+" + bagstru.bsgrade * grade;
            }
        }

        return textstr;
    }

    /// <summary>
    /// The cost doubles with each type: 1 gives 5000 and 5 gives 80000. Any other type costs 0.
    /// </summary>
    public int GetbuGCost(int type)
    {
        int cost = 0;
        switch (type)
        {
            case 1:
                cost = 5000;
                break;
            case 2:
                cost = 10000;
                break;
            case 3:
                cost = 20000;
                break;
            case 4:
                cost = 40000;
                break;
            case 5:
                cost = 80000;
                break;
            default:
                break;
        }

        return cost;
    }


    /// <summary>
    /// A fixed label for types 1 to 5, followed by a cost line from GetbuGCost. An unknown type
    /// gives only the cost line, showing 0.
    /// </summary>
    public string GetBuGRoleTooltips(int type)
    {
        string textstr = string.Empty;

        switch (type)
        {
            case 1:
                textstr = "袁天罡";
                break;
            case 2:
                textstr = "黄大仙";
                break;
            case 3:
                textstr = "张天师";
                break;
            case 4:
                textstr = "周文王";
                break;
            case 5:
                textstr = "伏羲";
                break;
            default:
                break;
        }
        textstr += "\n卜卦费用: " + GetbuGCost(type);
        return textstr;
    }
    #endregion
    #region 动画
    //幸运挂售卖动画
    public void SetClearObj(GameObject clearObj, int bgid, int type)
    {
        // Walks the children from last to first, because moving Guaxiang to another parent changes
        // child indexes right away; indexes below it stay valid.
        int num = clearObj.transform.GetChildCount()-1;
        Transform GXtrans = clearObj.transform.FindChild("Guaxiang");

        for (; num >= 0; num--)
        {
            Transform ctrans = clearObj.transform.GetChild(num);
            if (ctrans.name != "Guaxiang")
            {
                MonoBehaviour.Destroy(ctrans.gameObject);
            }
            else
            {
               // Moving the sprite under GXeffect keeps it alive after the Destroy(clearObj)
               // below, so it can grow and fade.
               ctrans.parent = bGCWndObj.transform.FindChild("GXeffect");
               scaleObjList.Add(ctrans);
            }
        }
        

        if (type != 0)
        {
            //添加显示铜钱的文字符号
            GameObject textobj = UIManager.AddSinglePrefabObj(bGCWndObj.transform, "Ad_MoveTextLabel");
            textobj.GetComponent<UILabel>().text = "获取铜钱\n"+GetSaleBaGuaPrice(bgid);
            // The label is scaled to 14 and placed at the icon's world position, offset 10 units
            // along z; TextMove then moves it up and removes it.
            textobj.transform.localScale = new Vector3(14, 14, 1);
            Vector3 pos = GXtrans.transform.position;
            textobj.transform.position = new Vector3(pos.x, pos.y, pos.z - 10);

            moveObjStru newstru;
            newstru.moveObj = textobj;
            newstru.starttime = Time.time;
            moveObjList.Add(newstru);
        }

        MonoBehaviour.Destroy(clearObj);

        // Asks NGUI's UITable to lay out the remaining icons again.
        bGCWndObj.transform.FindChild("BaguaList/BaguaTable").GetComponent<UITable>().repositionNow = true;
    }

    /// <summary>
    /// Does nothing while the window is closed. Each call grows every detached sprite by 5% and
    /// lowers its alpha by 0.05, so a sprite at full alpha goes in about 20 calls, at roughly 2.65
    /// times its scale.
    /// </summary>
    public void UpdateBaGuaEffect()
    {
        if (bGMainWndObj == null)
        {
            return;
        }

        if (scaleObjList.Count > 0)
        {
            for (int i = 0; i < scaleObjList.Count; i++)
            {
                Transform ctrans = scaleObjList[i];
                Vector3 scale = ctrans.localScale;
                Vector3 newscale = scale * 1.05f;
                ctrans.localScale = newscale;
                SetAlpha(ctrans, i);
            }
        }

        TextMove();
        UpdateBuGuatime();
        UpdateGxMove();
    }

    //文字上浮
    private void TextMove()
    {
        // Moves each label 0.005 world units up per call and destroys it once one second of
        // Time.time has passed since creation.
        if (moveObjList.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < moveObjList.Count; i++)
        {
            moveObjStru currstru = moveObjList[i];

            currstru.moveObj.transform.Translate(0, 0.005f,0);

            if (Time.time - currstru.starttime >= 1.0f)
            {
                MonoBehaviour.Destroy(currstru.moveObj);
                moveObjList.RemoveAt(i);
            }
        }
    }

    //渐变消失
    private void SetAlpha(Transform currtrans, int sort)
    {
        // Destroys the sprite and removes its list entry once alpha drops to 0.001 or below.
        UISprite sprite = currtrans.GetComponent<UISprite>();
        Color color = sprite.color;
        color.a = color.a - 0.05f;
        sprite.color = color;
        if (color.a <= 0.001f)
        {
            MonoBehaviour.Destroy(currtrans.gameObject);
            scaleObjList.RemoveAt(sort);
        }
    }


    //拾取飞入效果
    public void SetPickUpMove(GameObject pickupObj)
    {
        // Keeps the Guaxiang sprite name, destroys the item, then creates a new sprite offset by
        // (-398, +54) from the item's local position. For example, (150, -75) becomes (-248, -21,
        // -5). The new sprite is queued to fly toward GxBagPos.
        Transform GXtrans = null;
        string spritename = string.Empty;

        int num = pickupObj.transform.GetChildCount() - 1;

        for (; num >= 0; num--)
        {
            Transform ctrans = pickupObj.transform.GetChild(num);
            GameObject childParent = ctrans.parent.gameObject;

            if (ctrans.name == "Guaxiang")
            {
                spritename = ctrans.GetComponent<UISprite>().spriteName;
                ctrans.parent = bGCWndObj.transform.FindChild("GXeffect");
                MonoBehaviour.Destroy(ctrans.gameObject);
            }
            MonoBehaviour.Destroy(childParent);
        }

        Vector3 pos = pickupObj.transform.localPosition;

        GameObject moveobj = UIManager.AddSinglePrefabObj(bGCWndObj.transform, "AdItem_PickupGX");
        moveobj.transform.localPosition = new Vector3(pos.x - 328 - 70, pos.y - 60 + 114, -5);
        moveobj.GetComponent<UISprite>().spriteName = spritename;

        GxMoveStru newstru;
        newstru.moveobj = moveobj;
        newstru.aimpos = GxBagPos;
        GxMoveTransList.Add(newstru);

        bGCWndObj.transform.FindChild("BaguaList/BaguaTable").GetComponent<UITable>().repositionNow = true;
    }

    //飞入效果
    private void UpdateGxMove()
    {
        if (GxMoveTransList.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < GxMoveTransList.Count; i++)
        {
            GxMoveStru currstru = GxMoveTransList[i];

            if (currstru.moveobj != null)
            {
                // MoveTowards steps at most moveSpeed (12 units) per call. The flight ends once x
                // reaches the target x; entries whose object is null stay in the list.
                Vector3 newpos = Vector3.MoveTowards(currstru.moveobj.transform.localPosition, currstru.aimpos, moveSpeed);
                currstru.moveobj.transform.localPosition = newpos;

                if (newpos.x >= currstru.aimpos.x)
                {
                    MonoBehaviour.Destroy(currstru.moveobj);
                    GxMoveTransList.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Appends a message to the replay queue; nothing is dispatched until StartLoadNextBGMess runs.
    /// </summary>
    public void SaveBuGuaMess(int treaty, byte[] data)
    {
        OneKeyBGStru newstru;
        newstru.treaty = treaty;
        newstru.data = data;
        mOneKeyBGlist.Add(newstru);
    }

    /// <summary>
    /// When the queue is empty it stops the timer, hides StopPanel and calls UIManager.AllHui with
    /// false on four buttons. Otherwise it dispatches the oldest message and recurses, stopping
    /// after a treaty 1543 message, which waits for UpdateBuGuatime to resume.
    /// </summary>
    public void StartLoadNextBGMess()
    {
        if (mOneKeyBGlist.Count == 0)
        {
            Starttime = 0;
            Transform wndtrans = bGCWndObj.transform;

            wndtrans.FindChild("StopPanel").gameObject.SetActive(false);
            UIManager.AllHui(wndtrans.FindChild("Button_YJBG"),false);
            UIManager.AllHui(wndtrans.FindChild("Button_GXBB"),false);
            UIManager.AllHui(wndtrans.FindChild("Button_YJMC"),false);
            UIManager.AllHui(wndtrans.FindChild("Button_YJSQ"),false);
            return;
        }

        int treaty = mOneKeyBGlist[0].treaty;
        byte[] data = mOneKeyBGlist[0].data;
        mOneKeyBGlist.RemoveAt(0);

        SocketReceive.ReceiveMessage(treaty, data);

        if (treaty != 1543)
        {
            StartLoadNextBGMess();
        }
    }

    public bool GetHaveNextGXMess()
    {
        if (mOneKeyBGlist.Count == 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// stime is in milliseconds; for example, 300 fires the next replay step 0.3 s after this call.
    /// </summary>
    public void SatartBuGTime(int stime)
    {
        Starttime = Time.time;
        Sapcetime = stime;
    }

    private void UpdateBuGuatime()
    {
        // Runs the next step once the delay has passed; StartLoadNextBGMess resets Starttime only
        // when the queue is empty.
        if (Starttime != 0 && Time.time - Starttime >= Sapcetime / 1000.0f)
        {
            StartLoadNextBGMess();
        }
    }
    #endregion

    #region 一键操作
    /// <summary>
    /// 检查暂存区是否已满
    /// </summary>
    public bool CheckTempIsFull()
    {
        // The literal 32 is the same limit as maxshow. A warning is shown only when the area is
        // full.
        bool state = mTempSaveList.Count >= 32;
        if(state)
            WarnInfoManager.getInstance().ShowWarnFram("暂存区已满", 0);
        return state;
    }
    /// <summary>
    /// 清空暂存的卦列表
    /// </summary>
    public void ClearTempSaveList()
    {
        // Clears the data only; existing icons and mTempObjList are left as they are.
        mTempSaveList.Clear();
    }
    /// <summary>
    /// 一键拾取
    /// </summary>
    public void OneKeyPickup()
    {
        // Does nothing while replay messages are still queued, and warns instead when
        // BaGBagManager reports its bag as full. Otherwise it sends code 1539 to the server with
        // the values 2, 0, 0, 0.
        MyTooltip.ShowDynamicText(string.Empty, string.Empty);

        if (getInstance().GetHaveNextGXMess())
        {
            return;
        }

        //如果拾取时背包满
        if (BaGBagManager.getInstance().GetBgbagFull())
        {
            WarnInfoManager.getInstance().ShowWarnInfo("卦象背包已满!", 4);
            return;
        }

        SocketSend.SendDataToServer("d%d%d%d%d", 1539, 2, 0, 0, 0);
    }

    #endregion
}
