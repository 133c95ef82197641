/*
 * Checks for and starts a resource update at login. With full resources it first reads the local
 * updatefile.bytes to learn the installed version and asset list; otherwise it fetches the server
 * version file upfilever.bytes straight away. DownloadOver compares versions and, when an update
 * is needed, opens the notice window through LoginGGManager with this component. StartDownload
 * then fetches the update file, and its arrival opens the download window with LoadResPack. Failed
 * fetches set reConnect, and Update retries every five seconds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DataTable;
using UnityEngine;
using System.IO;
using LuaInterface;

public class ResUpdate : MonoBehaviour
{
    bool reConnect = false;//判断是否连接上
    float starttime;
    /// <summary>
    /// DownLoadBundle sends a fetched version file on to DownloadOver, and a fetched updateFileName
    /// on to SetAssetToDownload.
    /// </summary>
    string verFileName = "upfilever.bytes";
    string updateFileName = "updatefile.bytes";
    string tempfilename = "tempupdatefile.bytes";
    string mUpdatePackName = "updatepack.bytes";
    Scene uscene;
    string saveFilePath;

    List<string> LocalFilelist = new List<string>();
    Hashtable DownloadFiletable = new Hashtable();

    string oldVerStr = string.Empty;
    List<Asset> oldAssetlist = new List<Asset>();

    GameObject updateWndObj = null;
    string resSourcePath = string.Empty;
    string savefilepath = string.Empty;

	// Use this for initialization
	void Start () {
        //得到外部存储下的资源路径
        string localrespath = LoadingManager.getInstance().GetLoadResPath(string.Empty);
        savefilepath = LoadingManager.getInstance().GetSaveResPath();//外部存储
        resSourcePath = LoadingManager.getInstance().GetDownloadResPath(string.Empty);

        Initdata(localrespath);
	}

    private void Initdata(string localrespath)
    {
        if (ControlPlatform.plat_AllRes)
        {
            // Reading the local list first gives oldVerStr and oldAssetlist real values before the
            // comparison.
            StartCoroutine(LocalResUpdate(localrespath, updateFileName));
        }
        else
        {
            if (LoadingManager.getInstance().updateFileWWW == null)
            {
                //获取更新资源版本
                Debug.Log("开始更新文件" + verFileName);
                StartCoroutine(DownLoadBundle(resSourcePath, verFileName));
            }
            else
            {
                Debug.Log("开始下载");
                DownloadOver();
            }
        }
    }

    private void ShowLoginUI(bool bshow)
    {
        Transform loginTrans = transform.FindChild("LoginPanel");
        if (loginTrans != null)
        {
            loginTrans.GetComponent<LoginUpdate>().ControlLoginUI(bshow);
        }
    }

	// Update is called once per frame
	void Update () {

        if (!reConnect)
            return;
        //当 超时且 服务器更新资源未获取时
        if (Time.time - starttime > 5f )   
        {
			// A retry always asks for the version file, whichever fetch failed.
			StartCoroutine(DownLoadBundle(resSourcePath, verFileName));
            starttime = Time.time;
        }
	}

    /// <summary>
    /// Reads the local update file and stores its Ver and AssetList as the installed state, then
    /// goes on to StartLoadingRes. On failure it disables login and warns that the local resource
    /// file is lost, and it does not retry.
    /// </summary>
    private IEnumerator LocalResUpdate(string filepath, string filename)
    {
        string fullfilename = filepath + filename;
        Debug.Log("加载文件路径" + fullfilename);

        WWW www = new WWW(fullfilename);
        yield return www;

        Debug.Log("全资源包加载本地文件" + www.error);
        if (String.IsNullOrEmpty(www.error))
        {
            Scene uscene = (Scene)LitJson.JsonMapper.ToObject<Scene>(www.text);
            oldVerStr = uscene.Ver;
            oldAssetlist = uscene.AssetList;
            Debug.Log("全资源包加载本地文件" + oldVerStr);

            Debug.Log("开始加载服务器更新文件");
            StartLoadingRes();
        }
        else
        {
			LoginManager.getInstance().SetLoainButState(false);
			WarnInfoManager.getInstance().ShowWarnFram("对不起! 本地资源文件丢失!", WarnInfoManager.WarnType.Warn);
        }
    }

	public void StartLoadingRes()
	{
        LocalFilelist = GetFileName(savefilepath);
        resSourcePath = LoadingManager.getInstance().GetDownloadResPath(string.Empty);
        if (LoadingManager.getInstance().updateFileWWW == null)
        {
            Debug.Log("开始更新文件" + updateFileName);
            StartCoroutine(DownLoadBundle(resSourcePath, verFileName));
        }
        else
        {
            Debug.Log("开始下载");
            DownloadOver();
        }
	}

    /// <summary>
    /// On success the result replaces LoadingManager.updateFileWWW before the branch on the name. A
    /// name matching neither file is only cached.
    /// </summary>
    private IEnumerator DownLoadBundle(string filepath, string filename)
    {
        string fullfilename = filepath + filename;

        Debug.Log("服务器文件路径:" + fullfilename);

        WWW www = new WWW(fullfilename);
        yield return www;

        if (!String.IsNullOrEmpty(www.error))
        {
			Debug.Log("错误:" + www.error);
			LoginManager.getInstance().SetLoainButState(false);
			WarnInfoManager.getInstance().ShowWarnFram("仙友,您的网络不给力啊!", WarnInfoManager.WarnType.Warn);
            reConnect = true;
        }
        else
        {
            Debug.Log("更新文件不为空2");
            reConnect = false;

            LoadingManager.getInstance().updateFileWWW = www;
            if (filename == verFileName)
            {
                DownloadOver();
            }
            else if (filename == updateFileName)
            {
                SetAssetToDownload();
            }
        }
    }

    /// <summary>
    /// Compares the cached server Ver with the installed state. If no update is needed, Android SDK
    /// builds connect to the server and other builds show the login UI. If an update is needed, the
    /// notice window opens instead of the download starting at once.
    /// </summary>
    private void DownloadOver()
    {
        WWW www = LoadingManager.getInstance().updateFileWWW;
        if (www != null)
        {
            Debug.Log(www.text);
            uscene = (Scene)LitJson.JsonMapper.ToObject<Scene>(www.text);
            String webverstr = uscene.Ver;
            saveFilePath = LoadingManager.getInstance().GetSaveResPath();//外部存储
            Debug.Log("更新服务器版本" + webverstr + "本地版本: " + oldVerStr);
            bool ifupdate = LocalResManager.getInstance().GetIfUpdateVer(webverstr, oldVerStr, oldAssetlist, saveFilePath);
			if (!ifupdate)
            {
                if (ControlPlatform.Plat_AndroidAndSdk)
                {
                    GlobalObject.gMyAreaKey = null;
                    MainClientUpdate.ConnectServer();
                    LoginManager.getInstance().sendLogin = true;
                }
                else
                {
                    ShowLoginUI(true);
                }
                return;
            }

            Debug.Log("需要更新 显示公告");

            LoginGGManager.getInstance().LoadGGWnd(webverstr, this);
        }
        
        Debug.Log("更新文件值" + www.bytes.Length);
    }

    // 更新资源业务开始
    public void StartDownload()
    {
        // On success, DownLoadBundle caches the update file and opens the download window.
        StartCoroutine(DownLoadBundle(resSourcePath, updateFileName));
    }

    private void SaveWebFiletable(List<Asset> webAssetlist)
    {
        DownloadFiletable.Clear();
        for (int i = 0; i < webAssetlist.Count; i++)
        {
            DownloadFiletable[webAssetlist[i].Name] = webAssetlist[i].Name;
        }
    }

    /// <summary>
    /// Skips tempfilename and deletes the other local files that have no DownloadFiletable entry.
    /// </summary>
    private void ClearExcessFile(string savepath)
    {
        //清除多余的文件
        for (int i = 0; i < LocalFilelist.Count; i++)
        {
            string filename = LocalFilelist[i];
            if (DownloadFiletable[filename] == null)
            {
                if (filename != tempfilename)
                {
                    System.IO.File.Delete(savepath + filename);
                }
            }
        }
    }

    /// <summary>
    /// Keeps only the part of each path after the last '/'.
    /// </summary>
    private List<string> GetFileName(string dirPath)
    {
        ArrayList furl = new ArrayList();
        List<string> Filelist = new List<string>();

        if (Directory.Exists(dirPath))
        {
            furl.AddRange(Directory.GetFiles(dirPath));
        }

        foreach (object ob in furl)
        {
            string url = ob.ToString();
            int index = url.LastIndexOf('/');
            if (index == -1)
            {
                continue;
            }
            string filename = url.Substring(index + 1, url.Length - index - 1);
            Filelist.Add(filename);
        }

        return Filelist;
    }

    /// <summary>
    /// Later calls return early while updateWndObj is set.
    /// </summary>
    private void SetAssetToDownload()
    {
        if (updateWndObj != null)
            return;

        updateWndObj = UIManager.AddSinglePrefabObj(transform, "AdUI_UpdateRes");
        updateWndObj.transform.localPosition = new Vector3(0, -150, -10);

        gameObject.AddComponent<LoadResPack>();

        DownloadBarManager.getInstance().SetBar(updateWndObj.transform, transform);
    }
}
