/*
 * Shows a triangular grid of pills for one of four properties, for the partner RoleManager is
 * looking at. Row i (0 to 6) has i+2 cells named "Itemdy"+i+n, and the main role's level unlocks
 * rows. SaveDyUse records, per property and partner id, how many pills of each grade have been
 * used. LoadDyIcon reads those counts through GetCurrDyGradeNum for the property in currShowProp.
 * It marks used cells, offers a use button on the first unused cell when the bag holds a matching
 * pill, and totals the bonus. ChangeProp must set the property before LoadDyIcon redraws.
 */
using UnityEngine;
using System.Collections;

public class UseDyManager : AllWndEvent
{
    enum ShowPorp : int
    {
        Liliang,
        Linli,
        Shenfa,
        Tizhi,
    }
    struct UseDyStru
    {
        public int dynum1;
        public int dynum2;
        public int dynum3;
        public int dynum4;
        public int dynum5;
        public int dynum6;
        public int dynum7;
        public int dynum8;
        public int dynum9;
    }
    private const string IconNull = "b_icon_fsdybg1";

    /// <summary>
    /// The four tables are keyed by partner id and hold UseDyStru values. SaveDyUse's type 0 to 3
    /// selects the table, matching ShowPorp order.
    /// </summary>
    Hashtable mLLtable = new Hashtable();
    Hashtable mlinltable = new Hashtable();
    Hashtable mSFtable = new Hashtable();
    Hashtable mTZtable = new Hashtable();
    GameObject mUseDyObj;
    /// <summary>
    /// Selects both the table that GetCurrDyGradeNum reads and the pill type that LoadDyIcon asks
    /// the bag for.
    /// </summary>
    private ShowPorp currShowProp = ShowPorp.Liliang;

    private static UseDyManager dyMgr = new UseDyManager();

    public static UseDyManager getInstance()
    {
        return dyMgr;
    }

    /// <summary>
    /// Replaces whatever panel RoleManager currently shows. Registering the new panel as cWndObj
    /// lets the next swap destroy it.
    /// </summary>
    public void LoadUseDyUI()
    {
        GameObject.Destroy(RoleManager.getInstance().cWndObj);
        mUseDyObj = UIManager.AddSinglePrefabObj("AdUI_Role", "AdItem_DyFs");

        // Resets the grid's drag position to 0,0 each time the panel opens.
        mUseDyObj.transform.FindChild("DyWnd").GetComponent<UIDraggablePanel>().SetDragAmount(0.0f,0.0f,false);
        
        RoleManager.getInstance().cWndObj = mUseDyObj;
        LoadDyIcon();
        string currButton = string.Empty;
        // The highlighted tab follows UseDyUpdate.currBtn, which holds the same 0 to 3 order as
        // ShowPorp.
        switch (UseDyUpdate.currBtn)
        {
            case 0:
                currButton = "Button_LiL";
                break;
            case 1:
                currButton = "Button_LinL";
                break;
            case 2:
                currButton = "Button_ShenF";
                break;
            case 3:
                currButton = "Button_TiZ";
                break;
        }
        Transform temps = mUseDyObj.transform.FindChild("Buttons/" + currButton);
        temps.GetComponent<AdButtonUpdate>().SetDownState(false);
    }

    /// <summary>
    /// 将所有的界面全部设置成空的先
    /// </summary>
    private void ClearAllIcon()
    {
        // Visits every cell of the 7 rows and resets its state to 0 and its background to
        // IconNull.
        Transform DyTable = mUseDyObj.transform.FindChild("DyWnd");
        for (int i = 0; i < 7; i++)
        {
            // Row i has i+2 cells, so the counts run from 2 to 8, 35 cells in all.
            for (int j = i + 2, n = 0; n < j; n++)
            {
                // String concatenation joins the digits. Row 3, cell 1 gives "Itemdy31", not 4.
                Transform DyItem = DyTable.FindChild("Table/Itemdy" + i + n);
                // Missing cells are skipped here. LoadDyIcon's loops below have no such check.
                if (DyItem != null)
                {
                    DyItem.GetComponent<DyToolitip>().dystate = 0;
                    Transform temptrans = DyItem;
                    temptrans = temptrans.FindChild("Back");
                    temptrans.GetComponent<UISprite>().spriteName = IconNull;
                }
            }
        }
    }
    /// <summary>
    /// 加载丹药格子上的图片
    /// </summary>
    public void LoadDyIcon()
    {
        // Does nothing until LoadUseDyUI has created the panel.
        if (mUseDyObj == null) return;
        ClearAllIcon();
        int lookid = RoleManager.getInstance().GetLookupPartnerid();
        
        Transform DyTable = mUseDyObj.transform.FindChild("DyWnd/Table");
        // Only the first lvl rows are filled in. Rows beyond that keep the cleared look.
        int lvl = getShowDyLevel();
        //初始化每一个格子上的显示问题
        for (int i = 0; i < 7; i++)
        {
            for (int j = i + 2, n = 0; n < j; n++)
            {
                Transform effectTrans = DyTable.FindChild("Itemdy" + i + n + "/Button_Usedy");
                effectTrans.gameObject.SetActive(false);
                // j here is the row's cell count, the same value passed as itemnum below.
                DyTable.FindChild("Itemdy" + i + n + "/shuxing").GetComponent<UISprite>().spriteName = IconManager.getInstance().GetDyfsShuxing(j, n,true);
            }
        }
        for (int tableindex = 0; tableindex < lvl; tableindex++)
        {
            DyTable.FindChild("Level/" + (tableindex+1)).gameObject.SetActive(true);
            // Row index r maps to grade r+1, so row 0 holds grade-1 pills.
            int usenum = GetCurrDyGradeNum(lookid, tableindex + 1);//当前可见的丹药有几个已经被使用
            bool ifset = false;
            int itemnum = tableindex + 2;
            int itempos = 0;
            int bagpos = 0;
            //加载第几行的7和图片
            for (int n = 0; n < itemnum; n++)
            {
                Transform DyItem = DyTable.FindChild("Itemdy" + tableindex + n);
                Transform temptrans = DyItem.FindChild("Button_Usedy");
                // The first usenum cells of a row show as used. For example, with 4 cells and
                // usenum 1, only cell 0 is marked.
                if (n < usenum)//显示已使用过的丹药
                {
                    int temDyNum = GetDyId(tableindex);
                    temptrans.gameObject.SetActive(false);
                    Transform temp = DyItem;
                    DyToolitip DyPropp = DyItem.GetComponent<DyToolitip>();
                    DyPropp.SetDydata(tableindex + 1, n);
                    DyPropp.dystate = 1;
                    
                    temptrans = temp.FindChild("Back");
                    UISprite back = temptrans.GetComponent<UISprite>();
                    back.spriteName = IconManager.getInstance().GetDyfsIcon(itemnum, n, UseDyUpdate.currBtn);
                    DyTable.FindChild("Itemdy" + tableindex + n + "/shuxing").GetComponent<UISprite>().spriteName = IconManager.getInstance().GetDyfsShuxing(itemnum, n,false);
                }
                else//显示未使用的丹药
                {
                    temptrans.gameObject.SetActive(false);
                    // ifset limits the use button to one cell per row: the first unused cell, when
                    // the bag holds a pill of this property and grade.
                    if (!ifset)
                    {
                        int bagnum = 0;
                        int BagDyNum = 0; 
                        int tempBagpos = 0;
                        BagManager.getInstance().GetDyNumBygrade((int)currShowProp, tableindex + 1, ref BagDyNum, ref bagnum, ref tempBagpos);
                        // A bagnum of 0 means the bag has none of these pills, and no cell in the
                        // row gets a button.
                        if (bagnum != 0)
                        {
                            temptrans.gameObject.SetActive(true);
                            temptrans.GetComponent<DyToolitip>().dystate = 2;
                            temptrans.GetComponent<DyToolitip>().bagpos = tempBagpos;
                            itempos = n;
                            bagpos = tempBagpos;
                            ifset = true;
                            temptrans.gameObject.SetActive(true);
                        }
                    }
                    // Every unused cell is given itempos, which stays 0 until a button is placed.
                    // For example, in grade 3 with one used pill and a bag pill, cell 1 gets the
                    // button, and cells 1, 2 and 3 all receive SetDydata(3, 1).
                    temptrans.GetComponent<DyToolitip>().SetDydata(tableindex + 1, itempos);
                }
            }
        }
        LoadPartnerName(lookid);
        LoadPartnerDyProp(lookid);
    }

    void getDyImg(int no, ref string iconImg, ref string addnum)
    { 

    }
    //取得当前等阶
    int getShowDyLevel()
    {
        // The unlocked row count depends only on the main role's grade, whatever partner is being
        // viewed.
        int id = RoleManager.getInstance().GetLookupPartnerid();
        int lvl = RoleManager.getInstance().GetMainRoleGrade();
        // One row unlocks per 10 levels. Level 9 gives 0, level 35 gives 3, and 70 or more gives
        // 7.
        if (lvl<10) return 0;
        if (lvl<20) return 1;
        if (lvl<30) return 2;
        if (lvl<40) return 3;
        if (lvl<50) return 4;
        if (lvl<60) return 5;
        if (lvl<70) return 6;
        return 7;
    }

    /// <summary>
    /// 加载角色的当前丹药的属性
    /// </summary>
    /// <param name="lookid">伙伴ID</param>
    void LoadPartnerDyProp(int lookid)
    {
        // Sums a fixed bonus for every used pill of grades 1 to 7 in the current property.
        Transform propTrans = mUseDyObj.transform.FindChild("shuxing/shuxing");
        int propnum = 0;
        for (int i = 1; i < 8; i++)
        {
            int usenum = GetCurrDyGradeNum(lookid, i);
           
            for (int j = 0; j < usenum; j++)
            {
                int[] temppp = { 5, 10, 15, 20, 25, 30, 35, 40 };
                // i+2-j-2 reduces to i−j. Grade 3 with 2 used pills adds temppp[3] + temppp[2] =
                // 20 + 15 = 35, and grade 1 with 1 used pill adds 10.
                int temp = temppp[i+2-j-2];
                propnum += temp;
            }
        }
        // The label shows the property name in white and the total bonus in green, using NGUI
        // colour tags closed by [-].
        string prop = GlobalObject.whiteStr + GetDyName() + "[-]" + GlobalObject.greenStr + "+" + propnum + "[-]";
        propTrans.GetComponent<UILabel>().text = prop;
    }
    //加载伙伴名字
    void LoadPartnerName(int lookid)
    {
        Transform headnameTransform = mUseDyObj.transform.FindChild("tou/name1");
        int grade = RoleManager.getInstance().GetMainRoleGrade();
        string name = RoleManager.getInstance().GetMainRoleName();
        int school = RoleManager.getInstance().GetMyRoleSchool();
        // Id 999 keeps the main role's name, grade and school. Any other id reads PartnerManager.
        if (lookid != 999)
        {
            name = PartnerManager.getName(lookid);
            grade = PartnerManager.getPartnerLevel(lookid);
            school = PartnerManager.GetPartnerFamilyid(lookid);
        }
        string schoolName = FamilyManager.getInstance().GetSchoolWjz(school)+"的" + FamilyManager.getInstance().GetFamilyName(school);
        headnameTransform.GetComponent<UILabel>().text = name + ":" + grade+"级";
        mUseDyObj.transform.FindChild("tou/school1").GetComponent<UILabel>().text = schoolName;
        string roleIcon = PartnerManager.getRoleIcon(lookid);
        mUseDyObj.transform.FindChild("tou/photo").GetComponent<UITexture>().mainTexture = UIManager.GetTextureByIconPath(roleIcon);
    }

    /// <summary>
    /// Returns false when prop is already shown, which lets UseDyUpdate skip a redundant redraw.
    /// </summary>
    public bool JudgeIfProp(int prop)
    {
        if ((int)currShowProp== prop)
        {
            return false;
        }
        return true;
    }

    public int GetCurrDyType()
    {
        return (int)currShowProp;
    }

    public void ChangeProp(int prop = 0)
    {
        currShowProp = (ShowPorp)prop;
    }

    /// <summary>
    /// 保存当前的使用丹药状态
    /// </summary>
    /// <param name="partnerid">伙伴ID</param>
    /// <param name="type">,0.力量，1灵力，2身法，3体质</param>
    /// <param name="num1">一等级丹药数目</param>
    /// <param name="num2">二等级丹药数目</param>
    /// <param name="num3">三等级丹药数目</param>
    /// <param name="num4">四等级丹药数目</param>
    /// <param name="num5">五等级丹药数目</param>
    /// <param name="num6">六等级丹药数目</param>
    /// <param name="num7">七等级丹药数目</param>
    /// <param name="num8">八等级丹药数目</param>
    /// <param name="num9">九等级丹药数目</param>
    public void SaveDyUse(int roleid,int partnerid, int type, int num1, int num2, int num3, int num4, int num5, int num6, int num7, int num8, int num9)
    {
        // Every call replaces the whole entry for this partner and type. Type values outside 0 to
        // 3 store nothing.
        UseDyStru temp;
        temp.dynum1 = num1;
        temp.dynum2 = num2;
        temp.dynum3 = num3;
        temp.dynum4 = num4;
        temp.dynum5 = num5;
        temp.dynum6 = num6;
        temp.dynum7 = num7;
        temp.dynum8 = num8;
        temp.dynum9 = num9;
        switch (type)
        {
            case 0:
                mLLtable[partnerid] = temp;
                break;
            case 1:
                mlinltable[partnerid] = temp;
                break;
            case 2:
                mSFtable[partnerid] = temp;
                break;
            case 3:
                mTZtable[partnerid] = temp;
                break;
        }
    }

    /// <summary>
    /// 根据等级和当前属性取得已经使用的丹药数目
    /// </summary>
    private int GetCurrDyGradeNum(int partnerid,int grade)
    {
        // A default struct has all counts at 0. A partner with no saved entry therefore reads as
        // having used nothing.
        int num = 0;
        UseDyStru stru;
        stru = new UseDyStru();
        switch (currShowProp)//取得要展示属性的数据
        {
            case ShowPorp.Liliang:
                // The Hashtable indexer yields null for an absent key, so the cast runs only for
                // saved entries.
                if (mLLtable[partnerid] != null)
                {
                    stru = (UseDyStru)mLLtable[partnerid];
                }
                break;
            case ShowPorp.Linli:
                if (mlinltable[partnerid] != null)
                {
                    stru = (UseDyStru)mlinltable[partnerid];
                }
                break;
            case ShowPorp.Shenfa:
                if (mSFtable[partnerid] != null)
                {
                    stru = (UseDyStru)mSFtable[partnerid];
                }
                break;
            case ShowPorp.Tizhi:
                if (mTZtable[partnerid] != null)
                {
                    stru = (UseDyStru)mTZtable[partnerid];
                }
                break;
        }
        // Only grades 1 to 7 are read. Other grades return 0, and the stored dynum8 and dynum9 are
        // never returned here.
        switch (grade)//根据属性返回已经使用了的该属性丹药数
        {
            case 1:
                num = stru.dynum1;
                break;
            case 2:
                num = stru.dynum2;
                break;
            case 3:
                num = stru.dynum3;
                break;
            case 4:
                num = stru.dynum4;
                break;
            case 5:
                num = stru.dynum5;
                break;
            case 6:
                num = stru.dynum6;
                break;
            case 7:
                num = stru.dynum7;
                break;
        }
        return num;
    }
    public string GetDyName()
    {
        int type = GetCurrDyType();
        string proptype = string.Empty;
        switch (type)
        {
            case 0:
                proptype = "力量";
                break;
            case 1:
                proptype = "灵力";
                break;
            case 2:
                proptype = "身法";
                break;
            case 3:
                proptype = "体质";
                break;
        }
        return proptype;
    }
    
    /// <summary>
    /// Each property has a base id 7 apart from the next, with the grade added. For example, Shenfa
    /// grade 2 gives 400017.
    /// </summary>
    private int GetDyId(int grade)
    {
        int id = 0;
        switch (currShowProp)
        {
            case ShowPorp.Liliang:
                id = 400001 + grade;
                break;
            case ShowPorp.Linli:
                id = 400008 + grade;
                break;
            case ShowPorp.Shenfa:
                id = 400015 + grade;
                break;
            case ShowPorp.Tizhi:
                id = 400022 + grade;
                break;
        }
        return id;
    }
    public enum DyState { kfy = 1, ky = 2 }   //1已服用 2可服用(背包中有)
    public enum DyType { level1 = 1, level2, level3, level4, level5, level6, level7 }
    public enum FsPos { first, second, third, fourth, fifth, sixth, seventh, eighth }
}
