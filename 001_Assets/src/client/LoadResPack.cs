/*
 * Downloads the files named in a JSON update manifest and then either unpacks them or moves on to
 * login. It first turns LoadingManager's updateFileWWW into an asset list and asks LocalResManager
 * which entries need updating. It then downloads those entries one at a time through a single
 * LoadUIUpdate. When ZipManager.ifUnPack is set, every manifest name goes to an UpdateResThread on
 * a background thread. Otherwise the manifest bytes are saved locally, the download bar is hidden,
 * and control passes to login.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using System.Threading;
using LitJson;

public class LoadResPack : MonoBehaviour {
	List<Asset> updateAssetlist = new List<Asset>();
	List<string> downloadReslist= new List<string>();
	List<string> allDownloadlist = new List<string>();
	
	IEnumerator Start () {
		// Must run before GetNeedUpdateFilelist, which compares the local save folder against
		// updateAssetlist; with no manifest request the list stays empty and nothing is
		// downloaded.
		SetWebUpdateList();
		string saveFilePath = LoadingManager.getInstance().GetSaveResPath();
		downloadReslist = LocalResManager.getInstance().GetNeedUpdateFilelist(saveFilePath,updateAssetlist);
		LoadUIUpdate loadui = new LoadUIUpdate();
		for(int i=0;i<downloadReslist.Count;i++)
		{
			loadui.StartLoad(downloadReslist[i]);
			// Waiting on each Load keeps the downloads strictly sequential, because every file
			// reuses the same LoadUIUpdate and its single www field.
			yield return StartCoroutine(loadui.Load());
		}
		Debug.Log("压缩包下载完成");
		if(ZipManager.getInstance().ifUnPack)
		{
			Debug.Log("解压压缩包");
			UpdateResThread tj = new UpdateResThread();
			// allDownloadlist holds every manifest name, not just the files downloaded above, and
			// it is filled only when ifUnPack is set.
			tj.SetData(allDownloadlist);
			Thread newThrd = new Thread(new ThreadStart(tj.runWWW));
			newThrd.IsBackground = true;
			newThrd.Start();
		}
		else
		{
		    Debug.Log("增量更新保存");
		    saveFilePath = LoadingManager.getInstance().GetSaveResPath();
			WWW updatewww = LoadingManager.getInstance().updateFileWWW;
			loadui.SaveFileTolocal(saveFilePath,"updatefile.bytes",updatewww.bytes);
			LocalResManager.getInstance().DeleteTempUpdatefile(saveFilePath);
			DownloadBarManager.getInstance().HideUpdateBarObj();
			if(ControlPlatform.Plat_AndroidAndSdk)
			{
				// On the Android SDK platform, login is resumed by reconnecting with the area key
				// cleared; elsewhere the existing LoginPanel is switched back on.
				GlobalObject.gMyAreaKey = null;
				MainClientUpdate.ConnectServer();
				LoginManager.getInstance().sendLogin = true;
			}
			else
			{
				GameObject loginObj = GameObject.Find("LoginPanel");
				loginObj.GetComponent<LoginUpdate>().ControlLoginUI(true);
			}
		}
	}
	void SetWebUpdateList()
	{
		WWW updatewww = LoadingManager.getInstance().updateFileWWW;
		if(updatewww != null)
		{
			Scene updateScene = JsonMapper.ToObject<Scene>(updatewww.text);
			updateAssetlist = updateScene.AssetList;		
		}
		if(ZipManager.getInstance().ifUnPack)
		{
			for(int i=0;i<updateAssetlist.Count;i++)
			{
		   		string newfilename = updateAssetlist[i].Name;
		   		allDownloadlist.Add(newfilename);
			}
		}
		
	}
}
