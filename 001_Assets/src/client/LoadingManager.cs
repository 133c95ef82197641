/*
 * Central resource registry. It keeps downloaded asset bundles in two static tables keyed by file
 * name. SaveDownLoaddata fills both tables, JudgeifExist and GetResObj read the bundle table, and
 * UnloadAllResPack removes entries by type tag. It also builds background bundle names from map
 * ids and puts loaded textures on named scene objects. It works out remote download paths, local
 * load paths and save paths from the platform and the ControlPlatform flags. Other classes reach
 * it through the static getInstance.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Xml.Serialization;
/// <summary>
/// 加载的管理器。
/// </summary>
public class LoadingManager : MonoBehaviour {

    /// <summary>
    /// Pairs a download with its type tag so UnloadAllResPack can choose which entries to keep.
    /// </summary>
    struct ResStru
    {
        public int restype;
        public WWW www;
    }
	
	/// <summary>
	/// Name → ResStru, used for unloading. Being static, it is shared by every caller of the
	/// singleton.
	/// </summary>
	static Hashtable mDownLoadWWWTable = new Hashtable();	
	/// <summary>
	/// Name → AssetBundle, used for existence checks and asset lookup.
	/// </summary>
	static Hashtable mMemoryRewTable = new Hashtable();
	
	/// <summary>
	/// The manifest request that LoadResPack and LoadUIUpdate parse as JSON.
	/// </summary>
	public WWW updateFileWWW;
	private GameObject csmEffObj;
	
	/// <summary>
	/// Fallback folder used by LoadUIUpdate.SaveFileTolocal when the normal save folder can't be
	/// created.
	/// </summary>
	public string sjSavePath = Application.persistentDataPath + "/xyjstroyAll/";
  	/// <summary>
  	/// Android save folder, also the local folder checked by ModifyResLoadPath; SetSaveFilePath can
  	/// replace it.
  	/// </summary>
  	private string savePath = "/sdcard/xyjstoryAll/";
	
 	private string neiWeb = "/shenqi/update/android/";
 	private string waiWeb = "/update/v940/";
	/// <summary>
	/// Images per background layer; 10 gives suffixes _01 to _10.
	/// </summary>
	private int BackimageNum = 10;
	
    static LoadingManager loadingMgr = new LoadingManager();
    public static LoadingManager getInstance()
    {
        return loadingMgr;
    }
	
	public void SetSaveFilePath(string path)
  	{
   		savePath = path;
  	}
	
	public string GetSaveFilePath()
	{
   		return savePath;
	}
	
	/// 给背景图片进行命名
    /// </summary>
    /// <param name="mapId">地图的ID</param>
    /// <param name="type">第几个背景alpah值的图片</param>
    /// <returns></returns>
    public string[] GetImgName(int mapId, int type)
    {
		// For example, with background id 3001 and type 1, the names run from "3001b_01.unity3d"
		// to "3001b_10.unity3d". A type outside 0–2 returns an array of nulls, which
		// ChangeSceneBackImage skips.
		int durId = DuplicateManager.getInstance().GetDuplicateBackground(mapId);
		string[] bgNameList = new string[BackimageNum];
		int z;
        if (type == 0)
        {
			for(int i =0;i<BackimageNum;i++)
			{
				z = i+1;
				bgNameList[i] =  z<10 ? durId+"a_0" + z + ".unity3d" : durId+"a_" + z + ".unity3d";
			}
        }
        else if (type == 1)
        {
			for(int i =0;i<BackimageNum;i++)
			{
				z =i+1;
            	bgNameList[i] = z<10 ? durId+"b_0" + z +".unity3d" : durId+"b_" + z + ".unity3d";
			}
        } 
        else if (type == 2)
        {
			for(int i =0;i<BackimageNum;i++)
			{
				z=i+1;
            	bgNameList[i] = z<10 ? durId+"c_0" + z + ".unity3d" : durId+"c_" +z + ".unity3d";
			}
        }
		return bgNameList;
    }
	public string GetImgName(int mapId, int type,int sort)
	{
		int durId = DuplicateManager.getInstance().GetDuplicateBackground(mapId);
		string resname = string.Empty; 
		// The zero-based sort becomes a one-based suffix, so sort 9 gives "_10". A type outside
		// 0–2 returns an empty string.
		sort = sort + 1;
        if (type == 0)
        {
			resname = sort<10 ? durId+"a_0" + sort +".unity3d" : durId+"a_" + sort + ".unity3d";
        }
        else if (type == 1)
        {
			resname = sort<10 ?durId+"b_0" + sort + ".unity3d" : durId +"b_" + sort + ".unity3d";
        } 
        else if (type == 2)
        {
			resname = sort<10 ? durId+"c_0" + sort + ".unity3d" : durId +"c_" + sort + ".unity3d";
        }
		return resname;
	}
	
	public string GetEffectName(string effectname)
	{
		return effectname+".unity3d";
	}
	
	public void SaveDownLoaddata(int restype,string filename,WWW www)
	{
		// Only bundles are stored, so a non-bundle result leaves JudgeifExist false for that name.
		// Saving the same name again replaces both table entries.
		if(www.assetBundle == null)
		{
			return;
		}
		ResStru rs;
        rs.www = www;
        rs.restype = restype;
		mDownLoadWWWTable[filename] = rs;
		mMemoryRewTable[filename] = www.assetBundle;
	}
	
	void LoadMainRoomScene()
	{
		// Layers 0, 1 and 2 fill objects MapA_1..10, MapB_1..10 and MapC_1..10; a layer with an
		// empty room name is skipped.
		for(int k=0;k<3;k++)
		{
			string roomres = RoomManager.getInstance().GetMainRoom(GlobalObject.gCurrMapId,k);
			if(roomres != string.Empty)
			{
				for(int i =1;i<11;i++)
				{
					string imgnum = i<10 ? "_0" + i : "_" + i;
					switch (k)
					{
						case 0:
							ChangeBackImage(null,roomres + imgnum + ".unity3d","MapA_" + i);
							break;
						case 1:
							ChangeBackImage(null,roomres + imgnum + ".unity3d","MapB_" + i);
							break;
						case 2:
							ChangeBackImage(null,roomres + imgnum + ".unity3d","MapC_" + i);
							break;
						default:
							break;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// 切换场景时变化背景板图片
	/// </summary>
    public void ChangeSceneBackImage()
    {
		// Map ids below 10000 are main rooms named by RoomManager; higher ids use the duplicate
		// background names from GetImgName.
		if(GlobalObject.gCurrMapId < 10000)
		{
			LoadMainRoomScene();
			return;
		}
		string[] resnamelist = GetImgName(GlobalObject.gCurrMapId,0);
		for(int i=0;i < resnamelist.Length;i++)
        {
	      	if(resnamelist[i] != null)
	      	{
				int sort = i+1;
				ChangeBackImage(null,resnamelist[i],"MapA_"+sort);
	      	}
        }
		resnamelist = GetImgName(GlobalObject.gCurrMapId,1);
		for(int i=0;i < resnamelist.Length;i++)
        {
			int sort = i+1;
	      	if(resnamelist[i] != null)
	      	{
				ChangeBackImage(null,resnamelist[i],"MapB_"+sort);
	      	}
        }
		resnamelist = GetImgName(GlobalObject.gCurrMapId,2);
		for(int i=0;i < resnamelist.Length;i++)
        {
			int sort = i+1;
	      	if(resnamelist[i] != null)
	      	{
				ChangeBackImage(null,resnamelist[i],"MapC_"+sort);
	      	}
        }
    }
	
	public void ChangeBackimage(GameObject currobj,int mapid,string backname,int type = 0)
	{
		// Uses the same main-room split as ChangeSceneBackImage, but object names are backname
		// plus 1 to 10 under currobj, and only the one layer given by type is changed.
		if(mapid < 10000)
		{
			string roomres = RoomManager.getInstance().GetMainRoom(mapid,type);
			if(roomres != string.Empty)
			{
				for(int i =1;i<11;i++)
				{
					string imgnum = i<10 ? "_0" + i : "_" + i;
					switch (type)
					{
						case 0:
							ChangeBackImage(currobj,roomres + imgnum + ".unity3d",backname + i);
							break;
						case 1:
							ChangeBackImage(currobj,roomres + imgnum + ".unity3d",backname + i);
							break;
						case 2:
							ChangeBackImage(currobj,roomres + imgnum + ".unity3d",backname + i);
							break;
						default:
							break;
					}
				}
			}
		}
		else
		{
			for(int i=0;i<BackimageNum;i++)
			{
				int sort = i+1;
				string imgsrc = GetImgName(mapid,type,i);
				ChangeBackImage(currobj,imgsrc,backname +sort);
			}
		}
	}
	
	public bool JudgeifExist(string filename)
    {
        // The Hashtable indexer gives null for a missing key, so unknown names return false
        // instead of throwing.
        if (mMemoryRewTable[filename] != null)
        {
            return true;
        }
        return false;
    }
	public object GetResObj(string filename)
    {
        object zyObj = null;
        if (mMemoryRewTable[filename] != null)
        {
            AssetBundle asb = (AssetBundle)mMemoryRewTable[filename];
            zyObj = asb.mainAsset;
        }
        return zyObj;
    }
	/// <summary>
	/// 更改资源加载路径
	/// </summary>
	/// <param name="filename">资源文件名</param>
	/// <param name="newpath">更改后的加载路径，如无本地资源则保持不变</param>
	public void ModifyResLoadPath(string filename,ref string newpath)
	{
		if(!ControlPlatform.plat_AllRes)
		{	
			return;
		}
		string filepath = savePath+filename;
		bool bflag = LocalResManager.getInstance().JudgeFileExist(filepath);
		newpath = bflag ? "file://" + filepath : newpath;
	}
	
    public void ChangeBackImage(GameObject parentObj,string filename, string objname)
	{
       try
       {
   			object zyObj = LoadingManager.getInstance().GetResObj(filename);
   			if(zyObj != null)
   			{
	    		GameObject roleObj = null;
				if(parentObj == null)
				{
	    		  	roleObj =  GameObject.Find(objname);  
				}
				else
				{
				  	Transform tra = parentObj.transform.FindChild(objname);
					roleObj = tra.gameObject;
				}
	   			if(roleObj)
	   			{
	   				Texture oldAssets = roleObj.renderer.material.mainTexture;
					// Textures named defaultimage are kept; any other old texture is unloaded
					// before the new one is assigned.
					if(oldAssets.name != "defaultimage")
					{
						Resources.UnloadAsset(oldAssets);
						Resources.UnloadUnusedAssets();
					}
	   				Texture2D texture2d = (Texture2D)zyObj;   
	   				roleObj.renderer.material.mainTexture = texture2d; 
	   			}
  			}
       }
       catch(Exception ex)
       {
            
       }
	}


	/// <summary>
	/// 得到更新包的资源地址
	/// </summary>
	/// <param name="filename">资源名</param>
	/// <returns>资源地址</returns>
	public string GetDownloadResPath(string filename = "")
	{
		string filepath = string.Empty;
		// On Android the host path depends on Outer_Net. On iPhone filepath stays empty, so only
		// filename is returned. Other platforms use the inner path.
		if(Application.platform == RuntimePlatform.Android)
		{
			if(ControlPlatform.Outer_Net)
			{
				filepath =  GlobalObject.gHostUrl + waiWeb;
			}
			else
			{

				filepath =  GlobalObject.gHostUrl + neiWeb;
			}	
		}
		else
		{ 
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{ 
			}
			else
			{
				filepath =  GlobalObject.gHostUrl + neiWeb;
			}
		}
		return filepath + filename;
	}
	
	public string GetWebResPath()
	{
		// Unlike GetDownloadResPath, this ignores the platform and chooses only by Outer_Net.
		string filepath =  GlobalObject.gHostUrl + neiWeb;
		if(ControlPlatform.Outer_Net)
		{
			filepath =  GlobalObject.gHostUrl + waiWeb;
		}
		return filepath;
	}
	/// <summary>
	/// 得到加载地址
	/// </summary>
	/// <param name="filename">资源名</param>
	/// <returns></returns>
	public string GetLoadResPath(string filename = "")
	{
		string filepath = string.Empty;
		if(Application.platform == RuntimePlatform.Android)
		{
			// With plat_AllRes on Android, bundles are read from inside the application package
			// through a jar:file URL; otherwise they come from the local save folder.
			if(ControlPlatform.plat_AllRes)
			{
				filepath = "jar:file://" + Application.dataPath + "!/assets/";
			}
			else
			{
				filepath = "file://" + savePath;
			}	
		}
		else if(Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
		else
		{
			if(Application.platform == RuntimePlatform.WindowsPlayer)
			{
				filepath =  "file:///" + Application.dataPath + "/update/";
			}
			else
			{
				if(ControlPlatform.plat_PcTest)
				{
					filepath =  "file:///" + Application.dataPath + "/update/";
				}
				else
				{
					if(ControlPlatform.Outer_Net)
					{
						filepath = GlobalObject.gHostUrl + waiWeb;
					}
					else
					{
						filepath = GlobalObject.gHostUrl + neiWeb;
					}
				}
			}
		}
		return filepath + filename;	
	}
	/// <summary>
	/// 得到资源存储路径
	/// </summary>
	/// <returns></returns>
	public string GetSaveResPath()
	{
		string savepath = "Noset";
		if(Application.isEditor)
		{
			// The editor always uses the relative folder "cache/".
			savepath = "cache/";
			return savepath;
		}
		if(Application.platform == RuntimePlatform.Android)
		{
			savepath = savePath;
		}
		else
		{
			if(Application.platform == RuntimePlatform.IPhonePlayer)
			{
				// For example, "/v/x/App.app/Data" becomes "/v/x/App.app", is cut at the last "/"
				// to "/v/x", and gives "/v/x/Library/Caches/". The Substring length reduces to
				// appdataIndex.
				string tpath =  Application.dataPath;
				savepath = tpath.Replace("/Data","");
				int appdataIndex = savepath.LastIndexOf("/");
				savepath = savepath.Substring(0,savepath.Length-(savepath.Length-appdataIndex));
				savepath +="/Library/Caches/";
			}
			else
			{
				savepath = GlobalObject.gHostUrl + neiWeb;
			}
		}
		return savepath;
	}
	
	
	public void UnloadResPack(AssetBundle assetbundle,bool destory = false)
	{
		if(assetbundle != null)
		{
			// Unload(true) also destroys objects loaded from the bundle, and only then are unused
			// assets and memory collected.
			assetbundle.Unload(destory);
			if(destory)
			{
				Resources.UnloadUnusedAssets();
				GC.Collect();
			}
		}
	}
	
    /// <summary>
	/// 卸载除特定资源外的资源
	/// </summary>
	/// <param name="unloadmap">是否卸载地图</param>
	public void UnloadAllResPack(bool unloadmap = true)
	{
        List<string> dellist = new List<string>();
        foreach (DictionaryEntry de in mDownLoadWWWTable)
		{
            ResStru rs = (ResStru)de.Value;
			// Tags 0 and 6 are always kept, and tag 2 is kept only when unloadmap is false; every
			// other entry is unloaded and removed from both tables.
			if(!unloadmap && rs.restype == 2)
			{
				continue;
			}
			if(rs.restype != 0 && rs.restype != 6)
			{
                if (rs.www != null)
                {
                    rs.www.assetBundle.Unload(true);  
					rs.www.Dispose();
					rs.www = null;
                }
                string filename = (string)de.Key;
                mMemoryRewTable.Remove(filename);
                dellist.Add(filename);
			}
		}
		// Keys are removed after the loop because a Hashtable can't be changed while it is being
		// enumerated.
		for(int i=0;i<dellist.Count;i++)
        {
            mDownLoadWWWTable.Remove(dellist[i]);  
        }
	}
  	
	public void LoadCsmEffect(WWW www)
	{
		// Only one instance is tracked, and ClearCsmEff destroys it.
		csmEffObj = (GameObject)Instantiate( (GameObject)(www.assetBundle.mainAsset));
	}
	
	public void ClearCsmEff()
	{
		if(csmEffObj == null)
		{
			return;
		}
		Destroy(csmEffObj);
		csmEffObj = null;
	}
	
	public string GetMapEffectname()
	{
		string effectname = string.Empty;
		int mapid = GlobalObject.gCurrMapId;
		// Map ids without a case return an empty string.
		switch(mapid)
		{
			case 15:
				effectname = "9000025";
				break;
			case 12:
				effectname = "9000010";
				break;
		}
		return effectname;
	}
}
