/*
 * Fills the role window with the stats of the main role or a partner, either for the player or for
 * another player being inspected. ChangeRoleData refreshes the text first, then loads equipment
 * and the role display through RoleManager. LoadRoleData reads RoleManager or PartnerManager data
 * depending on partnerid. Only when the window type is 1 does it add the equipment bonuses summed
 * by EquipManager. The other helpers set label text or tooltip fields on named child objects, or
 * map a school number to a skill id or skill name.
 */
using UnityEngine;

//我的人物界面
public class MyRoleWnd : AllWndEvent 
{
    /// <summary>
    /// 切换我的人物数据
    /// </summary>
    public static void ChangeRoleData(int roleid,int partnerid,GameObject parentwndobj = null)
    {
        // The order is role text, then equipment, then the role display, and all three receive the
        // same window object, which may be null.
        LoadRoleData(roleid, partnerid, parentwndobj);
        RoleManager.getInstance().LoadRoleEquipment(roleid, partnerid, parentwndobj);
        RoleManager.getInstance().LoadRoleToWnd(parentwndobj, roleid, partnerid);
    }
    /// <summary>
    /// 读取并显示人物数据
    /// </summary>
    public static void LoadRoleData(int roleid,int partnerid = 999,GameObject pwndobj = null)
    {
		// Falls back to the window found by name; if that is also missing, nothing is drawn.
		if (pwndobj == null)
		{
			pwndobj = GameObject.Find("AdUI_Role");
		}

		if (pwndobj == null)
		{
			return;
		}
		string name = string.Empty;
		int grade = 1;
		int exp = 0;
		int upexp = 1;
		int maxlife = 1;
		int school = 0;
		int power = 0;
		int capitality = 0;
		int spiritforce = 0;
		int method = 0;
		int constitution = 0;
		int guaxingexp = 0;
		// A partnerid of 999 selects the main role of roleid; any other value is a partner id.
		if (partnerid == 999)
		{
			RoleManager.RoleInfoStruct rStru = new RoleManager.RoleInfoStruct();
			RoleManager.getInstance().GetRoleInfo(roleid, ref rStru);

			name = rStru.Name;
			grade = rStru.Grade;
			exp = rStru.Exp;
			upexp = rStru.UpGradeExp;
			maxlife = rStru.Life;
			school = rStru.School;
			power = rStru.Power;
			capitality = 0;
			spiritforce = rStru.Spiritforce;
			method = rStru.Method;
			constitution = rStru.Constitution;
            // Only the main role branch sets the window title.
            SetWndText(pwndobj.transform, "TitleName", name);
        }
		else
		{
			PartnerManager.PlayerPartnerStru pStru = new PartnerManager.PlayerPartnerStru();

            // The player's own partners and another player's partners come from different
            // PartnerManager stores.
            if (roleid == GlobalObject.gMySelfId)
                PartnerManager.GetMyPartnerInfo(partnerid, ref pStru);
            else
                PartnerManager.GetOtherPartnerStru(roleid, partnerid, ref pStru);


			string parName = PartnerManager.GetPartnerName(partnerid);
			name = parName;
			grade = pStru.Grade;
			exp = pStru.Exp;
			upexp = pStru.UpdateExp;
			maxlife = pStru.Maxlife;
			school = PartnerManager.GetPartnerFamilyid(partnerid);
			power = pStru.Power;
			capitality = 0;
			spiritforce = pStru.Spiritforce;
			method = pStru.Method;
			constitution = pStru.Constitution;
		}
        // The guaxingexp value comes from the bag manager for the player's own data and from
        // CheckRoleManger for another player.
        if (roleid == GlobalObject.gMySelfId)
            guaxingexp = BaGBagManager.getInstance().GetGuaXExpValue(partnerid);
        else
            guaxingexp = CheckRoleManger.getInstance().GetOtherRoleGxExp(partnerid);
		
		// The stat panel is refreshed only when the window type is 1, and it is found under
		// RoleManager's cWndObj rather than under pwndobj.
		if (AdUI_RoleUpdate.currWndType == 1)
		{
			// Starts at zero because getRoleEquipValue adds to these values instead of setting
			// them.
			int wg = 0, fg = 0, wf = 0, ff = 0, mz = 0, sb = 0,sm = 0;
			EquipManager.getRoleEquipValue(roleid, partnerid, ref wg, ref fg, ref wf, ref ff, ref mz, ref sb,ref sm);

            Transform shuxingtans = RoleManager.getInstance().cWndObj.transform.FindChild("shuxing");
			Transform nametans = RoleManager.getInstance().cWndObj.transform.FindChild("shuxing/Name");
            // Only physical or magic attack is shown, chosen by school; the hidden one gets empty
            // text and its name label is deactivated.
            bool showWgTag = RoleManager.getInstance().showWg(school);
			if(showWgTag)
            {
                SetWndText(shuxingtans, "wugong", "+" + wg);
				nametans.FindChild("wugong").gameObject.SetActive(true);
                SetWndText(shuxingtans, "fagong", string.Empty);
				nametans.FindChild("fagong").gameObject.SetActive(false);
            }
			else
			{
                SetWndText(shuxingtans, "fagong", "+" + fg);
				nametans.FindChild("fagong").gameObject.SetActive(true);
                SetWndText(shuxingtans, "wugong", string.Empty);
				nametans.FindChild("wugong").gameObject.SetActive(false);
            }
            SetWndText(shuxingtans, "wufang", "+" + wf);
            SetWndText(shuxingtans, "fafang", "+" + ff);

            SetWndText(shuxingtans, "zhandouli", string.Empty + RoleManager.getInstance().getZdl(roleid, partnerid));
            SetWndText(shuxingtans, "mz", "+" + mz);
			SetWndText(shuxingtans, "sb", "+" + sb);
			SetWndText(shuxingtans, "sm", "+" + sm);
		}
    }
    /// <summary>
    /// 设置提示text
    /// </summary>
    /// <param name="skillid">需要找到显示的技能Id</param>
    private static void SetTooltipText(Transform pwndtrans, string wndname, int skillid = 0)
    {
        // Sets Proptype 3 and the skill id on the tooltip component of the named child; a missing
        // child is skipped.
        Transform sWnd = pwndtrans.FindChild(wndname);
        if (sWnd != null)
        {
            sWnd.GetComponent<RolePropToolitip>().Proptype = 3;
            sWnd.GetComponent<RolePropToolitip>().skillid = skillid;
        }
    }
    /// <summary>
    /// 设置text
    /// </summary>
    public static void SetWndText(Transform pwndtrans, string wndname, string setlabel)
    {
        // A missing child is skipped without error; the child is expected to carry a UILabel.
        Transform sWnd = pwndtrans.FindChild(wndname);
        if (sWnd != null)
        {
            UILabel setText = sWnd.GetComponent<UILabel>();
            setText.text = setlabel;
        }
    }
    void OnClickUI()
    {
        UIManager.SetUITier(gameObject);
    }
    static int GetSkillId(int school)
    {
        int skid = 0;
        // Schools 1 to 4 map to 1100, 1200, 1300 and 1400; any other school gives 0.
        switch (school)
        {
            case 1: skid = 1100; break;
            case 2: skid = 1200; break;
            case 3: skid = 1300; break;
            case 4: skid = 1400; break;
        }
        return skid;
    }

    public static string Getjineng(int school)
    {
        string jineng = string.Empty;
        // Uses the same school-to-skill mapping as GetSkillId but returns the skill name, or an
        // empty string for any other school.
        switch (school)
        {
            case 1: jineng = FightSkillManager.getInstance().GetSkillNmae(1100); break;
            case 2: jineng = FightSkillManager.getInstance().GetSkillNmae(1200); break;
            case 3: jineng = FightSkillManager.getInstance().GetSkillNmae(1300); break;
            case 4: jineng = FightSkillManager.getInstance().GetSkillNmae(1400); break;
        }
        return jineng;
    }
}
