/*
 * Shows a team list in a grid, five entries per page, with left and right arrow buttons. Set
 * stores the id list and the layout type. The left and right methods change the page and rebuild
 * the grid through SetPage, and CheckPage shows or hides the arrows after each change. In the id
 * list 0 marks an empty slot and 999 stands for the main role; other ids are looked up through
 * PartnerManager.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// Ad_ dyn menu update.队伍
/// </summary>
public class Ad_DynMenuUpt : MonoBehaviour
{
	/// <summary>
	/// Selects the layout in SetPage: 1 lists the team including the main role, 2 lists partners
	/// only, and other values build nothing.
	/// </summary>
	int type ;
	/// <summary>
	/// Zero-based page index.
	/// </summary>
	int page=0;
	List<int> idList = new List<int> ();
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
    /// <summary>
    /// The list is kept by reference, not copied. Only the arrows are updated here; the grid is
    /// first filled when left or right calls SetPage.
    /// </summary>
    public void Set(List<int> idList,int type)
    {
        this.idList = idList;
        this.type = type;
        CheckPage();
    }
	
    void left()
    {
        if (page > 0)
        {
            page--;
            SetPage();
        }
    }

    void right()
    {
        // Advances only while page + 5 is below the count; for example, six ids on page 0 give 5 <
        // 6, so page 1 opens.
        if ((page + 1) + 4 < idList.Count)
        {
            page++;
            SetPage();
        }
    }

	void SetPage()
	{
		// The grid is cleared first so each page starts empty.
		Transform Grid = transform.FindChild("MenuList/MenuGrid");
        UIManager.ClearGridlist(Grid);
        int index = 0;
		switch(type)
		{
		case 1: //队伍界面
            int sum=0;
			// Starts at page * 5, skips zero ids, and stops once five items are made (when sum
			// reaches 5).
			for (int i=page*5; i< idList.Count; i++)
			{
                if (idList[i] == 0)
                    continue;
				if( sum>4)
					break;
				sum++;
				//创建队员
                GameObject menuitem = UIManager.AddSinglePrefabObj(Grid, "Ad_MenuItem");
				string name=string.Empty;
                string school = string.Empty;
                string level = string.Empty;
				string spriteName=string.Empty;
                // The id 999 is filled from the main role's own data, with the icon chosen by its
                // school and sex.
                if (idList[i] == 999)
                {
                    name = RoleManager.getInstance().GetMainRoleName();
                    int rsch = RoleManager.getInstance().GetMyRoleSchool();
                    school = FamilyManager.getInstance().GetFamilyName(RoleManager.getInstance().GetMyRoleSchool());
                    level = "Lv." + RoleManager.getInstance().GetMainRoleGrade();
                    spriteName = IconManager.getInstance().GetRole80FangIcon(rsch, RoleManager.getInstance().GetMainRoleSex()); 
                }
                else
                {
                    //头像
                    name = PartnerManager.getName(idList[i]);
                    school = FamilyManager.getInstance().GetFamilyName(PartnerManager.GetPartnerFamilyid(idList[i]));
                    level = "Lv." + PartnerManager.GetMyPartnerInfo(idList[i]).Grade;
                    spriteName = IconManager.getInstance().GetLineIconName(idList[i], idList[i]); 

                }
                menuitem.transform.FindChild("Name").GetComponent<UILabel>().text = name;
                menuitem.transform.FindChild("zhiye").GetComponent<UILabel>().text =school;
                menuitem.transform.FindChild("level").GetComponent<UILabel>().text = level;
                UISprite tIcon = menuitem.transform.FindChild("Icon").GetComponent<UISprite>();
				// The atlas is set before the sprite name, since the name is looked up in the
				// assigned atlas.
				UIAtlas ua=AtlasManager.getInstance().GetResAtlasObj("AdI_lineup");
				tIcon.atlas=ua;
                tIcon.spriteName = spriteName;

                // The shown id is stored on the item's DynMenuUpdate.
                menuitem.GetComponent<DynMenuUpdate>().menuid = idList[i];
				index++;
            }
			break;
		case 2://设置玩家界面
            int num = 0;
            // Starts one past page * 5 and skips both 0 and 999, so the main role is never listed
            // in this layout.
            for (int i = page * 5 + 1; i < idList.Count; i++)
            {
                if (idList[i] == 0 || idList[i] == 999)
                    continue;
                if (num > 4)
                    break;
                GameObject menuitem = UIManager.AddSinglePrefabObj(Grid, "Ad_MenuItem");
                string name = string.Empty;
                string school = string.Empty;
                string level = string.Empty;
                int iocnID= 0;
                UnityEngine.Transform icon=menuitem.transform.FindChild("Icon");
                if (idList[i] == 999)
                {
                    name = RoleManager.getInstance().GetMainRoleName();
                    int rsch = RoleManager.getInstance().GetMyRoleSchool();
                    school = FamilyManager.getInstance().GetFamilyName(RoleManager.getInstance().GetMyRoleSchool());
                    level = "Lv." + RoleManager.getInstance().GetMainRoleGrade();
                    iocnID = RoleManager.getInstance().GetMyRoleSchool() * 10 + RoleManager.getInstance().GetMainRoleSex();
                    AtlasManager.getInstance().SetAtlasIcon(icon, iocnID, 2);

                    
                }
				else
                {
                    //头像
                    name = PartnerManager.getName(idList[i]);
                    school = FamilyManager.getInstance().GetFamilyName(PartnerManager.GetPartnerFamilyid(idList[i]));
                    level = "Lv." + PartnerManager.GetMyPartnerInfo(idList[i]).Grade;
                    // Partner icons are set by id through AtlasManager, with the extra argument 3.
                    AtlasManager.getInstance().SetAtlasIcon(icon, idList[i], 2, 3);
                }
                if (idList[i] == 999)
                {
                    name = RoleManager.getInstance().GetMainRoleName();
                }
                else
                {
                    name = PartnerManager.getName(idList[i]);
                }
				
                menuitem.transform.FindChild("Name").GetComponent<UILabel>().text = name;
                menuitem.transform.FindChild("zhiye").GetComponent<UILabel>().text = school;
                menuitem.transform.FindChild("level").GetComponent<UILabel>().text = level;
                menuitem.GetComponent<DynMenuUpdate>().menuid = idList[i];
                // Marks the item as belonging to layout 2.
                menuitem.GetComponent<DynMenuUpdate>().type = 2;
                num++;
            }
			break;
		}
		// The arrows are refreshed after every rebuild.
		CheckPage();
	}
	
    void CheckPage()
    {       
        transform.FindChild("Button_Left").gameObject.SetActive(page > 0);
        // The right arrow shows while ids remain past this page: with 10 ids, page 0 gives 5 < 10
        // (shown) and page 1 gives 10 < 10 (hidden).
        transform.FindChild("Button_Right").gameObject.SetActive((page + 1) * 5 < idList.Count);
    }
}
