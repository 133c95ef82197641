/*
 * Fills the AdItem_Liandan panel for the id in mLzId. It checks six material slots against bag
 * stock and adds up in mNeedYuanb the yuanbao needed to cover any shortfall. It then decides which
 * of the two make buttons is active. LdMake sends the make request, and makeByMoney shows the cost
 * prompt. Both read state that LoadWnddata sets, so LoadLdWnd or LoadWnddata must run first for
 * the current id.
 */
using UnityEngine;

public class LDManager : MonoBehaviour 
{
    /// <summary>
    /// The id passed to MedicineManager, ScJnManager and the server request.
    /// </summary>
    private int mLzId;
    /// <summary>
    /// Total yuanbao cost of every missing material unit. It is rebuilt on each LoadWnddata pass.
    /// </summary>
    private int mNeedYuanb;
    GameObject ldWndObj;

    private static LDManager mLDManager = new LDManager();

    public static LDManager getInstance()
    {
        return mLDManager;
    }

    /// <summary>
    /// The panel is taken from AdUI_SCJNUpdate.wndObj, so that window must exist first. A null
    /// panel makes LoadWnddata do nothing.
    /// </summary>
    public void LoadLdWnd(int id = 0)
    {
        ldWndObj = AdUI_SCJNUpdate.wndObj;
        mLzId = id;
        mNeedYuanb = 0;
        LoadWnddata();
    }

    public void LoadWnddata()
    {
        if (ldWndObj == null) return;
        // matmake stays true only if every slot has enough stock.
        bool matmake = true;
        mNeedYuanb = 0;
        for (int i = 1; i<7;i++ )
        {
            // The result is stored before the AND so that loadLdMat runs for all six slots. A
            // short-circuit `matmake && loadLdMat(i)` would skip drawing slots and adding to
            // mNeedYuanb after the first shortfall.
            bool temp = loadLdMat(i);
            matmake = matmake && temp;
        }
        //显示界面
        Transform uipTrans = AdUI_SCJNUpdate.wndObj.transform.FindChild("AdItem_Liandan/LeftBack");
        Transform temptrans = uipTrans.FindChild("Name1");
        temptrans.GetComponent<UILabel>().text = MedicineManager.getInstance().GetDyName(mLzId);
        temptrans = uipTrans.FindChild("shuxing");
        temptrans.GetComponent<UILabel>().text = MedicineManager.getInstance().GetDyInfo(mLzId).desc;
        temptrans = uipTrans.FindChild("xuexi");
        int skillId = ScJnManager.getInstance().GetScJnData(mLzId).bh;
        bool usestate = ScJnManager.getInstance().getDyIfUse(skillId);
        // The xuexi marker is shown only while the pill's skill is not yet in use.
        temptrans.gameObject.SetActive(!usestate);
        //判断是否可以炼化该丹药
        SetLdButtonState(matmake, usestate);
    }

    /// <summary>
    /// Until the skill is in use, both buttons are disabled. After that, exactly one is enabled:
    /// plain LD when all materials suffice, YBLD when any is short.
    /// </summary>
    private void SetLdButtonState(bool matmake, bool usestate)
    {
        Transform tempTrans;
        //未使用先不判断按钮状态
        if (!usestate)
        {
            tempTrans = ldWndObj.transform.FindChild("AdItem_Liandan/Button_LD");
            tempTrans.GetComponent<AdButtonUpdate>().SetActiveState(false);
            tempTrans = ldWndObj.transform.FindChild("AdItem_Liandan/Button_YBLD");
            tempTrans.GetComponent<AdButtonUpdate>().SetActiveState(false);
            return;
        }
        tempTrans = ldWndObj.transform.FindChild("AdItem_Liandan/Button_LD");
        tempTrans.GetComponent<AdButtonUpdate>().SetActiveState(matmake);
        tempTrans = ldWndObj.transform.FindChild("AdItem_Liandan/Button_YBLD");
        tempTrans.GetComponent<AdButtonUpdate>().SetActiveState(!matmake);
    }

    /// <summary>
    /// Draws slot pos (1 to 6) and returns whether bag stock covers the required amount. As a side
    /// effect it adds that slot's shortfall cost to mNeedYuanb.
    /// </summary>
    private bool loadLdMat(int pos)
    {
        Transform uipTrans = ldWndObj.transform.FindChild("AdItem_Liandan/Cailiao_Back");
        int total = MedicineManager.getInstance().getNum(mLzId, pos);
        int matid = MedicineManager.getInstance().getMatId(mLzId, pos);
        
        Transform cailiaoTrans = uipTrans.FindChild("Cailiao" + pos);
        cailiaoTrans.GetComponent<LDMatUpdate>().SetLdMatProp(matid, 1);
        Transform lockTrans = cailiaoTrans.FindChild("lock");
        Transform counttTrans = cailiaoTrans.FindChild("shuliang");
		UISprite iconBack = cailiaoTrans.FindChild("Back").GetComponent<UISprite>();
        // A matid of 0 marks an empty slot. The slot is blanked and returns true, so it never
        // blocks making.
        if (matid != 0)
        {
            iconBack.spriteName = "B_panel_icon0";
            int num = BagManager.getInstance().GetPropNum(matid);
            lockTrans.GetComponent<UISprite>().spriteName = IconManager.getInstance().GetbagIconName(matid);
            counttTrans.GetComponent<UILabel>().text = num + "/" + total;
            counttTrans.GetComponent<UILabel>().color = num >= total ? Color.green : Color.red;

            // The count is clamped so surplus stock gives no credit. For example, with total 5 and
            // rate 10, num 3 adds (5−3)×10 = 20 and returns false, while num 8 clamps to 5, adds 0
            // and returns true.
            num = num > total ? total : num;
            int needrmb =(total - num) * ItemManager.GetItemRate(matid);
            mNeedYuanb += needrmb;
            if (num < total)
            {
                return false;
            }
        }
        else
        {
			iconBack.spriteName = "Null";
            lockTrans.GetComponent<UISprite>().spriteName = "Null";
            counttTrans.GetComponent<UILabel>().text = string.Empty;
        }

        return true;
    }

    /// <summary>
    /// Returns true only when ItemManager reports item type 3.
    /// </summary>
    private bool isLDID(int id)
    {
        if (ItemManager.GetItemType(id) == 3)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Type 0 sends a plain request. Type 1 spends yuanbao. Any other type does nothing. mNeedYuanb
    /// is zeroed on send and recomputed on the next LoadWnddata.
    /// </summary>
    public void LdMake(int type=0)
    {
        switch (type)
        {
            case 0:
                mNeedYuanb = 0;
                SocketSend.SendDataToServer("d%d%d", new object[] { 565, mLzId, type });
                MusicEffectUpdate.PlayOneShotByID(1034);
                break;
            case 1:
                int num = RoleManager.getInstance().GetYuanBaoNum();
                // The request goes out only when the balance is strictly greater than mNeedYuanb.
                // Otherwise the warning is shown.
                if (mNeedYuanb < num)
                {
                    mNeedYuanb = 0;
                    SocketSend.SendDataToServer("d%d%d", new object[] { 565, mLzId, type });
                    MusicEffectUpdate.PlayOneShotByID(1034);
                }
                else
                {
                    WarnInfoManager.getInstance().ShowWarnInfo("元宝不足",4);
                }
                break;
        }
    }

    /// <summary>
    /// Shows the mNeedYuanb from the last LoadWnddata. It is 0 right after LdMake sends a request.
    /// </summary>
    public void makeByMoney()
    {
        WarnInfoManager.getInstance().ShowWarnFram5("需要花费" + mNeedYuanb + "元宝", 6, "",0,0,string.Empty, 0);    
    }

    /// <summary>
    /// Plays only while LBManager's current panel exists and its CurrWndType is 2. The effect is
    /// placed at that panel's EffectPos child.
    /// </summary>
    public void ShowLDEffect()
    {
        if (LBManager.getInstance().cWndObj && LBManager.getInstance().CurrWndType == 2)
        {
            Vector3 pos = LBManager.getInstance().cWndObj.transform.FindChild("EffectPos").position;
            FightSkillManager.getInstance().LoadEffectRes("9000018", pos, 1, 0);
        }
    }
}
