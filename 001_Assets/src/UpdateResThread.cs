/*
 * Unpacks each downloaded update archive in turn while reporting progress, then saves the fetched
 * update list locally, removes the temporary copy, hides the update bar and frees memory. SetData
 * must supply the list before runWWW runs. All work, including the final sleep, happens on the
 * thread that calls runWWW.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using System.Threading;

public class UpdateResThread {

    float initdownresnum;
    string resSourcePath = string.Empty;
    string saveFilePath = string.Empty;
    string updateFileName = "updatefile.bytes";
    int updateBarMax = 296;
    List<Asset> updateAssetlist = new List<Asset>();
    Hashtable newFiletable = new Hashtable();
    List<string> downloadReslist = new List<string>();
    int downResNum;

    Transform updateTextTrans;
    Transform speedTextTrans;
    Transform updateBarTrans;
    Transform updateObjTrans;

    float currtime;
    public void SetData(List<string> reslist)
    {
        downloadReslist = reslist;
    }
    public void runWWW()
    {
        int allfilenum = downloadReslist.Count;
        for (int i = 0; i < allfilenum; i++)
        {
            ZipManager.getInstance().UnPackZip(downloadReslist[i]);
            // Passes the count finished so far against the total; the third of eight files reports
            // 3 of 8.
            DownloadBarManager.getInstance().SetUnPackProBar(i + 1f, allfilenum);
            System.Threading.Thread.Sleep(2);
        }
        DownloadOver();
    }

    void DownloadOver()
    {
        downloadReslist.Clear();
        // The update list is written only when ZipManager.ifUnPack is false.
        if (!ZipManager.getInstance().ifUnPack)
        {
            WWW requpdatefile = LoadingManager.getInstance().updateFileWWW;
            SaveFileTolocal(saveFilePath, updateFileName, requpdatefile.bytes);
        }
        // Runs after SaveFileTolocal, so it sees saveFilePath if the fallback path replaced it.
        LocalResManager.getInstance().DeleteTempUpdatefile(saveFilePath);
        DownloadBarManager.getInstance().DownloadOver();
        DownloadBarManager.getInstance().HideUpdateBarObj();

        Resources.UnloadUnusedAssets();
        System.GC.Collect();
        // Keeps the calling thread asleep for 1,000,000,000 ms, about 11.6 days, so runWWW does
        // not return within that time.
        System.Threading.Thread.Sleep(1000000000);
    }
    

    void SaveFileTolocal(string savepath, string filename, byte[] bytedata)
    {
        try
        {            
            System.IO.DirectoryInfo currdir = new System.IO.DirectoryInfo(savepath);
            if (!currdir.Exists)
            {
                currdir.Create();
            }
        }
        catch (System.Exception ex)
        {
            // Any failure checking or creating the folder switches to LoadingManager's sjSavePath
            // and updates both the field and the manager; an empty savepath makes the
            // DirectoryInfo constructor throw and ends up here too.
            saveFilePath = savepath = LoadingManager.getInstance().sjSavePath;
            LoadingManager.getInstance().SetSaveFilePath(savepath);
            Debug.Log(savepath);
            System.IO.DirectoryInfo currdir = new System.IO.DirectoryInfo(savepath);
            if (!currdir.Exists)
            {
                Debug.Log("异常创建新路径");
                currdir.Create();
            }


        }
        
            

            // Outside the try, so write errors propagate to the caller.
            System.IO.FileStream writefile = new System.IO.FileStream(savepath + "/" + filename, System.IO.FileMode.Create);
            writefile.Write(bytedata, 0, bytedata.Length);
            writefile.Flush();
            writefile.Close();
       
       
        
    }
   
}
