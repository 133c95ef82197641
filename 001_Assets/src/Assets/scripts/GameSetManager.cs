/*
 * Keeps integer game settings by code in SetTable. ReadSetFile fills the table from tab-separated
 * text, and GetTypeSet reads it with 1 as the default. WriteSetFile rewrites one line of
 * client.txt on disk and updates the table to match.
 */
using System;
using System.Collections;
using System.Text;
using System.Text.RegularExpressions;
using System.IO;
using UnityEngine;

public class GameSetManager : MonoBehaviour
{
    private Hashtable SetTable = new Hashtable();

    private static GameSetManager gameSetMgr = new GameSetManager();

    public static GameSetManager getInstance()
    {
        return gameSetMgr;
    }

    /// <summary>
    /// 读取文件
    /// </summary>
    /// <param name="srctext"></param>
    /// <param name="filename"></param>
    public void ReadSetFile(string srctext, string filename)
    {
        // The first line is a header and is skipped. Each later line needs a first column that is
        // not empty, not "ID" and not starting with '#', plus a second column. ConvertToInt turns
        // that column into an int, giving 0 when it cannot. A later duplicate code overwrites an
        // earlier one.
        string[] strList = Regex.Split(srctext, "\n");
        string[] strlabel = Regex.Split(strList[0], "\t");
        for (int i = 1; i < strList.Length; i++)
        {
            //序列号		Code	基础数值	实时数值	可修改取值范围	改变设置影响	类型
            string[] strtype = Regex.Split(strList[i], "\t");
            if (strtype[0] != string.Empty && strtype[0] != "ID" && strtype[0][0] != '#' && strtype.Length >= 2)
            {
                SetTable[strtype[0]] = DataManager.getInstance().ConvertToInt(strtype[1]);
            }
        }

        //读取设置初始化背景音乐
        if (filename == "client.txt")
        {
            // Music setup runs only for client.txt, after the table is filled.
            MusicManager.getInstance().InitConMusic();
        }
    }

    public void WriteSetFile(string typename, int value)
    {
        string filepath = string.Empty;
        // The folder depends on the platform; if none matches, the path is just "client.txt".
        if (Application.isEditor)
        {
            filepath = Application.dataPath + "/";
        }
        else if (ControlPlatform.Plat_Android)
        {
            filepath = LoadingManager.getInstance().GetSaveFilePath(); ;
        }
        else if (ControlPlatform.plat_PcTest)
        {
            filepath = Application.dataPath + "/update/";
        }
        string url = filepath + "client.txt";
        StreamReader streamreader = new StreamReader(url);
        string str = streamreader.ReadToEnd();
        streamreader.Close();
        string[] strList = Regex.Split(str, "\n");
        for (int i = 0; i < strList.Length; i++)
        {
            string[] type = Regex.Split(strList[i], "\t");
            if (type[0] == typename)
            {
                // Replaces every occurrence of the matched line's text with code, tab and value,
                // dropping any further columns, and writes the file as UTF-8. Only the first
                // matching line leads to a write; the table is updated even when no line matched.
                str = str.Replace(strList[i].ToString(), typename + "\t" + value);
                File.WriteAllText(url, str, Encoding.UTF8);
                break;
            }
        }
        ModifyTypeSet(typename, value);
    }

    private void ModifyTypeSet(string typename, int con)
    {
        SetTable[typename] = con;
    }

    public int GetTypeSet(string typename)
    {
        // A code that is not in the table gives 1, not 0.
        int temp = 1;
        if (SetTable[typename] != null)
        {
            temp = (int)SetTable[typename];
        }
        return temp;
    }
}
