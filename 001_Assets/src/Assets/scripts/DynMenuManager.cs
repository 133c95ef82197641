/*
 * Builds and removes a pop-up menu of characters, the main role and partners, for a bag item, then
 * sends the chosen action to the server. SetCurrMenuData stores the item, and without it both
 * actions return early. CreateDynMenu lays out one button per non-zero id. Each button's
 * DynMenuUpdate later calls UseEquip (type 1) or UseJYD (type 2) with its id. The id 999 stands
 * for the main role throughout. Only one menu exists at a time, because CreateDynMenu returns
 * early while menuObj is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynMenuManager : MonoBehaviour
{
    private BagItem bagMenuItem;
    private GameObject menuObj;

    private static DynMenuManager menuMgr = new DynMenuManager();

    public static DynMenuManager getInstance()
    {
        return menuMgr;
    }

    /// <summary>
    /// 增加菜单按钮
    /// </summary>
    /// <param name="type">菜单类型，1穿衣服</param>
    /// <param name="data">数据列表</param>
    public void CreateDynMenu(int type, params object[] data)
    {
        // Fixed vertical offset applied to the finished menu.
        int dis = 32;
        if (menuObj != null)
        {
            return;
        }
        menuObj = UIManager.AddSinglePrefabObj("AdTips_Equip", "Ad_DynMenu");
        Transform gridTrans = menuObj.transform.FindChild("MenuList/MenuGrid");
        List<int> realData = new List<int>();
        // Zero ids are dropped; every entry must be a boxed int, or the cast throws.
        foreach (object d in data)
        {
            if ((int)d == 0)
            {
                continue;
            }
            realData.Add((int)d);
        }

        // The menu component receives the filtered ids and type before any buttons exist.
        menuObj.GetComponent<Ad_DynMenuUpt>().Set(realData, type);

        Transform mTrans = menuObj.transform.FindChild("mainpanel");
        Transform gTrans = menuObj.transform.FindChild("MenuList");

        // Type 2 subtracts one from the count, as its loop leaves out the 999 entry. The count
        // picks the panel scale and grid offset, and any count outside 2 to 5 uses scale 1.33.
        // Example: type 2 with ids 999, 12 and 15 counts as 2 and uses scale 0.45.
        bool bSpecial = type == 2;
        switch (realData.Count - (bSpecial ? 1 : 0))
        {
            case 2:
                mTrans.localScale = new Vector3(0.45f, 0.9f, 1f);
                gTrans.localPosition = new Vector3(-64.25f, 24.6f, -2f);
                break;
            case 3:
                mTrans.localScale = new Vector3(0.7f, 0.9f, 1f);
                gTrans.localPosition = new Vector3(-122.7f, 24.6f, -2f);
                break;
            case 4:
                mTrans.localScale = new Vector3(0.9f, 0.9f, 1f);
                gTrans.localPosition = new Vector3(-189.6f, 24.6f, -2f);
                break;
            case 5:
                mTrans.localScale = new Vector3(1.16f, 0.9f, 1f);
                gTrans.localPosition = new Vector3(-250.6f, 24.6f, -2f);
                break;
            default:
                mTrans.localScale = new Vector3(1.33f, 0.9f, 1f);
                gTrans.localPosition = new Vector3(-250.6f, 24.6f, -2f);
                break;
        }

        switch (type)
        {
            case 1:
                int btncount = 0;
                // With a single candidate, no buttons are made and the item is equipped at once;
                // menuObj still stays set until DestroyCurrMenu.
                if (realData.Count == 1)
                {
                    UseEquip(realData[0]);
                    return;
                }
                int btnnum = 0;
                for (int i = 0; i < data.Length; i++)
                {
                    if ((int)data[i] == 0)
                    {
                        continue;
                    }
                    // The check runs before the increment, so at most five buttons are added.
                    if (btnnum > 4)
                    {
                        break;
                    }
                    btnnum++;
                    //增加按钮
                    GameObject item = UIManager.AddSinglePrefabObj(gridTrans, "Ad_MenuItem");
                    string name = string.Empty;
                    string zhiye = string.Empty;
                    string level = string.Empty;
                    string iconr = string.Empty;
                    // The main role's text and icon come from RoleManager, and a partner's from
                    // PartnerManager; both icons use the "AdI_lineup" atlas.
                    if ((int)data[i] == 999)
                    {
                        name = RoleManager.getInstance().GetMainRoleName();
                        int schoolid = RoleManager.getInstance().GetMyRoleSchool();
                        zhiye = FamilyManager.getInstance().GetFamilyName(RoleManager.getInstance().GetMyRoleSchool());
                        level = "Lv." + RoleManager.getInstance().GetMainRoleGrade();
                        iconr = IconManager.getInstance().GetRole80FangIcon(schoolid, RoleManager.getInstance().GetMainRoleSex());
                    }
                    else
                    {
                        name = PartnerManager.getName((int)data[i]);
                        zhiye = FamilyManager.getInstance().GetFamilyName(PartnerManager.GetPartnerFamilyid((int)data[i]));
                        level = "Lv." + PartnerManager.GetMyPartnerInfo((int)data[i]).Grade;
                        iconr = IconManager.getInstance().GetLineIconName((int)data[i], (int)data[i]);
                    }

                    item.transform.FindChild("Name").GetComponent<UILabel>().text = name;
                    item.transform.FindChild("zhiye").GetComponent<UILabel>().text = zhiye;
                    item.transform.FindChild("level").GetComponent<UILabel>().text = level;
                    UISprite iconico = item.transform.FindChild("Icon").GetComponent<UISprite>();
                    UIAtlas atc = AtlasManager.getInstance().GetResAtlasObj("AdI_lineup");
                    iconico.atlas = atc;
                    iconico.spriteName = iconr;
                    // menuid carries the id back to DynMenuUpdate, whose type stays at its default
                    // of 1.
                    item.GetComponent<DynMenuUpdate>().menuid = (int)data[i];
                    btncount++;
                }
                menuObj.transform.localPosition = new Vector3(0, dis, -10);
                break;
            case 2:
                int btncount2 = 0;
                for (int i = 0; i < data.Length; i++)
                {
                    // Type 2 skips the main role as well as zeros and, like type 1, stops after
                    // five buttons.
                    if ((int)data[i] == 0 || (int)data[i] == 999)
                    {
                        continue;
                    }
                    if (btncount2 > 4)
                    {
                        break;
                    }

                    GameObject item = UIManager.AddSinglePrefabObj(gridTrans, "Ad_MenuItem");
                    string name2 = string.Empty;
                    string zhiye2 = string.Empty;
                    string level2 = string.Empty;
                    int iconid2 = 0;
                    Transform iconobj = item.transform.FindChild("Icon");
                    if ((int)data[i] == 999)
                    {
                        name2 = RoleManager.getInstance().GetMainRoleName();
                        int schoolid = RoleManager.getInstance().GetMyRoleSchool();
                        zhiye2 = FamilyManager.getInstance().GetFamilyName(RoleManager.getInstance().GetMyRoleSchool());
                        level2 = "Lv." + RoleManager.getInstance().GetMainRoleGrade();
                        iconid2 = RoleManager.getInstance().GetMyRoleSchool() * 10 + RoleManager.getInstance().GetMainRoleSex();
                        AtlasManager.getInstance().SetAtlasIcon(iconobj, iconid2, 2, 0);
                    }
                    else
                    {
                        name2 = PartnerManager.getName((int)data[i]);
                        zhiye2 = FamilyManager.getInstance().GetFamilyName(PartnerManager.GetPartnerFamilyid((int)data[i]));
                        level2 = "Lv." + PartnerManager.GetMyPartnerInfo((int)data[i]).Grade;
                        AtlasManager.getInstance().SetAtlasIcon(iconobj, (int)data[i], 2, 3);
                    }

                    if ((int)data[i] == 999)
                    {
                        name2 = RoleManager.getInstance().GetMainRoleName();
                    }
                    else
                    {
                        name2 = PartnerManager.getName((int)data[i]);
                    }

                    item.transform.FindChild("Name").GetComponent<UILabel>().text = name2;
                    item.transform.FindChild("zhiye").GetComponent<UILabel>().text = zhiye2;
                    item.transform.FindChild("level").GetComponent<UILabel>().text = level2;
                    item.GetComponent<DynMenuUpdate>().menuid = (int)data[i];
                    // Type 2 routes the click to UseJYD.
                    item.GetComponent<DynMenuUpdate>().type = 2;
                    btncount2++;
                }
                menuObj.transform.localPosition = new Vector3(0, dis, -10);
                break;
        }
    }

    //穿据菜单的处理方式 点击穿上装备
    public void UseEquip(int lookupid)
    {
        // Needs the stored item and an ifProfession pass for this id and the item's iconid. It
        // sends the item's newpos in either the partner form, with flag 1, or the 999 form, with
        // equippos. It plays sound 1025 in both cases.
        if (bagMenuItem == null)
        {
            return;
        }
        if (!RoleManager.getInstance().ifProfession(lookupid, bagMenuItem.mPropStru.iconid))
        {
            return;
        }
        int currpos = bagMenuItem.mPropStru.newpos;
        int equippos = (int)bagMenuItem.mPropStru.equippos;

        if (lookupid != 999)
        {
            SocketSend.SendDataToServer("d%d%d%d", new object[] { 776, lookupid, currpos, 1 });
            //添加音效
            MusicEffectUpdate.PlayOneShotByID(1025);
        }
        else
        {
            SocketSend.SendDataToServer("d%d%d%d", new object[] { 521, 1, currpos, equippos });
            //添加音效
            MusicEffectUpdate.PlayOneShotByID(1025);
        }
    }

    public void UseJYD(int lookupid)
    {
        if (bagMenuItem == null)
        {
            return;
        }
        // Unlike UseEquip, this sends the item's oldpos and the chosen id, and skips the
        // profession check.
        int currpos = bagMenuItem.mPropStru.oldpos;
        SocketSend.SendDataToServer("d%d%d%d%d", new object[] { 567, 1, currpos, lookupid, 0 });
        //添加音效
        MusicEffectUpdate.PlayOneShotByID(1033);
    }

    public void SetCurrMenuData(BagItem itemdata)
    {
        bagMenuItem = itemdata;
    }

    public void DestroyCurrMenu()
    {
        // Nulling menuObj is what lets CreateDynMenu build a new menu.
        Destroy(menuObj); menuObj = null;
    }
}
