/*
 * Collects VIP table rows into one static list kept sorted by id. The lowest-id row's v array
 * serves as the payment thresholds for levels 0 to 10, and each row holds per-level privilege
 * values with a "%d" description template. SetVipLevel stores the paid amount and, once gbEnterMap
 * is true, derives the level, updates the main UI and refreshes the window if it is open.
 * openVipWnd builds the window; LoadVipData lists one level's privileges. BuyTili compares
 * purchases so far with the allowance of the row with id 3 and prices the next purchase by tier.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// VIP系统
/// Vip和成就公用一份数据，实际Vip等级由服务器后台定义
/// </summary>
public class VipManager : MonoBehaviour {


    /// <summary>
    /// vip预制体对象
    /// </summary>
    public const string PREFAB_VIP_NAME = "AdUI_VIP";
    /// <summary>
    /// vip界面
    /// </summary>
    private GameObject VipWndObj;
    /// <summary>
    /// 充值数额
    /// </summary>
    private int money;

    /// <summary>
    /// Level from getVipLevel, in the range 0 to 10.
    /// </summary>
    public int currLevel = 0;

    /// <summary>
    /// Last amount passed to SetVipLevel, kept even before the map is entered, so that
    /// SetVipLevel() can reapply it later.
    /// </summary>
    private int haspay;

    /// <summary>
    /// Stamina purchases made so far; BuyTili compares it with the VIP allowance and prices
    /// purchase buyTilitime+1. Nothing here increments it.
    /// </summary>
    public int buyTilitime = 0;

    /// <summary>
    /// 充值vip数据结构
    /// </summary>
    public class VipStru
    {
        /// <summary>
        /// 排序序列
        /// </summary>
        public int id=0;
        /// <summary>
        /// 是否自动叠加
        /// </summary>
        public bool isContinue=false;
        /// <summary>
        /// 描述
        /// </summary>
        public string desc;
        /// <summary>
        /// 长度为11的数组
        /// </summary>
        public int[] v = new int[11];
    }
    /// <summary>
    /// Vip数据
    /// </summary>
    private static List<VipStru> VipStruInfoList = new List<VipStru>();

    private static VipManager mVipManager = new VipManager();
    public static VipManager getInstance()
    {
        return mVipManager;
    }

    /// <summary>
    /// 从配置表加载Vip数据
    /// </summary>
    /// <param name="headstr">表头名称</param>
    /// <param name="itemstr">字段字符串</param>
    public static void LoadVipDataFromtxt(string[] headstr, string[] itemstr)
    {
        // id starts at 0, so a row without an id, or with id 0, is dropped below.
        var vipstruct = new VipStru();
        for (int i = 0; i < headstr.Length; i++)
        {
            if (i >= itemstr.Length) break;
            switch (headstr[i])
            {
                case "id":
                    vipstruct.id = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "continue":
                    // Only the exact text "1" turns isContinue on.
                    vipstruct.isContinue = itemstr[i] == "1";
                    break;
                case "v0":
                    vipstruct.v[0] = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "v1":
                    vipstruct.v[1] = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "v2":
                    vipstruct.v[2] = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "v3":
                    vipstruct.v[3] = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "v4":
                    vipstruct.v[4] = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "v5":
                    vipstruct.v[5] = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "v6":
                    vipstruct.v[6] = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "v7":
                    vipstruct.v[7] = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "v8":
                    vipstruct.v[8] = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "v9":
                    vipstruct.v[9] = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "v10":
                    vipstruct.v[10] = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "long":
                    vipstruct.desc =  itemstr[i];
                    break;
                default:
                    break;
            }
        }
        if (vipstruct.id != 0) 
        {
            VipStruInfoList.Add(vipstruct);
            // Sorting after each add keeps index 0 on the lowest id; List.Sort is not stable, so
            // rows with equal ids have no fixed order.
            VipStruInfoList.Sort(new VipSort());
        }
    }
    public void SetVipLevel()
    {
        SetVipLevel(haspay);
    }
    /// <summary>
    /// 根据充值数额设置当前Vip等级
    /// </summary>
    /// <param name="money">充值数额</param>
    public void SetVipLevel(int money)
    {
        // Stored before the map check so that an early call is not lost.
        haspay = money;
        if (!GlobalObject.gbEnterMap) return;
        currLevel = getVipLevel(money);
        MainUIManager.getInstance().UpdateVipGrade(currLevel);
        this.money = money;
        LoadVipData(currLevel);
        SetVipWnd();
    }

    /// <summary>
    /// 所有被赋予Vip等级的功能都应该先查询有没有达到相应Vip等级，再开放相应功能按钮
    /// </summary>
    /// <param name="money"></param>
    /// <returns></returns>
    public int getVipLevel(int money)
    {
        // i ends at the last index whose threshold is not above money. With v = {0, 10, 100, 500,
        // ...} and money 150, indexes 0 to 2 pass and 500 breaks the loop, so the result is 2. An
        // empty list throws.
        int i = 0;
        var struInfo = VipStruInfoList[0];
        for (int j = 0; j < struInfo.v.Length; j++)
        {
            if (money < struInfo.v[j])
            {
                break;
            }
            i = j;
        }
        return i;
    }
    /// <summary>
    /// 获取升级到下一个Vip等级需花费的人民币
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public int getLevelNeedMoney(int level)
    {
        // Returns -1 for levels 11 and above; otherwise returns the stored threshold for that
        // index, not a difference from the current payment.
        if (level >= VipStruInfoList[0].v.Length) return -1;
		return VipStruInfoList[0].v[level];
    }
    /// <summary>
    /// 打开Vip界面
    /// </summary>
    public void openVipWnd()
    {
        VipWndObj = UIManager.AddUIPrefabObj("Anchor_Center", PREFAB_VIP_NAME, "Button_Close", true, string.Empty);
        SetVipWnd();
    }
    /// <summary>
    /// 加载Vip数据
    /// </summary>
    /// <param name="level"></param>
    public void LoadVipData(int level)
    {
		if(VipWndObj== null) return;
        // Clamps the level to 1..10 so that the child names point1 to point10 exist; level 0 shows
        // VIP1.
        level = level > 10 ? 10 : level;
        level = level < 1 ? 1 : level;
        // Turns off all ten highlights, then turns on only the one for this level.
        for (int i = 1; i <= 10; i++)
		{
			VipWndObj.transform.FindChild("Points/point" + i + "/point_up").gameObject.SetActive (false);
		}
        VipWndObj.transform.FindChild("Points/point" + level + "/point_up").gameObject.SetActive(true);
		List<string> desclist = GetVipDesc (level);
		var movetable = VipWndObj.transform.FindChild ("DragPlanel/Movetable");
        // Clears the list first so that a reload does not add to the old entries.
        UIManager.ClearGridlist(movetable);
		for (int i = 0; i < desclist.Count; i++) {
            GameObject go = UIManager.AddSinglePrefabObj(movetable, "AdItem_vip");
			go.GetComponentInChildren<UILabel>().text = (i+1)+"." + desclist[i];
		}
        Transform transform  = VipWndObj.transform.FindChild("Vip_test");
        transform.GetComponent<UILabel>().text = "升级到Vip" + level + "可以使用以下特权：";
        Transform drapTran = VipWndObj.transform.FindChild("DragPlanel");
        // Resets the scroll panel's offset and clip rectangle on every load.
        drapTran.localPosition = new Vector3(0f, 10f, 0f);
        drapTran.GetComponent<UIPanel>().clipRange = new Vector4(0, -80, 800, 200);

    }

    /// <summary>
    /// 设置Vip界面
    /// </summary>
    private void SetVipWnd()
    {
        if (VipWndObj != null)
        {
            // LoadVipData runs only when SetWnd returns true; SetVipLevel has already called it,
            // so it can run twice.
            bool flag = VipWndObj.GetComponent<AdUI_VipUpdate>().SetWnd(currLevel, money);
            if (flag)
            {
                LoadVipData(currLevel);
            }
        }
    }

    /// <summary>
    /// Walks every row, including the threshold row, whose text is dropped when empty. A continuing
    /// row takes the nearest non-zero value at or below vip: v = {0, 0, 5, 0, ...} and vip 3 give
    /// 5. Other rows use v[vip] exactly. Only positive values fill "%d", and vip must lie in 0..10
    /// or indexing throws.
    /// </summary>
    public List<string> GetVipDesc(int vip)
    {
		List<string> desc = new List<string> ();
		foreach (var var in VipStruInfoList) {
			int value = 0;
			if(var.isContinue)
			{
				for(int i = vip ; i >= 0 ; i --)
				{
					if(var.v[i] != 0)
					{
						value = var.v[i];
						break;
					}
				}
			}
			else
			{
				value = var.v[vip];
			}
			if(value > 0)
			{
				string strtemp = var.desc == null ?string.Empty:var.desc;
				strtemp = strtemp.Replace("%d",value+string.Empty);
				if(strtemp != string.Empty)
				{
					desc.Add(strtemp);				
				}				
			}
		}
		return desc;
	}

	/// <summary>
	/// Picks the row whose id equals sort; if none matches, a fresh VipStru with all-zero values
	/// makes the result 0. It uses the same carry-down rule as GetVipDesc.
	/// </summary>
	public int GetVipValue(int vip ,int sort)
	{
		int value = 0;
		VipStru struInfo = new VipStru ();
		foreach(var var in VipStruInfoList) {
			if(var.id == sort)
			{
				struInfo = var;
				break;
			}
		}
		if (struInfo.isContinue) {
			for(int i = vip ; i >= 0 ; i --)
			{
				if(struInfo.v[i] != 0)
				{
					value = struInfo.v[i];
					break;
				}
			}
		} else {
			value = struInfo.v[vip];
		}
		return value;
	}
    /// <summary>
    /// 购买体力请求
    /// </summary>
	public void BuyTili()
	{
		// The row with id 3 gives the number of stamina purchases allowed at the current level.
		int vipBuyTilitime = getInstance().GetVipValue(currLevel, 3);
		if(vipBuyTilitime > buyTilitime)
		{
			int price = GetBuyTiliMoney(buyTilitime+1);
			// 500 or more stamina counts as full, so no price is offered.
			if(RoleManager.getInstance().MainRolePhyPower >= 500)
			{
                WarnInfoManager.getInstance().ShowWarnInfo("您的体力已满", 4);
			}
			else
			{
                WarnInfoManager.getInstance().ShowWarnFram5("是否花费" + price + "元宝购买体力？", 35, string.Empty, price, 0, string.Empty, 0);
			}
		}
		else
		{
            WarnInfoManager.getInstance().ShowWarnInfo("购买次数已达上限", 4);
		}
    }

    /// <summary>
    /// 根据购买体力次数获取price
    /// </summary>
    /// <param name="time">次数</param>
    /// <returns></returns>
	private int GetBuyTiliMoney(int time)
	{
		// Tiers by purchase number: the 1st (or any count of 1 or less) costs 20, the 2nd and 3rd
		// cost 30, the 4th to 6th cost 40, the 7th to 30th cost 80, the 31st to 100th cost 200,
		// and later purchases cost 400.
		int price = 0;
        if (time > 100)
        {
            price = 400;
        }
        else if (time > 30)
        {
            price = 200;
        }
        else if (time > 6)
        {
            price = 80;
        }
        else if (time > 3)
        {
            price = 40;
        }
        else if (time > 1)
        {
            price = 30;
        }
        else
        {
            price = 20;
        }
        return price;
	}
}

/// <summary>
/// Vip数据按id排序
/// </summary>
public class VipSort : IComparer<VipManager.VipStru>
{
    /// <summary>
    /// Orders VIP rows by ascending id, so the row with the lowest id comes first.
    /// </summary>
    public int Compare(VipManager.VipStru v1, VipManager.VipStru v2)
    {
        return v1.id.CompareTo(v2.id);
    }
}
