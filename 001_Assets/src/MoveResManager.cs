/*
 * Wraps a set of WWW requests from a source path: StartLoad opens the requests, Load waits on them
 * in order, and SaveFileTolocal writes bytes into a directory. The string[] overload must run
 * before Load, which reads the array it fills.
 */
using UnityEngine;
using System.Collections;

public class MoveResManager : MonoBehaviour {

    int moveResNum;
    float initdownresnum;
    string savefilePath = string.Empty;
    string srcfilePath = string.Empty;
    string currfileName = string.Empty;
    WWW www;
    WWW[] testwww;
    /// <summary>
    /// Stores the source prefix for each file name and the target folder; maxnum is only kept in a
    /// field.
    /// </summary>
    public MoveResManager(string srcpath,string aimpath,int maxnum)
    {
        moveResNum = maxnum;
        srcfilePath = srcpath;
        savefilePath = aimpath;
        
    }
    public void StartLoad(string filename)
    {
        currfileName = filename;
        
        www = new WWW(srcfilePath + filename);
    }

    public void StartLoad(string[] filename)
    {
        // Every request opens here at once; Load only waits, so later ones may already be done
        // when it reaches them.
        testwww = new WWW[filename.Length];
        for (int i = 0; i < filename.Length; i++)
        {
            Debug.Log(i + "开始加载" + srcfilePath + filename[i]);
            testwww[i] = new WWW(srcfilePath + filename[i]);
        }        
    }
    public IEnumerator Load()
    {
        for (int i = 0; i < testwww.Length; i++)
        {
            // Yields one frame per check while logging progress; a file counts as passed once
            // isDone is true, failed requests included.
            while (!testwww[i].isDone)
            {
                Debug.Log(testwww[i].progress);
                yield return 1;
            }
            Debug.Log("加载完成" + i);
        }
    }

    void SaveFileTolocal(string savepath, string filename, byte[] bytedata)
    {       
        try
        {            
            System.IO.DirectoryInfo currdir = new System.IO.DirectoryInfo(savepath);
            // Missing directories, parents included, are created before writing.
            if (!currdir.Exists)
            {
                System.IO.DirectoryInfo dirtoy = System.IO.Directory.CreateDirectory(savepath);
                if (dirtoy == null)
                {
                    WarnInfoManager.getInstance().ShowWarnInfo("创建下载目录错误!",4);
                    return;
                }
            }
            // FileMode.Create replaces any existing file of that name.
            System.IO.FileStream writefile = new System.IO.FileStream(savepath + "/" + filename, System.IO.FileMode.Create);
            writefile.Write(bytedata, 0, bytedata.Length);
            writefile.Flush();
            writefile.Close();
        }
        catch (System.Exception ex)
        {
            // Any failure is shown through ShowWarnFram rather than thrown.
            WarnInfoManager.getInstance().ShowWarnFram(ex.ToString(),0);
        }
    }
}
