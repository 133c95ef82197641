/*
 * Loads four startup resources one after another, passes each to the manager that reads it, then
 * adds the resource updater. Start fills resList and applies the frame and sleep settings. It then
 * fetches the first name from the local load path, or from the Assets folder as a file URL in the
 * editor. DownloadOver handles each finished download by its file name, drops the head of resList
 * and starts the next fetch. Only one request runs at a time, and resList[0] is always the file
 * being fetched.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
public class GameSetUpdate : MonoBehaviour {
    private string serverPath = string.Empty;
    private List<string> resList = new List<string>();
    void Start () {

        resList.Add("client.txt");
        resList.Add("clientdata.txt");
        resList.Add("room.unity3d");
        resList.Add("updategg.unity3d");
        GameSet();
        serverPath = LoadingManager.getInstance().GetDownloadResPath(string.Empty);
        string path = LoadingManager.getInstance().GetLoadResPath(string.Empty);
        if(Application.isEditor)
        {
            path = "file:///" + Application.dataPath + "/";
        }
        // Only this first file uses the local path; every later file in the chain is fetched from
        // serverPath.
        StartCoroutine(DownLoadSetFile(path,resList[0]));
    }

    IEnumerator DownLoadSetFile(string filepath, string filename)
    {
        string fullfilename = filepath + filename;
        WWW www = new WWW(fullfilename);
        yield return www;
        Debug.Log("加载资源地址" + fullfilename);
        DownloadOver(www,filename);
    }

    void DownloadOver(WWW www, string filename)
    {
        if (string.IsNullOrEmpty(www.error))
        {
            switch (filename)
            {
                case "client.txt":
                case "clientdata.txt":
                    GameSetManager.getInstance().ReadSetFile(www.text, filename);
                    break;
                case "room.unity3d":
                case "duplicate.unity3d":
                    // The bundle's main asset is a TextAsset; a copy is made with Instantiate and
                    // only its text is passed on.
                    TextAsset txtasset = (TextAsset)www.assetBundle.mainAsset;
                    txtasset = (TextAsset)Instantiate(txtasset);
                    TxtManager.getInstance().ReadTxtAsset(filename, txtasset.text);
                    break;
                case "updategg.unity3d":
                    txtasset = (TextAsset)www.assetBundle.mainAsset;
                    txtasset = (TextAsset)Instantiate(txtasset);
                    LoginGGManager.getInstance().updateContentStr = txtasset.text;
                    break;

            }
                
        }
        else
        {
            Debug.Log("加载异常" + filename + " " + www.error);
            if (filename == "client.txt")
            {
                MusicManager.getInstance().SetMusic(1);
            }
        }

        // This also runs after a failed download, so a file that failed is skipped and the chain
        // still reaches its end.
        resList.RemoveAt(0);
        if (resList.Count > 0)
        {
            StartCoroutine(DownLoadSetFile(serverPath, resList[0]));
        }
        else
        {
            if (!ControlPlatform.Plat_AndroidAndSdk)
            {
                this.transform.FindChild("Camera/Anchor_Center").gameObject.AddComponent<ResUpdate>();
            }
        }
        
    }

    void GameSet()
    {
        // Caps rendering at 35 frames per second and keeps the screen from dimming.
        Application.targetFrameRate = 35;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
}
