/*
 * Decides whether local resources need an update and which files to fetch, by comparing file dates
 * from the server manifest with dates recorded locally. GetIfUpdateVer must run first. It loads
 * the temp record of files already fetched, reads the local manifest, compares versions and fills
 * mLocalRestable. GetNeedUpdateFilelist then checks each server entry against that table. During
 * download, WriteUpdateTxt appends each finished file to the temp record, and DeleteTempUpdatefile
 * removes the record afterwards.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using System;
using System.IO;
using LitJson;
using System.Security.Cryptography;


/***********************本地资源资源管理器**********************/
public class LocalResManager
{
    /// <summary>
    /// Keys are file names and values are date strings.
    /// </summary>
    Hashtable mLocalRestable = new Hashtable();                 //本地资源记载信息-名称与时间
    Hashtable tempResNametable = new Hashtable();               //临时资源记载信息-名称与时间

    string tempfilename = "tempupdatefile.bytes";
    string upfilename = "updatefile.bytes";

    static LocalResManager localResMgr = new LocalResManager();
    public static LocalResManager getInstance() { return localResMgr; }

    /***************************代码执行顺序*********************/
    //1.在首页上检查版本文件，判断是否需要跟新
    //2.需要跟新显示跟新界面点击更新
    //3.先获取updatefile字符串
    //4.判断是否有updatefile，如果有读取第一行判断与服务器的新旧
    //5.本地空或者更新，检查服务器资源从growupdate文件中判断如果版本不同添加所有资源
    //6.读取temp读取bundle资源，读取顺序tempfile，updatefile文件，新建列表对比
    //7.单个资源下载完毕孝保存到temp编码为(txtname + \t + time)
    //8.全部资源下载完毕写入字符串编译为（txtname + \t + time）
    //9.删除temp资源并重启
    public bool GetIfUpdateVer(string newver, string oldver, List<Asset> oldAsset,string datapath)
    {
        string savepath = datapath + upfilename;
        WriteTempUpdateName(datapath);
        Debug.Log("本地文件名" + savepath);

        // Unless plat_AllRes is set, the local manifest replaces the version and asset list given
        // by the caller. Only the parameter copies change, so the caller's own values stay as they
        // were.
        if (!ControlPlatform.plat_AllRes)
        {
            if (!JudgeFileExist(savepath))     //updatefile文件不在提示更新
            {
                // With no local manifest an update is always reported, and only the temp record
                // counts as local; the table is shared, not copied.
                mLocalRestable = tempResNametable;
                return true;
            }
            else
            {
                string jsonString;
                using (System.IO.StreamReader sr = System.IO.File.OpenText(savepath))
                {
                    jsonString = sr.ReadToEnd();
                    Scene localscene = JsonMapper.ToObject<Scene>(jsonString);
                    oldver = localscene.Ver;
                    oldAsset = localscene.AssetList;
                }
            }
        }
        // Versions compare as text: "0.960" against "0.952" is positive, so an update is reported.
        // An equal or older server version returns false.
        if (newver.CompareTo(oldver) <= 0)
        {
            return false;
        }
        Debug.Log("资源数" + oldAsset.Count);
        for (int i = 0; i < oldAsset.Count; i++)
        {
            Asset tempasset = oldAsset[i];
            mLocalRestable[tempasset.Name] = tempasset.Date;
            // A date from the temp record wins over the manifest date, so a file fetched during an
            // unfinished update is not fetched again.
            if (tempResNametable[tempasset.Name] != null)
            {
                mLocalRestable[tempasset.Name] = (string)tempResNametable[tempasset.Name];
            }
        }
        Debug.Log("需要更新");
        return true;
    }

    //得到需要跟新的文件列表
    public List<string> GetNeedUpdateFilelist(string savepath,List<Asset> webAssetlist)
    {
        //对比获取需要更新的资源文件名
        List<string> namelist = new List<string>();

        for (int i = 0; i < webAssetlist.Count; i++)
        {
            string webName = webAssetlist[i].Name;
            string webDate = webAssetlist[i].Date;

            if (GetifUpdateRes(savepath,webName, webDate))         //文件更新添加到资源列表中
            {
                namelist.Add(webName);
            }
        }
        return namelist;
    }


    //通过文件判断是否更新资源信息
    private bool GetifUpdateRes(string savepath, string filename, string filedate)
    {
        if (!ControlPlatform.plat_AllRes)
        {
            //如果目录下不存在资源，返回需要下载
            if (!File.Exists(savepath + filename))
            {
                return true;
            }
        }

        if (mLocalRestable[filename] != null)
        {
            string localdate = (string)mLocalRestable[filename];
            // Only an exact string match skips a file; an unknown name or a different date means
            // download.
            if (filedate == localdate)      //相同返回.false
            {   
                return false;
            }
        }

        return true;
    }

    //判断文件是否存在
    public bool JudgeFileExist(string filename)
    {
        if (File.Exists(filename))
        {
            return true;
        }
        return false;
    }

    //读取复制缓存文件信息TXT读取信息
    private void WriteTempUpdateName(string filepath)
    {
        string tempfilepath = filepath + tempfilename;
        string tempinfo = string.Empty;

        tempResNametable.Clear();
        if (!JudgeFileExist(tempfilepath))
        {
            return;
        }

        using (System.IO.StreamReader sr = new System.IO.StreamReader(tempfilepath))
        {
            //忽略第一行
            string templine = sr.ReadLine();
            do
            {
                //第二行开始逐行读
                templine = sr.ReadLine();
                if (templine != null && templine != string.Empty)
                {
                    string[] itemTable2 = System.Text.RegularExpressions.Regex.Split(templine, "\t", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    // Lines without a tab are ignored.
                    if (itemTable2.Length >= 2)
                    {
                        tempResNametable[itemTable2[0]] = itemTable2[1];
                    }
                }
                
            } while (templine != null && templine != string.Empty);
        }
    }

    //当通过版本判断资源存在更新的时候在本地记录何日本次跟新文件资源
    public void WriteUpdateTxt(string filepath,string filedate, string updatename)
    {
        Debug.Log("写入文件" + filepath);
        // Any failure to check or create the folder switches to LoadingManager's sjSavePath. That
        // path is also stored through SetSaveFilePath for later saves.
        try
        {
            DirectoryInfo dir = new DirectoryInfo(filepath);
            if (!dir.Exists)
            {
                Debug.Log("路径不存在" + filepath);
                dir.Create();
            }
        }
        catch (Exception)
        {
            Debug.Log("创建异常");

            filepath = LoadingManager.getInstance().sjSavePath;
            LoadingManager.getInstance().SetSaveFilePath(filepath);
            Debug.Log(filepath);
            DirectoryInfo dir = new DirectoryInfo(filepath);
            if (!dir.Exists)
            {
                Debug.Log("异常创建新路径");
                dir.Create();
            }
        }
        string filename = filepath + tempfilename;

        Debug.Log("临时路径" + filename);
        // AppendText creates the file if it does not exist, so the record grows by one
        // "name\tdate" line per finished file.
        StreamWriter sw =  File.AppendText(filename);
        
        string infoStr = updatename + "\t" + filedate;
        sw.WriteLine(infoStr);

        sw.Flush();
        sw.Close();
    }

    //删除缓存文件中的temp文件
    public void DeleteTempUpdatefile(string filepath)
    {
        string tempfilepath = filepath + tempfilename;
        // File.Delete does not throw when the file is missing.
        File.Delete(tempfilepath);
    }
}
