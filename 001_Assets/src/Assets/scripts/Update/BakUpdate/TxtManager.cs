/*
 * Parses tab-separated game data tables and hands their rows to data managers chosen by file name.
 * ReadTxtAsset reads the first cell of the first line as the table kind. For TABLE_INDEX_A, each
 * later row goes alone to SaveTxtAToManager. For TABLE_INDEX_B, the second line is a header row,
 * passed along with each later row to SaveTxtBToManager. For TABLE_INDEX_C, the whole text goes
 * unsplit to SaveTxtCToManager. AnalysisOpenFight reads a separate space-separated format, packing
 * each row's numbers into bytes keyed by the first number.
 */
using UnityEngine;
using System.Collections.Generic;
using  System.Text.RegularExpressions;


public class TxtManager : MonoBehaviour 
{
    /// <summary>
    /// Single static instance handed out by getInstance.
    /// </summary>
    static TxtManager txtMgr = new TxtManager();
    public static TxtManager getInstance()
    {
        return txtMgr;
    }

    static Dictionary<string, int> dic_A = null;

    static Dictionary<string, int> dic_B = null;

    static Dictionary<string, int> dic_C = null;

    public void ReadTxtAsset(string filename,string textline)
    {
        // Regex.Split always returns at least one element, so lineTable1[0] exists even for empty
        // text.
        string[] lineTable1 = Regex.Split(textline, "\n", RegexOptions.IgnoreCase);

        //检查文件头
        string[] headformats = Regex.Split(lineTable1[0], "\t", RegexOptions.IgnoreCase);
        string headtype = headformats[0];
        // Removes a carriage return, so a header that ends its line with "\r\n" still matches the
        // table names exactly.
        headtype = Regex.Replace(headtype, "\r", string.Empty);

        if (headtype.CompareTo("TABLE_INDEX_A") == 0)
        {
            // Type A tables have no header row; data starts on the second line.
            for (int i = 1; i < lineTable1.Length; i++)
            {
                string[] itemTable1 = Regex.Split(lineTable1[i], "\t", RegexOptions.IgnoreCase);
                // Skips blank rows, rows whose first cell is "ID" and comment rows starting with
                // '#'. The empty check comes first, so [0][0] is only read on a non-empty cell.
                if (itemTable1[0] == string.Empty ||
                    itemTable1[0] == "ID" ||
                    itemTable1[0][0] =='#')
                    continue;

                //去除回车符
                itemTable1 = Trimlinefeed(itemTable1);
                //加载文件
                SaveTxtAToManager(filename,itemTable1);
                continue;
            }
        }
        else if (headtype.CompareTo("TABLE_INDEX_B") == 0)
        {
            // Type B keeps its column names on the second line, so data starts at index 2 and
            // every row is sent together with this header.
            headformats = Regex.Split(lineTable1[1], "\t", RegexOptions.IgnoreCase);
            for (int i = 2; i < lineTable1.Length; i++)
            {
                string[] itemTable1 = Regex.Split(lineTable1[i], "\t", RegexOptions.IgnoreCase);
                if (itemTable1[0] == string.Empty ||
                    itemTable1[0] == "ID" ||
                    itemTable1[0][0] =='#')
                    continue;

                // Trimlinefeed changes the array in place, so repeating it for each row leaves the
                // header unchanged after the first pass.
                headformats = Trimlinefeed(headformats);
                itemTable1 = Trimlinefeed(itemTable1);
                SaveTxtBToManager(filename, headformats, itemTable1);
                continue;
            }
            
        }
        else if (headtype.CompareTo("TABLE_INDEX_C") == 0)
        {
            // Type C tables are passed as raw text, header line included; their loaders do their
            // own splitting.
            SaveTxtCToManager(filename,textline);
        }
    }

    //解析和保存开服战力数据
    public void AnalysisOpenFight(string text)
    {
        // Each non-empty line is "key v1 v2 ..." separated by single spaces; the "#open_fight"
        // line is a header and is skipped.
        string[] lineTable = Regex.Split(text, "\n", RegexOptions.IgnoreCase);

        for (int i = 0; i < lineTable.Length; i++)
        {
            if (lineTable[i] == string.Empty)
                continue;
            string[] itemTable = Regex.Split(lineTable[i], " ", RegexOptions.IgnoreCase);
            if (itemTable[0] == "#open_fight")
                continue;

            int keyA = DataManager.getInstance().ConvertToInt(itemTable[0]);
            List<byte> tempByte = new List<byte>();
            byte[] tempbuf = new byte[256];
            // Every value after the key is converted to an int, and its bytes from
            // TypeConvert.getBytes with false are appended in column order. The resulting array
            // therefore holds the values back to back.
            for (int j = 1; j < itemTable.Length; j++)
            {
                int valueB = DataManager.getInstance().ConvertToInt(itemTable[j]);
                tempbuf = TypeConvert.getBytes(valueB, false);
                tempByte.AddRange(tempbuf);
            }

            byte[] valueA = tempByte.ToArray();
            // Rows whose key converts to 0 are not stored.
            if(keyA != 0)
                NewFightManager.getInstance().SaveFightMess(keyA,valueA);            
        }
    }

    /// <summary>
    /// Returns the very array it was given, after removing "\r" from every cell except the first.
    /// The first cell is not touched.
    /// </summary>
    private string[] Trimlinefeed(string[] srcstr)
    {
        string[] retstr= srcstr;
        for (int i = 1; i < srcstr.Length; i++)
        {
            retstr[i] = Regex.Replace(srcstr[i], "\r", string.Empty);  
        }

        return retstr;
    }

    /*******************************save txtditonary**********************************/
    public void SaveTxtAToManager(string filename, string[] itemstr)
    {
        // Both the bundle name (.unity3d) and the plain text name route to the same loader; names
        // not listed here are ignored without error.
        switch (filename)
        {
            case "prestige.unity3d":
            case "prestige.txt":        // 声望
                PartnerManager.LoadPrestigeDataFromtxt(itemstr);
                break;
            case "load_prompt.unity3d":
            case "load_prompt.txt":      //预加载小提示
                LoadPromptManager.getInstance().LoadDataFromtxt(itemstr);
                break;
        }
    }

    /// <summary>
    /// headstr is the trimmed header row, sent unchanged with every data row of the same table.
    /// </summary>
    public void SaveTxtBToManager(string filename, string[] headstr, string[] itemstr)
    {
        switch (filename)
        {
            case "npc.unity3d":
            case "npc.txt":             // NPC
                NpcManager.getInstance().LoadNpcDataFromtxt(headstr, itemstr);
                break;
            case "duplicate.unity3d":           // 关卡\副本
            case "duplicate.txt":
                DuplicateManager.getInstance().LoadDuplicateDataFromtxt(headstr, itemstr);
                break;
            case "partner.unity3d":
            case "partner.txt":
                PartnerManager.LoadPartnerDataFromtxt(headstr, itemstr);
                break;
            case "monster.unity3d":
            case "monster.txt":
                MonsterManager.getInstatce().LoadMonsterDataFromtxt(headstr, itemstr);
                break;
            case "monster_team.unity3d":
            case "monster_team.txt":
                MonsterteamManager.getInstance().LoadMonsterteamData(headstr, itemstr);
                break;
            case "item.unity3d":
            case "item.txt":                //道具
                ItemManager.LoadItemDataFromtxt(headstr, itemstr);
                break;
            case "task.unity3d":
            case "task.txt":                // 任务
                TaskManager.getInstance().LoadTaskDataFromtxt(headstr, itemstr);
                break;           
            case "equip.unity3d":
            case "equip.txt":
                EquipManager.LoadEquipDataFromtxt(headstr, itemstr);
                break;
            case "notify.unity3d":
            case "notify.txt":
                JJCRewardManager.LoadJJCRewardFromtxt(headstr, itemstr);               //竞技场奖励
                break;           
            case "room.unity3d":
            case "room.txt":           //场景
                RoomManager.getInstance().LoadRoomDataFromtxt(headstr, itemstr);
                break;
            case "skill.unity3d":
            case "skill.txt":
                FightSkillManager.getInstance().LoadSkillDataFromtxt(headstr, itemstr);
                break;
            case "buff.unity3d":
            case "buff.txt":
                BufferManager.getInstance().LoadBuffDataFromtxt(headstr, itemstr);
                break;
            case "equip_intensify.unity3d":
            case "equip_intensify.txt":
                QhtxtManager.getInstance().LoadQhDataFromtxt(headstr, itemstr);
                break;
            case "user_data.unity3d":
            case "user_data.txt":
                UserdataManager.getInstance().LoadUserDataFromtxt(headstr, itemstr);
                break;
            case "medicine.unity3d":
            case "medicine.txt":
                MedicineManager.getInstance().LoadMedicineDataFromtxt(headstr, itemstr);
                break;
            case "make_skill.unity3d":
            case "make_skill.txt":
                ScJnManager.getInstance().LoadSCDataFromtxt(headstr, itemstr);
                break;
            case "rush_points.unity3d":
            case "rush_points.txt":
                XyCgManager.getInstance().LoadXyCgDataFromtxt(headstr, itemstr);
                break;
            case "charm.unity3d":
            case "charm.txt":
                BaGManager.getInstance().LoadBaGDataFromtxt(headstr, itemstr);
                break;
            case "setscene.unity3d":
            case "setscene.txt":
                SceneRGBManager.getInstance().LoadSceneRGBFromtxt(headstr, itemstr);
                break;
            case "spritemgr.unity3d":
            case "spritemgr.txt":
                SpriteManager.getInstance().LoadSpriteDataFromtxt(headstr, itemstr);
                break;
            case "family.unity3d":
            case "family.txt":
                FamilyManager.getInstance().LoadFamilyDataFromtxt(headstr, itemstr);
                break;
            case "xianyuan.unity3d":
            case "xianyuan.txt":
                XyManager.getInstance().LoadXyDataFromTxt(headstr, itemstr);
                break;
            case "window.unity3d":
            case "window.txt":           // 窗口
                WndManager.getInstance().LoadWndDataFromtxt(headstr, itemstr);
                break;
            case "equip_init.unity3d":
            case "equip_init.txt":
                EquipManager.LoadEquipInitDataFromtxt(headstr, itemstr);       //默认装备
                break;
            case "vip.unity3d":
            case "vip.txt":
                VipManager.LoadVipDataFromtxt(headstr, itemstr);
                break;
            case "golden.unity3d":
            case "golden.txt":
                GoldenManager.getInstance().LoadGoldenDataFromtxt(headstr, itemstr);
                break;
            case "atlas.unity3d":
            case "atlas.txt":           //捏脸数据
                AtlasManager.getInstance().LoadAtlasDataFromtxt(headstr, itemstr);
                break;            
            case "role.unity3d":
            case "role.txt":
                RoleManager.getInstance().LoadRoleDataFromtxt(headstr, itemstr);           //人物表
                break;
            case "shop.unity3d":
            case "shop.txt":
                RandomShopManager.getInstance().LoadShopFromtxt(headstr, itemstr);
                break;
            case "sound_eff.unity3d":
            case "sound_eff.txt":
                MusicEffectManager.getInstance().LoadMusicEffectDataFromTableB(headstr, itemstr);
                break;
            case "open_ani.txt":
            case "open_ani.unity3d":
                OpenAniManger.getInstance().LoadAniFromtxt(headstr, itemstr);
                break;
            case "activity.unity3d":
            case "activity.txt":
                ActivityManager.getInstance().LoadActivityDataFromtxt(headstr, itemstr);
                break;
        }
    }


    /// <summary>
    /// Receives the whole table text; unknown names are ignored.
    /// </summary>
    public void SaveTxtCToManager(string filename, string textstr)
    {
        switch (filename)
        {
            case "plot.unity3d":
            case "plot.txt":               // 剧情相关
                StoryManager.getInstance().LoadStoryDataFromtxt(textstr);
                break;
            case "newbie.unity3d":
            case "newbie.txt":               // 剧情相关
                NewHandManager.getInstance().LoadNewHandDataFromtxt(textstr);
                break;
        }
    }
   
   

}
