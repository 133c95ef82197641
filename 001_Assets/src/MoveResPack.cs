/*
 * On start, reads the list of files that need updating and waits while MoveResManager requests
 * each one from the load path. The update list comes from the JSON text of
 * LoadingManager.updateFileWWW, and LocalResManager compares it with what the save path holds.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;

public class MoveResPack : MonoBehaviour {
    float currmoveNum;
    List<Asset> updateAssetlist = new List<Asset>();
    List<string> downloadReslist = new List<string>();
	IEnumerator Start () {
        string savepath = LoadingManager.getInstance().GetSaveResPath();
        string loadpath = LoadingManager.getInstance().GetLoadResPath(string.Empty);
        SetWebUpdateList();
        downloadReslist = LocalResManager.getInstance().GetNeedUpdateFilelist(savepath, updateAssetlist);
        MoveResManager moveMgr = new MoveResManager(loadpath, savepath,downloadReslist.Count);
        // Copied into an array because MoveResManager.StartLoad takes string[].
        string[] datafile = new string[downloadReslist.Count];
        for (int i = 0; i < downloadReslist.Count; i++)
        {
            datafile[i] = downloadReslist[i];
        }
        moveMgr.StartLoad(datafile);
        yield return StartCoroutine(moveMgr.Load());
	}

    void SetWebUpdateList()
    {
        WWW requpdatefile = LoadingManager.getInstance().updateFileWWW;
        // With no update request the asset list stays empty, so nothing is requested.
        if (requpdatefile != null)
        {
            Scene currscene = JsonMapper.ToObject<Scene>(requpdatefile.text);
            updateAssetlist = currscene.AssetList;
        }
    }
}
