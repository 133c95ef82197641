/*
 * Stateless helper singleton for parsing, formatting, sorting and time values. It turns hex text
 * into bit lists, converts strings to ints with a fallback, and formats large numbers. It also
 * counts character widths for text limits and builds Unix-style second counts from the local
 * clock. Each method works only on its arguments and the clock. The instance is made by a static
 * initializer with new, not through AddComponent.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;

public class DataManager : MonoBehaviour
{

    private static DataManager dataManager = new DataManager();

    public static DataManager getInstance()
    {
        return dataManager;
    }

    /// <summary>
    /// 把十六进制数据转换成十二个0或1
    /// </summary>
    /// <param name="sixstr">需要转换的数值</param>
    public List<int> TypeSixToTwelve(string sixstr)
    {
        // Splits the string into two-character hex pairs and expands each pair into 8 bits, most
        // significant first, so n characters give n/2*8 values and an odd trailing character is
        // dropped. Example: "A3" is 163, binary 10100011, giving 1,0,1,0,0,0,1,1.
        int i = 1;
        int j = 0;
        string tempstr = string.Empty;
        int len = sixstr.Length / 2;
        string[] test = new string[len];
        for (int k = 0; k < sixstr.Length; k++)  //2个字符一组
        {
            tempstr = tempstr + sixstr[k];
            if (i >= 2)
            {
                test[j] = tempstr;
                tempstr = string.Empty;
                i = 1; j++;
            }
            else
            {
                i++;
            }
        }
        List<int> dataarr = new List<int>();
        for (int k = 0; k < len; k++)
        {
            // A pair that is not valid hex throws here.
            int typeint = System.Convert.ToInt32(test[k], 16);
            string typenum = System.Convert.ToString(typeint, 2);
            string typestr = addZero(typenum);
            for (int t = 0; t < 8; t++)
            {
                // Convert.ToInt32 on a char gives its code, so subtracting 48, the code of '0',
                // yields 0 or 1.
                int tpd = System.Convert.ToInt32(typestr[t]);
                dataarr.Add(tpd - 48);
            }
        }
        return dataarr;
    }

    /// <summary>
    /// Left-pads with zeros to 8 characters; longer input comes back unchanged.
    /// </summary>
    private string addZero(string srcstr)
    {
        string newstr = string.Empty;
        for (int i = 0; i < 8 - srcstr.Length; i++)
        {
            newstr = newstr + "0";
        }
        newstr = newstr + srcstr;
        return newstr;
    }

    /// <summary>
    /// An empty string or a lone "\r", as a line split on "\n" can leave, gives 0 without logging.
    /// Unparseable text logs and also gives 0, so a result of 0 alone does not show which case
    /// happened.
    /// </summary>
    public int ConvertToInt(string srcstr)
    {
        int temp = 0;
        if (srcstr != string.Empty && srcstr != "\r")
        {
            try
            {
                temp = System.Convert.ToInt32(srcstr);
            }
            catch (System.Exception e)
            {
                GlobalObject.AddLog("转换数据" + srcstr + "异常!");
            }
        }
        return temp;
    }

    /// <summary>
    /// Only values of 100000 or more switch to whole units of 10000 with the 万 suffix, truncating.
    /// Example: 99999 stays "99999", and 123456 becomes "12万".
    /// </summary>
    public string ConvertString(int num)
    {
        string haostr = string.Empty;
        int tempnum = num / 100000;
        if (tempnum > 0)
        {
            haostr = System.Convert.ToString(num / 10000);
            haostr += "万";
        }
        else
        {
            haostr = System.Convert.ToString(num);
        }
        return haostr;
    }

    /// <summary>
    /// Sorts in place in descending order, since it swaps whenever the left value is smaller.
    /// </summary>
    public void BubbleSort(int[] myArray)
    {
        for (int i = 0; i < myArray.Length; i++)
        {
            for (int j = 0; j < myArray.Length - 1 - i; j++)
            {
                if (myArray[j] < myArray[j + 1])
                {
                    Swap(ref myArray[j], ref myArray[j + 1]);
                }
            }
        }
    }

    private void Swap(ref int left, ref int right)
    {
        int temp;
        temp = left;
        left = right;
        right = temp;
    }

    /// <summary>
    /// 取出最大值
    /// </summary>
    /// <param name="list"></param>
    /// <returns></returns>
    public int GetMaxNum(List<int> list, ref int sort)
    {
        // Starts from 0, so an empty list or one with no positive value returns 0 and leaves sort
        // unchanged; ties keep the first index, because only strictly larger values update it.
        int max = 0;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i] > max)
            {
                max = list[i];
                sort = i;
            }
        }
        return max;
    }

    /// <summary>
    /// 字符串是否包含中文
    /// </summary>
    /// <param name="CString"></param>
    /// <returns></returns>
    public bool IsChina(string CString)
    {
        // True as soon as any character has a code of 128 or above, so any non-ASCII character
        // counts; an empty string gives false.
        bool BoolValue = false;
        for (int i = 0; i < CString.Length; i++)
        {
            if (System.Convert.ToInt32(System.Convert.ToChar(CString.Substring(i, 1))) < System.Convert.ToInt32(System.Convert.ToChar(128)))
            {
                BoolValue = false;
            }
            else
            {
                return BoolValue = true;
            }
        }
        return BoolValue;
    }

    /// <summary>
    /// Counts ASCII characters as 1 and every other character as 2; for example, "ab中" gives 4.
    /// </summary>
    public int GetStrBytes(string CString)
    {
        int StringLength = 0;
        for (int i = 0; i < CString.Length; i++)
        {
            if (System.Convert.ToInt32(System.Convert.ToChar(CString.Substring(i, 1))) < System.Convert.ToInt32(System.Convert.ToChar(128)))
            {
                StringLength++;
            }
            else
            {
                StringLength += 2;
            }
        }
        return StringLength;
    }

    /// <summary>
    /// 获取当前时间戳
    /// </summary>
    /// <returns></returns>
    public int GetSystime()
    {
        // Builds seconds since the Unix epoch by hand from DateTime.Now with no zone adjustment.
        // It adds the time of day and the days into the month. It then adds the days before the
        // month from the table, plus one after February in a leap year, and 365 or 366 days for
        // each whole year since 1970.
        int Unix = 0;
        DateTime newtime = System.DateTime.Now;
        int m = 60;
        int h = 3600;
        int d = 24 * 3600;
        int year = 1970;
        // Days before each month in a common year, indexed by month minus 1.
        int[] dcout = new int[12] { 0, 31, 59, 90, 120, 151, 181, 212, 243, 273, 304, 334 };
        int[] ycout = new int[2] { 365, 366 };
        int runc = 0;
        Unix += newtime.Second;
        Unix += newtime.Minute * m;
        Unix += newtime.Hour * h;
        Unix += (newtime.Day - 1) * d;
        if (DateTime.IsLeapYear(newtime.Year) && newtime.Month > 2)
        {
            Unix += (dcout[newtime.Month - 1] + 1) * d;
        }
        else
        {
            Unix += dcout[newtime.Month - 1] * d;
        }
        int toyear = newtime.Year - 1970;

        for (int i = 0; i < toyear; i++)
        {
            if (DateTime.IsLeapYear(year + i))
            {
                runc++;
            }
        }
        Unix += ((toyear - runc) * ycout[0] + runc * ycout[1]) * d;
        return Unix;
    }

    public DateTime TimeFromUnixTimestamp(int unixTimestamp)
    {
        DateTime dtStart = new DateTime(1970, 1, 1);
        // Shifts the seconds by a fixed eight hours, then converts them to ticks at 10,000,000 per
        // second from the epoch.
        long lTime = (unixTimestamp + 8 * 3600) * 10000000L;
        TimeSpan toNow = new TimeSpan(dtStart.Ticks + lTime);
        DateTime targetDt = new DateTime(toNow.Ticks);
        return targetDt;
    }

    /// <summary>
    /// 获取当前时间戳
    /// </summary>
    /// <returns></returns>
    public long ToUnixDateTime()
    {
        // Whole seconds from the epoch to the local clock reading, truncated; unlike GetSystime it
        // returns a long.
        System.DateTime dt_1970 = System.DateTime.Now;
        long tricks_1970 = dt_1970.Ticks - new System.DateTime(1970, 1, 1).Ticks;//系统当前时间转换成1970年1月1日0点0分0秒 
        tricks_1970 /= 10000000;
        return tricks_1970;
    }

    /// <summary>
    ///  根据传进来的字符串 长度 最大长度 类型 (0 任务名称 1任务规则)
    /// </summary>
    /// <param name="cstring">传进来的字符串</param>
    /// <param name="len">可限制的长度</param>
    /// <param name="max">最大长度</param>
    /// <param name="type">类型</param>
    /// <returns></returns>
    public string GetStrbyByte(string cstring, int len, int max = 0, int type = 0)
    {
        if (string.IsNullOrEmpty(cstring))
        {
            return string.Empty;
        }

        // Type 1 lifts the width limit to 999, so normally every character is kept and max alone
        // decides truncation.
        len = (type == 1) ? 999 : len;
        // s counts the characters kept, l is their width (ASCII 1, other 2) checked against len,
        // and r rises with s.
        int s = 0, l = 0, r = 0;
        //1、计算特殊符合 如果一个颜色占用8字符则，[FFFFFF] 修改max +8  加文字便+3
        for (int i = 0; i < cstring.Length; i++)
        {
            // A color tag is "[" followed by six characters under code 128 and "]" at offset 7.
            // Each tag found adds 8 to max and each "[-]" adds 3, so markup does not eat into the
            // limit.
            if (i + 7 < cstring.Length && cstring.Substring(i, 1) == "[")
            {
                bool ifcolor = true;
                for (int j = 0; j < 6; j++)
                {
                    if (System.Convert.ToInt32(System.Convert.ToChar(cstring.Substring(i + 1 + j, 1))) >= System.Convert.ToInt32(System.Convert.ToChar(128)))
                    {
                        ifcolor = false;
                        break;
                    }
                }
                if (cstring.Substring(i + 7, 1) != "]")
                {
                    ifcolor = false;
                }
                if (ifcolor)
                {
                    max += 8;
                }
            }

            if (i + 2 < cstring.Length && cstring.Substring(i, 3) == "[-]")
            {
                max += 3;
            }
        }

        // Example: len 4 with "ab中文" keeps a, b and 中 (widths 1+1+2) and skips 文, so "ab中" is
        // returned.
        for (int i = 0; i < cstring.Length; i++)
        {
            if (System.Convert.ToInt32(System.Convert.ToChar(cstring.Substring(i, 1))) < System.Convert.ToInt32(System.Convert.ToChar(128)))
            {
                if (l + 1 <= len)
                {
                    l++;
                    s++;
                    r++;
                }
            }
            else
            {
                if (l + 2 <= len)
                {
                    l += 2;
                    s++;
                    r++;
                }
            }
        }
        // For type 1, a string whose kept length plus 2 exceeds the adjusted max is cut to max-2
        // characters and gets "...".
        if (type == 1 && r + 2 > max)
        {
            return cstring.Substring(0, max - 2) + "...";
        }
        return cstring.Substring(0, s);
    }

    /// <summary>
    /// Every key must be an int, since the foreach casts it; the sorted keys go into a new table,
    /// which replaces the caller's reference.
    /// </summary>
    public void SortHashtablebyKey(ref Hashtable srctable)
    {
        Hashtable newtable = new Hashtable();
        ArrayList temp = new ArrayList(srctable.Keys);
        temp.Sort();
        foreach (int dicKey in temp)
        {
            newtable.Add(dicKey, srctable[dicKey]);
        }
        srctable = newtable;
    }

    public void SortHashtablebyValue(ref Hashtable srctable)
    {
        Hashtable newtable = new Hashtable();
        ArrayList temp = new ArrayList(srctable.Values);
        temp.Sort();
        // Every value must be a string, since the foreach casts it; each sorted value collects the
        // keys whose value text equals it.
        foreach (string value in temp)
        {
            IDictionaryEnumerator thisola = srctable.GetEnumerator();
            while (thisola.MoveNext())
            {
                if (thisola.Value.ToString() == value)
                {
                    newtable.Add(thisola.Key, srctable[thisola.Key]);
                }
            }
        }
    }

    /// <summary>
    /// Places the object at the window position UIManager computes from the mouse, clamped to at
    /// most 280 on x and at least -40 on y, with z forced to -5000.
    /// </summary>
    public void SetMenuPos(GameObject pObj)
    {
        Vector3 pos = UIManager.GetWndPosbyMouse(pObj.transform);
        if (pos.x > 280f) pos.x = 280f;
        if (pos.y < -40f) pos.y = -40f;
        pos.z = -5000f;
        pObj.transform.localPosition = pos;
    }

}
