/*
 * Loads per-grade equipment cost rows from text into a static table, and returns one cost selected
 * by grade, equipment group and step. Each row has seven weapon values (columns "1_1" to "1_7")
 * and seven armor values (columns "2_1" to "2_7"). A lookup rebuilds the column name from its
 * arguments to choose the field.
 */
using UnityEngine;
using System.Collections;

public class QhtxtManager : MonoBehaviour {
    /// <summary>
    /// Static, so every instance shares one table, keyed by grade id with boxed equipneedStru
    /// values.
    /// </summary>
    private static Hashtable mEquipBhtable = new Hashtable();
    /// <summary>
    /// The field names mirror the column names, so a value read from column "1_4" is returned for
    /// the key "1_4".
    /// </summary>
    struct equipneedStru
    {
        public int weapons_1_1;
        public int weapons_1_2;
        public int weapons_1_3;
        public int weapons_1_4;
        public int weapons_1_5;
        public int weapons_1_6;
        public int weapons_1_7;
        public int armor_2_1;
        public int armor_2_2;
        public int armor_2_3;
        public int armor_2_4;
        public int armor_2_5;
        public int armor_2_6;
        public int armor_2_7;
    };


    private static QhtxtManager qhMgr = new QhtxtManager();
    public static QhtxtManager getInstance()
    {
        return qhMgr;
    }

    /// <summary>
    /// Columns beyond itemstr are skipped, unknown columns are ignored, and missing columns leave
    /// their field at 0.
    /// </summary>
    public void LoadQhDataFromtxt(string[] headstr, string[] itemstr)
    {
        equipneedStru EquipneedStruct = new equipneedStru();
        int id = 0;
        for (int i = 0; i < headstr.Length; i++)
        {
            if (i >= itemstr.Length) break;
            switch (headstr[i])
            {
                case "id":
                    id = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "1_1":
                    EquipneedStruct.weapons_1_1 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "2_1":
                    EquipneedStruct.armor_2_1 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "1_2":
                    EquipneedStruct.weapons_1_2= DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "2_2":
                    EquipneedStruct.armor_2_2 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "1_3":
                    EquipneedStruct.weapons_1_3 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "2_3":
                    EquipneedStruct.armor_2_3 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "1_4":
                    EquipneedStruct.weapons_1_4 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "2_4":
                    EquipneedStruct.armor_2_4 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "1_5":
                    EquipneedStruct.weapons_1_5 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "2_5":
                    EquipneedStruct.armor_2_5 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "1_6":
                    EquipneedStruct.weapons_1_6 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "2_6":
                    EquipneedStruct.armor_2_6 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "1_7":
                    EquipneedStruct.weapons_1_7 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "2_7":
                    EquipneedStruct.armor_2_7 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
            }
        }

        // Rows without an id, or with id 0, are dropped. A repeated id replaces the earlier row.
        if (id != 0)
        {
            mEquipBhtable[id] = EquipneedStruct;
        }
    }

    //grade:阶数，pos：1 武器 ，2 防具
    public int GetQhEquipMony(int grade,int pos,int set)
    {
        int ReNum = 0;
        if (mEquipBhtable[grade] != null)
        {
            equipneedStru EquipneedStruct = (equipneedStru)mEquipBhtable[grade];
            string AttBritName=string.Empty;
            // Only pos 1 selects the weapon group; any other pos value falls through to armor.
            if (pos == 1)
                AttBritName = "1_" + set;
            else
                AttBritName = "2_" + set;

            // A set outside 1–7 matches no case and returns 0. For example, grade 3, pos 2 and set
            // 5 build "2_5" and return the "2_5" column of row 3.
            switch (AttBritName)
            {
                case "1_1":
                    ReNum = EquipneedStruct.weapons_1_1;
                    break;
                case "2_1":
                    ReNum = EquipneedStruct.armor_2_1;
                    break;
                case "1_2":
                    ReNum = EquipneedStruct.weapons_1_2;
                    break;
                case "2_2":
                    ReNum = EquipneedStruct.armor_2_2;
                    break;
                case "1_3":
                    ReNum = EquipneedStruct.weapons_1_3;
                    break;
                case "2_3":
                    ReNum = EquipneedStruct.armor_2_3;
                    break;
                case "1_4":
                    ReNum = EquipneedStruct.weapons_1_4;
                    break;
                case "2_4":
                    ReNum = EquipneedStruct.armor_2_4;
                    break;
                case "1_5":
                    ReNum = EquipneedStruct.weapons_1_5;
                    break;
                case "2_5":
                    ReNum = EquipneedStruct.armor_2_5;
                    break;
                case "1_6":
                    ReNum = EquipneedStruct.weapons_1_6;
                    break;
                case "2_6":
                    ReNum = EquipneedStruct.armor_2_6;
                    break;
                case "1_7":
                    ReNum = EquipneedStruct.weapons_1_7;
                    break;
                case "2_7":
                    ReNum = EquipneedStruct.armor_2_7;
                    break;
            }
        }
        return ReNum;
    }

}
