/*
 * Holds the state of a resource update download. The members shown keep the device awake once
 * started, store the update list request handed in from outside, and hide a child object on
 * request.
 */
using com.ootii.Utilities.Debug;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;

public class DownloadResUpdate : MonoBehaviour 
{
    GameObject updateBarObj;                        //更新进度条容器
    Transform updateBarTrans;

    string resSourcePath = string.Empty;
    string saveFilePath = string.Empty;
    string updateFileName = "updatefile.bytes";
    
    WWW updateFileWWW;                    //下载的updatefile文件

    List<string> DownResNamelist = new List<string>();

    //下载的文件数量
    int downResNum = 0;
    float initdownresnum = 0.0f;
    int updateBarMax = 296;
    float starttime = 0.0f;

    Transform updateTextTrans;
    Transform speedTextTrans;

    int disconnecttime = 3;
    bool networkDis = false;

    Thread newThrd;
    bool endthread;

    List<Asset> updateAssetlist = new List<Asset>();
    string currDownloadfile = string.Empty;
    Hashtable newFiletable = new Hashtable();

    public void AbortThread()
    {
        // FindChild returns null when there is no direct child named "GameObject", so the check
        // keeps SetActive from being called on nothing.
        if (transform.FindChild("GameObject"))
        {
            transform.FindChild("GameObject").gameObject.SetActive(false);
        }
    }

    void Start()
    {
        // Stops the device from sleeping from here on, so a long download is not cut off by the
        // screen timeout.
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }

    public void SetWebUpdateList(WWW www)
    {
        updateFileWWW = www;
    }
}
