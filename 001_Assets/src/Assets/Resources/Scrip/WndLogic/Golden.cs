/*
 * Holds a table of rows loaded from text data and answers coin lookups by level.
 * LoadGoldenDataFromtxt is called once per row with the header names and that row's cells, and
 * each row becomes a GoldenStru stored under its id. GetCoin reads the coin field of the row whose
 * id equals the level passed in, and LoadDjsUI opens the related window. The instance is reached
 * through the static getInstance.
 */
using System.Collections.Generic;
using System.Collections;

using UnityEngine;

public class GoldenManager : MonoBehaviour
{
    private static Dictionary<string, int> GoldenControl;
    private struct GoldenStru
    {        
        public int id;//日期表ID
        public int coin;//银币
        public int texp;//铜币经验
        public int yexp;//银币经验
        public int jexp;//金币经验
        public int ttq;//铜币挖矿次数
        public int ytq;//银币挖矿次数
        public int jtq;//金币挖矿次数
    }

    /// <summary>
    /// Keys are boxed int ids and values are boxed GoldenStru. A later row with the same id
    /// replaces the earlier one.
    /// </summary>
    private Hashtable GoldenTable = new Hashtable();

    public GoldenManager()
    {

    }
    private static GoldenManager mGoldenManager = new GoldenManager();
    public static GoldenManager getInstance()
    {
        return mGoldenManager;
    }
    public void LoadGoldenDataFromtxt(string[] headstr, string[] itemstr)
    {
        GoldenStru Golden = new GoldenStru();
        for (int i = 0; i < headstr.Length; i++)
        {
            // A row with fewer cells than headers stops parsing there, and its remaining fields
            // stay 0.
            if (i >= itemstr.Length)
            {
                break;
            }          
            // Columns are matched by header name, so their order does not matter and unknown
            // headers are ignored.
            switch (headstr[i])
            {
                case "id":
                    Golden.id = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "coin":
                    Golden.coin = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "coin_mining_exp":
                    Golden.texp = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "silver_mining_exp":
                    Golden.yexp = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "gold_mining_exp":
                    Golden.jexp = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "coin_mining_cash":
                    Golden.ttq = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "silver_mining_cash":
                    Golden.ytq = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "gold_mining_cash":
                    Golden.jtq = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                default:
                    break;
            }
        }
        // A row without an id column is stored under key 0.
        GoldenTable[Golden.id] = Golden;
    }
    /// <summary>
    /// 获取铜币数量
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GetCoin(int level)
    {
        int coin = 0;
        // Hashtable compares boxed ints by value, so an int level finds the row stored under the
        // same id. A missing level yields null, and the method returns 0.
        object objGold = GoldenTable[level];
        if (objGold != null)
        {
            coin = ((GoldenStru)objGold).coin;
        }       
        return coin;
    }
    /// <summary>
    /// 点金Ui
    /// </summary>
    public void LoadDjsUI()
    {
        UIManager.AddUIPrefabObj("Anchor_Center","AdUI_dianjin","Button_Close",true,string.Empty);
    }
}
