/*
 * Decides at login whether resources need updating and starts the download. Start looks for
 * updatefile.bytes in the save path and then the internal path, and moves LoadingManager's save
 * path inside when only the internal copy exists. Initdata then frees the SDK loader, adds
 * ResUpdate, or shows the update prompt. StartLoadingRes fetches the server file through
 * DownLoadBundle, which caches the WWW in LoadingManager so DownloadOver can compare versions and
 * open the download window.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DataTable;
using UnityEngine;
using System.IO;
using LuaInterface;

public class ResPackUpdate : MonoBehaviour
{
    /// <summary>
    /// A failed fetch sets this and a successful one clears it. While it is true, Update fetches
    /// again once more than five seconds have passed since starttime.
    /// </summary>
    bool reConnect = false;//判断是否连接上
    float starttime;
    /// <summary>
    /// With split resources and no local update file, StartLoadingRes swaps this for
    /// mUpdatePackName before the fetch.
    /// </summary>
    string updateFileName = "updatefile.bytes";
    string tempfilename = "tempupdatefile.bytes";
    string mUpdatePackName = "updatepack.bytes";
    Scene uscene;
    string saveFilePath;

    /// <summary>
    /// LocalFilelist holds bare names from the save folder. DownloadFiletable maps each server
    /// asset name to itself, so a null lookup marks a local file as extra for ClearExcessFile.
    /// </summary>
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
        string insideFile = LoadingManager.getInstance().sjSavePath;

        savefilepath = LoadingManager.getInstance().GetSaveResPath();//外部存储

        // 保存路径中更新资源文件是否存在
        bool fileInside = LocalResManager.getInstance().JudgeFileExist(savefilepath + updateFileName);
        // 内部路径中更新资源文件是否存在
        bool fileOutside = LocalResManager.getInstance().JudgeFileExist(insideFile + updateFileName);
        
        // The save path wins when both places hold the file.
        if (fileInside) //保存路径中存在
        {
            Initdata(true);
        }
        else if(fileOutside)    // 内部路径存在
        {
            savefilepath = insideFile;  // 指向内部路径
            LoadingManager.getInstance().SetSaveFilePath(insideFile);   // 改为内部路径存储资源
            Initdata(true);
        }
        else
        {
            Initdata(false);
        }

        ShowLoginUI(false);
	}

    /// <summary>
    /// On Android SDK, full resources, or split resources with a local file, clear SdkLoad.isInit
    /// so its Update starts the SDK. Off SDK, the same cases add ResUpdate instead. Split resources
    /// without a file always show the prompt. Example: plat_AllRes false, SDK true and ifexist
    /// false shows the prompt.
    /// </summary>
    private void Initdata(bool ifexist)
    {
        if (ControlPlatform.plat_AllRes)
        {
            if (ControlPlatform.Plat_AndroidAndSdk)
            {
                Debug.Log("全资源 不需要更新");
                transform.GetComponent<SdkLoad>().isInit = false;
            }
            else
            {
                Debug.Log("全资源 需要更新");
                transform.gameObject.AddComponent<ResUpdate>();
            }
        }
        else
        {
            if (ControlPlatform.Plat_AndroidAndSdk)
            {
                if (ifexist)
                {
                    Debug.Log("分资源 不需要更新");
                    transform.GetComponent<SdkLoad>().isInit = false;
                }
                else
                {
                    Debug.Log("分资源 需要更新");
                    ShowLoginUI(false);
                    //显示提示框
                    ShowUpdatePrompt(false);
                }
            }
            else
            {
                //加载更新逻辑
                if (ifexist)
                {
                    transform.gameObject.AddComponent<ResUpdate>();
                }
                else
                {
                    ShowLoginUI(false);
                    ShowUpdatePrompt(false);
                }
                Debug.Log("分资源非sdk");
            }
        }
    }

    private void ShowLoginUI(bool bshow)
    {
        Transform loginTrans = transform.FindChild("LoginPanel");
        if(loginTrans != null)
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
            StartCoroutine(DownLoadBundle(resSourcePath, updateFileName));
            starttime = Time.time;
        }
	}

    private void ShowUpdatePrompt(bool btype)
    {
		uint x = 98;
		int y = 0;
		int z = 0;
        int b = btype ? 1 : 0;
		WarnInfoManager.getInstance().ShowWarnFram5("游戏运行需要更新93M资源，建议您在WIFI环境下载！", x, string.Empty, b, y, string.Empty, z);
    }

	/// <summary>
	/// ifexist says whether a local update file exists. With split resources, false sets
	/// ZipManager.ifUnPack and switches to the pack file. A WWW already cached in LoadingManager is
	/// reused rather than downloaded again.
	/// </summary>
	public void StartLoadingRes(bool ifexist)
	{
        LocalFilelist = GetFileName(savefilepath);
        if (!ControlPlatform.plat_AllRes)
        {
            ZipManager.getInstance().ifUnPack = !ifexist;
            updateFileName = ifexist ? updateFileName : mUpdatePackName;
        }

        resSourcePath = LoadingManager.getInstance().GetDownloadResPath(string.Empty);
        if (LoadingManager.getInstance().updateFileWWW == null)
        {
            Debug.Log("开始更新文件" + updateFileName);
		    StartCoroutine(DownLoadBundle(resSourcePath, updateFileName));
        }
        else
        {
            Debug.Log("开始下载");
            DownloadOver();
        }
	}

    /// <summary>
    /// Waits for the WWW at filepath plus filename. On error it disables the login button, warns,
    /// and sets reConnect for Update to retry. On success it caches the WWW in LoadingManager
    /// before DownloadOver reads it there.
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
            Debug.Log("更新文件不为空");
            reConnect = false;

            LoadingManager.getInstance().updateFileWWW = www;
            DownloadOver();
        }
    }

    /// <summary>
    /// Parses the cached text as JSON into a Scene and asks LocalResManager whether its Ver needs
    /// an update against oldVerStr and oldAssetlist. If no update is needed on Android SDK, it
    /// clears the area key, connects to the server and turns on login sending. When an update is
    /// needed, it goes to StartDownload.
    /// </summary>
    private void DownloadOver()
    {
        WWW www = LoadingManager.getInstance().updateFileWWW;
        if (www != null)
        {
            uscene = LitJson.JsonMapper.ToObject<Scene>(www.text);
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
                return;
            }

            //开始下载
            StartDownload();
        }
        
        Debug.Log("更新文件值" + www.bytes.Length);
    }

    public void StartDownload()
    {
        //加载下载框
        SetAssetToDownload();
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
    /// Deletes from savepath each listed local file missing from DownloadFiletable, except
    /// tempfilename. Both tables must be filled first.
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
    /// Returns names cut after the last '/', such as "a/res/x.bytes" giving "x.bytes". A path
    /// without '/' is skipped, and a missing folder gives an empty list.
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
    /// Creates the window only once, because later calls return while updateWndObj is set. It then
    /// attaches LoadResPack and hands both transforms to DownloadBarManager.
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
