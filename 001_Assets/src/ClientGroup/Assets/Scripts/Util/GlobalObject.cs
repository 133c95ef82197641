/*
 * Holds the client's shared static state: UI depth and position values, login connection settings,
 * session identity, scene and map ids, fight state and the measured frame rate. Other scripts read
 * and write these fields directly. It also provides static helpers for binary serialization, file
 * logging, a countdown string, warning windows, hex output, scene loading, cached bundle downloads
 * and byte dumps. The logging helpers do nothing on Android and iPhone, because AddLog returns
 * early there.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Text;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using System.Collections.Generic;
public class GlobalObject : MonoBehaviour
{
	#region Consts
    public enum UI_LEVEL : int
    {
        Bottom = -1,
        Common = -5,
        Middle = -10,
        LowTop = -15,
        Top = -20,
    }

    public enum CURR_STATE : int
    {
        None = 0,
        Fight = 1,
        MopUp = 2,
        Stop = 3,
    }

    public const int gClientVer = 960;
    public static string gLoginIp = "203.0.113.20";
    public  static string gHostUrl = "http://res.example/game";
    public static int gLoginPort = 4011;
	public const string gKey = "PLACEHOLDER_KEY_";
	public const ushort gToken = 0x6c41;
    public const ushort gTokenTen = 0x6c41;

    public static string gMyUid;
	public static string gMyToken;
	public static string gMyUsername;
	public static string gMyAreaKey;

    public static string gCurrSceneName = "MainScene";
    public static string gAppPath = string.Empty;
    public static StreamWriter gLogStream = null;


    public static int gMySelfId = 0;

    public static bool gbEnterMap = false;
    public static bool gbStartFight = false;
    public static int gServerBreak = 0;

    public static bool gLoadGameTxt = false;

    public static int gServerTime = 0;
    public static CURR_STATE g_CurrSate = CURR_STATE.None;

    public static int gGxCursorPos = -5000;
    public static int gCursorPos = -5000;
    /// <summary>
    /// LoadU3dScene uses this value as the z of the loading bar's local position.
    /// </summary>
    public static int gLoadingPos = -4500;
    public static int gUIHeighPos = -4300;
    public static int gUIMiddlePos = -4200;
    public static int gUILowestPos = -4100;
    public static int gJJCUIPos = -1140;
    public static int gUIStoryPos = -4000;
    public static int gMostHighPos = -4500;
    public static int gWarnUIPos = -8000;
    public static int gTalkPos = -8000;
    public static Vector3 gTransmitPos = new Vector3(6, -0.10f, -1.40f);
    public static Vector3 gMoveTransPos = new Vector3(6, -0.15f, -2.40f);

    public static int gFightMapId = 0;
    public static int gCurrMapId = 0;
    public static int gOldMapId = 0;

    public static int gCurrFrame = 0;

    //场景镜头位置改变, uifight_4 150  uifight_9 100 其他120
    public static float gCameraInitPos = 120;
    public static int gAddXyHdtime = 5;
    /// <summary>
    /// Dividing by 256 (0x100) gives about 0.969, 0.805 and 0.551; the bytes 248, 206 and 141 are
    /// the f8, ce and 8d of whiteStr.
    /// </summary>
    public static Color white = new Color(248/(float)0x100,206/(float)0x100,141/(float)0x100);
    /// <summary>
    /// The bracketed hex strings are NGUI colour tags that go in front of label text.
    /// </summary>
    public static string whiteStr = "[f8ce8d]";
    public static string greenStr = "[49cf4d]";
	#endregion
	#region Fields

    private static StreamWriter LogStream = null;
    private static bool gLoadTxt = false;
    /// <summary>
    /// Keyed by the full URL, and nothing here removes entries, so each URL is downloaded only once
    /// while the process runs.
    /// </summary>
    private static Dictionary<string, WWW> wwwCacheMap = new Dictionary<string, WWW>();
	#endregion
	#region Methods
    /// <summary>
    /// The object graph must be marked serializable for BinaryFormatter; Deserialize reverses this.
    /// </summary>
    public static byte[] Serialize(object data)
    {
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream();
        bf.Serialize(ms, data);
        return ms.GetBuffer();
    }

    public static object Deserialize(byte[] data)
    {
        BinaryFormatter bf = new BinaryFormatter();
        MemoryStream ms = new MemoryStream(data);
        data = null;
        return bf.Deserialize(ms);
    }

    /// <summary>
    /// Each call opens the log file in append mode as UTF-8, writes one line stamped with the
    /// current time and closes it again. Frequent calls therefore reopen the file each time.
    /// </summary>
    public static void AddLog(string logstr)
    {
        if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
        {
            return;
        }
        LogStream = new StreamWriter("F:/asset.log", true, Encoding.UTF8);
        LogStream.WriteLine(DateTime.Now + ": " + logstr);
        LogStream.Close();
    }

    /// <summary>
    /// Example: at 14:20:10 with posHour 12, hours are 24-14+12-1 = 21, minutes 60-20 = 40 and
    /// seconds 60-10 = 50, giving "21:40:50". Before noon the branch is 12-currHour-1 instead.
    /// </summary>
    public static string GetFixedPosCountDown(int posHour = 12)
    {
        int fixedHour = 0;
        int currHour = System.DateTime.Now.Hour;
        if (currHour >= 12)
        {
            fixedHour = 24 - currHour + posHour - 1;
        }
        else
        {
            fixedHour = posHour - currHour - 1;
        }
        int fixedMinute = 60 - System.DateTime.Now.Minute;
        int fixedSecond = 60 - System.DateTime.Now.Second;
        return fixedHour.ToString("D2") + ":" + fixedMinute.ToString("D2") + ":" +
            fixedSecond.ToString("D2");
    }

    public static void ShowNpcTalkFrame()
    {
        // Uses the same prefab as ShowWarnFrame but leaves its text as it is and places it at
        // world x -1.
        GameObject warnobj = Resources.Load("UI_WarnFrame") as GameObject;
        GameObject mainlayer = GameObject.Find("UI_MainScene");
        GameObject go = NGUITools.AddChild(mainlayer, warnobj);
        go.name = "mainrole";
        go.transform.position = new Vector3(-1f, 0f, 0f);
    }

    public static void ShowWarnFrame(string warnstr)
    {
        GameObject warnobj = Resources.Load("UI_WarnFrame") as GameObject;
        // Attaches to the first object named Anchor. The prefab must have a WarnFrameText child
        // with a UILabel.
        GameObject mainlayer = GameObject.Find("Anchor");
        GameObject go = NGUITools.AddChild(mainlayer, warnobj);
        go.name = "warnframe";
        go.transform.FindChild("WarnFrameText").GetComponent<UILabel>().text = warnstr;
        go.transform.localScale = new Vector3(268, 275, 1);
        go.transform.position = new Vector3(0, 0, 0f);
    }

    /// <summary>
    /// Each byte becomes two uppercase hex digits with no separator, so {0x0A, 0xFF} gives "0AFF";
    /// a null array gives an empty string.
    /// </summary>
    public static string ByteToHexString(byte[] bytes) //byte型数组转化为Hex型的string
    {
        string returnStr = "";
        if (bytes != null)
        {
            for (int i = 0; i < bytes.Length; i++)
            {
                returnStr += bytes[i].ToString("X2");
            }
        }
        return returnStr;
    }

    //内存清零
    public static void memset(byte[] buf, byte val)
    {
        for (int i=0; i<buf.Length; i++)
        {
            buf[i] = val;
        }
    }

    //加载场景
    public static void LoadU3dScene(string scenename)
    {
        if(scenename == "LoadingScene")
        {
            if (GameObject.Find("Ad_SceneResLoading") != null)
            {
                return;
            }
            //换地图 销毁npc图片动画资源
            MainSceneUpdate.DestroyBackRes();
            Debug.Log("开始加载进度条");
            GameObject loadingobj = UIManager.AddUIPrefabObj("Anchor_Center",
                "Ad_SceneResLoading", string.Empty, false);
            loadingobj.transform.localPosition = new Vector3(0,10,gLoadingPos);
            Debug.Log("完成进度条加载");
        }
        else
        {
            Application.LoadLevel(scenename);
        }
    }

    /// <summary>
    /// A coroutine that waits for the download only the first time a URL is seen. Later calls reuse
    /// the cached WWW and continue after a one-frame yield.
    /// </summary>
    public static IEnumerator DownLoadMatBundle(string filepath, string filename)
    {
        string fullfilename = filepath + filename;
        if (!wwwCacheMap.ContainsKey(fullfilename))
        {
            WWW www = new WWW(fullfilename);
            yield return www;
            wwwCacheMap[fullfilename] = www;
        }
        yield return 0;
        string objname = string.Empty;
        int type = 0;

        try
        {
            AssetBundle assetbundle = wwwCacheMap[fullfilename].assetBundle;
            if (wwwCacheMap[fullfilename].error == null)
            {
                GameObject obj = GameObject.Find(objname);
                if (obj != null)
                {
                    Texture2D texture = (Texture2D)assetbundle.mainAsset;
                    if (type == 2)
                    {
                        obj.renderer.material.mainTexture = texture;
                    }
                }

                // Unload(false) frees the bundle's data but keeps assets already loaded from it,
                // such as the texture.
                assetbundle.Unload(false);
            }
            else
            {
                WarnInfoManager.getInstance().ShowWarnInfo("www background error!", 2);
            }

        }
        catch (Exception e)
        {
            WarnInfoManager.getInstance().ShowWarnInfo(e.ToString(), 2);
        }
    }

    //打印ascii值
    public static void PrintAscII(byte[] data)
    {
        GlobalObject.AddLog("数据长度: " + data.Length);
        for (int i = 0; i < data.Length; ++i)
        {
            GlobalObject.AddLog("AscII值:" + string.Format("{0:X2}", data[i]));
        }
    }

    //打印ascii值
    public static void MemoryDump(byte[] pMem, int nLen)
    {
        StreamWriter LogStream = new StreamWriter("F:/Work/ShenQiApp/ClientGroup/memoryasset.log", true, Encoding.UTF8);
        String dumpAll = string.Format("{0:X2}", pMem[0]);
        string onelineStr = string.Empty;
        for( int i=1; i<nLen; ++i )
        {
            dumpAll += " ";
            dumpAll += string.Format("{0:X2}", pMem[i]);
            if( (i+1)%24 == 0  )
            {
                onelineStr = dumpAll;
                LogStream.WriteLine(DateTime.Now + ": " + onelineStr + "  " + shiliuToChar(dumpAll));
                dumpAll = (i + 1 < nLen) ? string.Format("{0:X2}", pMem[i+1]) : string.Empty;
                i++;
            }
        }
        LogStream.Close();
    }

    //01 02 12 12
    public static string shiliuToChar(string hexValues)
    {
        string[] hexValuesSplit = hexValues.Split(' ');
        string result = string.Empty;
        foreach (string hex in hexValuesSplit)
        {
            int value = Convert.ToInt32(hex, 16);
            if (value < 32)
            {
                result += " ";
                continue;
            }
            else
            {
                char stringValue = Convert.ToChar(value);
                result += stringValue;
            }
        }
        return result;
    }

	#endregion
}
