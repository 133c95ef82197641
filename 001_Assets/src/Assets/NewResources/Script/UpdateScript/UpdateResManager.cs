/*
 * Splits a text asset into lines, cutting each at its first carriage return, and stores them in a
 * fixed table of 100 entries. The first line is returned as the version.
 */
using System;
using DataTable;
using System.Text.RegularExpressions;
using UnityEngine;


public class UpdateResManager 
{
    private static String[] mUpdateFile = new string[100];

    //从txt中读取数据
    public static void LoadUpdateDataFromTxt(TextAsset textasset)
    {
        // Any exception, including a text with more than 100 lines, is swallowed, and the lines
        // stored so far are kept.
        try
        {
            string tempstr = textasset.text;
            string[] temp = Regex.Split(tempstr, "\n", RegexOptions.IgnoreCase);
            for (int i = 0; i < temp.Length; i++)
            {
                string[] temp2 = Regex.Split(temp[i], "\r", RegexOptions.IgnoreCase);
                mUpdateFile[i] = temp2[0];
            }
        }
        catch (Exception)
        {
        }
    }

    public static string GetUpdateResVer()
    {
        return mUpdateFile[0];
    }
}
