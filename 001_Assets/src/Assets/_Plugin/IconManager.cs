/*
 * Turns game ids and role attributes into sprite names. Most methods join a prefix with an id, or
 * with the profession and sex digits. Some read the player's role from RoleManager, partner data
 * from PartnerManager, or item data from ItemManager. Cases a method does not map give back
 * "Null", an empty string or a default name. The methods only build names; callers assign them to
 * sprites. getInstance hands out one shared instance.
 */
using UnityEngine;

public class IconManager : MonoBehaviour {

    static IconManager iconMgr = new IconManager();

	public static IconManager getInstance()
    {
        return iconMgr;
    }

    public void ChangeRoleImage(Transform ptrans)
    {
        int school = RoleManager.getInstance().GetMyRoleSchool();
        int sex = RoleManager.getInstance().GetMainRoleSex();
        // Profession and sex are joined as digits, e.g. school 2, sex 1 gives I_character_21;
        // school 3 gets one image for either sex.
        string imgname = "I_character_" + school + sex;
        if (school == 3)
            imgname = "I_character_3";
        ptrans.GetComponent<UISlicedSprite>().spriteName = imgname;
    }

    //职业头像
    public  string GetProRoleImage(int school, int sex)
    {
        string imgname = "I_character_" + school + sex;
        if (school == 3)
            imgname = "I_character_3";
        return imgname;
    }
    //获取物品图片名称
    public string GetbagIconName(int id)
    {
        string name = string.Empty; 
        // Ids 500016 to 500019 reuse lower icons: 500016 maps to 500001, 500017 to 500002, and
        // 500018 and 500019 both to 500003.
        id = (id == 500016)? 500001: id;
        id = (id == 500017)? 500002: id;
        id = (id == 500018)? 500003: id;
        id = (id == 500019)? 500003: id;
        if (id == 500013)
            return "I_Icon_500013";
        // Tested in order after the remap: 500001 to 500003 use I_Liwu_, 500004 and up use
        // I_Icon_, then lower ranges from the top down, e.g. 250000 gives I_item80_250000; 100000
        // or below gives an empty string.
        if (id > 500000 && id < 500004)
            return "I_Liwu_" + id;
        if (id >= 500004)
            name = "I_Icon_" + id;
        else if (id > 400000 && id < 500000)
            name += "I_dan80_" + id;
        else if (id > 300000)
            name = ItemManager.getItemInfoStruct(id).Icon;
        else if (id > 200000)
            name += "I_item80_" + id;
        else if (id > 100000)
            name += "I_zb80_" + id;
        return name;
    }

    //获取丹药方数图标
    public string GetDyfsIcon(int max, int sort, int type)
    {
        max -= 2;
        // Worked: max 4 and type 1 give 400001 + 2 + 7 = 400010, so I_dan60_400010.
        int dyfsicon = 400001 + max + type * 7;
        string iconName = "I_dan60_" + dyfsicon;
        return iconName;
    }
    //获取八卦图片
    public string GetBaGuaIconName(int id)
    {
        return "I_bagua60_" + id;
    }
    //获取我的天劫图片名称80方
    public string GetLineIconName(int id, int partnerid = 0)
    {
        string name = string.Empty;
        // Id 999 gives the player's own square role icon; for any other id the name is the
        // partner's icon80, so the id only picks the branch.
        if (id == 999)
        {
            int pro = RoleManager.getInstance().GetMyRoleSchool();
            int sex = RoleManager.getInstance().GetMainRoleSex();
            name = GetRole80FangIcon(pro, sex);
        }
        else
        {
            name =  "I_mon80_" + id;
            name = name = PartnerManager.getPartnerInfo(partnerid).icon80;
        }
        return name;
    }

    //获取其他玩家天劫玩家图片名称80方
    public string GetOtherLineIconName(int id, int type = 0)
    {
        string name = string.Empty;
        int pro = 1;
        int sex = 0;
        // Type 0 reads profession and sex from friend data; any other type reads them from
        // RoleManager's data for other roles.
        if (type == 0)
        {
            pro = FriendManager.GetFriendProfession(id);
            sex = FriendManager.GetFriendSex(id);
        }
        else
        {
            pro = RoleManager.getInstance().GetOtherRoleSchool(id);
            sex = RoleManager.getInstance().GetOtherRoleSex(id);
        }
        name = GetRole80FangIcon(pro, sex);
        return name;
    }

    //获取我的宠物图片名称
    public string GetZmIconName(int id)
    {
        return "I_par80_" + id;
    }

    //获取玩家图片名称
    public string GetRoleIcon(int type)
    {
        int pro = RoleManager.getInstance().GetMyRoleSchool();
        int sex = RoleManager.getInstance().GetMainRoleSex();
        return "I_role" + type + "_" + pro + sex;
    }
    /// <summary>
    /// 获取对话交互动图片
    /// </summary>
    /// <param name="id">ID</param>
    /// <param name="type">类型：1.怪物，2.NPC</param>
    /// <returns></returns>
    public string GetTalk322Icon(int id, int type = 0)
    {
        string name = "Null";
        // Types other than 1 and 2, including the default 0, return Null.
        switch (type)
        {
            //怪物
            case 1:
                name = "I_mon322_" + id;
                break;
            //NPC
            case 2:
                name = "I_npc322_" + id;
                break;
        }
        return name;
    }

    public string GetMonsterTalk(int id)
    {
        return "I_mon_" + id;
    }

    public string GetMainRoleTalk()
    {
        int pro = RoleManager.getInstance().GetMyRoleSchool();
        int sex = RoleManager.getInstance().GetMainRoleSex();
        return "I_role_" + pro + sex;
    }

    public string GetRoleTalk(int school, int sex)
    {
        return "I_role_" + school + sex;
    }

    public string GetProfessionIcon(int profession)
    {
        string name = "Null";
        // Professions outside 1 to 4 return Null.
        switch (profession)
        {
            case 1:
                name = "I_other_zyjk"; //剑客
                break;
            case 2:
                name = "I_other_zyck"; // 刺客
                break;
            case 3:
                name = "I_other_zyjx"; //锦绣
                break;
            case 4:
                name = "I_other_zyts"; // 天师
                break;
        }
        return name;
    }

    //战斗界面人物头像
    public string getZDOverRoleIco(int sex , int school)
    {
        string IcoName = string.Empty;

        // Sex 0 and any other sex use separate tables; school 3 gives zd_007 in both, and schools
        // outside 1 to 5 give an empty string.
        if (sex == 0)
        {
            switch (school)
            {           
                case 1:
                    IcoName = "zd_002";
                    break;
                case 2:
                    IcoName = "zd_004";
                    break;
                case 3:                 
                    IcoName = "zd_007";
                    break;
                case 4:
                    IcoName = "zd_006";
                    break;
                case 5:   //龙女预留
                    IcoName = "xxxxx";
                    break;
            }
        }
        else
        {
            switch (school)
            {
                case 1:
                     IcoName = "zd_001";
                    break;
                case 2:
                     IcoName = "zd_003";
                    break;
                case 3:
                    IcoName = "zd_007";
                    break;
                case 4:
                    IcoName = "zd_005";
                    break;
                case 5:
                     IcoName = "xxxxx";
                    break;
            }
        }
        return IcoName;
    }

    public string getStIconName(int StId)
    {
        // Zero maps to Null instead of I_st80_0.
        if (StId == 0)
        {
            return "Null";
        }
        return "I_st80_" + StId;
    }

    public string getStNameImg(int StId)
    {
        if (StId == 0)
        {
            return "Null";
        }
        return "B_title_" + StId;
    }

    //获取NPC头像
    public string GetYuan80Icon(int type, string id)
    {
        // An empty id gives def80y; type 0 uses the npc prefix, 1 and 2 the fb prefix, and any
        // other type returns the bare id.
        if (id == string.Empty)
            return "def80y";
        string name = string.Empty;
        switch (type)
        {
            case 0:
                name = "I_npc80_";
                break;
            case 1:
            case 2:
                name = "I_fb80_";
                break;
        }
        return name + id;
    }

    //获取BUFF图标
    public string GetBuff40YuanIcon(int buffid)
    {
        return "I_buff40_" + buffid;
    }

    public string GetRole80YuanIcon(int pro, int sex)
    {
        // Profession 3 always uses I_role80y_31, whatever the sex.
        if (pro == 3)
        {
            return "I_role80y_31";
        }
        return "I_role80y_" + pro + sex;
    }
    public string GetRole80FangIcon(int pro, int sex)
    {
        return "I_role80_" + pro + sex;
    }

    //获取头像
    public string GetRole70Icon(int pro, int sex, int parid = 0)
    {
        string name = string.Empty;
        string sname = string.Empty;
        // With a partner id, the name comes from PartnerManager through the ref argument and pro
        // and sex are ignored; otherwise 1 and 0 give I_role70_10.
        if (parid != 0)
        {
            PartnerManager.GetAtlasName(parid, 1, ref sname, ref name);
        }
        else
        {
            name = "I_role70_" + pro + sex;
        }
        return name;
    }

    //获取整张图
    public string GetRoleImg(int pro, int sex, int parid = 0)
    {
        string name = string.Empty;
        if (parid != 0)
        {
            name = PartnerManager.getPartnerInfo(parid).icon200;
        }
        else
        {
            name = "I_role200_" + pro + sex;
        }
        return name;
    }

    //获取交互图
    public string GetRoleImg322(int pro, int sex, int parid = 0)
    {
        string name = string.Empty;
        if (parid != 0)
        {
            // The partner id is first turned into an icon id, and the name uses that icon id.
            parid = PartnerManager.GetPartnerIconId(parid);
            name = "I_mon322_" + parid;
        }
        else
        {
            name = "I_role322_" + pro + sex;
        }
        return name;
    }

    //大药方 属性图片
    public string GetDyfsShuxing(int max, int sort , bool isHui)
    {
        sort += 1;
        int[] num = { 5, 10, 15, 20, 25, 30, 35 ,40};
        // The index is max minus sort minus one, e.g. max 5 and sort 1 pick num[3] = 20; it must
        // be 0 to 7 or the lookup throws.
        int i = num[max - sort];
        string name = "Null";
        // isHui picks the dyb name instead of dy.
        if (isHui)
        {
            name = "b_title_dyb" + i;
            return name;
        }
        name = "b_title_dy" + i;
        return name;
    }

	
}
