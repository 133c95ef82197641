/*
 * Keeps the three chosen skills per role and partner, as reported by SaveStInfo, and builds the
 * AdItem_ST window showing a unit's skills and that chosen set. Storage is nested: role id maps to
 * a Hashtable of partner id to StStru. getStStru reads a partner equal to its role under key 999,
 * so the main role must be saved under 999. Each LoadSt call rebuilds the window held in
 * RoleManager.cWndObj, and SetLeftInfo fills that window's left panel.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DataTable;

public class AdUIStManager : MonoBehaviour
{

    /// <summary>
    /// A later save for the same role and partner replaces the earlier one, and the role's other
    /// partners are kept.
    /// </summary>
    private Hashtable RoleStInfoTable = new Hashtable();

    public struct StStru
    {
        public int roleId;
        public int partnerId;
        public int[] stId;
    }
    public void init()
    {
        StSelectSort = 7;
    }
    public void SaveStInfo(int roleId, int partnerId, int st1Id, int st2Id, int st3Id)
    {
        StStru stStru = new StStru();
        stStru.partnerId = partnerId;
        stStru.stId = new int[] { st1Id, st2Id, st3Id };
        stStru.roleId = roleId;

        Hashtable tempT = RoleStInfoTable[roleId] == null ? new Hashtable() : (Hashtable)RoleStInfoTable[roleId];
        tempT[partnerId] = stStru;
        RoleStInfoTable[roleId] = tempT;

        GameObject t = GameObject.Find("AdUI_Role");
        // Refreshes only when AdUI_Role exists, the window type is 2, and this is the pair loaded
        // last. For a main role, CurrPartnerId is 999, so only a save made with 999 matches.
        if (t && AdUI_RoleUpdate.currWndType == 2 && CurrRoleId == roleId && CurrPartnerId == partnerId)
        {
            LoadSt(roleId, partnerId);
        }
        return;

    }
    private static AdUIStManager mStManager = new AdUIStManager();
    public static AdUIStManager getInstance()
    {
        return mStManager;
    }

    /// <summary>
    /// The slot selected after loading. Values below 7 pick ST&lt;n&gt;, and others pick
    /// NQST&lt;n&gt;; init resets it to 7, the only NQST slot.
    /// </summary>
    public int StSelectSort = 7;
    int CurrPartnerId = 0;
    int CurrRoleId = 0;
    public void LoadSt(int roleId, int partnerId)
    {
        CurrRoleId = roleId;
        CurrPartnerId = partnerId == roleId ? 999 : partnerId;

        // The previous window is destroyed first, so only one exists.
        GameObject stwnd = RoleManager.getInstance().cWndObj;
        if (stwnd)
        {
            GameObject.Destroy(stwnd);
        }
        stwnd = UIManager.AddSinglePrefabObj("AdUI_Role", "AdItem_ST");

        RoleManager.getInstance().cWndObj = stwnd;

        // RoleManager.CurrRoleId, not roleId, decides whether own or another player's data is
        // used. Both 999 and the role id mean the main role.
        int grade = 0;
        if (RoleManager.getInstance().CurrRoleId == GlobalObject.gMySelfId)
        {
            if (partnerId == RoleManager.getInstance().CurrRoleId || partnerId == 999)
            {
                grade = RoleManager.getInstance().GetMainRoleGrade();
            }
            else
            {
                grade = PartnerManager.GetMyPartnerInfo(partnerId).Grade;
            }
        }
        else
        {
            if (partnerId == RoleManager.getInstance().CurrRoleId || partnerId == 999)
            {
                grade = RoleManager.getInstance().GetOtherRoleGrade(RoleManager.getInstance().CurrRoleId);
            }
            else
            {
                PartnerManager.PlayerPartnerStru tp = new PartnerManager.PlayerPartnerStru();
                PartnerManager.GetOtherPartnerStru(RoleManager.getInstance().CurrRoleId, partnerId, ref tp);
                grade = tp.Grade;
            }
        }

        List<FightSkillManager.SkillStru> SkillList = FightSkillManager.getInstance().getSkillList(roleId, partnerId);
        // Fills ST1 to ST6 in list order; an entry with skill id 0 is skipped without using a
        // slot. A slot opens when (i-1)*10 is at most grade, and its condition is met when level
        // is at most grade. For example, grade 25 opens slots 1 to 3, because slot 4 needs 30.
        int i = 1;
        foreach (FightSkillManager.SkillStru tt in SkillList)
        {
            if (i >= 7)
            {
                break;
            }
            int t = tt.skillid;
            if (t == 0)
            {
                continue;
            }
            stwnd.transform.FindChild("ST/ST" + i + "/Icon").GetComponent<UISprite>().spriteName = IconManager.getInstance().getStIconName(t);
            stwnd.transform.FindChild("ST/ST" + i).GetComponent<StItemUpdate>().SetInfo(0, t, roleId, partnerId, i, (i - 1) * 10 <= grade, tt.level <= grade);
            stwnd.transform.FindChild("ST/ST" + i + "/condition").GetComponent<UISprite>().spriteName = tt.level <= grade ? "B_title_ylw" : "B_title_wlw";
            i++;
        }

        // Any slots left up to ST6 are reset to an empty default.
        for (; i < 7; i++)
        {
            stwnd.transform.FindChild("ST/ST" + i + "/Icon").GetComponent<UISprite>().spriteName = "defst";
            stwnd.transform.FindChild("ST/ST" + i).GetComponent<StItemUpdate>().SetInfo(0, 0, 0, 0, 0, false, false);
            stwnd.transform.FindChild("ST/ST" + i + "/condition").GetComponent<UISprite>().spriteName = "Null";
        }


        // The pair must already be saved. Only stId[0] is shown, in NQST/ST7.
        StStru stStru = getStStru(roleId, partnerId);

        for (i = 7; i < 8; i++)
        {
            int t = stStru.stId[i - 7];
            stwnd.transform.FindChild("NQST/ST" + i + "/Icon").GetComponent<UISprite>().spriteName = IconManager.getInstance().getStIconName(t);
            stwnd.transform.FindChild("NQST/ST" + i).GetComponent<StItemUpdate>().SetInfo(1, t, roleId, partnerId, i, true, true);
        }
        if (StSelectSort < 7)
        {
            stwnd.transform.FindChild("ST/ST" + StSelectSort).GetComponent<LabelChangeBg>().OnClick();
            stwnd.transform.FindChild("ST/ST" + StSelectSort).GetComponent<StItemUpdate>().showStInfo();
        }
        else
        {
            stwnd.transform.FindChild("NQST/ST" + StSelectSort).GetComponent<LabelChangeBg>().OnClick();
            stwnd.transform.FindChild("NQST/ST" + StSelectSort).GetComponent<StItemUpdate>().showStInfo();
        }
    }

    private StStru getStStru(int roleId, int partnerId)
    {
        partnerId = partnerId == roleId ? 999 : partnerId;
        Hashtable tempStinfoT = (Hashtable)RoleStInfoTable[roleId];
        StStru st = (StStru)tempStinfoT[partnerId];
        return st;
    }
    /// <summary>
    /// Fills the left panel with the skill's texts and name image. The anger label shows only when
    /// skillId is nonzero and is one of the pair's three chosen skills; otherwise it is empty.
    /// </summary>
    public void SetLeftInfo(int roleId, int partnerId, int skillId)
    {

        Transform titarns = RoleManager.getInstance().cWndObj.transform.FindChild("LeftMessage");
        string shuomingstr = string.Empty;
        string chanshengstr = string.Empty;
        FightSkillManager.getInstance().getStjs(skillId, ref shuomingstr, ref chanshengstr);
        titarns.FindChild("xiangqing1").GetComponent<UILabel>().text = shuomingstr;
        titarns.FindChild("xiangqing2").GetComponent<UILabel>().text = chanshengstr;
        titarns.FindChild("STname").GetComponent<UISprite>().spriteName = IconManager.getInstance().getStNameImg(skillId);
        StStru ststru = getStStru(roleId, partnerId);
        string str = string.Empty;
        if (skillId != 0)
        {
            for (int i = 0; i < 3; i++)
            {
                if (ststru.stId[i] == skillId)
                {
                    str = string.Empty + FightSkillManager.getInstance().getStMinAnger(skillId) + "怒气";
                }
            }

        }
        titarns.FindChild("peizhi").GetComponent<UILabel>().text = str;
    }

}
