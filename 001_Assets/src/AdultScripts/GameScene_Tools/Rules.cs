using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// 检测字符规则过滤器（目前是屏蔽非法字符）
/// 所有需要检测的字符需读取字符过滤表中设定在本次过滤器中的规则型字符
/// 1：非法字符 0：合法字符
/// </summary>
public class Rule : MonoBehaviour {


    private const string filStr = "*";
    private Hashtable CharTable = new Hashtable();
    private static Rule mRule = new Rule();
    public static Rule getInstance()
    {
        return mRule;
    }
    /// <summary>
    /// 检测名称中是否包含非法字符
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    public bool CheckName(string name)
    {
        // Returns true when the name holds any full-width angle bracket, ideographic space,
        // control character, character from DEL through no-break space, surrogate half,
        // noncharacter or listed full-width punctuation mark.
        Regex reg = new Regex(@"＜|＞|　|[\x00-\x1F]|[\x7F-\xA0]|[\uD800-\uDFFF]|[\uFDD0-\uFDEF]|[\uFFFE]|[\uFFFF]|[！]|[！]|[￥]|[…]|[…]|[（]|[）]|[—]|[”]|[：]|[《]|[》]|[￥]|[…]|[…]|[（]|[）]|[—]|[”]|[：]|[《]|[》]");
        if (reg.IsMatch(name))
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 控制字符转换
    /// </summary>
    /// <param name="text"></param>
    /// <returns></returns>
    public string GetPropertiesText(string text)
    {
        StringBuilder strSource = new StringBuilder();
        string newText = text;
        Regex reg = new Regex(@"(\\u[a-f0-9A-F]{4})");
        if (reg.IsMatch(newText))
        {
            MatchCollection mc = reg.Matches(newText);
            foreach (Match m in mc)
            {
                // Each escape is replaced everywhere by the character that GetUnicodeString builds
                // from its four digits.
                newText = newText.Replace(m.Result("$1"), GetUnicodeString(m.Result("$1").Replace(@"\u", string.Empty)));
            }
            newText = newText.Replace(@"\u", string.Empty);
            // The whole text then goes through GetUnicodeString once more; for longer text the hex
            // conversion fails and the text comes back unchanged.
            newText = GetUnicodeString(newText);
            
            strSource.Append(newText);
        }
        else
        {
            strSource.Append(newText);
        }
        strSource.Append("/n");
        return strSource.ToString();
    }
    /// <summary>
    /// Reads the first two characters as the high byte and the rest as the low byte of a big-endian
    /// UTF-16 unit, so "0041" gives 0x00 and 0x41 and then "A"; any conversion error returns the
    /// input as given.
    /// </summary>
    public static string GetUnicodeString(string strInput)
    {
        try
        {
            byte[] bBinaryBuffer = new byte[2];

            string strHead = strInput.Substring(0, 2);
            string strTail = strInput.Substring(2);//要转换的编码高位
            bBinaryBuffer[0] = System.Convert.ToByte(strHead, 16);
            bBinaryBuffer[1] = System.Convert.ToByte(strTail, 16);        
            return System.Text.Encoding.BigEndianUnicode.GetString(bBinaryBuffer);
        }
        catch(System.Exception)
        {
            return strInput;
        }
    }
    /// <summary>
    /// 保存检测规则
    /// </summary>
    /// <param name="ss"></param>
    private void SaveCharTable(string[] ss)
    {
        foreach (var s in ss)
        {
            // Skips the empty pieces left by doubled or trailing '|', which have no first
            // character.
            if (s == string.Empty) continue;
            if (CharTable[s[0]] == null)
            {
                List<string> li = new List<string>();
                li.Add(s);
                CharTable[s[0]] = li;
            }
            else
            {
                ((List<string>)CharTable[s[0]]).Add(s);
            }
        }
    }
    /// <summary>
    /// 加载规则文件
    /// </summary>
    public void init()
    {
        Object obj = Resources.Load("CharFilter");
        string str = obj.ToString();
        string str2 = GetPropertiesText(str);
        UTF8Encoding utf8 = new UTF8Encoding();
        byte[] utf8Bytes = utf8.GetBytes(str2);
        str2 = utf8.GetString(utf8Bytes);
        // If "CharSet" is absent, LastIndexOf gives -1 and Substring throws; if no '=' follows,
        // indexStr+1 is 0 and the whole tail is kept.
        int indexStr = str2.LastIndexOf("CharSet");
        str2 = str2.Substring(indexStr);
        indexStr = str2.LastIndexOf("=");
        str2 = str2.Substring(indexStr+1);
        str2 = str2.Replace(@"\\",string.Empty);
        string[] ss = str2.Split('|');
        SaveCharTable(ss);
    }
    /// <summary>
    /// 检测字符串中的非法字符，非法字符以*替代
    /// </summary>
    /// <param name="str"></param>
    /// <returns></returns>
    public string CheckStr(string str)
    {
        // str changes length inside the loop, so the bound is re-read and i indexes the rewritten
        // string: with rule "ab", "xaby" becomes "x*y" at i=1.
        for (int i = 0; i < str.Length; ++i)
        {
            char c = str[i];
            if (CharTable[c] != null)
            {
                List<string> li = (List<string>)CharTable[c];
                foreach (string ss in li)
                {
                    // A whole word becomes one '*', whatever its length.
                    str = str.Replace(ss, "*");
                }
            }
        }
        return str;
    }
}
