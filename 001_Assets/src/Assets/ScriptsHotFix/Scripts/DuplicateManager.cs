/*
 * Stores duplicate records parsed from text-table rows in three hashtables: every row by ID, Type
 * 2 (elite) rows by ID, and Copybh number to ID. A completion list saved from a server string is
 * indexed by Copybh minus one, and a flag of 1 there marks a record as finished. Being finished,
 * together with a task check on the prerequisite record, decides whether a record counts as
 * unlocked. LoadDuplicateMapUI opens the window once and lays out the zone's Type 1 records five
 * to a grid item, in Sort order. LoadEliteDuplicate and LoadMopUpElite build the elite views from
 * the same tables. SaveCopyDataRecord must run before any completion lookup, because those lookups
 * index its list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;

public class DuplicateManager : MonoBehaviour
{
    /// <summary>
    /// Maps int ID to a boxed DuplicateInfoStruct for every loaded row; reading a missing key
    /// yields null, which the lookups below test before unboxing.
    /// </summary>
    Hashtable mDuplicateDataTable = new Hashtable();
    /// <summary>
    /// Holds the same boxed values as the main table, but only for rows whose Type is 2.
    /// </summary>
    Hashtable mEliteDuplitable = new Hashtable();
    /// <summary>
    /// Maps Copybh to ID; a later row with the same Copybh replaces the earlier mapping.
    /// </summary>
    Hashtable mDuplicateBhtable = new Hashtable();
    /// <summary>
    /// Completion flags indexed by Copybh - 1, where 1 means finished; replaced as a whole by
    /// SaveCopyDataRecord.
    /// </summary>
    private List<int> mMopUpList = new List<int>();
    /// <summary>
    /// GetDuplicateIcon and GetDuplicateName read ids strictly above this value from the elite
    /// table, so 20001 goes to the elite table and 20000 to the main table.
    /// </summary>
    public static int MinElitDupliteId = 20000;
    /// <summary>
    /// getInstance always returns this object, so data loaded through it lives in this object's
    /// tables.
    /// </summary>
    private static DuplicateManager duplicateMgr = new DuplicateManager();
    public static DuplicateManager getInstance()
    {
        return duplicateMgr;
    }

    /// <summary>
    /// Because this is a value type, each lookup unboxes a copy, and changing a returned struct
    /// leaves the stored entry unchanged.
    /// </summary>
    public struct DuplicateInfoStruct
    {
        public int ID;
        public int Type;
        public int Zone;
        public int CopyBackground;
        public int LastDuplicateId;
        public int Copybh;
        public int needtask;
        public int Exp;
        public string Icon;
        public int Reward;
        public int Team1;
        public int Team2;
        public int Team3;
        public string Name;
        public string atlas_80;
        public int icon_80;
        public int rgb;
        public int Sort;
        public int Boss;
        public int mMaterial, mVip, mRecommend;     //每天入场次数, 贵宾队伍专用, 推荐战力
        public denpeType mDenpetype;
        public int mCount, mFinishtime;             //已进入次数, 上次完成的日子
    }

    /// <summary>
    /// Parses one row, matching each header name to the value at the same index; unknown headers
    /// are ignored, and the loop stops at the shorter array, so missing trailing values keep their
    /// defaults of 0 or null. For example, headers {"id","type","number"} with values
    /// {"20001","2","5"} store the row in the main and elite tables and map 5 to 20001.
    /// </summary>
    public void LoadDuplicateDataFromtxt(string[] headstr, string[] itemstr)
    {
        DuplicateInfoStruct dup = new DuplicateInfoStruct();
        for (int i = 0; i < headstr.Length; i++)
        {
            if (i >= itemstr.Length)
            {
                break;
            }
            switch (headstr[i])
            {
                case "id":
                    dup.ID = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "type":
                    dup.Type = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "boss":
                    dup.Boss = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "zone":
                    dup.Zone = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "room":
                    dup.CopyBackground = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "ex_duplicate":
                    dup.LastDuplicateId = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "need_task":
                    dup.needtask = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "number":
                    dup.Copybh = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "name":
                    dup.Name = itemstr[i];
                    break;
                case "t_0":
                    dup.Team1 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "t_1":
                    dup.Team2 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "t_2":
                    dup.Team3 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "exp":
                    dup.Exp = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "value_s":
                    dup.Reward = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "icon":
                    dup.Icon = itemstr[i];
                    break;
                case "sort":
                    dup.Sort = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "atlas_80":
                    dup.atlas_80 = itemstr[i];
                    break;
                case "icon_80":
                    // The "icon_80" column also overwrites Icon, so whichever of "icon" and
                    // "icon_80" comes later in the header decides the final Icon.
                    dup.icon_80 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    dup.Icon = itemstr[i];
                    break;
                case "rgb":
                    dup.rgb = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "material": dup.mMaterial = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
                case "vip": dup.mVip = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
                case "recommend": dup.mRecommend = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
                case "denpe_type": dup.mDenpetype = (denpeType)DataManager.getInstance().ConvertToInt(itemstr[i]); break;
            }
        }
        // A repeated ID replaces the earlier row, and a row without an "id" column is stored under
        // 0.
        mDuplicateDataTable[dup.ID] = dup;
        if (dup.Type == 2)
        {
            mEliteDuplitable[dup.ID] = dup;
        }
        mDuplicateBhtable[dup.Copybh] = dup.ID;
    }

    /// <summary>
    /// Converts the stored percentage to a fraction, so rgb 80 gives 0.8; an id that is not in the
    /// table leaves the default of 0.25.
    /// </summary>
    public void GetRgb(int id, ref float rgb)
    {
        rgb = 0.25f;

        if (mDuplicateDataTable[id] != null)
        {
            DuplicateInfoStruct dupStrut = (DuplicateInfoStruct)mDuplicateDataTable[id];
            rgb = dupStrut.rgb;
            // The int has already been widened to float, so this is a floating division and 80
            // becomes 0.8, not 0.
            rgb = rgb / 100;
        }
    }

    /// <summary>
    /// Picks the table by comparing the id with MinElitDupliteId, then unboxes the stored struct
    /// without a null check.
    /// </summary>
    public string GetDuplicateIcon(int fbid)
    {
        string strIcon = string.Empty;

        if(fbid > MinElitDupliteId) {
            strIcon = ((DuplicateInfoStruct)mEliteDuplitable[fbid]).Icon;
        }
        else 
        {
            strIcon = ((DuplicateInfoStruct)mDuplicateDataTable[fbid]).Icon;
        }
        return strIcon;
    }

    /// <summary>
    /// For ids above 90000 the main-table name is read first; since those ids also exceed
    /// MinElitDupliteId, an elite-table entry then overwrites it, and with no elite entry the
    /// main-table name stays. An id found in neither table returns an empty string.
    /// </summary>
    public string GetDuplicateName(int id)
    {
        string strName = string.Empty;
        if (id > 90000 && mDuplicateDataTable[id] != null)
        {
            strName = ((DuplicateInfoStruct)mDuplicateDataTable[id]).Name;
        }
        if (id > MinElitDupliteId)
        {
            if (mEliteDuplitable[id] != null)
            {
                strName = ((DuplicateInfoStruct)mEliteDuplitable[id]).Name;
            }
        }
        else if (mDuplicateDataTable[id] != null)
        {
            strName = ((DuplicateInfoStruct)mDuplicateDataTable[id]).Name;
        }
        return strName;
    }

    /// <summary>
    /// Returns a default struct when the id is missing, so ID 0, null strings and zero fields
    /// signal absence.
    /// </summary>
    public DuplicateInfoStruct GetDuplicateData(int id)
    {
        DuplicateInfoStruct dup = new DuplicateInfoStruct();

        if (mDuplicateDataTable[id] != null)
        {
            dup = (DuplicateInfoStruct)mDuplicateDataTable[id];
        }
        return dup;
    }

    /// <summary>
    /// Ids below 1000 come back unchanged, and so does an unknown larger id; only a known id of
    /// 1000 or more is replaced by its CopyBackground.
    /// </summary>
    public int GetDuplicateBackground(int duplicateid)
    {
        int background = duplicateid;

        if (duplicateid < 1000)
        {
            return background;
        }
        if (mDuplicateDataTable[duplicateid] != null)
        {
            background = ((DuplicateInfoStruct)mDuplicateDataTable[duplicateid]).CopyBackground;
        }
        return background;
    }

    /// <summary>
    /// Non-null while the duplicate window is open; LoadDuplicateMapUI refuses to open a second
    /// one, and DestroyDuplicateUI clears it.
    /// </summary>
    GameObject duplicateWndObj = null;
    /// <summary>
    /// Needs duplicateWndObj to be set already, because LoadDuplicateList looks up its children.
    /// </summary>
    public void LoadDuplicateDataByID(int zone)
    {
        LoadDuplicateList(zone);
        Transform titrans = duplicateWndObj.transform.FindChild("Bar_TLZ/Tilizhi");
    }

    /// <summary>
    /// Added to the clip window during a load, used to scroll the list, and destroyed at the end of
    /// LoadDuplicateList.
    /// </summary>
    UISlidePosition slidePosition;
    /// <summary>
    /// Counts grid items created during a load, so it is the page that holds the current record; it
    /// is later overwritten with the page to scroll to.
    /// </summary>
    private int nowPos = 0;
    /// <summary>
    /// Counts unlocked records shown, incremented by LoadDuplicateItem and reset after the scroll
    /// position is set.
    /// </summary>
    private int nowShowMax = 0;
    /// <summary>
    /// Read before any items are built; when false, ShowDuplicateItem hides every "saodang" child.
    /// </summary>
    bool ifshowsd = false;
    /// <summary>
    /// Collects the zone's Type 1 records, sorts them by Sort, and fills grid items five slots at a
    /// time: records 0, 5, 10 and so on create a new item in slot 1, and the next four fill slots 2
    /// to 5 of that item. With seven records, item A gets slots 1 to 5, item B gets slots 1 and 2,
    /// and HideExcessItem then hides slots 3 to 5 of B.
    /// </summary>
    void LoadDuplicateList(int zone)
    {
        int duplicateNum = 0;
        GameObject item = null;
        UIDraggablePanel drag = null;
        List<DuplicateInfoStruct> dupLst = new List<DuplicateInfoStruct>();
        foreach (DictionaryEntry de in mDuplicateDataTable)
        {
            DuplicateInfoStruct dup = (DuplicateInfoStruct)de.Value;
            if (dup.Zone == zone)
            {
                if (dup.Type == 1)
                {
                    dupLst.Add(dup);
                }
            }
        }
        // Hashtable enumeration order is unspecified, so this sort alone sets the display order.
        dupLst.Sort(new DupComparer());
        ifshowsd = NewHandManager.getInstance().GetNeedifOk(20);
        nowPos = 0;
        foreach (DuplicateInfoStruct dup in dupLst)
        {
            if (dup.Zone == zone)
            {
                if (dup.Type == 1)
                {
                    if (duplicateNum % 5 == 0)
                    {

                        item = UIManager.AddSinglePrefabObj("UIDuplicateGrid", "AdItem_fb");
                        if (item != null)
                        {
                            nowPos++;
                            drag = duplicateWndObj.transform.FindChild("DuplicateClipWnd").GetComponent<UIDraggablePanel>();
                            item.GetComponent<UIDragPanelContents>().draggablePanel = drag;
                            LoadDuplicateItem(dup.LastDuplicateId, dup.needtask, item, 1, dup.ID,dup.Name, duplicateNum);
                        }
                    }
                    else if (duplicateNum % 5 == 1)
                    {
                        LoadDuplicateItem(dup.LastDuplicateId, dup.needtask, item, 2, dup.ID, dup.Name, duplicateNum);
                    }
                    else if (duplicateNum % 5 == 2)
                    {
                        LoadDuplicateItem(dup.LastDuplicateId, dup.needtask, item, 3, dup.ID, dup.Name, duplicateNum);
                    }
                    else if (duplicateNum % 5 == 3)
                    {
                        LoadDuplicateItem(dup.LastDuplicateId, dup.needtask, item, 4, dup.ID, dup.Name, duplicateNum);
                    }
                    else if (duplicateNum % 5 == 4)
                    {
                        LoadDuplicateItem(dup.LastDuplicateId, dup.needtask, item, 5, dup.ID, dup.Name, duplicateNum);
                    }
                    duplicateNum++;
                }
            }
        }
        // Only the last item created can be partly filled, so only its slots are trimmed.
        HideExcessItem(item, 5, duplicateNum);

        if (null == slidePosition)
        {
            slidePosition = duplicateWndObj.transform.FindChild("DuplicateClipWnd").gameObject.AddComponent<UISlidePosition>();
        }
        if (null != slidePosition)
        {
            // Scrolls to the page that holds the last unlocked record, computed as a rounded-up
            // division by 5: nowShowMax 7 gives 7 / 5 = 1, and the remainder 2 raises it to page
            // 2.
            if (!slidePosition.isUse)
            {
                nowPos = nowShowMax / 5;
                if (nowShowMax % 5 != 0)
                {
                    nowPos++;
                }
                slidePosition.setNowPos(nowPos);
                nowPos = 0;
                nowShowMax = 0;
            }
            Destroy(slidePosition);
        }
    }

    /// <summary>
    /// The left button appears for zones above 11. The right button appears only when the next zone
    /// holds at least one unlocked elite record.
    /// </summary>
    public void CheckZoneBtn(int currZoneId)
    {
        Transform trans = GameObject.Find("UI_EliteCopy").transform;
        if (trans == null)
            return;
        if (currZoneId > 11)
        {
            trans.FindChild("Button_LeftScene").gameObject.SetActive(true);
        }
        else
        {
            trans.FindChild("Button_LeftScene").gameObject.SetActive(false);
        }

        if(JudgeNextZoneDuplicate(currZoneId+1))
        {
            trans.FindChild("Button_RightScene").gameObject.SetActive(true);
        }
        else
        {
            trans.FindChild("Button_RightScene").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Hides nothing when pwndobj is null or when the count is an exact multiple of maxitemnum,
    /// which means the last item is full. For example, 7 records with 5 per item leave 2 slots
    /// used, so DuplicateItem3 to DuplicateItem5 are hidden.
    /// </summary>
    void HideExcessItem(GameObject pwndobj,int maxitemnum,int duplicatenum)
    {
        if(pwndobj == null)
        {
            return;
        }
        if(duplicatenum%maxitemnum == 0)
        {
            return;
        }

        int excessnum = duplicatenum%maxitemnum;

        SetActiveexcessItem(pwndobj, excessnum);
    }

    void SetActiveexcessItem(GameObject pwndobj, int duplicatenum)
    {
        // The fixed bound of 6 matches slots named DuplicateItem1 to DuplicateItem5, whatever
        // maxitemnum was.
        for(int i=duplicatenum+1; i<6; i++)
        {
            Transform trans = pwndobj.transform.FindChild("DuplicateItem"+i);

            if(trans != null)
            {
                trans.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// A record is shown as unlocked only when its previous record is finished and the task check
    /// passes. Through GetifCopyFinish, a previous id of 0 or an unknown id counts as finished.
    /// </summary>
    bool JudgeDuplicateShow(int lastdup, int duplicateid, int needtask)
    {
        bool copyfinish = GetifCopyFinish(lastdup);
        bool taskifok = TaskManager.getInstance().GetTaskifAccept(needtask);
        if (copyfinish &&  taskifok) 
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns 0 when no row has that Copybh.
    /// </summary>
    int GetDuplicateIdByBh(int bh)
    {
        int id = 0;
        if (mDuplicateBhtable[bh] != null)
        {
            id = (int)mDuplicateBhtable[bh];
        }
        return id;
    }

    /// <summary>
    /// Unlocked slots receive the record's id and name, while locked slots get the defaults id 0
    /// and an empty name; sort is the slot number from 1 to 5.
    /// </summary>
    void LoadDuplicateItem(int lastdup, int needtask, GameObject itemobj, int sort, int id, string name, int sortnum)
    {
        bool details = JudgeDuplicateShow(lastdup, id, needtask);

        if(details)
        {
            ShowDuplicateItem(sort, itemobj, id, name);
            nowShowMax++;
        }
        else
        {
            ShowDuplicateItem(sort, itemobj);
        }
    }

    /// <summary>
    /// An id of 0 marks a locked slot, which gets an empty name, the placeholder sprite and a
    /// hidden "saodang". For unlocked slots, the code only ever hides "saodang", when ifshowsd is
    /// false or the record is unfinished. A visible button therefore depends on the prefab's own
    /// active state.
    /// </summary>
    void ShowDuplicateItem(int sort, GameObject itemobj, int id = 0, string name = "")
    {
        Transform trantr = itemobj.transform.FindChild("DuplicateItem" + sort);
        bool finsh = false;
        Transform tran = trantr.FindChild("name");
        tran.GetComponent<UILabel>().text = name;
        string duplciIcon = "B_panel_hyxz2";

        if (id != 0)
        {
            finsh = GetifCopyFinish(id);
            duplciIcon = getInstance().GetDuplicateIcon(id);
        }
        else
        {
            tran = trantr.FindChild("saodang");
            tran.gameObject.SetActive(false);
        }
        trantr.GetComponent<DuplicateItemUpdate>().SetDuplicateData(id, true, finsh);
        tran = trantr.FindChild("Icon");
        tran.GetComponent<CommDupliteTips>().itemid = id;
        tran.GetComponent<UISprite>().spriteName = duplciIcon;
        tran = trantr.FindChild("saodang");
        if(!ifshowsd)
        {
            tran.gameObject.SetActive(false);
        }
        else if (!finsh)
        {
            tran.gameObject.SetActive(false);
        }

        int duid = AutoFindWayManager.getInstance().DuplicatedId;
        // Attaches the prompt when this slot is the record that AutoFindWayManager points to; id 0
        // is excluded so that locked slots never match.
        if (duid == id && duid != 0)
        {
            LoadDuplicatePrompt(trantr);
        }
    }

    /// <summary>
    /// Places the prompt above the item and clears DuplicatedId, so the prompt appears once. During
    /// LoadDuplicateList, nowPos then equals the number of grid items created so far, which is the
    /// page holding this record. The null check on duplicateWndObj matters because the elite path
    /// calls this without the duplicate window open.
    /// </summary>
    void LoadDuplicatePrompt(Transform ptrans)
    {
        GameObject pItem = UIManager.AddDownloadPrefabObj(ptrans, "AdUI_Prompt");
        pItem.transform.localPosition = new Vector3(0, 100, -10);
        AutoFindWayManager.getInstance().DuplicatedId = 0;

        if (null == slidePosition && duplicateWndObj != null)
        {
            slidePosition = duplicateWndObj.transform.FindChild("DuplicateClipWnd").gameObject.AddComponent<UISlidePosition>();
        }
        if (null != slidePosition)
        {
            if (!slidePosition.isUse)
            {
                slidePosition.setNowPos(nowPos);
                nowPos = 0;
            }
        }
    }

    /// <summary>
    /// Replaces all completion flags; later lookups index the new list by Copybh - 1.
    /// </summary>
    public void SaveCopyDataRecord(string datastring)
    {
        mMopUpList.Clear();

        mMopUpList = DataManager.getInstance().TypeSixToTwelve(datastring);
    }

    /// <summary>
    /// Copy id 0, an unknown id, or Copybh 0 or below all count as finished. Otherwise Copybh 3
    /// reads mMopUpList[2], and only a value of 1 means finished. The list must hold at least
    /// Copybh entries, or the indexer throws ArgumentOutOfRangeException.
    /// </summary>
    public bool GetifCopyFinish(int copyid)
    {
        if (copyid == 0)
        {
            return true;
        }
        if (mDuplicateDataTable[copyid] != null)
        {
            DuplicateInfoStruct duU = (DuplicateInfoStruct)mDuplicateDataTable[copyid];
            int bh = duU.Copybh - 1;
            if(bh < 0)
            {
                return true;
            }
            if (mMopUpList[bh] == 1)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        return true;
    }

    /// <summary>
    /// Scans the elite table for a matching ID and returns false when none is found, unlike
    /// GetifCopyFinish, which returns true for unknown ids. There is no guard here for Copybh 0 or
    /// below.
    /// </summary>
    public bool GetEliteCopyFinish(int copyid)
    {
        foreach (DictionaryEntry de in mEliteDuplitable)
        {
            DuplicateInfoStruct duU = (DuplicateInfoStruct)de.Value;
            if(duU.ID == copyid)
            {
                int bh = duU.Copybh - 1;
                if (mMopUpList[bh] == 1)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        return false;
    }

    void ChangeLoadItemPos(int id)
    {
        GameObject obj = GameObject.Find(Convert.ToString(id));
        if (obj)
        {
            Vector3 pos = obj.transform.position;
            obj.transform.localPosition = new Vector3(pos.x, 0, -3);
        }
    }

    /// <summary>
    /// Returns the record's Zone, or 0 when the id is unknown.
    /// </summary>
    public int GetDuplicateInScene(int mapid)
    {
        int sc = 0;
        if (mDuplicateDataTable[mapid] != null)
        {
            sc = ((DuplicateInfoStruct)mDuplicateDataTable[mapid]).Zone;
        }
        return sc;
    }

    /// <summary>
    /// True as soon as any elite record in the zone passes JudgeEliteDuplicateShow.
    /// </summary>
    public bool JudgeNextZoneDuplicate(int zone)
    {
        foreach (DictionaryEntry de in mEliteDuplitable)
        {
            DuplicateInfoStruct duU = (DuplicateInfoStruct)de.Value;
            if (duU.Zone == zone)
            {
                if (JudgeEliteDuplicateShow(duU.LastDuplicateId, duU.needtask))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Walks forward through consecutive unlocked zones. Starting at 11, with 12 and 13 unlocked
    /// and 14 locked, it returns 13; any later unlocked zone after a gap is not reached.
    /// </summary>
    public int getLastZoneId(int zone)
    {
        while(JudgeNextZoneDuplicate(zone+1))
        {
            zone++;
        }
        return zone;
    }

    /// <summary>
    /// Clears the grid, then places the zone's unlocked elite records two to a "Item_Boss_JYSD"
    /// item, in Checkbox1 and Checkbox2. With an odd count, the last item's Checkbox2 is hidden.
    /// The order follows Hashtable enumeration, not Sort.
    /// </summary>
    public void LoadMopUpElite(GameObject pwndobj, int zone)
    {
        int duplicateNum = 0;
        GameObject tip = null;
        Transform tran = pwndobj.transform.FindChild("JyItemShow");
        tran = tran.FindChild("CheckboxGrid");
        UIManager.ClearSingleGridlist(tran);
        foreach (DictionaryEntry de in mEliteDuplitable)
        {
            DuplicateInfoStruct duU = (DuplicateInfoStruct)de.Value;
            if (duU.Zone == zone)
            {       
                    bool details = JudgeEliteDuplicateShow(duU.LastDuplicateId, duU.needtask);

                    if(details)
                    {

                        bool finish = GetEliteCopyFinish(duU.ID);
                        // Passes the same index used for the completion list, Copybh - 1.
                        bool ifFight = EliteCopyManager.getInstance().GetCopyIfFight(duU.Copybh - 1);
                        if (duplicateNum % 2 == 0)
                        {
                            tip = UIManager.AddSinglePrefabObj(tran, "Item_Boss_JYSD");
                            Vector3 pos = tip.transform.localPosition;
                            tip.transform.localPosition = new Vector3(pos.x, pos.y, -5);
                            ControlJyMopupShow(tip, finish, ifFight, 1, duU.ID, duU.Name);
                        }
                        else if (duplicateNum % 2 == 1)
                        {
                            ControlJyMopupShow(tip, finish, ifFight, 2, duU.ID, duU.Name);
                        }
                        duplicateNum++;
                    }
      
            }
        }
        if (tip != null && duplicateNum % 2 != 0)
        {
            Transform trant = tip.transform.FindChild("Checkbox2");
            trant.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Unchecks the checkbox and disables its collider when the record is unfinished, or when it is
    /// finished and fight is true; otherwise the prefab's state is kept. The checkbox object is
    /// renamed to the id's decimal text.
    /// </summary>
    void ControlJyMopupShow(GameObject pwndobj, bool show, bool fight, int sort, int id, string name)
    {
        Transform tran = pwndobj.transform.FindChild("Checkbox" + sort);
        if (show)
        {
            if (fight)
            {
                tran.GetComponent<UICheckbox>().isChecked = false;
                tran.collider.enabled = false;
            }
        }
        else
        {
            tran.GetComponent<UICheckbox>().isChecked = false;
            tran.collider.enabled = false;
        }
        tran.GetComponentInChildren<UILabel>().text = name;
        tran.name = string.Empty + id;
    }


    /// <summary>
    /// Refuses to run while the current map's type is non-zero and shows a warning instead. Each
    /// Type 2 record of the zone fills the slot "Fuben/Boss" plus its Sort value. Afterwards, slots
    /// from the record count + 1 up to 10 are hidden, so with 3 records Boss4 to Boss10 are hidden.
    /// Records must therefore use Sort values 1 to n to stay visible.
    /// </summary>
    public void LoadEliteDuplicate(int zone)
    {
        if (getInstance().GetDupType(GlobalObject.gCurrMapId) != 0)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("副本中无法进行该操作", 4);
            return;
        }

        GameObject pwndobj = EliteCopyManager.getInstance().GetElitCopyWndObj();
        if(pwndobj == null)
        {
            return;
        }

        int duplicateNum = 1;
        bool eliteifcopyfinsh = false;
        List<int> lstFbId = new List<int>();
        foreach (DictionaryEntry de in mEliteDuplitable)
        {
            DuplicateInfoStruct duU = (DuplicateInfoStruct)de.Value;
            if (duU.Zone == zone)
            {
                if (duU.Type == 2)
                {
                    bool finish = GetEliteCopyFinish(duU.ID);
                    bool details = JudgeEliteDuplicateShow(duU.LastDuplicateId, duU.needtask);
                    bool ifFight = EliteCopyManager.getInstance().GetCopyIfFight(duU.Copybh - 1);
                    bool dparam = ifFight && details;
                    // Becomes true if any unlocked record has its fight flag set; the result is
                    // handed to EliteCopyUpdate.ifupdate.
                    eliteifcopyfinsh = (dparam) || eliteifcopyfinsh;
                    int dunum = GetDuplicateState(details, ifFight,finish);
                    Transform tran = pwndobj.transform.FindChild("Fuben/Boss" + duU.Sort);
                    tran.gameObject.SetActive(true);
                    LoadEliteDuplicateItem(dunum, tran, duU.ID, duU.Name);
                    // Only finished records whose fight flag is false go to MopUpManager's list.
                    if(!ifFight && finish)
                    {
                        lstFbId.Add(duU.ID);
                    }
                    duplicateNum++;
                }
            }
        }
        MopUpManager.getInstance().SetEliteMopupList(lstFbId);
        while(duplicateNum < 11)
        {
            Transform tran = pwndobj.transform.FindChild("Fuben/Boss" + duplicateNum);
            tran.gameObject.SetActive(false);
            duplicateNum++;
        }
        pwndobj.GetComponent<EliteCopyUpdate>().ifupdate = eliteifcopyfinsh;

        Transform constantTr = pwndobj.transform.FindChild("Bar_TLZ/Tilizhi");
        int constant = RoleManager.getInstance().MainRolePhyPower;
        constantTr.GetComponent<UILabel>().text = "体力: " + constant;

        constantTr = pwndobj.transform.FindChild("Fuben_Massage/FBDL");
        var dupRoom = RoomManager.getInstance().GetRoomInfoStru(zone);
        string dropText = dupRoom.Name;
        // In NGUI label markup, the bracketed hex code sets the colour of the drop text that
        // follows it.
        string template = string.Format("{0} 掉落: [29A8DF]{1}", dropText, dupRoom.dltext);
        constantTr.GetComponent<UILabel>().text = template;


        // Records which zone the elite window now shows.
        EliteCopyManager.getInstance().currShowZone = zone;
    }

    /// <summary>
    /// Checks unlock first, so a locked record is state 1 whatever its other flags. Unlocked but
    /// unfinished gives 3, and a finished record gives 4 or 2 depending on fight.
    /// </summary>
    int GetDuplicateState(bool unlock, bool fight,bool iffinsh)
    {
        int dsttate = 0;
        if(unlock)
        {

            if(iffinsh)
            {
                if(fight)
                {
                    dsttate = 4;
                }
                else
                {
                    dsttate = 2;  
                }
            }
            else
            {
                dsttate = 3;
            }
        }
        else
        {
            dsttate = 1;
        }
        return dsttate;
    }

    /// <summary>
    /// State 1 swaps in the placeholder sprite and blanks the name, and state 4 tints the icon cyan
    /// (0,1,1); the other states keep white. An existing prompt child is destroyed before a new one
    /// may be added, so repeated loads do not stack prompts.
    /// </summary>
    void LoadEliteDuplicateItem(int state, Transform itemtrans, int id, string name)
    {

        itemtrans.GetComponent<DuplicateToolitip>().SetDupState(id, state);

        Transform tran = itemtrans.FindChild("name");
        tran.GetComponent<UILabel>().text = name;

        string duplciIcon = getInstance().GetDuplicateIcon(id);

        Transform pItembg = itemtrans.FindChild("Icon");
        pItembg.GetComponent<UISprite>().spriteName = duplciIcon;
        switch (state)
        {
            case 1:
                pItembg.GetComponent<UISprite>().spriteName = "B_panel_hyxz2";
                tran.GetComponent<UILabel>().text = string.Empty;
                pItembg.GetComponent<UISprite>().color = new Color(1, 1, 1);
                break;
            case 2:
                pItembg.GetComponent<UISprite>().color = new Color(1, 1, 1);
                break;
            case 3:
                pItembg.GetComponent<UISprite>().color = new Color(1, 1, 1);
                break;
            case 4:
                pItembg.GetComponent<UISprite>().color = new Color(0, 1, 1);
                break;
        }

        Transform ptran = itemtrans.FindChild("AdUI_Prompt");
        if(ptran != null)
        {
            Destroy(ptran.gameObject);
        }
        int duid = AutoFindWayManager.getInstance().DuplicatedId;

        if(duid == id)
        {
            LoadDuplicatePrompt(itemtrans);
        }
    }

    /// <summary>
    /// Unlike GetifCopyFinish, a previous id missing from the main table, including 0, returns
    /// false. An elite record therefore needs a known, finished prerequisite and an accepted task
    /// before it counts as unlocked.
    /// </summary>
    bool JudgeEliteDuplicateShow(int lastduplicte, int needtask)
    {
        if(mDuplicateDataTable[lastduplicte] != null)
        {
            DuplicateInfoStruct duU = (DuplicateInfoStruct)mDuplicateDataTable[lastduplicte];
            int bh = duU.Copybh - 1;

            bool ok = TaskManager.getInstance().GetTaskifAccept(needtask);
            if (mMopUpList[bh] == 1 && ok) 
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Map 30001 returns a fixed name. For other maps, teamId 1 to 3 selects Team1 to Team3, and
    /// any other teamId, an unknown map or any thrown exception yields an empty string.
    /// </summary>
    public string getTeamName(int mapId, int teamId)
    {
        if (mapId == 30001)
        {
            return "魔神";
        }
        try
        {
            object obj = mDuplicateDataTable[mapId];
            if (obj == null)
            {
                return string.Empty;
            }
            DuplicateInfoStruct duU = (DuplicateInfoStruct)obj;
            if (teamId == 1)
            {
                return MonsterteamManager.getInstance().getTeamName(duU.Team1);
            }
            else if (teamId == 2)
            {
                return MonsterteamManager.getInstance().getTeamName(duU.Team2);
            }
            else if (teamId == 3)
            {
                return MonsterteamManager.getInstance().getTeamName(duU.Team3);
            }
        }
        catch (System.Exception)
        {
        }
        return string.Empty;
    }

    /// <summary>
    /// The guards run in order: an active guide, being inside a duplicate, and the window already
    /// being open. A currmapid of 0 falls back to the current map, and the value is then matched
    /// against each record's Zone.
    /// </summary>
    public void LoadDuplicateMapUI(int currmapid=0)
    {
        if(NewHandManager.mCurrGuideId != 0)
        {
            return;
        }

        if (getInstance().GetDupType(GlobalObject.gCurrMapId) != 0)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("副本中无法进行该操作!", 4);
            return;
        }

        if (duplicateWndObj != null)
        {
            return;
        }

        if (currmapid == 0)
            currmapid = GlobalObject.gCurrMapId;
        duplicateWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_FB", "CloseWnd", true);
        if (duplicateWndObj != null)
        {
            duplicateWndObj.GetComponent<WorldMapUpdate>().pWndId = CheckRoleManger.getInstance().pWndId;
            AutoFindWayManager.getInstance().SrcWndId = 0;
            LoadDuplicateDataByID(currmapid);
        }
    }

    /// <summary>
    /// The object's name is still readable after Destroy, because Unity defers destruction to the
    /// end of the frame. Clearing the field lets LoadDuplicateMapUI open the window again.
    /// </summary>
    public void DestroyDuplicateUI()
    {
        Destroy(duplicateWndObj);
        UIManager.DestroyCurrWnd(duplicateWndObj.name, true);
        duplicateWndObj = null;
    }

    /// <summary>
    /// Returns 0 for unknown ids; the window loaders treat a non-zero type for the current map as
    /// being inside a duplicate.
    /// </summary>
    public int GetDupType(int DuplicateId)
    {
        int dupType =0;
        if(mDuplicateDataTable[DuplicateId] != null)
        {
           dupType = ((DuplicateInfoStruct)mDuplicateDataTable[DuplicateId]).Type;
        }
        return dupType;
    }
    public enum DupType { BwBoss = 9 }   //活动(世界Boss)副本
    public enum FBState { MAP = 1, INBATTLE = 3, FINISH = 4 }   //GetDuplicateState: 1未解锁 2已通关 3可挑战 4今日已挑战
    public enum denpeType { DAY = 1, WEEK = 2 }   //次数刷新周期
    public static int MinVipTeamMemberNum = 2;
}

/// <summary>
/// Orders records by ascending Sort. List.Sort is not stable, so records with equal Sort may come
/// out in any order.
/// </summary>
public class DupComparer : IComparer<DuplicateManager.DuplicateInfoStruct>
{
    public int Compare(DuplicateManager.DuplicateInfoStruct dup1, DuplicateManager.DuplicateInfoStruct dup2)
    {
        if (dup1.Sort > dup2.Sort)
        {
            return 1;
        }
        if (dup1.Sort < dup2.Sort)
        {
            return -1;
        }
        return 0;
    }
}

/// <summary>
/// Destroys its own menu object on the first left or right mouse button release in any frame.
/// </summary>
public class DuplicateMenuUpdate : MonoBehaviour
{
    public int duplicateid;

    void Update()
    {
        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonUp(1))
        {
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Does nothing for id 0 and warns when stamina is 0 or below. It closes the duplicate window
    /// before sending the enter request, which carries four ints matching the format string.
    /// </summary>
    void EnterDuplicate()
    {
        if(duplicateid == 0)
        {
            return;
        }

        if(RoleManager.getInstance().MainRolePhyPower <= 0)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("当前体力值不够",2);
            return;
        }
        DuplicateManager.getInstance().DestroyDuplicateUI();
        SocketSend.SendDataToServer("d%d%d%d", (int)k.NetEvent.CSEnterBattle, duplicateid, (int)FuncId.StoryLine, (int)DupEventId.EnterStage);
        Destroy(this.gameObject);
    }

    /// <summary>
    /// Opens the mop-up window for this id and stores the id in XyStart.FBID before removing the
    /// menu.
    /// </summary>
    void MopUpDuplicate()
    {
        MopUpManager.getInstance().LoadMopUpWnd(1, duplicateid);
		XyStart.FBID = duplicateid;
        Destroy(this.gameObject);
    }
}
