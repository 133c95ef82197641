/*
 * Downloads update files one at a time from the remote update path and writes them to the local
 * save folder. Construction reads the manifest into a name-to-date table, works out how many files
 * still need updating, and gives DownloadBarManager the share of the download total they
 * represent. For each file, StartLoad must be called before Load. Load polls progress each frame;
 * on success it records the file's manifest date and saves the bytes, and on failure it warns the
 * user when unpacking is enabled. SaveFileTolocal falls back to LoadingManager.sjSavePath when the
 * save folder can't be created and refuses names that resolve outside that folder.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;
using System.IO;

public class LoadUIUpdate : MonoBehaviour 
{
	private WWW www;
	/// <summary>
	/// Count of manifest entries, set by SetWebUpdateList.
	/// </summary>
	int downResNum =0;
	/// <summary>
	/// Files already up to date plus those finished this session. For example, 20 entries with 5 to
	/// update start at 15, and each successful download adds 1.
	/// </summary>
	float initdownresnum = 0; 
	string resSourcePath = string.Empty;
	string saveFilePath = string.Empty;
	List<string> downloadReslist= new List<string>();
	Hashtable newFiletable = new Hashtable();
	List<Asset> updateAssetlist = new List<Asset>();
	
	private string updateFileName = "updatefile.bytes";
	private string currfilename = string.Empty;
	/// <summary>
	/// Total byte figure scaled by the share of files still to download.
	/// </summary>
	int downLoadSumByte = 64000;
	
	public LoadUIUpdate()
	{
		setUpdateData();
	}
	
	public void StartLoad(string filename)
	{
		currfilename = filename;
		www = new WWW(resSourcePath + filename);
	}
	
	public IEnumerator Load ()
	{
		while (! www.isDone)
		{
			// An error ends polling at once instead of waiting for isDone; yield return 1 waits
			// one frame between progress updates.
			if(!string.IsNullOrEmpty(www.error)){
				break;
			}
			DownloadBarManager.getInstance().SetDownloadBar(downResNum,initdownresnum,www.progress);
			yield return 1;
		}
		// An empty body counts as a failure, so nothing is written and the date is not recorded.
		if(string.IsNullOrEmpty(www.error) && www.bytes.Length > 0)
		{
			initdownresnum += 1;
			Debug.Log("下载完成");
			// The date comes from the manifest table; a name missing from the manifest gives an
			// empty string.
			string filedate = GetWebUpdatefiledate(currfilename);
			LocalResManager.getInstance().WriteUpdateTxt(saveFilePath,filedate,currfilename);
		    SaveFileTolocal(saveFilePath,currfilename,www.bytes);
			www.Dispose();
			www = null;
		}
		else
		{
			www.Dispose();
			www = null;
			if(ZipManager.getInstance().ifUnPack)
			{
				Debug.Log("网络断开!");
				WarnInfoManager.getInstance().ShowWarnFram("仙友,您的网络不给力啊!",WarnInfoManager.WarnBoxType.Sure);
			}
		}	
	}
	
	public void SaveFileTolocal(string savepath,string filename,byte[] bytedata)
	{
		try
		{
			DirectoryInfo dirinfo = new DirectoryInfo(savepath);
			if(!dirinfo.Exists)
			{
			   Debug.Log(savepath +"不存在1");
			   dirinfo.Create();
			}
		}
		catch(Exception ex)
		{
			Debug.Log("保存路径异常");
			savepath = LoadingManager.getInstance().sjSavePath;
			// The fallback also replaces the saveFilePath field, so later saves from Load go to
			// the new folder.
			saveFilePath = savepath;
			DirectoryInfo dirinfo = new DirectoryInfo(savepath);
			if(!dirinfo.Exists)
			{
			   Debug.Log("创建新路径" + savepath);
			   dirinfo.Create();
			}
		}
		Debug.Log(savepath + "存在3");
		string targetFile = savepath + "/" + filename;
		// For example, the name "../x" resolves to savepath's parent, fails the prefix check, and
		// nothing is written.
		if(!IsInsideFolder(savepath, targetFile))
		{
			Debug.Log("文件名无效: " + filename);
			return;
		}
		FileStream idnFile = new FileStream(targetFile, FileMode.Create);
		idnFile.Write(bytedata, 0, bytedata.Length);
		idnFile.Flush();
		idnFile.Close ();
	}
	
	private static bool IsInsideFolder(string folder, string filePath)
	{
		// The separator is appended so that folder "/a/cache" does not accept "/a/cache2/f" as
		// being inside it.
		string basePath = Path.GetFullPath(folder).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
		string target = Path.GetFullPath(filePath);
		return target.StartsWith(basePath, StringComparison.Ordinal);
	}
	
	string GetWebUpdatefiledate(string filename)
	{
		string dateRes = string.Empty;
  		if(newFiletable[filename] != null)
	  	{
			dateRes = (string)newFiletable[filename];
	   	}
		return dateRes;	
	}
	
	void setUpdateData()
	{
  		SetWebUpdateList();
		resSourcePath = LoadingManager.getInstance().GetDownloadResPath();
		saveFilePath = LoadingManager.getInstance().GetSaveResPath();
		downloadReslist = LocalResManager.getInstance().GetNeedUpdateFilelist(saveFilePath,updateAssetlist);
		// For example, 20 entries with 5 to update give 15, and downSumRes = 5/20 × 64000 = 16000.
		// The zero branch also covers an empty manifest, where the ratio would otherwise be 0/0.
		initdownresnum = downResNum - downloadReslist.Count;
		DownloadBarManager.getInstance().downSumRes = initdownresnum == 0 ? downLoadSumByte 
			: ((float)downloadReslist.Count/(float)downResNum) * downLoadSumByte;
	}
	public void SetWebUpdateList()
	{
		WWW updatewww = LoadingManager.getInstance().updateFileWWW;
		if(updatewww != null)
		{
			Scene updateScene = JsonMapper.ToObject<Scene>(updatewww.text);
			updateAssetlist = updateScene.AssetList;
			downResNum = updateAssetlist.Count;
			for(int i=0;i<updateAssetlist.Count;i++)
			{
		   		string newfilename = updateAssetlist[i].Name;
				// When a name occurs twice, the later entry's date overwrites the earlier one.
				newFiletable[newfilename] = updateAssetlist[i].Date;
		   
			}
		}
	}
	
}
