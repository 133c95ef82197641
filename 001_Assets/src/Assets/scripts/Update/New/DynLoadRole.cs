/*
 * Downloads role appearance resources one at a time. AddDownloadRes appends a request to Reslist
 * and starts a download only when the list was empty. The request stays at the head while it runs,
 * and when DownLoadObjRes ends, DownLodaOverEvent removes it and starts the next one. Files
 * LoadingManager already holds are not fetched again. A failed download still advances the queue
 * but skips the role update.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using com.ootii.Utilities.Debug;

/***********************动态加载 玩家换装资源，以及物品图片资源*************/
public class DynLoadRole : MonoBehaviour 
{
    struct LoadResStru
    {
        public int roleid;
        public int type;
        public string name;               //资源名称
    }

    string fullfilepath = string.Empty;
    List<LoadResStru> Reslist = new List<LoadResStru>();          //下载列表


    IEnumerator DownLoadObjRes(string filepath, string filename, int type,int roleid)
    {
        string fullfilename = filepath + filename;
        if (!LoadingManager.getInstance().JudgeifExist(filename))
        {
            WWW www = new WWW(fullfilename);

            yield return www;

            // On error the data is not saved and the role is not rebuilt, but the queue still
            // moves on below.
            if (www.error == null)
            {
                LoadingManager.getInstance().SaveDownLoaddata(0, filename, www);
                DownloadOver(type,roleid);
            }

            DownLodaOverEvent();
        }
        else
        {
            DownloadOver(type,roleid);
            DownLodaOverEvent();
        }
    }

    private void DownloadOver(int type,int roleid)
    {
        switch (type)
        {
            case 8:
                //玩家人物更新
                RoleManager.getInstance().CreateSingleRole(roleid);
                break;
        }
    }

    // 所有人物的附加资源LoadResStru.type都是8
    private void DownLodaOverEvent()
    {
        // The finished request is still at index 0, so removing it brings the next one to the
        // head.
        Reslist.RemoveAt(0);
        if (Reslist.Count > 0)
        {
            LoadResStru tempstr = Reslist[0];
            StartCoroutine(DownLoadObjRes(fullfilepath, tempstr.name, tempstr.type,tempstr.roleid));
        }
    }

    public void AddDownloadRes(int roleid, string resname)
    {
        fullfilepath = LoadingManager.getInstance().GetLoadResPath(string.Empty);

        LoadResStru tempstru;
        tempstru.name = resname;
        tempstru.type = 8;  //所有人物的附加资源都是8
        tempstru.roleid = roleid;
        Reslist.Add(tempstru);
        // A count of 1 means nothing was downloading; otherwise the running chain will reach this
        // entry on its own.
        if (Reslist.Count == 1)
        {
            StartCoroutine(DownLoadObjRes(fullfilepath, tempstru.name, tempstru.type,tempstru.roleid));
        }
    }

}
