/*
 * Loads the NPC resource bundles for the current map when the component starts. SetLoadReslist
 * fills SceneReslist from the scene's NPC table, and Start launches DownLoadMatBundleScene on the
 * first entry. Each download then calls DownLodaOverEvent, which drops the finished head entry and
 * starts the next, so bundles are fetched strictly one after another. Files LoadingManager already
 * holds are used without downloading, and ChangeBack applies each bundle according to its type.
 */
using com.ootii.Utilities.Debug;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InitMapUpdate : MonoBehaviour 
{
    int[] nsort = new int[] { 6, 7, 8, 9, 10, 17, 18, 19, 20, 21, 28, 29, 30, 31, 32 };
    string fullfilepath = string.Empty;
    struct SceneLoadResStru
    {
        public int type;
        public int pos;
        public string name;               //资源名称
    }

    List<SceneLoadResStru> SceneReslist = new List<SceneLoadResStru>();     //根据地图加载的资源

	// 根据目前地图，添加下载资源
	void Start () 
    {
        SetLoadReslist();
        if (SceneReslist.Count > 0)
        {
            fullfilepath = LoadingManager.getInstance().GetLoadResPath(string.Empty);

            SceneLoadResStru tempstr = SceneReslist[0];
            StartCoroutine(DownLoadMatBundleScene(fullfilepath,tempstr.name,tempstr.type,tempstr.pos));
        }
	}

    //添加下载指定资源
    private void SetLoadReslist()
    {
        SceneReslist.Clear();
        // Integer division gives zero only for ids from -9999 to 9999, so NPCs are gathered only
        // on those maps. On other maps the list stays empty and Start downloads nothing.
        if (GlobalObject.gCurrMapId / 10000 == 0)
        { 
            Hashtable ht = NpcManager.getInstance().GetSceneAllNpc();
            foreach (DictionaryEntry item in ht)
            {
                SceneLoadResStru tempstru;
                // The table maps a position to a resource name; the bundle file is that name plus
                // ".unity3d". The casts throw if a key is not an int or a value is not a string.
                tempstru.name = (string)item.Value + ".unity3d";
                tempstru.type = 9;
                tempstru.pos = (int)item.Key;
                SceneReslist.Add(tempstru);
            }
        }
    }

    IEnumerator DownLoadMatBundleScene(string filepath, string filename, int type, int sort = 0 )
    {
        string fullfilename = filepath + filename;
        if (!LoadingManager.getInstance().JudgeifExist(filename))
        {
            WWW www = new WWW(fullfilename);

            yield return www;

            // A failed download is neither saved nor applied, but the chain still advances.
            if (www.error == null)
            {
                LoadingManager.getInstance().SaveDownLoaddata(2, filename, www);
                ChangeBack(type, sort, filename);
            }

            DownLodaOverEvent();
        }
        else
        {
            ChangeBack(type, sort, filename);
            DownLodaOverEvent();
        }
    }

    private void ChangeBack(int type, int sort, string filename)
    {
        // Types 0 to 2 name a background slot with a 1-based index: sort 0 with type 1 gives
        // "MapB_1".
        if (type == 0)
        {
            sort++;
            LoadingManager.getInstance().ChangeBackImage(null, filename, "MapA_" + sort);
        }
        else if (type == 1)
        {
            sort++;
            LoadingManager.getInstance().ChangeBackImage(null, filename, "MapB_" + sort);
        }
        else if (type == 2)
        {
            sort++;
            LoadingManager.getInstance().ChangeBackImage(null, filename, "MapC_" + sort);
        }
        else if(type == 9)
        {
            // For NPC bundles, sort carries the NPC position taken from the table key.
            NpcManager.getInstance().LoadNpcAsset(filename, sort);
        }
    }

    

    private void DownLodaOverEvent()
    {
        SceneReslist.RemoveAt(0);
        if (SceneReslist.Count > 0)
        {
            SceneLoadResStru tempstr = SceneReslist[0];
            StartCoroutine(DownLoadMatBundleScene(fullfilepath, tempstr.name, tempstr.type,tempstr.pos));
        }
    }
}
