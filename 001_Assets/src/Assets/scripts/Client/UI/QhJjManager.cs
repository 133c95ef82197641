/*
 * Builds and refreshes equipment panels under the "AdUI_LB" root. There is a strengthening view,
 * an advancement view and a separate popup, and each shows one equipment slot's icon, name, grade,
 * stat preview, material needs and costs. Entry points such as LoadQhMainUI and LoadJjUI
 * instantiate a prefab and store it in LBManager's cWndObj, then read equipped ids and grades from
 * PartnerManager or RoleManager and write them into named child labels, sprites and button
 * components. Shared fields carry the selection, the learned flag and the computed shortfall cost
 * between steps, and UpdateCurrUI uses currControltype to repeat the matching refresh. Every
 * detail loader searches children of LBManager's cWndObj, so that window must be registered before
 * they run.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class QhJjManager : MonoBehaviour
{
    /// <summary>
    /// Cached result of ScJnManager.GetScJnStudy for the current equipment's makeid, written by
    /// LoadJjUI and LoadcurrEquipJJDetail. CheckXuexi reads it: when false, it shows the "xuexi"
    /// hint and disables both advance buttons.
    /// </summary>
    private bool isXuexi = false;
    public QhJjManager()
    { }

    /// <summary>
    /// Single shared instance handed out by getInstance, so every caller reads and writes the same
    /// selection fields.
    /// </summary>
    private static QhJjManager qhjjMgr = new QhJjManager();

    /// <summary>
    /// Shortfall cost for missing materials. SetMakeButtonState resets it to 0 and sums it again on
    /// every call, and ControlJJButton treats 0 as "every material is in the bag".
    /// </summary>
    public int needyuanbao = 0;

    public int partnerid;

    public int equippos;

    /// <summary>
    /// Stores the three values as given; needyuanbao set here is replaced the next time
    /// SetMakeButtonState runs.
    /// </summary>
    public void Setdata(int yuanbao, int pid,int epos)
    {
        needyuanbao = yuanbao;
        partnerid = pid;
        equippos = epos;
    }

    /// <summary>
    /// Returns the static instance created when the class is first used; no new instance is made
    /// per call.
    /// </summary>
    public static QhJjManager getInstance()
    {
        return qhjjMgr;
    }

    /// <summary>
    /// Current selection state. currControltype holds a NormalFunctionPanel.Normal_function value
    /// set by LoadQhUI or LoadJjUI, and UpdateCurrUI and LoadEquipQhJJDetail branch on it to choose
    /// the strengthening or the advancement refresh.
    /// </summary>
    public int currNamePos { set; get; }
    public int currPartnerId { set; get; }
    public int currEquipPos { set; get; }
    public int currEquipID { set; get; }
    public int currEquipGrade { set; get; }
    public int currControltype { set; get; }

    GameObject currWndObj;
    GameObject scJjwndObj;
    GameObject mainWndObj;
    GameObject jinjieWndObj;

    int scJIEquipId = 0;

    int ii = 0;
    //装备升级引导状态判断
    public bool JJGuide = false;

    /// <summary>
    /// Resets the selection to partner 0, slot Sort_1, name tab 1 and control type 1; LoadQhMainUI
    /// calls it before building any panel so stale values from an earlier visit are not used.
    /// </summary>
    void Initdata()
    {
        currPartnerId = 0;
        currEquipPos = (int)EquipEntityManager.EquipSort.Sort_1;
        currNamePos = 1;
        currControltype = 1;
    }

    /// <summary>
    /// Opens the popup for one item, tearing down any existing one first so that only one popup is
    /// alive at a time.
    /// </summary>
    public void LoadScJJ(int equipid)
    {
        if (scJjwndObj != null)
        {
           // Object.Destroy is deferred by Unity until the end of the frame, so scJjwndObj.name is
           // still readable for the DestroyCurrWnd call that follows.
           UnityEngine.Object.Destroy(scJjwndObj);
           //全局清除当前窗口对象
           UIManager.DestroyCurrWnd(scJjwndObj.name, true);
           scJjwndObj = null;
        }
        // Remembered so that loadscjjData, and later refreshes, know which item the popup
        // describes.
        scJIEquipId = equipid;
        scJjwndObj = UIManager.AddUIPrefabObj("Anchor_Center", "UI_ScJJ", "Button_Close", true, string.Empty);
        // Non-Android platforms get a (50, 35) offset while Android centres the popup; both use
        // gUIMiddlePos for depth.
        if (UnityEngine.Application.platform != UnityEngine.RuntimePlatform.Android)
        {
            scJjwndObj.transform.localPosition = new Vector3(50, 35, GlobalObject.gUIMiddlePos);
        }
        else
        {
            scJjwndObj.transform.localPosition = new Vector3(0, 0, GlobalObject.gUIMiddlePos);
        }
        // Fills the popup only after it exists, because loadscjjData returns early while
        // scJjwndObj is null.
        loadscjjData();
    }

    /// <summary>
    /// Adds the item-choice prefab as a child of the popup, so LoadScJJ must have run first;
    /// scJjwndObj must be non-null here.
    /// </summary>
    public void LoadChoseJJEquip()
    {
        GameObject pWnd = UIManager.AddSinglePrefabObj(scJjwndObj.transform, "UI_New_ChoseJJ");
        pWnd.transform.localPosition = new Vector3(0, 0, -50);
    }

    /// <summary>
    /// Same teardown as the start of LoadScJJ: destroy, clear the global current-window record by
    /// name, then drop the reference.
    /// </summary>
    public void DestoryScJJWnd()
    {
        if (scJjwndObj != null)
        {
            UnityEngine.Object.Destroy(scJjwndObj);
            //全局清除当前窗口对象
            UIManager.DestroyCurrWnd(scJjwndObj.name, true);
            scJjwndObj = null;
        }
    }

    public void DestroyQhJJWnd()
    {
    }

    /// <summary>
    /// Popup fill: writes the item name to "matname", lists materials in the non-strengthening mode
    /// (qhjj false selects GetScJnMatnum and JjItemUpdate tooltips), then writes the stat preview
    /// rows.
    /// </summary>
    public void loadscjjData()
    {
        if (scJjwndObj == null)
        {
            return;
        }
        Transform pTrans = scJjwndObj.transform.FindChild("matname");
        pTrans.GetComponent<UILabel>().text = EquipManager.GetEquipName(scJIEquipId);
        SetMakeButtonState(scJjwndObj, scJIEquipId,false);
        SetEquipSCJJ(scJIEquipId);
    }

    /// <summary>
    /// Full rebuild of the strengthening view. It resets the selection, prepares partner sorting,
    /// destroys whatever content window LBManager holds, instantiates the strengthening prefab and
    /// registers it, then fills the detail area and all slot cells for the player.
    /// </summary>
    public void LoadQhMainUI()
    {
        Initdata();
        PartnerManager.InitPartnerSort();
        mainWndObj = GameObject.Find("AdUI" + "_LB");
        Transform cWndTrans = LBManager.getInstance().cWndObj.transform;
        if (cWndTrans)
        {
            UnityEngine.Object.Destroy(cWndTrans.gameObject);
        }


        // The new panel is parented under "AdUI_LB", and registering it at the next line is
        // required because every loader below looks up children through LBManager's cWndObj.
        mainWndObj = UIManager.AddSinglePrefabObj("AdUI" + "_LB", "AdItem" + "_EquipQH");
        LBManager.getInstance().cWndObj = mainWndObj;
        mainWndObj.transform.localPosition = Vector3.zero;
        LoadQhUI();
        LoadPartnerdata();
        // Slot cells are always loaded for the player here, which also sets currPartnerId to the
        // player's id.
        LoadEquipdata(GlobalObject.gMySelfId);
        AdUI_RoleUpdate.selectBtn();
    }

    /// <summary>
    /// Loads the strengthening detail for currEquipPos of the current partner. The ifgm argument is
    /// recomputed from the slot rather than used: an empty slot (equipid 0) gives ifgm true, which
    /// sends LoadcurrEquipBhDetail into the purchase display instead of the upgrade display.
    /// </summary>
    public void LoadQhUI(bool ifgm = false)
    {
        DestoryCurrWndObj();
        currWndObj = LBManager.getInstance().cWndObj;
        LBManager.getInstance().cWndObj = currWndObj;
        currWndObj.transform.localPosition = Vector3.zero;
        // Records strengthening mode so UpdateCurrUI and LoadEquipQhJJDetail follow the
        // strengthening path afterwards.
        currControltype = (int)NormalFunctionPanel.Normal_function.Normal_Qhqh;
        currWndObj = LBManager.getInstance().cWndObj;
        currWndObj = GameObject.Find("LeftBack");
        int equipid = 0;
        int grade = 0;
        int localid = (int)PartnerManager.Partner_Type.pm_Player;

        // The player is looked up as pm_Player rather than by gMySelfId, so only other partners
        // keep their own id.
        if (currPartnerId != GlobalObject.gMySelfId)
        {
            localid = currPartnerId;
        }
        PartnerManager.GetPartnerEquipid(localid, currEquipPos, ref equipid, ref grade);
        // A reported grade of 0 is shown and priced as grade 1.
        currEquipGrade = grade == 0 ? 1 : grade;
        ifgm = equipid == 0 ? true : false;
        currEquipID = equipid;

        LoadcurrEquipBhDetail(currEquipID, currEquipGrade, currEquipPos, ifgm);

    }

    /// <summary>
    /// Replaces the content window with the advancement prefab and fills it for currEquipPos. The
    /// partner comes from LBManager.getCurrPartnerId, not from currPartnerId, and the player's own
    /// id is mapped to pm_Player before the lookup.
    /// </summary>
    public void LoadJjUI()
    {
        DestoryCurrWndObj();
        GameObject.Destroy(LBManager.getInstance().cWndObj);
        GameObject wndObj = UIManager.AddSinglePrefabObj("AdUI" + "_LB", "AdItem_EquipJJ");
        LBManager.getInstance().cWndObj = wndObj;
        wndObj.transform.localPosition = Vector3.zero;
        currControltype = (int)NormalFunctionPanel.Normal_function.Normal_Jj;
        int equipid = 0;
        int grade = 0;
        int localid = (int)PartnerManager.Partner_Type.pm_Player;

        localid = LBManager.getInstance().getCurrPartnerId();
        localid = localid == GlobalObject.gMySelfId ? (int)PartnerManager.Partner_Type.pm_Player : localid;

        // When equipid comes back non-zero the detail and materials are loaded; otherwise every
        // label and material cell is blanked in the else branch.
        PartnerManager.GetPartnerEquipid(localid, currEquipPos, ref equipid, ref grade);
        if (equipid != 0)
        {
            int makeid = EquipManager.getEquipInfo(equipid).makeid;
            // Whether the item's makeid recipe has been learned decides if the advance buttons can
            // be used at all.
            bool xuexi = ScJnManager.getInstance().GetScJnStudy(makeid);
            isXuexi = xuexi;
            currWndObj = wndObj;
            currWndObj.transform.FindChild("LeftBack/suoxu").gameObject.SetActive(false);
            currEquipGrade = grade;
            currEquipID = equipid;
            // This fills names, grades, stats and materials, and through SetMakeButtonState and
            // ControlJJButton it also sets button states; the block below runs afterwards.
            LoadcurrEquipJJDetail(currEquipID, currEquipGrade);
            Transform backTrans = currWndObj.transform.FindChild("Cailiao_Back/xuexi");

            Transform syWnd = currWndObj.transform.FindChild("LeftBack/suoxu");
            syWnd.gameObject.SetActive(true);
            // Because this runs after LoadcurrEquipJJDetail, the states written here replace those
            // ControlJJButton chose. A learned recipe enables both buttons and hides the hint, and
            // an unlearned one disables both and shows it.
            if (xuexi)
            {
                backTrans.gameObject.SetActive(false);
                currWndObj.transform.FindChild("Cailiao_Back/xuexi").gameObject.SetActive(false);
                currWndObj.transform.FindChild("Button_JJ").GetComponent<AdButtonUpdate>().SetActiveState(true);
                currWndObj.transform.FindChild("Button_YBJJ").GetComponent<AdButtonUpdate>().SetActiveState(true);
            }
            else
            {
                backTrans.gameObject.SetActive(true);
                currWndObj.transform.FindChild("Cailiao_Back/xuexi").gameObject.SetActive(true);
                currWndObj.transform.FindChild("Button_JJ").GetComponent<AdButtonUpdate>().SetActiveState(false);
                currWndObj.transform.FindChild("Button_YBJJ").GetComponent<AdButtonUpdate>().SetActiveState(false);
            }
        }
        else
        {
            // Empty slot: the window just created is used, and every left-panel text is cleared so
            // no values from a previous item remain.
            currWndObj = LBManager.getInstance().cWndObj;

            Transform syWnd = currWndObj.transform.FindChild("LeftBack/suoxu");
            syWnd.gameObject.SetActive(false);
            Transform leftTrans = currWndObj.transform.FindChild("LeftBack");
            leftTrans.FindChild("dengji1").GetComponent<UILabel>().text = string.Empty;
            leftTrans.FindChild("dengji2").GetComponent<UILabel>().text = string.Empty;
            leftTrans.FindChild("info1").GetComponent<UILabel>().text = string.Empty;
            leftTrans.FindChild("info1_add").GetComponent<UILabel>().text = string.Empty;
            leftTrans.FindChild("info2").GetComponent<UILabel>().text = string.Empty;
            leftTrans.FindChild("info2_add").GetComponent<UILabel>().text = string.Empty;
            leftTrans.FindChild("info3").GetComponent<UILabel>().text = string.Empty;
            leftTrans.FindChild("info3_add").GetComponent<UILabel>().text = string.Empty;
            leftTrans.FindChild("info4").GetComponent<UILabel>().text = string.Empty;
            leftTrans.FindChild("info4_add").GetComponent<UILabel>().text = string.Empty;
            leftTrans.FindChild("info5").GetComponent<UILabel>().text = string.Empty;
            leftTrans.FindChild("info5_add").GetComponent<UILabel>().text = string.Empty;
            leftTrans.FindChild("Name1").GetComponent<UILabel>().text = string.Empty;
            leftTrans.FindChild("Name2").GetComponent<UILabel>().text = string.Empty;

            leftTrans.FindChild("jianhao1").GetComponent<UILabel>().text = string.Empty;
            leftTrans.FindChild("jianhao2").GetComponent<UILabel>().text = string.Empty;
            currWndObj.transform.FindChild("Cailiao_Back/xuexi").gameObject.SetActive(false);

            // The slot icon is reset only when the position is not Sort_0; the path is
            // "Equip_Back/Equip" plus the position number.
            if (currEquipPos != (int)EquipEntityManager.EquipSort.Sort_0)
            {
                currWndObj.transform.FindChild("Equip_Back/Equip" + currEquipPos + "/Icon").GetComponent<UISprite>().spriteName = "Null";
            }
            
            // Cells Cailiao1 to Cailiao6 match the six cells that SetMakeButtonState uses for
            // materials.
            for (int i = 1; i < 7; i++)
            {
                currWndObj.transform.FindChild("Cailiao_Back").FindChild("Cailiao" + i + "/Icon").GetComponent<UISprite>().spriteName = "Null";
                currWndObj.transform.FindChild("Cailiao_Back").FindChild("Cailiao" + i + "/shuliang").GetComponent<UILabel>().text = string.Empty;
            }
            currWndObj.transform.FindChild("Cailiao_Back").FindChild("xuexi").gameObject.SetActive(false);
        }

        mainWndObj = GameObject.Find("AdUI" + "_LB");
    }

    void LoadGmUI()
    {
    }

    /// <summary>
    /// Writes into "Cailiao_Back/xiaohao" under the parent of currWndObj, so callers must first
    /// point currWndObj at a direct child of the content window (JudgeGradeEquip uses LeftBack).
    /// </summary>
    void LoadExceedGradeUI(string text)
    {
        Transform cTrans = currWndObj.transform.parent.FindChild("Cailiao_Back/xiaohao");
        cTrans.GetComponent<UILabel>().text = text;
    }

    public void LoadPartnerdata()
    {
    }

    /// <summary>
    /// Refresh after data changes, for example after an upgrade result. It does nothing when no
    /// "AdUI_LB" object exists, and otherwise reloads all slot cells and then the current slot's
    /// detail for whichever mode currControltype records.
    /// </summary>
    public void UpdateCurrUI()
    {
        mainWndObj = GameObject.Find("AdUI" + "_LB");
        if (mainWndObj != null)
        {
            if ((int)NormalFunctionPanel.Normal_function.Normal_Qhqh == currControltype)
            {
                //更新装备数据
                getInstance().LoadEquipdata(currPartnerId);
                LoadEquipDetail(currEquipPos, currEquipGrade, currEquipID, 1);
                //刷新当前装备的强化界面
                getInstance().LoadcurrEquipBhDetail(currEquipID, currEquipGrade, currEquipPos);
            }
            else if (currControltype == (int)NormalFunctionPanel.Normal_function.Normal_Jj)
            {
                //更新装备数据
                getInstance().LoadEquipdata(currPartnerId);
                LoadEquipDetail(currEquipPos, currEquipGrade, currEquipID, 1);
                getInstance().LoadcurrEquipJJDetail(currEquipID, currEquipGrade);
            }
        }
    }

    /// <summary>
    /// Fills every slot cell for one role and makes it the current partner. Slots run from 1 up to,
    /// but not including, Sort_7. Partners are read from PartnerManager and the player from
    /// RoleManager, and the slot matching currEquipPos is remembered.
    /// </summary>
    public void LoadEquipdata(int roleid)
    {
        currPartnerId = roleid;
        int equipid;
        int qhgrade;
        int tempequippos = 0;
        int tempequipid = 0;
        int tempqhgrade = 1;
        // Despite its name, tempcurrgrade receives the partner family id or the player's school,
        // which LoadEquipDetail uses to choose a default item for empty slots.
        int tempcurrgrade = 1;
        int currhaveequip = 0;

        for (int i = 1; i <(int)EquipEntityManager.EquipSort.Sort_7; i++)
        {
            equipid = 0;
            qhgrade = 1;
            // Both gMySelfId and pm_Player identify the player, so only other ids take the partner
            // branch.
            if (roleid != GlobalObject.gMySelfId && roleid != (int)PartnerManager.Partner_Type.pm_Player)
            {
                PartnerManager.GetPartnerEquipid(roleid, i, ref equipid, ref qhgrade);

                if (i == currEquipPos)
                {
                    tempequipid = equipid;
                    tempqhgrade = qhgrade;
                    tempequippos = i;
                }
                tempcurrgrade = PartnerManager.GetPartnerFamilyid(roleid);
            }
            else
            {
                RoleManager.EquipInfoStru pInfo = new RoleManager.EquipInfoStru();
                RoleManager.getInstance().GetEquipStruByid(i, ref pInfo);
                equipid = pInfo.Equipid;
                qhgrade = pInfo.Strengthengrade;
                if (i == currEquipPos)
                {
                   tempequipid = equipid;
                   tempqhgrade = qhgrade;
                   tempequippos = i;
                }
                tempcurrgrade = RoleManager.getInstance().GetMyRoleSchool();
            }
            // Counts filled slots; with 6 or more the "OnekeyDress" button is hidden, and with
            // fewer it is shown. For example, 4 filled slots leave it visible.
            if (equipid != 0)
            {
                currhaveequip++;
            }
            LoadEquipDetail(i, qhgrade, equipid, tempcurrgrade);
        }
        // This runs after the loop, so an empty current slot leaves currEquipID at 0 even when
        // LoadEquipDetail substituted a default item for that slot.
        currEquipID = tempequipid;
        GameObject wndObj = LBManager.getInstance().cWndObj;
        if (currhaveequip >= 6)
        {
            // The button is toggled only when the prefab has an "OnekeyDress" child, so panels
            // without it are left alone.
            if (wndObj.transform.FindChild("OnekeyDress") != null)
            {
                wndObj.transform.FindChild("OnekeyDress").gameObject.SetActive(false);
            }
        }
        else
        {
            if (wndObj.transform.FindChild("OnekeyDress") != null)
            {
                wndObj.transform.FindChild("OnekeyDress").gameObject.SetActive(true);
            }
        }
    }

    void ControlJJButtonShow(int equipid)
    {
        if (jinjieWndObj == null)
        {
            return;
        }

        int jjsprid = 0;
        int jjnum = 0;

        EquipManager.GetJJMat3id(equipid, ref jjsprid, ref jjnum);
        int bagnum = BagManager.getInstance().GetPropNum(jjsprid);
        if (bagnum >= jjnum)
        {
            jinjieWndObj.SetActive(true);
        }
        else
        {
            jinjieWndObj.SetActive(false);
        }
    }

    void SetNameChoiceState()
    {
        int maxnum = 10;
        GameObject pobj;
        for (int i = 1; i < maxnum; i++)
        {
            pobj = GameObject.Find("Button_"+i);
            if (pobj)
            {
                if (i == currNamePos)
                {
                    pobj.transform.GetComponent<LabelChangeBg>().setSelect(true); 
                }
                else
                {
                    pobj.transform.GetComponent<LabelChangeBg>().setSelect(false); 
                }
            }
        }
    }

    /// <summary>
    /// Highlights the slot cell matching currEquipPos. Cells are found globally by the names
    /// "Equip_1" upward (below Sort_6), and names that are not in the scene are skipped.
    /// </summary>
    void SetEquipChoiceState()
    {
        int maxnum = (int)EquipEntityManager.EquipSort.Sort_6;
        GameObject pobj;
        for (int i = 1; i < maxnum; i++)
        {
            pobj = GameObject.Find("Equip_"+i);
            if (pobj)
            {
                Transform pTrans = pobj.transform.FindChild("B_panel_ty03");
                if (i == currEquipPos)
                {
                    pTrans.GetComponent<LabelChangeBg>().setSelect(true); 
                }
                else
                {
                    pTrans.GetComponent<LabelChangeBg>().setSelect(false); 
                }
            }
        }
    }

    /// <summary>
    /// Fills one slot cell "Equip{pos}" and returns quietly when the prefab has no such cell. An
    /// empty slot in the Normalqhshow view gets a default item from GetinitProEquip and gm set to
    /// true, so LeftEquipUpdate receives a placeholder id while the icon stays blank and the
    /// tooltip is off.
    /// </summary>
    void LoadEquipDetail(int pos, int qhgrade, int equipid, int school = 1)
    {
        Transform pWndTrans = LBManager.getInstance().cWndObj.transform.FindChild("Equip_Back");

        Transform pTrans = pWndTrans.FindChild("Equip" + pos);
        if (pTrans == null)
        {
            return;
        }

        if (pos == QhWndBtn.EquipSort)
        {
        }

        // The icon name is looked up before the branch but is used only when the slot holds an
        // item.
        string iconname = IconManager.getInstance().GetbagIconName(equipid);
        bool gm = false;
        if (equipid != 0)
        {
            pTrans.FindChild("Icon").GetComponent<UISprite>().spriteName = iconname;
            pTrans.GetComponent<RoleWndTooltip>().showTip = true;

            Transform pTrans2 = pTrans.FindChild("name");
            if (pTrans2 != null)
            {            
                pTrans.FindChild("name").GetComponent<UILabel>().text = EquipManager.GetEquipName(equipid);
            }
        }
        else
        {
            if (LBManager.getInstance().CurrWndType == (int)Normalfunciton.Normalqhshow)
            {
                gm = true;
                equipid = GetinitProEquip(pos, school);
            }
            pTrans.FindChild("Icon").GetComponent<UISprite>().spriteName = "Null";
            Transform pTrans2 = pTrans.FindChild("name");
            if (pTrans2 != null)
            {
                pTrans.FindChild("name").GetComponent<UILabel>().text = string.Empty;
            }
            pTrans.GetComponent<RoleWndTooltip>().showTip = false;
        }
        pTrans.GetComponent<LeftEquipUpdate>().SetEquipinfo(equipid, qhgrade, pos,gm);

        // For the current slot, the id and grade written here may be the placeholder chosen above;
        // LoadEquipdata later overwrites currEquipID with the raw id.
        if (pos == currEquipPos)
        {
            currEquipID = equipid;
            currEquipGrade = qhgrade;
        }
        pTrans.GetComponent<RoleWndTooltip>().SetWndPorp(equipid, pos, 1, currPartnerId);
    }

    /// <summary>
    /// Advancement detail for one item, and it returns if currWndObj was never set. The makeid
    /// learned flag is refreshed first because SetMakeButtonState and ControlJJButton rely on
    /// isXuexi through CheckXuexi.
    /// </summary>
    void LoadcurrEquipJJDetail(int equipid, int grade)
    {
        if (currWndObj == null)
        {
            return;
        }

        int makeid = EquipManager.getEquipInfo(equipid).makeid;
        bool xuexi = ScJnManager.getInstance().GetScJnStudy(makeid);
        isXuexi = xuexi;
        string iconname = EquipManager.getEquipInfo(equipid).icon;
        Transform mainWndObj = GameObject.Find("AdUI" + "_LB").transform;

        currWndObj.transform.FindChild("Cailiao_Back/xuexi").gameObject.SetActive(false);
        // No item: the slot icon, every LeftBack label and all six material cells are blanked, the
        // hint is hidden, and both buttons are disabled with the normal tooltip.
        if (equipid == 0)
        {
            currWndObj.transform.FindChild("LeftBack/suoxu").gameObject.SetActive(false);
            LBManager.getInstance().cWndObj.transform.FindChild("Equip_Back").FindChild("Equip" + currEquipPos).FindChild("Icon").GetComponent<UISprite>().spriteName = "Null";

            Transform cTrans = LBManager.getInstance().cWndObj.transform.FindChild("LeftBack");
            UILabel[] aLabel = cTrans.GetComponentsInChildren<UILabel>();
            for (int i = 0; i < aLabel.Length; i++)
            {
                aLabel[i].text = string.Empty;
            }

            cTrans = LBManager.getInstance().cWndObj.transform.FindChild("Cailiao_Back");
            for (int i = 1; i < 7; i++)
            {
                cTrans.FindChild("Cailiao" + i + "/Icon").GetComponent<UISprite>().spriteName = "Null";
                cTrans.FindChild("Cailiao" + i + "/shuliang").GetComponent<UILabel>().text = string.Empty;
                cTrans.FindChild("Cailiao" + i + "/Back").GetComponent<UISprite>().spriteName = "Null";
            }
            cTrans.FindChild("xuexi").gameObject.SetActive(!isXuexi);
            if (equipid == 0)
            {
                cTrans.FindChild("xuexi").gameObject.SetActive(false);
            }
            currWndObj.transform.FindChild("Button_JJ").GetComponent<AdButtonUpdate>().SetActiveState(false);
            currWndObj.transform.FindChild("Button_YBJJ").GetComponent<AdButtonUpdate>().SetActiveState(false);

            currWndObj.transform.FindChild("Button_JJ").GetComponent<AdButtonUpdate>().tooltiptype = (int)JuqingManager.Jq_Type.Jt_normal;
            currWndObj.transform.FindChild("Button_YBJJ").GetComponent<AdButtonUpdate>().tooltiptype = (int)JuqingManager.Jq_Type.Jt_normal;
        }
        else
        {
            currWndObj.transform.FindChild("LeftBack/suoxu").gameObject.SetActive(true);
            LBManager.getInstance().cWndObj.transform.FindChild("Equip_Back").FindChild("Equip" + currEquipPos).FindChild("Icon").GetComponent<UISprite>().spriteName = iconname;            
            // The result item id comes from EquipManager.GetJJID, and the left and right columns
            // then show the source and the result.
            int newequipid = EquipManager.GetJJID(equipid);

            SetLeftrightIcon("SrcQhEquip", equipid, grade);
            // Result grade is the current grade minus 5, floored at 1: grade 12 gives 7, and grade
            // 4 gives 1.
            int newgrage = grade - 5 < 1 ? 1 : grade - 5;
            SetLeftrightIcon("NewQhEquip", newequipid, newgrage);

            SetMakeButtonState(currWndObj, equipid);
        }
    }

    /// <summary>
    /// Lists the required materials and computes the shortfall cost. qhjj true uses GetMatnum with
    /// IconTooltips, and false uses GetScJnMatnum with JjItemUpdate. List entry i fills cell
    /// Cailiao{i+1}, so the lists must hold at most six entries for every cell to exist.
    /// </summary>
    void SetMakeButtonState(GameObject wndobj,int equipid,bool qhjj = true)
    {
        string cpath =  "Data";
        List<int> matidlist = new List<int>();
        List<int> matnumlist = new List<int>();
        //强化或升级类型
        if (qhjj)
        {
            EquipManager.GetMatnum(equipid, ref matidlist, ref matnumlist);
        }
        else
        {
            EquipManager.GetScJnMatnum(equipid, ref matidlist, ref matnumlist);
        }
        //清除所有原始关联
        for (int i = 0; i < 6; i++)
        {
            
            Transform ctrans = wndobj.transform.FindChild("Cailiao_Back" +  "/Cailiao" + (i + 1));
            ctrans.FindChild("Back").GetComponent<UISprite>().spriteName = "Null";
            Transform mattrans = ctrans.FindChild("Icon");
            mattrans.GetComponent<UISprite>().spriteName = "Null";
            mattrans = ctrans.FindChild("shuliang");
            mattrans.GetComponent<UILabel>().text = string.Empty;
        }
        needyuanbao = 0;
        for (int i = 0; i < matidlist.Count;i++ )
        {
            // A zero id leaves its cell blank, but the following entries keep their own positions,
            // so gaps can appear.
            if (matidlist[i] != 0)
            {
                Transform ctrans = wndobj.transform.FindChild("Cailiao_Back" + "/Cailiao" + (i + 1));
                ctrans.FindChild("Back").GetComponent<UISprite>().spriteName = "B_panel_icon0";
                Transform mattrans = ctrans.FindChild("Icon");
                if (qhjj)
                {
                    // The tooltip component is added only when missing, so repeated refreshes
                    // reuse one component per cell.
                    if (!mattrans.GetComponent<IconTooltips>())
                    {
                        mattrans.gameObject.AddComponent<IconTooltips>();
                    }
                    mattrans.GetComponent<IconTooltips>().itemid = matidlist[i];
                    ctrans.GetComponent<JJMatUpdate>().SetLdMatProp(matidlist[i],1);
                }
                else
                {
                    if (!mattrans.GetComponent<JjItemUpdate>())
                    {
                        mattrans.gameObject.AddComponent<JjItemUpdate>();
                    }
                    mattrans.GetComponent<JjItemUpdate>().itemid = matidlist[i];
                }
                string iconname = IconManager.getInstance().GetbagIconName(matidlist[i]);
                mattrans.GetComponent<UISprite>().spriteName = iconname;
                mattrans = ctrans.FindChild("shuliang");
                int haveitemnum = BagManager.getInstance().GetPropNum(matidlist[i]);
                // Label reads "have/need" and turns green when the bag holds enough and red
                // otherwise.
                mattrans.GetComponent<UILabel>().text = haveitemnum + "/" + matnumlist[i];
                if (haveitemnum >= matnumlist[i])
                {
                    mattrans.GetComponent<UILabel>().color = Color.green;
                }
                else
                {
                    mattrans.GetComponent<UILabel>().color = Color.red;
                }


                // Cost per material is its item rate times the missing count, never negative. For
                // example, with need 5, have 2 and rate 10 it adds 30, and with have 8 it adds 0.
                int itemrate = ItemManager.GetItemRate(matidlist[i]);
                haveitemnum = haveitemnum > matnumlist[i] ? matnumlist[i] : haveitemnum;
                int needitemnum = (matnumlist[i] - haveitemnum) > 0 ? (matnumlist[i] - haveitemnum) : 0;

                needyuanbao = needyuanbao + itemrate * needitemnum;
            }
        }

        Transform ybTrans = wndobj.transform.FindChild("Button_YBJJ");
        Transform tqTrans = wndobj.transform.FindChild("Button_JJ");
        // The total goes to DetailUpdate on Button_YBJJ in strengthening-material mode, or to
        // ScJiUpdate on Button_JJ in the other mode, along with the id from
        // EquipManager.GetLastEquipid.
        if (qhjj)
        {
            ybTrans.GetComponent<DetailUpdate>().needyuanbao = needyuanbao;
        }
        else
        {
            int eqid = EquipManager.GetLastEquipid(equipid);
            tqTrans.GetComponent<ScJiUpdate>().needyuanbao = needyuanbao;
            tqTrans.GetComponent<ScJiUpdate>().equipid = eqid;
        }
        
        ControlJJButton(wndobj);
    }

    /// <summary>
    /// Chooses which advance button is usable. pwndobj is replaced with LBManager's window, so
    /// these are always that window's buttons even when the popup called in. Failing JudgecurrGrade
    /// (recipe unlearned or level too low) disables both with the Jt_notzs_dj tooltip. Otherwise a
    /// zero shortfall enables only the plain button, and a positive one enables only the paid
    /// button.
    /// </summary>
    void ControlJJButton(GameObject pwndobj)
    {
        pwndobj = LBManager.getInstance().cWndObj;
        Transform ybTrans = pwndobj.transform.FindChild("Button_YBJJ");
        Transform tqTrans = pwndobj.transform.FindChild("Button_JJ");
        ybTrans.GetComponent<DetailUpdate>().equipid = currEquipID;
        tqTrans.GetComponent<ScJiUpdate>().equipid = currEquipID;

        //等级不符合
        if (!JudgecurrGrade(currEquipID))
        {
            ybTrans.GetComponent<AdButtonUpdate>().SetActiveState(false);
            ybTrans.GetComponent<AdButtonUpdate>().bgid = currEquipID;
            ybTrans.GetComponent<AdButtonUpdate>().tooltiptype = (int)JuqingManager.Jq_Type.Jt_notzs_dj;
            tqTrans.GetComponent<AdButtonUpdate>().SetActiveState(false);
            tqTrans.GetComponent<AdButtonUpdate>().bgid = currEquipID;
            tqTrans.GetComponent<AdButtonUpdate>().tooltiptype = (int)JuqingManager.Jq_Type.Jt_notzs_dj;
            return;
        }

        // needyuanbao must already hold the total from SetMakeButtonState; calling this alone uses
        // whatever value was left there.
        if (needyuanbao == 0)
        {
            ybTrans.GetComponent<AdButtonUpdate>().SetActiveState(false);
            tqTrans.GetComponent<AdButtonUpdate>().SetActiveState(true);

            tqTrans.GetComponent<AdButtonUpdate>().tooltiptype = (int)JuqingManager.Jq_Type.Jt_normal;
            ybTrans.GetComponent<AdButtonUpdate>().tooltiptype = (int)JuqingManager.Jq_Type.Jt_normal;
        }
        else
        {
            tqTrans.GetComponent<AdButtonUpdate>().SetActiveState(false);
            tqTrans.GetComponent<AdButtonUpdate>().tooltiptype = (int)JuqingManager.Jq_Type.Jt_notcl_mats; 
            ybTrans.GetComponent<AdButtonUpdate>().SetActiveState(true);
            ybTrans.GetComponent<AdButtonUpdate>().tooltiptype = (int)JuqingManager.Jq_Type.Jt_normal;
        }
        CheckXuexi();
    }

    /// <summary>
    /// Has a side effect as well as a result: when the recipe is unlearned it shows the hint and
    /// disables both buttons on currWndObj, so currWndObj must be the content window.
    /// </summary>
    bool CheckXuexi()
    {
        if (!isXuexi)
        {
            currWndObj.transform.FindChild("Cailiao_Back/xuexi").gameObject.SetActive(true);
            currWndObj.transform.FindChild("Button_JJ").GetComponent<AdButtonUpdate>().SetActiveState(false);
            currWndObj.transform.FindChild("Button_YBJJ").GetComponent<AdButtonUpdate>().SetActiveState(false);
            return isXuexi;
        }
        return true;
    }

    /// <summary>
    /// Only "SrcQhEquip" and "NewQhEquip" are handled; any other name changes nothing. The source
    /// column also fills the stat rows through SetEquipJJinfo.
    /// </summary>
    void SetLeftrightIcon(string pwndname, int equipid, int grade)
    {
        Transform currTrans = currWndObj.transform.FindChild(pwndname);
        Transform leftTrans = LBManager.getInstance().cWndObj.transform.FindChild("LeftBack");

        if ("SrcQhEquip" == pwndname)
        {
            // whiteStr and the closing "[-]" wrap the grade text in an NGUI colour tag.
            leftTrans.FindChild("dengji1").GetComponent<UILabel>().text = GlobalObject.whiteStr + string.Empty + GetQhGradeName(grade) + "级" + "[-]";
            leftTrans.FindChild("Name1").GetComponent<UILabel>().text = EquipManager.GetEquipName(equipid);
            SetEquipJJinfo(equipid);
        }
        else if ("NewQhEquip" == pwndname)
        {
            leftTrans.FindChild("dengji2").GetComponent<UILabel>().text = GetQhGradeName(grade) + "级";
            leftTrans.FindChild("Name2").GetComponent<UILabel>().text = EquipManager.GetEquipName(equipid);
        }
    }

    /// <summary>
    /// Writes one popup stat row "prop{sort}", and does nothing if the popup is closed or the row
    /// does not exist.
    /// </summary>
    void SetScJJProp(int sort, string showtext)
    {
        if (scJjwndObj == null)
        {
            return;
        }
        Transform ptrans = scJjwndObj.transform.FindChild("prop" + sort);
        if (ptrans != null)
        {
            ptrans.GetComponent<UILabel>().text = showtext;
        }

    }

    /// <summary>
    /// Writes "name:src" and " +diff", where diff is upvalue minus srcvalue; for example src 100
    /// and up 130 give "+30". An empty name clears the row, and any filled row also sets both arrow
    /// labels.
    /// </summary>
    void SetJJProp(int sort, string name, int srcvalue, int upvalue)
    {
        Transform ptrans = LBManager.getInstance().cWndObj.transform.FindChild("LeftBack");
        if (ptrans != null)
        {
            if (name != string.Empty)
            {
                upvalue -= srcvalue;
                ptrans.FindChild("info" + sort + "_add").GetComponent<UILabel>().text = " +" + upvalue;
                ptrans.FindChild("info" + sort).GetComponent<UILabel>().text = name + ":" + srcvalue;

                ptrans.FindChild("jianhao1").GetComponent<UILabel>().text = "→";
                ptrans.FindChild("jianhao2").GetComponent<UILabel>().text = "→";
            }
            else
            {                
                ptrans.FindChild("info" + sort + "_add").GetComponent<UILabel>().text = string.Empty;
                ptrans.FindChild("info" + sort).GetComponent<UILabel>().text = string.Empty;            
            }
        }
    }

    /// <summary>
    /// Popup stat preview from the bag copy of the item. The shown grade is the bag grade minus 5,
    /// floored at 1, and the lookup grade adds GetIntensify on top; for example, bag grade 8 with
    /// intensify 2 shows 3 and looks up grade 5. Rows fill from prop1 in order, and only for
    /// non-zero base stats.
    /// </summary>
    void SetEquipSCJJ(int equipid)
    {
        if (scJjwndObj == null)
        {
            return;
        }

        BagManager.PropStru pbagfo = BagManager.getInstance().GetBagEquipInfobyid(equipid);
        int i = 1;
        int inten = EquipManager.GetIntensify(equipid);

        int upgrade = pbagfo.qhgrade - 5 < 1 ? 1 : pbagfo.qhgrade - 5;

        Transform ptrans = scJjwndObj.transform.FindChild("grade");
        ptrans.GetComponent<UILabel>().text = upgrade + "级";
        upgrade = upgrade + inten;

        if (pbagfo.Maxlife != 0)
        {
            int upvalue = GetUpgradeValue(equipid, upgrade, (int)UpdateProp.UPDATE_MAXLIFE);
            SetScJJProp(i, "生命上限" + ":" + upvalue);
            i++;
        }
        if (pbagfo.Physicattack != 0)
        {
            int upvalue = GetUpgradeValue(equipid, upgrade, (int)UpdateProp.UPDATE_WLATTACK);
            SetScJJProp(i, "物理攻击" + ":" + upvalue);
            i++;
        }
        if (pbagfo.Physicdefense != 0)
        {
            int upvalue = GetUpgradeValue(equipid, upgrade, (int)UpdateProp.UPDATE_WLDEFENSE);
            SetScJJProp(i, "物理防御" + ":" + upvalue);
            i++;
        }
        if (pbagfo.Magicattack != 0)
        {
            int upvalue = GetUpgradeValue(equipid, upgrade, (int)UpdateProp.UPDATE_FSATTACK);
            SetScJJProp(i, "法术攻击" + ":" + upvalue);
            i++;
        }
        if (pbagfo.Magicdefense != 0)
        {
            int upvalue = GetUpgradeValue(equipid, upgrade, (int)UpdateProp.UPDATE_FSDEFENSE);
            SetScJJProp(i, "法术防御" + ":" + upvalue);
            i++;
        }
    }

    /// <summary>
    /// Stat preview for advancement. Values come from the equipped entry for currPartnerId and
    /// currEquipPos, while equipid only gates the call and, offset by 100, supplies the intensify
    /// value and the table values. Rows are numbered in the order the non-zero stats are met.
    /// </summary>
    void SetEquipJJinfo(int equipid)
    {
        if (equipid == 0)
        {
            return;
        }
        for (int i = 1; i < 6; i++)
        {            
            SetJJProp(i, string.Empty, 0, 0);
        }

        int localpartnerid = currPartnerId == GlobalObject.gMySelfId ? (int)PartnerManager.Partner_Type.pm_Player : currPartnerId;

        PartnerManager.EquipInfoStru eqinfo = PartnerManager.GetPartnerEquipinfo(localpartnerid, currEquipPos);
        int index = 1;
        equipid = equipid + 100;

        //如果当前强化等级超过原装备表强化等级，则进化装备的强化等级提升 装备强化等级-提升值

        int inten = EquipManager.GetIntensify(equipid);

        // Same floor as the result grade: Strengthengrade 12 gives 7 and 3 gives 1, before
        // GetIntensify is added.
        int upgrade = eqinfo.Strengthengrade - 5 < 1 ? 1 : eqinfo.Strengthengrade - 5;

        upgrade = upgrade + inten;


        if (eqinfo.Maxlife != 0)
        {
            int upvalue = GetUpgradeValue(equipid, upgrade, (int)UpdateProp.UPDATE_MAXLIFE);
            SetJJProp(index, "生命上限", eqinfo.Maxlife, upvalue);
            index++;
        }
        if (eqinfo.Physicattack != 0)
        {
            int upvalue = GetUpgradeValue(equipid, upgrade, (int)UpdateProp.UPDATE_WLATTACK);
            SetJJProp(index, "物理攻击", eqinfo.Physicattack, upvalue);
            index++;
        }
        if (eqinfo.Physicdefense != 0)
        {
            int upvalue = GetUpgradeValue(equipid, upgrade, (int)UpdateProp.UPDATE_WLDEFENSE);
            SetJJProp(index, "物理防御", eqinfo.Physicdefense, upvalue);
            index++;
        }
        if (eqinfo.Magicattack != 0)
        {
            int upvalue = GetUpgradeValue(equipid, upgrade, (int)UpdateProp.UPDATE_FSATTACK);
            SetJJProp(index, "法术攻击", eqinfo.Magicattack, upvalue);
            index++;
        }
        if (eqinfo.Magicdefense != 0)
        {
            int upvalue = GetUpgradeValue(equipid, upgrade, (int)UpdateProp.UPDATE_FSDEFENSE);
            SetJJProp(index, "法术防御", eqinfo.Magicdefense, upvalue);
            index++;
        }
        if (eqinfo.Hitgrade != 0)
        {
            int upvalue = GetUpgradeValue(equipid, upgrade, (int)UpdateProp.UPDATE_MZGRADE);
            SetJJProp(index, "命中等级", eqinfo.Hitgrade, upvalue);
            index++;
        }
        if (eqinfo.Parrygrade != 0)
        {
            int upvalue = GetUpgradeValue(equipid, upgrade, (int)UpdateProp.UPDATE_GDGRADE);
            SetJJProp(index, "格挡等级", eqinfo.Parrygrade, upvalue);
            index++;
        }
        if (eqinfo.Critgrade != 0)
        {
            int upvalue = GetUpgradeValue(equipid, upgrade, (int)UpdateProp.UPDATE_BJGRADE);
            SetJJProp(index, "暴击等级", eqinfo.Critgrade, upvalue);
            index++;
        }
        if (eqinfo.Dodgegrade != 0)
        {
            int upvalue = GetUpgradeValue(equipid, upgrade, (int)UpdateProp.UPDATE_SBGRADE);
            SetJJProp(index, "闪避等级", eqinfo.Dodgegrade, upvalue);
            index++;
        }
        if (eqinfo.Wardgrade != 0)
        {
            int upvalue = GetUpgradeValue(equipid, upgrade, (int)UpdateProp.UPDATE_ZJGRADE);
            SetJJProp(index, "招架等级", eqinfo.Wardgrade, upvalue);
            index++;
        }
        if (eqinfo.Crigrade != 0)
        {
            int upvalue = GetUpgradeValue(equipid, upgrade, (int)UpdateProp.UPDATE_BSGRADE);
            SetJJProp(index, "必杀等级", eqinfo.Crigrade, upvalue);
            index++;
        }
        if (eqinfo.Toughgrade != 0)
        {
            int upvalue = GetUpgradeValue(equipid, upgrade, (int)UpdateProp.UPDATE_RXGRADE);
            SetJJProp(index, "韧性等级", eqinfo.Toughgrade, upvalue);
            index++;
        }
        if (eqinfo.Wreckgrade != 0)
        {
            int upvalue = GetUpgradeValue(equipid, upgrade, (int)UpdateProp.UPDATE_PJGRADE);
            SetJJProp(index, "破击等级", eqinfo.Wreckgrade, upvalue);
            index++;
        }
        // Rows from index up to 5 are blanked; for example, two stats leave index at 3, so rows 3,
        // 4 and 5 are cleared.
        if (index < 6)
        {
            SetJJProp(5, string.Empty, 0, 0);
        }
        if (index < 5)
        {
            SetJJProp(4, string.Empty, 0, 0);
        }
        if (index < 4)
        {
            SetJJProp(3, string.Empty, 0, 0);
        }
        if (index < 3)
        {
            SetJJProp(2, string.Empty, 0, 0);
        }
        if (index < 2)
        {
            SetJJProp(1, string.Empty, 0, 0);
        }
    }

    //判断当前装备进化等级是否已满足
    bool JudgecurrGrade(int equipid)
    {
        // The recipe check comes first and disables the buttons as a side effect, so an unlearned
        // recipe is reported through the same false result as a level shortfall. Otherwise the
        // required level from GetJJGradeNeed is compared with the main role level for the player,
        // or with the partner level for a partner.
        if (!CheckXuexi())
        {
            return false;
        }

        int needgrade = EquipManager.GetJJGradeNeed(equipid);
        int localpartnerid = getInstance().currPartnerId;
        int currgrade = localpartnerid == GlobalObject.gMySelfId || localpartnerid == (int)PartnerManager.Partner_Type.pm_Player ? RoleManager.getInstance().GetMainRoleGrade()
            : PartnerManager.getPartnerLevel(localpartnerid);
        if (currgrade < needgrade)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Entry used when a slot is chosen: it refreshes the slot highlight, then loads the
    /// strengthening or the advancement detail according to currControltype; any other mode only
    /// updates the highlight.
    /// </summary>
    public void LoadEquipQhJJDetail(int equipid, int grade, int pos, bool gm = false)
    {
        SetEquipChoiceState();
        if (currControltype == (int)NormalFunctionPanel.Normal_function.Normal_Qhqh)
        {
            LoadcurrEquipBhDetail(equipid, grade, pos, gm);
        }
        else if (currControltype == (int)NormalFunctionPanel.Normal_function.Normal_Jj)
        {
            LoadcurrEquipJJDetail(equipid, grade);
        }
    }

    /// <summary>
    /// Strengthening detail. JudgeGradeEquip returns false only in purchase mode, and at the level
    /// cap it returns true, so the rest still runs. XHstate is true only when the main role level
    /// exceeds the item grade: role 30 with grade 30 gives false, which shows the cap text and
    /// disables Button_QH with LabelUp shown.
    /// </summary>
    public void LoadcurrEquipBhDetail(int equipid, int grade, int pos, bool gm = false)
    {
        if (!JudgeGradeEquip(equipid, grade, gm))
        {
            return;
        }
        bool XHstate = RoleManager.getInstance().GetMainRoleGrade() > grade;
        LBManager.getInstance().cWndObj.transform.FindChild("Button_QH").GetComponent<AdButtonUpdate>().SetActiveState(XHstate);
        Transform ptrans = LBManager.getInstance().cWndObj.transform.FindChild("Cailiao_Back/Cailiao1");
        string iconname = IconManager.getInstance().GetbagIconName(equipid);
        ptrans.FindChild("Icon").GetComponent<UISprite>().spriteName = iconname;

        ptrans = LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/dengji1");
        ptrans.GetComponent<UILabel>().text = "(" + GetQhGradeName(grade) + "级)";

        ptrans = LBManager.getInstance().cWndObj.transform.FindChild("Button_QH");
        int outer = EquipManager.getEquipInfo(equipid).outer;
        // Price is for the next grade (grade + 1) at this slot and outer value, and it is stored
        // both on the window's DetailUpdate and on Button_QH's.
        int money = QhtxtManager.getInstance().GetQhEquipMony(grade + 1, pos, outer);
        currWndObj = LBManager.getInstance().cWndObj;
        // A DetailUpdate is added to the content window only if missing, so repeated loads keep
        // one component.
        if (!currWndObj.GetComponent<DetailUpdate>())
        {
            currWndObj.AddComponent<DetailUpdate>();
        }
        currWndObj.GetComponent<DetailUpdate>().needtongqian = money;
        currWndObj.GetComponent<DetailUpdate>().equipid = equipid;
        ptrans = LBManager.getInstance().cWndObj.transform.FindChild("Cailiao_Back");

        ptrans = ptrans.FindChild("xiaohao");
        if (currControltype == (int)NormalFunctionPanel.Normal_function.Normal_Qhqh)
        {
            if (XHstate)
            {
                ptrans.GetComponent<UILabel>().text = "强化费用" + "  " + GlobalObject.whiteStr + money + "[-]";
            }
            else
            {
                ptrans.GetComponent<UILabel>().text = "已达当前最高等级";
                LBManager.getInstance().cWndObj.transform.FindChild("Button_QH").GetComponent<AdButtonUpdate>().SetActiveState(false);
                LBManager.getInstance().cWndObj.transform.FindChild("Button_QH/LabelUp").gameObject.SetActive(true);
            }
            LBManager.getInstance().cWndObj.transform.FindChild("Button_QH").GetComponent<DetailUpdate>().needtongqian = money;
        }
        ptrans = LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/Name1");
        ptrans.GetComponent<UILabel>().text = EquipManager.GetEquipName(equipid);

        int[] proparray = new int[]{ 
            (int)UpdateProp.UPDATE_MAXLIFE, (int)UpdateProp.UPDATE_WLATTACK, (int)UpdateProp.UPDATE_WLDEFENSE, (int)UpdateProp.UPDATE_FSATTACK, (int)UpdateProp.UPDATE_FSDEFENSE,
            (int)UpdateProp.UPDATE_MZGRADE, (int)UpdateProp.UPDATE_GDGRADE, (int)UpdateProp.UPDATE_BJGRADE,(int)UpdateProp.UPDATE_SBGRADE, (int)UpdateProp.UPDATE_ZJGRADE, 
            (int)UpdateProp.UPDATE_BSGRADE,(int)UpdateProp.UPDATE_RXGRADE, (int)UpdateProp.UPDATE_PJGRADE
        };

        int index = 0;
        List<int> proplist = new List<int>();

        // Fills the stat rows last, and SetEquipProp turns the header labels on again, even after
        // JudgeGradeEquip hid them at the cap.
        SetEquipPropInfo(currWndObj,equipid);
    }

    void setEquipInfo(GameObject currWnd,int prop, int equipid, int addValue,int i)
    {
        string info = string.Empty;
        string value = string.Empty;
        switch (prop)
            {
                case (int)UpdateProp.UPDATE_MAXLIFE:
                    info = "生命 ：" + EquipManager.getEquipInfo(equipid).maxlife;
                    value = "+" + addValue;
                    break;
                case (int)UpdateProp.UPDATE_WLATTACK:
                    info = "物理攻击 ：" + EquipManager.getEquipInfo(equipid).wlattack;
                    value = "+" + addValue; ;
                    break;
                case (int)UpdateProp.UPDATE_WLDEFENSE:
                    info = "物理防御 ：" + EquipManager.getEquipInfo(equipid).wldefense;
                    value = "+" + addValue;
                    break;
                case (int)UpdateProp.UPDATE_FSATTACK:
                    info = "法术攻击 ：" + EquipManager.getEquipInfo(equipid).fsattack;
                    value = "+" + addValue;
                    break;
                case (int)UpdateProp.UPDATE_FSDEFENSE:
                    info = "法术防御 ：" + EquipManager.getEquipInfo(equipid).fsdefense;
                    value = "+" + addValue;
                    break;
                case (int)UpdateProp.UPDATE_MZGRADE:
                    info = "命中等级 ：" + EquipManager.getEquipInfo(equipid).mzgrade;
                    value = "+" + addValue;
                    break;
                case (int)UpdateProp.UPDATE_GDGRADE:
                    info = "格挡等级 ：" + EquipManager.getEquipInfo(equipid).gdgrade;
                    value = "+" + addValue;
                    break;
                case (int)UpdateProp.UPDATE_BJGRADE:
                    info = "暴击等级 ：" + EquipManager.getEquipInfo(equipid).bjgrade;
                    value = "+" + addValue;
                    break;
                case (int)UpdateProp.UPDATE_SBGRADE:
                    info = "闪避等级 ：" + EquipManager.getEquipInfo(equipid).sbgrade;
                    value = "+" + addValue;
                    break;
                case (int)UpdateProp.UPDATE_ZJGRADE:
                    info = "招架等级 ：" + EquipManager.getEquipInfo(equipid).zjgrade;
                    value = "+" + addValue;
                    break;
                case (int)UpdateProp.UPDATE_BSGRADE:
                    info = "必杀等级 ：" + EquipManager.getEquipInfo(equipid).bsgrade;
                    value = "+" + addValue;
                    break;
                case (int)UpdateProp.UPDATE_RXGRADE:
                    info = "韧性等级 ：" + EquipManager.getEquipInfo(equipid).rxgrade;
                    value = "+" + addValue;
                    break;
                case (int)UpdateProp.UPDATE_PJGRADE:
                    info = "破击等级 ：" + EquipManager.getEquipInfo(equipid).pjgrade;
                    value = "+" + addValue;
                    break;
            }

        currWndObj.transform.parent.FindChild("LeftBack/Info" + (i) + "").GetComponent<UILabel>().text = info;
        currWndObj.transform.parent.FindChild("LeftBack/Info" + i + "_add").GetComponent<UILabel>().text = value;
    }

    /// <summary>
    /// Prepares Button_QH and decides the display mode. currWndObj is set to the "AdUI_LB" root,
    /// the button is flagged with ifgm, and its title sprite is reset to the strengthening one.
    /// Purchase mode loads the default item and its price, enables the button with the purchase
    /// title and returns false; at or above the main role's level it shows the cap state and
    /// returns true.
    /// </summary>
    bool JudgeGradeEquip(int equipid, int grade, bool ifgm)
    {
        currWndObj = GameObject.Find("AdUI" + "_LB");
        LBManager.getInstance().cWndObj.transform.FindChild("Button_QH").GetComponent<DetailUpdate>().isNull = ifgm;
        LBManager.getInstance().cWndObj.transform.FindChild("Button_QH/Background").GetComponent<UISprite>().spriteName = "B_title_qiangh";
        if (ifgm)
        {         
            LoadGmdata(equipid);
            LBManager.getInstance().cWndObj.transform.FindChild("Button_QH").GetComponent<AdButtonUpdate>().SetActiveState(true);
            LBManager.getInstance().cWndObj.transform.FindChild("Button_QH/Background").GetComponent<UISprite>().spriteName = "B_title_goum";
            return false;
        }

        if (RoleManager.getInstance().GetMainRoleGrade() <= grade)
        {
            DestoryCurrWndObj();
            // currWndObj becomes LeftBack so that LoadExceedGradeUI's parent lookup reaches the
            // content window.
            currWndObj = LBManager.getInstance().cWndObj.transform.FindChild("LeftBack").gameObject;
            currWndObj.transform.FindChild("Name1").GetComponent<UILabel>().text = EquipManager.GetEquipName(equipid);
            currWndObj.transform.FindChild("dengji1").GetComponent<UILabel>().text = GetQhGradeName(grade) + "级";
            currWndObj.transform.parent.FindChild("LeftBack/dqshuxing").gameObject.SetActive(false);
            currWndObj.transform.parent.FindChild("LeftBack/qhshuxing").gameObject.SetActive(false);
            LoadExceedGradeUI("已达当前最高等级");
            LBManager.getInstance().cWndObj.transform.FindChild("Button_QH").GetComponent<AdButtonUpdate>().SetActiveState(false);
            return true;
        }
        return true;
    }

    /// <summary>
    /// Purchase display for an empty slot. When equipid is 0, a default item is chosen for
    /// currEquipPos and the school (partner family id or the player's school). Its icon, a grade-1
    /// label, its name and its price are shown, the price is stored on Button_QH, and all five info
    /// rows are blanked in every column.
    /// </summary>
    void LoadGmdata(int equipid)
    {
        LoadGmUI();

        if (equipid == 0)
        {
            int school = 1;
            if (currPartnerId != GlobalObject.gMySelfId)
            {
                school = PartnerManager.GetPartnerFamilyid(currPartnerId);
            }
            else
            {
                school = RoleManager.getInstance().GetMyRoleSchool();
            }
            equipid = getInstance().GetinitProEquip(currEquipPos, school);
        }
        currWndObj = GameObject.Find("AdUI" + "_LB");
        Transform ptrans = LBManager.getInstance().cWndObj.transform.FindChild("Cailiao_Back/Cailiao1" +  "/Icon");
        string iconname = IconManager.getInstance().GetbagIconName(equipid);
        ptrans.GetComponent<UISprite>().spriteName = iconname;

        ptrans = LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/dengji1");
        ptrans.GetComponent<UILabel>().text = "(" + GetQhGradeName(1) + "级)";
        LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/Info1").GetComponent<UILabel>().text = string.Empty;
        LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/Info2").GetComponent<UILabel>().text = string.Empty;
        LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/Info3").GetComponent<UILabel>().text = string.Empty;
        LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/Info4").GetComponent<UILabel>().text = string.Empty;
        LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/Info5").GetComponent<UILabel>().text = string.Empty;

        LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/Info1_value").GetComponent<UILabel>().text = string.Empty;
        LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/Info2_value").GetComponent<UILabel>().text = string.Empty;
        LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/Info3_value").GetComponent<UILabel>().text = string.Empty;
        LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/Info4_value").GetComponent<UILabel>().text = string.Empty;
        LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/Info5_value").GetComponent<UILabel>().text = string.Empty;

        LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/Info1_add").GetComponent<UILabel>().text = string.Empty;
        LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/Info2_add").GetComponent<UILabel>().text = string.Empty;
        LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/Info3_add").GetComponent<UILabel>().text = string.Empty;
        LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/Info4_add").GetComponent<UILabel>().text = string.Empty;
        LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/Info5_add").GetComponent<UILabel>().text = string.Empty;

        ptrans = LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/Name1");
        ptrans.GetComponent<UILabel>().text = EquipManager.GetEquipName(equipid);
        ptrans = currWndObj.transform.parent.FindChild("Cailiao_Back/xiaohao");
        int equipprice = EquipManager.GetEquipPrice(equipid);
        // The price goes into DetailUpdate.needtongqian and the item id into DetailUpdate.equipid,
        // so the button acts on the default item rather than on id 0.
        LBManager.getInstance().cWndObj.transform.FindChild("Button_QH").GetComponent<DetailUpdate>().needtongqian = equipprice;
        LBManager.getInstance().cWndObj.transform.FindChild("Button_QH" ).GetComponent<DetailUpdate>().equipid = equipid;
        LBManager.getInstance().cWndObj.transform.FindChild("Cailiao_Back/xiaohao" ).GetComponent<UILabel>().text = "需花费" + equipprice + "铜钱";
        LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/dqshuxing").gameObject.SetActive(false);
        LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/qhshuxing").gameObject.SetActive(false);

        // The slot highlight is refreshed last so the chosen cell stays marked after the labels
        // change.
        SetEquipChoiceState();
    }

    /// <summary>
    /// Strengthening stat preview for the equipped entry at currEquipPos. Each non-zero stat is
    /// compared with its value at Strengthengrade + GetIntensify + 1; for example, grade 10 with
    /// intensify 0 looks up grade 11. Rows are filled in the fixed order below, which differs from
    /// SetEquipJJinfo's order.
    /// </summary>
    void SetEquipPropInfo(GameObject pObj,int equipid)
    {
        int localpartnerid = currPartnerId == GlobalObject.gMySelfId ? (int)PartnerManager.Partner_Type.pm_Player : currPartnerId;
        PartnerManager.EquipInfoStru eqinfo = PartnerManager.GetPartnerEquipinfo(localpartnerid, currEquipPos);

        for (int i = 1; i < 6; i++)
        {
            SetEquipProp(pObj.transform, 3, string.Empty, 0, 0);
        }
        int index = 1;
        int inten = EquipManager.GetIntensify(equipid) + 1;
        if (eqinfo.Maxlife != 0)
        {
            int upvalue = GetUpgradeValue(equipid, eqinfo.Strengthengrade + inten, (int)UpdateProp.UPDATE_MAXLIFE);
            SetEquipProp(pObj.transform, index, "[FFAA00]生命上限:[-]", eqinfo.Maxlife, upvalue);
            index++;
        }
        if (eqinfo.Physicattack != 0)
        {
            int upvalue = GetUpgradeValue(equipid, eqinfo.Strengthengrade + inten, (int)UpdateProp.UPDATE_WLATTACK);
            SetEquipProp(pObj.transform, index, "[FFAA00]物理攻击:[-]", eqinfo.Physicattack, upvalue);
            index++;
        }
        if (eqinfo.Physicdefense != 0)
        {
            int upvalue = GetUpgradeValue(equipid, eqinfo.Strengthengrade + inten, (int)UpdateProp.UPDATE_WLDEFENSE);
            SetEquipProp(pObj.transform, index, "[FFAA00]物理防御:[-]", eqinfo.Physicdefense, upvalue);
            index++;
        }
        if (eqinfo.Magicattack != 0)
        {
            int upvalue = GetUpgradeValue(equipid, eqinfo.Strengthengrade + inten, (int)UpdateProp.UPDATE_FSATTACK);
            SetEquipProp(pObj.transform, index, "[FFAA00]法术攻击:[-]", eqinfo.Magicattack, upvalue);
            index++;
        }
        if (eqinfo.Magicdefense != 0)
        {
            int upvalue = GetUpgradeValue(equipid, eqinfo.Strengthengrade + inten, (int)UpdateProp.UPDATE_FSDEFENSE);
            SetEquipProp(pObj.transform, index, "[FFAA00]法术防御:[-]", eqinfo.Magicdefense, upvalue);
            index++;
        }
        if (eqinfo.Hitgrade != 0)
        {
            int upvalue = GetUpgradeValue(equipid, eqinfo.Strengthengrade + inten, (int)UpdateProp.UPDATE_MZGRADE);
            SetEquipProp(pObj.transform, index, "[FFAA00]命中等级:[-]", eqinfo.Hitgrade, upvalue);
            index++;
        }
        if (eqinfo.Dodgegrade != 0)
        {
            int upvalue = GetUpgradeValue(equipid, eqinfo.Strengthengrade + inten, (int)UpdateProp.UPDATE_SBGRADE);
            SetEquipProp(pObj.transform, index, "[FFAA00]闪避等级:[-]", eqinfo.Dodgegrade, upvalue);
            index++;
        }
        if (eqinfo.Wardgrade != 0)
        {
            int upvalue = GetUpgradeValue(equipid, eqinfo.Strengthengrade + inten, (int)UpdateProp.UPDATE_ZJGRADE);
            SetEquipProp(pObj.transform, index, "[FFAA00]招架等级:[-]", eqinfo.Wardgrade, upvalue);
            index++;
        }
        if (eqinfo.Parrygrade != 0)
        {
            int upvalue = GetUpgradeValue(equipid, eqinfo.Strengthengrade + inten, (int)UpdateProp.UPDATE_GDGRADE);
            SetEquipProp(pObj.transform, index, "[FFAA00]格挡等级:[-]", eqinfo.Parrygrade, upvalue);
            index++;
        }
        if (eqinfo.Critgrade != 0)
        {
            int upvalue = GetUpgradeValue(equipid, eqinfo.Strengthengrade + inten, (int)UpdateProp.UPDATE_BJGRADE);
            SetEquipProp(pObj.transform, index, "[FFAA00]暴击等级:[-]", eqinfo.Critgrade, upvalue);
            index++;
        }
        if (eqinfo.Toughgrade != 0)
        {
            int upvalue = GetUpgradeValue(equipid, eqinfo.Strengthengrade + inten, (int)UpdateProp.UPDATE_RXGRADE);
            SetEquipProp(pObj.transform, index, "[FFAA00]韧性等级:[-]", eqinfo.Toughgrade, upvalue);
            index++;
        }
        if (eqinfo.Wreckgrade != 0)
        {
            int upvalue = GetUpgradeValue(equipid, eqinfo.Strengthengrade + inten, (int)UpdateProp.UPDATE_PJGRADE);
            SetEquipProp(pObj.transform, index, "[FFAA00]破击等级:[-]", eqinfo.Wreckgrade, upvalue);
            index++;
        }
        if (eqinfo.Crigrade != 0)
        {
            int upvalue = GetUpgradeValue(equipid, eqinfo.Strengthengrade + inten, (int)UpdateProp.UPDATE_BSGRADE);
            SetEquipProp(pObj.transform, index, "[FFAA00]必杀等级:[-]", eqinfo.Crigrade, upvalue);
            index++;
        }
        // Rows from index up to 5 are blanked, so a previous item with more stats leaves no stale
        // rows.
        if (index < 6)
        {
            SetEquipProp(pObj.transform, 5, string.Empty, 0, 0);
        }
        if (index < 5)
        {
            SetEquipProp(pObj.transform, 4, string.Empty, 0, 0);
        }
        if (index < 4)
        {
            SetEquipProp(pObj.transform, 3, string.Empty, 0, 0);
        }
        if (index < 3)
        {
            SetEquipProp(pObj.transform, 2, string.Empty, 0, 0);
        }
        if (index < 2)
        {
            SetEquipProp(pObj.transform, 1, string.Empty, 0, 0);
        }
    }

    /// <summary>
    /// Gets a stat at a grade as the per-grade factor from UserdataManager times the item's table
    /// value, divided by 100 with integer truncation. For example, factor 150 and base 40 give 60,
    /// and factor 105 and base 7 give 735 / 100 = 7.
    /// </summary>
    int GetUpgradeValue(int equipid,int grade,int prop)
    {
        int degree = UserdataManager.getInstance().GetUserDataBygrade(grade, prop);
        int  webProp = EquipManager.GetEquiptxtValue(equipid, prop);
        return degree * webProp / 100;
    }
    /// <summary>
    /// Writes one row of LBManager's window, whatever pTrans is. The value column shows srcvalue
    /// unless it is 0, and the add column shows "+" with the difference unless it is 0; for
    /// example, src 200 and up 230 give "200" and "+30". Every call, even a clearing one, shows
    /// both header labels again.
    /// </summary>
    void SetEquipProp(Transform pTrans,int sort,string name, int srcvalue, int upvalue)
    {
        upvalue -= srcvalue;
        Transform ptrans = LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/Info" + sort);
        if (ptrans != null)
        {
            string value = string.Empty;
            if (srcvalue != 0)
            {
                value = System.Convert.ToString(srcvalue);
            }

            LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/dqshuxing").gameObject.SetActive(true);
            LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/qhshuxing").gameObject.SetActive(true);

            ptrans.GetComponent<UILabel>().text = name;


            LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/Info" + sort + "_value").GetComponent<UILabel>().text = value;

            value = string.Empty;
            if (upvalue != 0)
            {
                value = System.Convert.ToString(upvalue);
                LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/Info" + sort + "_add").GetComponent<UILabel>().text = "+" + value;
            }
            else
            {
                LBManager.getInstance().cWndObj.transform.FindChild("LeftBack/Info" + sort + "_add").GetComponent<UILabel>().text = string.Empty;
            }
        }
    }
    /// <summary>
    /// Maps a slot position to a default item id. Only the weapon adds the school, so each school
    /// gets its own weapon id, while the other five slots share one id each; any other position
    /// returns 0. For example, school 2 gives EquipID_WEAPON + 2.
    /// </summary>
    public int GetinitProEquip(int pos,int school)
    {
        int equipid = 0;
        //装备英文和大小没有纳入规范
        switch(pos)
        {
            case (int)EquipEntityManager.EquipPos.EquipPos_Weapon:
                equipid = (int)EquipEntityManager.EquipID.EquipID_WEAPON + school;
                break;
            case (int)EquipEntityManager.EquipPos.EquipPos_Helmet:
                equipid = (int)EquipEntityManager.EquipID.EquipID_Head;
                break;
            case (int)EquipEntityManager.EquipPos.EquipPos_Necklace:
                equipid = (int)EquipEntityManager.EquipID.EquipID_Shoulder;
                break;
            case (int)EquipEntityManager.EquipPos.EquipPos_Armor:
                equipid = (int)EquipEntityManager.EquipID.EquipID_Cloth;
                break;
            case (int)EquipEntityManager.EquipPos.EquipPos_Ring:
                equipid = (int)EquipEntityManager.EquipID.EquipID_Belt;
                break;
            case (int)EquipEntityManager.EquipPos.EquipPos_Boot:
                equipid = (int)EquipEntityManager.EquipID.EquipID_Boot;
                break;
        }
        return equipid;
    }

    void DestoryCurrWndObj()
    {
    }

    /// <summary>
    /// Grades up to 10, including zero or negative ones, are shown as plain numbers. Grades 11 to
    /// 120 become the tier name for their block of ten followed by their place 1 to 10 within it.
    /// For example, 25 gives the 21–30 tier name plus "5", and 30 gives that tier name plus "10".
    /// </summary>
    public string GetQhGradeName(int grade)
    {
        string pGradeName = grade + string.Empty;

        if(grade > 10 && grade <= 20)
        {
            pGradeName = "凡品";
        }
        else if (grade > 20 && grade <= 30)
        {
            pGradeName = "良品";
        }
        else if (grade > 30 && grade <= 40)
        {
            pGradeName = "精品";
        }
        else if (grade > 40 && grade <= 50)
        {
            pGradeName = "上品";
        }
        else if (grade > 50 && grade <= 60)
        {
            pGradeName = "极品";
        }
        else if (grade > 60 && grade <= 70)
        {
            pGradeName = "百炼";
        }
        else if (grade > 70 && grade <= 80)
        {
            pGradeName = "灵器";
        }
        else if (grade > 80 && grade <= 90)
        {
            pGradeName = "宝器";
        }
        else if (grade > 90 && grade <= 100)
        {
            pGradeName = "仙器";
        }
        else if (grade > 100 && grade <= 110)
        {
            pGradeName = "魂器";
        }
        else if (grade > 110 && grade <= 120)
        {
            pGradeName = "神器";
        }

        if (grade > 10)
        {
            // A multiple of ten is shown as 10 rather than 0, so 40 ends in "10" instead of "0".
            int showgrade = grade % 10 != 0 ? grade % 10 : 10;
            pGradeName = pGradeName + System.Convert.ToString(showgrade);
        }

        return pGradeName;
    }

    /// <summary>
    /// Plays the result effect and sound at the first material cell, only while AdUI_LB.currWndType
    /// is the Normalqhshow view and a content window exists; any type value other than 0 or 1 plays
    /// nothing.
    /// </summary>
    public void showQhEffect(int type)
    {
        if (AdUI_LB.currWndType == (int)Normalfunciton.Normalqhshow)
        {
            GameObject currWnd = LBManager.getInstance().cWndObj;
            if (currWnd)
            {
                Vector3 pvector = currWnd.transform.FindChild("Cailiao_Back/Cailiao1").position;
                //成功特效9000007
                //失败9000017
                if (type == 0)
                {
                    FightSkillManager.getInstance().LoadEffectRes("9000007", pvector, 1, 0);
                    MusicEffectUpdate.PlayOneShotByID(1027);
                }
                else if (type == 1)
                {
                    FightSkillManager.getInstance().LoadEffectRes("9000017", pvector, 1, 0);
                    MusicEffectUpdate.PlayOneShotByID(1028);
                }
            }
        }
    }
}
