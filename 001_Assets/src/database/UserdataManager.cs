/*
 * Loads the base stat rows from text into a static table keyed by row id, and answers single-stat
 * lookups by grade and numeric property code. Loading must happen before lookups; otherwise every
 * lookup returns 0.
 */
using UnityEngine;
using System.Collections;

public class UserdataManager : MonoBehaviour {
    /// <summary>
    /// Static, so every instance and the singleton share one table.
    /// </summary>
    private static Hashtable mUserdatatable = new Hashtable();
    private static UserdataManager userdataMgr = new UserdataManager();
    public struct propValueStruct
    {
        public int maxlife;
        public int phy_attack;
        public int phy_defend;
        public int spe_attack;
        public int spe_defend;
        public int mz;
        public int sb;
        public int gd;
        public int zj;
        public int bj;
        public int rx;
        public int pj;
        public int bs;
    };
    
    public static UserdataManager getInstance()
    {
        return userdataMgr;
    }

    /// <summary>
    /// Column names pick the field, and each parsed value is stored as an int. Columns beyond
    /// itemstr are skipped, and unknown columns are ignored.
    /// </summary>
    public void LoadUserDataFromtxt(string[] headstr, string[] itemstr)
    {
        propValueStruct PropValueStruct = new propValueStruct();
        int id=0;
        for (int i = 0; i < headstr.Length; i++)
        {
            if (i >= itemstr.Length) break;
            switch (headstr[i])
            {
                case "id":
                    id = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "m_life":
                    PropValueStruct.maxlife = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "phy_attack":
                    PropValueStruct.phy_attack= DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "phy_defend":
                    PropValueStruct.phy_defend = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "spe_attack":
                    PropValueStruct.spe_attack = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "spe_defend":
                    PropValueStruct.spe_defend= DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "ap":
                    // The column names do not match the field names here: "ap" goes to mz, "dp" to
                    // sb, "pp" to zj and "bp" to gd.
                    PropValueStruct.mz = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "dp":
                    PropValueStruct.sb = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "pp":
                    PropValueStruct.zj = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "bp":
                    PropValueStruct.gd = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "crit":
                    PropValueStruct.bj = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "tenacity":
                    PropValueStruct.rx = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "wreck":
                    PropValueStruct.pj = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "slay":
                    PropValueStruct.bs = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
            }
        }

        // Rows without an id, or with id 0, are dropped. A repeated id overwrites the earlier row.
        if (id != 0)
        {
            mUserdatatable[id] = PropValueStruct;
        }
    }


    //获取用户初始属性  grade:阶数，prop：参数
    public int GetUserDataBygrade(int grade, int prop)
    {
        int ReNum = 0;
        if (mUserdatatable[grade] != null)
        {
            propValueStruct PropValueStruct = (propValueStruct)mUserdatatable[grade];
            switch (prop)
            {
                case 5:
                    ReNum = PropValueStruct.maxlife;
                    break;
                case 6:
                    ReNum = PropValueStruct.phy_attack;
                    break;
                case 7:
                    ReNum = PropValueStruct.phy_defend;
                    break;
                case 10:
                    ReNum = PropValueStruct.spe_attack;
                    break;
                case 11:
                    ReNum = PropValueStruct.spe_defend;
                    break;
                case 1:
                    ReNum = PropValueStruct.mz;
                    break;
                case 2:
                    ReNum = PropValueStruct.gd;
                    break;
                case 3:
                    ReNum = PropValueStruct.bj;
                    break;
                case 4:
                    ReNum = PropValueStruct.sb;
                    break;
                case 8:
                    ReNum = PropValueStruct.zj;
                    break;
                case 9:
                    ReNum = PropValueStruct.bs;
                    break;
                case 12:
                    ReNum = PropValueStruct.rx;
                    break;
                case 13:
                    ReNum = PropValueStruct.pj;
                    break;
            }
          
        }
        return ReNum;
    }

}
