/*
 * Keeps the client-side copy of an item bag of up to 16 slots and of the eight equip slots of each
 * role, and draws both into the bag window. Each item is stored as an id/experience pair:
 * mbgBagTable maps a zero-based bag slot to one, and mEquipTable maps a role id (999 for the main
 * role) to an inner table of slots 0–7. SaveGXBagData writes state and UpdateEquipAndBag refreshes
 * it. While the window is open, both redraw through SetBaGuaBag and ChangeEquipIcon, which derive
 * a level from the stored experience, so an entry must be in its table before its icon is drawn.
 * How many slots are open comes from bGbagCapacity for the bag and from the role's level for
 * equipment.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class BaGBagManager : MonoBehaviour
{
    /// <summary>
    /// These five values are stored by setInosculation and sent by inosculation; each stays 0 until
    /// setInosculation has run.
    /// </summary>
    private int type;
    private int currid;
    private int dbgpos;
    private int srcpos;
    private int sendType;

    private GameObject bgBagWndObj = null;      //背包界面对象
    private GameObject bgExchangeWndObj = null; //兑换界面对象

    /// <summary>
    /// Keys are boxed int slots 0–15. A missing key reads as null, which every caller treats as an
    /// empty slot, so Count is the number of filled slots.
    /// </summary>
    private Hashtable mbgBagTable = new Hashtable();
    /// <summary>
    /// An inner table is created by AddEquipTotable the first time an item is written for a role;
    /// its values are SaveStru entries keyed by slot 0–7.
    /// </summary>
    private Hashtable mEquipTable = new Hashtable();      //key=partnerid,value=hashtable(key=1~8

    /// <summary>
    /// GetBgExpGrade reads these as level thresholds. Quality q starts at 200·2^(q−1) and each
    /// level doubles it, the same formula GetMaxExp computes: quality 3 gives 800, then 1600, and
    /// so on.
    /// </summary>
    private int[] CHARM_CLASS_GREEN = new int[] //绿色卦象一级八卦经验、二级四级八卦经验、五级八卦经验
        {200, 400, 800, 1600, 3200, 6400, 12800, 25600};
    private int[] CHARM_CLASS_BLUE = new int[]  //蓝色卦象       
        {400, 800, 1600, 3200, 6400, 12800, 25600, 51200};
    private int[] CHARM_CLASS_PURPLE = new int[]//紫色卦象              
        {800, 1600, 3200, 6400, 12800, 25600, 51200, 102400};
    private int[] CHARM_CLASS_GOLD = new int[]{//金色卦象                      
        1600, 3200, 6400, 12800, 25600, 51200, 102400, 204800};
    private int[] CHARM_CLASS_DOUBLE = new int[]{//双色卦象
        3200, 6400, 12800, 25600, 51200, 102400, 204800, 409600};

    //背包临时数据结构
    private struct SaveStru
    {
        public int bgid;
        public int bgexp;
    }
    private static BaGBagManager bagMgr = new BaGBagManager();
    public static BaGBagManager getInstance()
    {
        return bagMgr;
    }

    /// <summary>
    /// The role whose equip slots are shown, with 999 meaning the main role; GetEquipExp and
    /// GetEquipId read this role's table rather than taking a role argument.
    /// </summary>
    public int currLookupId { get; set ; }
    /// <summary>
    /// Counts the open bag slots. A zero-based slot at or past this value is drawn locked,
    /// GetPlacePos never offers it, and IfCanKuoJian reports it as expandable.
    /// </summary>
    public int bGbagCapacity { get; set ;}
    public int bGLinYNum { get; set; }

    //装入卦象界面
    public void LoadBGbagWnd()
    {
        // Acts as a toggle: a call while the window exists destroys it and returns without
        // rebuilding.
        if (bgBagWndObj != null)
        {
            GameObject.Destroy(bgBagWndObj);
            UIManager.DestroyCurrWnd(bgBagWndObj.name,true);
            bgBagWndObj = null;
            return;
        }
        PartnerManager.InitPartnerSort();
        bgBagWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_GXBag","Button_Close",true);
		// When a GameObject named "AdUI_ZDSB" exists, the new window is moved 4000 units back on
		// its local z axis.
		if(GameObject.Find("AdUI_ZDSB") != null)
		{
			Vector3 zdsbPos = bgBagWndObj.transform.localPosition;
			bgBagWndObj.transform.localPosition = new Vector3(zdsbPos.x,zdsbPos.y,zdsbPos.z-4000);
		}
        // This must be set before LoadBagWndData runs, because that method ends with
        // UpdatePartnerEquip(currLookupId); the window therefore always opens on the main role's
        // equipment.
        currLookupId = 999;
        LoadBagWndData();    
    }
    //加载背包界面的数据
    private void LoadBagWndData()
    {
        List<int> mPartnerIdList = PartnerManager.getPartnerList();
        int count = 0;
        for (int i = 0; i < mPartnerIdList.Count; i++)
        {
            int index = mPartnerIdList[i];
            // Partner id 0 is skipped. Id 999 is the main role: it takes its data from
            // RoleManager, starts selected and shows the up label and effect, while other ids take
            // PartnerManager data and start unselected.
            if (index == 0)
                continue;
            Transform trans = bgBagWndObj.transform.FindChild("GxPartnerList/GxPartnerGrid");
            GameObject vpartner = UIManager.AddSinglePrefabObj(trans, "AdItem_GxPartner");

            vpartner.GetComponentInChildren<ItemBgRoleUpdate>().roleid = index;

            string name = string.Empty;
            string lv = string.Empty;
            string zy = string.Empty;
            int zyId = 0;
            int sex = 0;
            string iconName = string.Empty;
            if (index == 999)
            {
                name = RoleManager.getInstance().GetMainRoleName();
                lv = "LV." + RoleManager.getInstance().GetMainRoleGrade();

                vpartner.GetComponent<ItemBgRoleUpdate>().setSelect(true);
                zy = FamilyManager.getInstance().GetFamilyName(RoleManager.getInstance().GetMyRoleSchool());
                zyId = RoleManager.getInstance().GetMyRoleSchool();
                sex = RoleManager.getInstance().GetMainRoleSex();
                iconName = IconManager.getInstance().GetRole70Icon(zyId, sex, 0);
                trans = vpartner.transform.FindChild("Member/zhiye");
                trans.GetComponent<UILabel>().text = zy;

                vpartner.transform.FindChild("LabelUp").gameObject.SetActive(true);
                vpartner.GetComponent<ItemBgRoleUpdate>().showEffect();
            
            }
            else
            {
                name = PartnerManager.getName(index);
                lv = "LV." + PartnerManager.getPartnerLevel(index);
                zy = FamilyManager.getInstance().GetFamilyName(PartnerManager.GetPartnerFamilyid(index));
                zyId = PartnerManager.GetPartnerFamilyid(index);
                vpartner.GetComponent<ItemBgRoleUpdate>().setSelect(false);
                sex = PartnerManager.GetPartnerInfo(index).Sex;
                iconName = IconManager.getInstance().GetRole70Icon(zyId, sex, index);
                trans = vpartner.transform.FindChild("Member/zhiye");
                trans.GetComponent<UILabel>().text = zy; 
            }

            trans = vpartner.transform.FindChild("Member/Name");
            trans.GetComponent<UILabel>().text = name;
            trans = vpartner.transform.FindChild("Member/Level");
            trans.GetComponent<UILabel>().text = lv;


            trans = vpartner.transform.FindChild("Icon");
            trans.GetComponent<UISprite>().spriteName = iconName;

            count++;

        }
        UpdateBGBagPos();
        UpdatePartnerEquip(currLookupId);
    }
    //更新背包位置及卦象情况
    private void UpdateBGBagPos()
    {
        // All 16 bag slots are redrawn on each call, and slot i goes to IconBack i+1. An empty key
        // is drawn with id 0, and SetBaGuaBag locks any slot past capacity.
        for (int i = 0; i < 16; i++)
        {
            if (mbgBagTable[i] != null)
            {
                SaveStru temp = (SaveStru)mbgBagTable[i];
                SetBaGuaBag(i + 1, temp.bgid);
            }
            else
            {
                SetBaGuaBag(i + 1, 0);
            }
        }
    }
    //获得卦象等级
    public int GetGuaGrade(int dtype, int bgid, int bgpos)
    {
        // dtype 9 reads experience from the current role's equip slot and 8 reads it from the bag
        // slot; any other dtype uses 0. The chosen slot must hold an item, because the getters
        // unbox the entry directly. A quality outside 1–5 leaves the level at 1.
        int currexp = 0;
        if (dtype == 9)
        {
            currexp = GetEquipExp(bgpos);
        }
        else if (dtype == 8)
        {
            currexp = GetBagBGExp(bgpos);
        }
        int bggrade = BaGManager.getInstance().GetBuaGGrade(bgid);
        int lv = 1;
        switch (bggrade)
        {
            case 1:
                lv = GetBgExpGrade(currexp, CHARM_CLASS_GREEN);
                break;
            case 2:
                lv = GetBgExpGrade(currexp, CHARM_CLASS_BLUE);
                break;
            case 3:
                lv = GetBgExpGrade(currexp, CHARM_CLASS_PURPLE);
                break;
            case 4:
                lv = GetBgExpGrade(currexp, CHARM_CLASS_GOLD);
                break;
            case 5:
                lv = GetBgExpGrade(currexp, CHARM_CLASS_DOUBLE);
                break;
        }
        return lv;
    }
    private int GetBgExpGrade(int currexp, int[] charmexp)
    {
        // Counts thresholds up to and including the first one above currexp, so the result runs
        // from 1 to 8. With the blue table and 1000 exp: 400 gives 1, 800 gives 2, and 1600 gives
        // 3 and stops. Experience at or above the last threshold gives 8.
        int result = 0;
        foreach (int lv in charmexp)
        {
            result++;
            if (currexp < lv)
                break;
        }
        return result;
    }
    //设置卦象图标位置
    private void SetBaGuaBag(int sort, int id = 0)
    {
        // sort is the 1-based slot number, and sort−1 is the zero-based key passed to GetGuaGrade
        // and DragUpdate.
        Transform ItemObj = bgBagWndObj.transform.FindChild("Bottom_IconBack");
        Transform ItemBack = ItemObj.FindChild("IconBack" + sort);
        string gxName = string.Empty;
        string gxLV = string.Empty;
        string bgBack = "B_panel_icon60_lock";
        string gxBack = "Null";
        if (id != 0)
        {
            gxName = BaGManager.getInstance().GetBaGName(id);
            int levelgrade = GetGuaGrade(8, id, sort - 1);
            if (levelgrade < 1)
            {
                gxLV = string.Empty;
            }
            else
            {
                gxLV = "LV." + levelgrade;
            }

            gxBack = IconManager.getInstance().GetBaGuaIconName(id);
        }
        bool bOpen = false;
        // The lock sprite is cleared only for slots within capacity. DragUpdate gets the same open
        // flag, together with type 8 and the zero-based slot, so a drag knows where it started.
        if (sort <= bGbagCapacity)
        {
            bgBack = "Null";
            bOpen = true;
        }
        ItemBack.GetComponent<DragUpdate>().SetIconTypeId(8, id, sort - 1);
        ItemBack.GetComponent<DragUpdate>().ChangePosOpen(bOpen);
        Transform ItemTran = ItemBack.FindChild("GuaxiangBack");
        ItemTran.GetComponent<UISprite>().spriteName = bgBack;
        ItemTran = ItemBack.FindChild("GuaName");
        ItemTran.GetComponent<UILabel>().text = gxName;
        ItemTran = ItemBack.FindChild("Guaxiang");
        ItemTran.GetComponent<UISprite>().spriteName = gxBack;
        ItemTran = ItemBack.FindChild("Level");
        ItemTran.GetComponent<UILabel>().text = gxLV;
    }
    //更新伙伴装备信息
    public void UpdatePartnerEquip(int lookid)
    {
        // The role is stored first because ChangeEquipIcon, through GetEquipExp, reads experience
        // from this role's table.
        currLookupId = lookid;
        Hashtable partenHash = (Hashtable)mEquipTable[currLookupId];
        Transform ItemObj = bgBagWndObj.transform;
        // Slots 1 to pnum are unlocked according to the role's level; level 55, for example, opens
        // 4 slots. Icons are still drawn for all 8 slots whatever their lock state.
        int pnum = GetBGEquipPosNum(lookid);
        for (int i = 1; i < 9; i++)
        {
            Transform ItemBack = ItemObj.FindChild("Top_IconBack/IconBack" + i);
            Transform lockTran = ItemObj.FindChild("Top_IconBack/IconBack" + i + "/bg2");
            bool bOpen = false;
            if (i <= pnum)
            {
                lockTran.GetComponent<UISprite>().spriteName = "B_panel_icon60";
                bOpen = true;
            }
            else
            {
                lockTran.GetComponent<UISprite>().spriteName = "B_panel_icon60_lock";
            }
            ItemBack.GetComponent<DragUpdate>().ChangePosOpen(bOpen);

        }

        //检查hasttable
        if (mEquipTable[lookid] != null)
        {
            Hashtable EquipTable = (Hashtable)mEquipTable[lookid];
            for (int i = 0; i < 8; i++)
            {
                int sortid = i + 1;
                Transform ItemBack = ItemObj.FindChild("Top_IconBack/IconBack" + sortid);
                if (EquipTable[i] != null)
                {
                    SaveStru temp = (SaveStru)EquipTable[i];
                    ChangeEquipIcon(ItemBack, i, temp.bgid);
                }
                else
                {
                    ChangeEquipIcon(ItemBack, i);
                }
            }
        }
        else
        {
            // When this role has no table yet, all 8 slots are drawn empty.
            for (int i = 0; i < 8; i++)
            {
                int sortid = i + 1;
                Transform ItemBack = ItemObj.FindChild("Top_IconBack/IconBack" + sortid);
                ChangeEquipIcon(ItemBack, i);
            }
        }
        UpdateGXReward();
        UpdateGXExpValue();
    }
    //更新影响值界面
    private void UpdateGXExpValue()
    {
        Transform trans = bgBagWndObj.transform.FindChild("huobi");
        int baguajiachen = GetGuaXExpValue(currLookupId);
        int pSend = bGLinYNum;
        trans.FindChild("baguajiacheng2").GetComponent<UILabel>().text = "" + baguajiachen;
        trans.FindChild("lingyao2").GetComponent<UILabel>().text = "" + pSend;
    }
    //获得卦象影响值
    public int GetGuaXExpValue(int partnerid)
    {
        // Adds up the experience of the role's filled equip slots and divides by 10 using integer
        // division: 250 and 135 give 385/10 = 38. A role with no table gives 0.
        int allgxexp = 0;
        if (mEquipTable[partnerid] != null)
        {
            Hashtable EquipTable = (Hashtable)mEquipTable[partnerid];
            for (int i = 0; i < 8; i++)
            {
                if (EquipTable[i] != null)
                {
                    SaveStru temp = (SaveStru)EquipTable[i];
                    allgxexp += temp.bgexp;
                }
            }
            return (int)(allgxexp / 10);
        }
        else
        {
            return (int)(0);
        }
    }
    //更改装备卦象Icon
    private void ChangeEquipIcon(Transform ptrans, int pos, int bgid = 0)
    {
        // pos is zero-based. The level text appears only for a grade above 1, so an equipped
        // level-1 item shows no label, while a bag slot shows "LV.1".
        string bgName = string.Empty;
        string gxLV = string.Empty;
        string bgBack = "Null";
        if (bgid != 0)
        {
            int grade = GetGuaGrade(9, bgid, pos);
            if (grade > 1)
                gxLV = "LV." + grade;
            else
                gxLV = string.Empty;
            bgBack = IconManager.getInstance().GetBaGuaIconName(bgid);
        }
        Transform child = ptrans.FindChild("Level");
        child.GetComponent<UILabel>().text = gxLV;
        child = ptrans.FindChild("Guaxiang");
        child.GetComponent<UISprite>().spriteName = bgBack;
        ptrans.GetComponent<DragUpdate>().SetIconTypeId(9, bgid, pos);

    }
    //幸运卦象兑换界面
    public void LoadLuckyGuaWnd()
    {
        // Toggles like LoadBGbagWnd; when the window is created, BaGManager fills in its contents.
        if (bgExchangeWndObj != null)
        {
            GameObject.Destroy(bgExchangeWndObj);
            UIManager.DestroyCurrWnd(bgExchangeWndObj.name,true);
            bgExchangeWndObj = null;
            return;
        }

        bgExchangeWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_GXDH","Button_Close",true);
        BaGManager.getInstance().LoadLuckyGuaData(bgExchangeWndObj);
    }
    //把八卦存到背包或装备位置
    public void SaveGXBagData(int postype, int pos, int bgid, int bgexp)
    {
        // A postype above 100 is used as a partner id, 4 means a bag slot, and 5 means a main-role
        // equip slot stored under key 999; the postype 5 branch also redraws the whole equip panel
        // when the window is open. The table write comes before the icon update because the icon
        // reads its level from the stored experience. An id of 0 clears the slot: the entry is
        // written and then removed by the icon update, whether or not the window is open.
        SaveStru temp;
        temp.bgexp = bgexp;
        temp.bgid = bgid;
        if (postype > 100)
        {
            AddEquipTotable(postype, pos, temp);
            UpdateBgEquipIcon(postype, pos, bgexp, bgid);
        }
        else if (postype == 4)
        {
            mbgBagTable[pos] = temp;
            UpdateBGBagIcon(pos, bgexp, bgid);
        }
        else if (postype == 5)
        {
            AddEquipTotable(999, pos ,temp);
            UpdateBgEquipIcon(postype, pos, bgexp, bgid);
            if (bgBagWndObj != null)
            {
                UpdatePartnerEquip(currLookupId);
            }
        }
    }
    //获得八卦背包数据
    public void UpdateEquipAndBag()
    {
        // Does nothing while the window is closed, since the draw helpers search under
        // bgBagWndObj.
        if (bgBagWndObj == null)
            return;
        UpdateBGBagPos();
        UpdatePartnerEquip(currLookupId);
    }
    //设置装备位置
    private void SetEquipPos(Transform ptrans, string itemname, int posx, int posy)
    {
        Transform trans = ptrans.FindChild(itemname);
        trans.localPosition = new Vector3(posx, posy, -1);
    }
    //放置拾取卦象到背包或装备处
    public int GetPlacePos(int type)
    {
        // Type 8 finds the first empty equip slot of the current role below its open count, and
        // type 9 finds the first empty bag slot below capacity. The result is -1 when no slot is
        // free, when no equip slot is open, or for any other type. A role that has open slots but
        // no table yet gets 0.
        int result = -1;
        if (type == 8)   //放到装备处
        {
            int posnum = GetBGEquipPosNum(currLookupId);
            if (posnum > 0)
            {
                Hashtable EquipTable = (Hashtable)mEquipTable[currLookupId];
                if (EquipTable == null)
                {
                    result = 0;
                }
                else
                {
                    for (int i = 0; i < posnum; i++)
                    {
                        if (EquipTable[i] == null)
                        {
                            result = i;
                            break;
                        }
                    }
                }
            }
        }
        else if (type == 9)  //放到背包
        {
            for (int i = 0; i < bGbagCapacity; i++)
            {
                if (mbgBagTable[i] == null)
                {
                    result = i;
                    break;
                }
            }
        }
        return result;
    }
    //装载数据装备
    private void AddEquipTotable(int id, int pos, SaveStru tempstru)
    {
        // The first item for a role creates its inner table. Writing the same table reference back
        // in the other branch changes nothing further.
        if (mEquipTable[id] != null)
        {
            Hashtable hashtanle = (Hashtable)mEquipTable[id];
            hashtanle[pos] = tempstru;
            mEquipTable[id] = hashtanle;
        }
        else
        {
            Hashtable hashtable = new Hashtable();
            hashtable[pos] = tempstru;
            mEquipTable[id] = hashtable;
        }
    }
    //八卦背包是否满了
    public bool GetBgbagFull()
    {
        // The bag counts as full once the number of filled entries reaches capacity.
        if (bGbagCapacity > mbgBagTable.Count)
        {
            return false;
        }
        return true;
    }
    //获得当前八卦背面的数量
    public int GetBgbagGxNum()
    {
        return mbgBagTable.Count;
    }
    //是否有相互抵制的卦象
    public bool GetEquipMutual(int bgid)
    {
        // Returns true when any item equipped on the current role has the same mutex group as
        // bgid; a role with no table gives false.
        int bagmutex = BaGManager.getInstance().GetBaGuaMutex(bgid);
        if (mEquipTable[currLookupId] == null)
        {
            return false;
        }
        Hashtable equiptable = (Hashtable)mEquipTable[currLookupId];
        foreach (DictionaryEntry item in equiptable)
        {
            SaveStru temp = (SaveStru)item.Value;
            int equipmultex = BaGManager.getInstance().GetBaGuaMutex(temp.bgid);
            if (bagmutex == equipmultex)
            {
                return true;
            }
        }
        return false;
    }
    //背包该位置是否为空
    public bool bagIsNull(int bgid)
    {
        if (mbgBagTable[bgid] == null)
        {
            return true;
        }
        return false;
    }
    //装备背包该位置是否为空
    public bool equipIsNull(int parentId, int equipId)
    {
        if (mEquipTable[parentId] == null)
        {
            return true;
        }
        Hashtable equipHash = (Hashtable)mEquipTable[parentId];
        if (equipHash[equipId] == null)
        {
            return true;
        }
        return false;
    }
    //获得装备卦象经验
    public int GetEquipExp(int pos)
    {
        // The slot must hold an item in the current role's table; otherwise the lookup or the
        // unboxing of null throws.
        Hashtable datehash = (Hashtable)mEquipTable[currLookupId];
        return ((SaveStru)datehash[pos]).bgexp;
    }
    //获得装备的卦象ID
    public int GetEquipId(int pos)
    {
        Hashtable datehash = (Hashtable)mEquipTable[currLookupId];
        return ((SaveStru)datehash[pos]).bgid;
    }
    //获得背包卦象经验
    public int GetBagBGExp(int pos)
    {
        return ((SaveStru)mbgBagTable[pos]).bgexp;
    }
    //获得背包卦象id
    public int GetBagBGId(int pos)
    {
        return ((SaveStru)mbgBagTable[pos]).bgid;
    }
    //背包扩容成功
    public void UpdateBgBagPos(int posnum)
    {
        // Stores the new capacity and, when the window is open, redraws the bag slots so that
        // newly opened ones lose the lock sprite.
        bGbagCapacity = posnum;
        if (bgBagWndObj != null)
        {
            UpdateBGBagPos();
        }
    }
    //更新卦象背包图标排序后
    public void UpdateBGBagIcon(int pos, int exp, int id = 0)
    {
        // While the window is closed, a clear only removes the entry. exp is not used. For a
        // non-zero id, the table must already hold the entry, because SetBaGuaBag reads its
        // experience.
        if (bgBagWndObj == null)
        {
            if (id == 0)
                mbgBagTable.Remove(pos);
            return;
        }
        if (id == 0)
        {
            SetBaGuaBag(pos + 1,0);
            mbgBagTable.Remove(pos);
        }
        else
        {
            SetBaGuaBag(pos + 1, id);
        }
    }
    //更新装备图标
    public void UpdateBgEquipIcon(int postype, int pos, int exp, int id = 0)
    {
        // A postype of 5 maps to the table keyed 999, and any other value is used as the role id.
        // After an open-window change, the reward and influence labels are refreshed.
        if (bgBagWndObj == null)
        {
            Hashtable ownerTable = (Hashtable)mEquipTable[postype == 5 ? 999 : postype];
            if (id == 0 && ownerTable != null)
                ownerTable.Remove(pos);
            return;
        }
        Transform trans = bgBagWndObj.transform.FindChild("Top_IconBack");
        int index = pos + 1;
        Transform itemback = trans.FindChild("IconBack" + index);
        if (id == 0)
        {
            ChangeEquipIcon(itemback, pos);
            Hashtable EquipTable = (Hashtable)mEquipTable[postype == 5 ? 999 : postype];
            if (EquipTable != null)
            {
                EquipTable.Remove(pos);               
            }
        }
        else
        {
            ChangeEquipIcon(itemback, pos, id);
        }
        UpdateGXReward();
        UpdateGXExpValue();
    }
    //是否有同类卦象
    private bool GetGXNum(int type)
    {
        // Returns true only when the current role has at least five equipped entries and, among
        // those whose num equals type, the gender values 1 through 5 all appear.
        Hashtable tableequip = (Hashtable)mEquipTable[currLookupId];
        if (tableequip == null)
            return false;
        if (tableequip.Count < 5)
            return false;
        bool jin = false;
        bool mu = false;
        bool shui = false;
        bool huo = false;
        bool turide = false;

        foreach (DictionaryEntry item in tableequip)
        {
            int num = 0;
            int gender = 0;
            SaveStru temp = (SaveStru)item.Value;
            BaGManager.getInstance().GetGuaWxGrade(temp.bgid, ref gender, ref num);
            if (num == type)
            {
                if (gender == 1)
                {
                    jin = true;
                }
                else if (gender == 2)
                {
                    mu = true;
                }
                else if (gender == 3)
                {
                    shui = true;
                }
                else if (gender == 4)
                {
                    huo = true;
                }
                else if (gender == 5)
                {
                    turide = true;
                }
            }
        }
        if (jin && mu && shui && huo && turide)
            return true;
        return false;
    }
    private void UpdateGXReward()
    {
    }
    //获得卦象装备位数量
    private int GetBGEquipPosNum(int id)
    {
        // Uses the main role's grade for id 999 and the partner's level otherwise. One slot opens
        // for every ten levels from 20, up to 8 slots from level 90, and below 20 there are none;
        // level 47, for example, gives 3.
        int grade = RoleManager.getInstance().GetMainRoleGrade();
        if (id != 999)
        {
            grade = PartnerManager.getPartnerLevel(id);
        }
        int pnum = 0;
        if (grade >= 90)
        {
            pnum = 8;
        }
        else if (grade >= 80)
        {
            pnum = 7;
        }
        else if (grade >= 70)
        {
            pnum = 6;
        }
        else if (grade >= 60)
        {
            pnum = 5;
        }
        else if (grade >= 50)
        {
            pnum = 4;
        }
        else if (grade >= 40)
        {
            pnum = 3;
        }
        else if (grade >= 30)
        {
            pnum = 2;
        }
        else if (grade >= 20)
        {
            pnum = 1;
        }
        return pnum;
    }
    //是否可扩建
    public bool IfCanKuoJian(int currpos)
    {
        // currpos is zero-based, so this is true for slots at or past capacity, which are still
        // locked.
        if (currpos >= bGbagCapacity)
        {
            return true;
        }
        return false;

    }
    //扩建需要元宝
    public int GetKuoJianBGYuanBao(int bagpos)
    {
        // Adds the cost of every slot from the current capacity up to and including bagpos, each
        // costing 100 + 50·(i−5). With capacity 8 and bagpos 9 this is 250 + 300 = 550. When
        // bagpos is below capacity the loop doesn't run and the cost is 0.
        int allnum = 0;
        for (int i = bGbagCapacity; i < bagpos + 1; i++)
        {
            allnum += 100 + (50 * (i - 5));
        }
        return allnum;
    }
    //播放卦象融合大吉大利动画
    public void BaGuaDjDl(int result)
    {
        string tips = "大吉大利!\n获得"+result+"x2经验!";
        WarnInfoManager.getInstance().ShowWarnFram(tips,0);
    }
    //设置协作参数
    public void setInosculation(int type,int currid,int dbgpos,int srcpos,int sendType)
    {
        this.type = type;
        this.currid = currid;
        this.dbgpos = dbgpos;
        this.srcpos = srcpos;
        this.sendType = sendType;
    }
    //发送协作命令
    public void inosculation()
    {
        // The values follow command 1539 in the order sendType, currid, srcpos, dbgpos, so srcpos
        // comes before dbgpos, the reverse of the setter's parameter order.
        SocketSend.SendDataToServer("d%d%d%d%d", new object[] { 1539, sendType, currid, srcpos, dbgpos });
    }
    //获得卦象经验
    public int GetMaxExp(int pinj, int nextgrade)
    {
        // Computes 200·2^(pinj−1)·2^(nextgrade−1): pinj 2 and nextgrade 3 give 400·4 = 1600, the
        // third CHARM_CLASS_BLUE entry. Mathf.Pow returns a float, and casting these powers of two
        // to int gives the exact value.
        int thisexp = 200 * (int)Mathf.Pow(2,(pinj-1));
        int maxexp = thisexp * (int)Mathf.Pow(2, (nextgrade - 1));
        return maxexp;
    }

}
