/*
 * Downloads a batch of asset bundles into LoadingManager's in-memory table, then runs the
 * follow-up step chosen by loadingtype and destroys its own GameObject. The batch holds 30
 * background image names for each map id in copylist (3 layers of 10), plus each effect, object
 * and UI name with ".unity3d" appended. Up to kqxcNum coroutines, or lanes, run at once. Lane i
 * fetches indices i, i+kqxcNum, i+2·kqxcNum and so on, and each file it finishes starts that
 * lane's next file and widens the progress bar. When every lane has run out of files,
 * LoadOverEvent fires.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using ICSharpCode.SharpZipLib.Zip;
using System;
using LitJson;

public class LoadResUpdate : MonoBehaviour 
{
	private const int maxtype = 3;
	public List<int> copylist = new List<int>();
	public List<string> effectlist = new List<string>();
	public List<string> objnamelist = new List<string>();
	public List<string> uiobjlist = new List<string>();
	private string imageLoadPath = string.Empty;
	private Transform proBarTrans;
	private AsyncOperation async;
	private float progressbarnum = 0.01f;
	private List<string> AllDownReslist = new List<string>();
	/// <summary>
	/// Total x-scale growth of the progress bar, divided evenly across all files in StartLoadRes.
	/// </summary>
	private int maxProBar = 296;
	private string pWndName = string.Empty;
	private string cWndName = string.Empty;
	private string closeWndName = string.Empty;
	private bool bDestroy = true;
	
	/// <summary>
	/// Number of parallel download lanes; StartLoadRes lowers it to the file count when fewer files
	/// exist.
	/// </summary>
	private int kqxcNum = 5;
	/// <summary>
	/// One flag per lane, set when that lane has no next file; it is reallocated to kqxcNum entries
	/// before any download starts.
	/// </summary>
	private bool[] downloadfin = new bool[1];
	public int loadingtype = 0; //0:不加载  1 新手引导 2 退出战斗界面 3 战斗场景  4 加载其他主室 5 潘桃园 9 测试技能
	
	private void Start()
	{
		proBarTrans = transform.FindChild("UpdateBar/Foreground");
		if(proBarTrans != null)
		{
			// Starts the bar almost empty; y stays 13 in every later update.
			proBarTrans.localScale = new Vector3(0.001f,13,1);		
		}
		StartLoadRes();
	}
	private void AddAllResTolist()
	{
		AllDownReslist.Clear();
		for(int i= 0;i<copylist.Count;i++)
		{
			for(int j = 0; j<3;j++)
		    {
				for(int z=0;z<10;z++)
				{
					// For example, copylist holding one map id yields 30 names, from
					// GetImgName(id,0,0), which is the background id followed by "a_01.unity3d",
					// up to GetImgName(id,2,9), which ends "c_10.unity3d".
					string fullfilename = LoadingManager.getInstance().GetImgName(copylist[i],j,z);
					AllDownReslist.Add(fullfilename);
				}
			}	
		}
		for(int k=0;k < effectlist.Count;k++)
		{
			AllDownReslist.Add(effectlist[k]+".unity3d");
		}
		for(int m=0;m < objnamelist.Count;m++)
		{
			AllDownReslist.Add(objnamelist[m]+".unity3d");
		}
		for(int n=0;n < uiobjlist.Count;n++)
		{
			AllDownReslist.Add(uiobjlist[n]+".unity3d");
		}
	}
	
	
	private void StartLoadRes()
	{	
		AddAllResTolist();
		if(AllDownReslist.Count <= 0)
		{
		    // An empty batch still runs the follow-up step and destroys this object, so callers
		    // are not left waiting.
		    LoadOverEvent();
			return;
		}
		// For example, 148 files give 296/148 = 2 units of x-scale per file started after the
		// first lanes.
		progressbarnum = (float)maxProBar/AllDownReslist.Count;
	    imageLoadPath = LoadingManager.getInstance().GetLoadResPath();
		// With 3 files only 3 lanes are started, so no lane starts from an index past the end of
		// the list.
		kqxcNum = AllDownReslist.Count > kqxcNum ? kqxcNum : AllDownReslist.Count;
		downloadfin = new bool[kqxcNum];
		for(int i=0;i<kqxcNum;i++)
		{
		    StartCoroutine(DownLoadMatBundle (imageLoadPath, AllDownReslist[i],i));
		}
	}
	
	IEnumerator loadScene()
	{
		async = Application.LoadLevelAsync (GlobalObject.gCurrSceneName);
	    yield return async;
	}
	
	private IEnumerator DownLoadMatBundle (string filepath,string filename,int sort)
    {
		string fullfilename = filepath+ filename;
		LoadingManager.getInstance().ModifyResLoadPath(filename,ref fullfilename);
  		// A bundle already held in memory is skipped, and a failed request is simply not saved;
  		// either way the lane advances, so one bad file does not stall the batch.
  		if(!LoadingManager.getInstance().JudgeifExist(filename))
		{
			WWW www = new WWW (fullfilename);
		    yield return www;
			if(string.IsNullOrEmpty(www.error))
			{
				// Stored with type tag 3, which UnloadAllResPack always unloads because only tags
				// 0, 6 and, optionally, 2 are kept.
				LoadingManager.getInstance().SaveDownLoaddata(3,filename,www);
			}
		    ContinueDownResouce(sort);
		}
		else
		{
			ContinueDownResouce(sort);
		}
    }
	private void ContinueDownResouce(int sort)
	{
		// Since sort is always lane + n·kqxcNum, key % kqxcNum recovers the lane. For example,
		// with 5 lanes and 12 files, lane 2 fetches 2 and 7, then key 12 ≥ 12 marks downloadfin[12
		// % 5 = 2].
		int key = sort + kqxcNum;
		if(key < AllDownReslist.Count)
		{
			StartCoroutine(DownLoadMatBundle (imageLoadPath, AllDownReslist[key],key));
			// The bar grows only when a lane starts another file, so the final kqxcNum completions
			// do not move it.
			if(proBarTrans != null)
			{
				float loacalsca = proBarTrans.localScale.x; 
				loacalsca += progressbarnum;
				proBarTrans.localScale = new Vector3(loacalsca,13,1);
			}
		}
		else
		{
			bool allLoadOver = true;
			int index = key%kqxcNum;
			downloadfin[index] = true;
			for(int i=0;i<kqxcNum;i++)
			{
				if(!downloadfin[i])
				{
					allLoadOver = false;
					break;
				}
			}
			if(allLoadOver)
			{
				// Flags are reset and the list cleared before LoadOverEvent, which ends by
				// destroying this object.
				for(int i =0;i<kqxcNum;i++)
				{
					downloadfin[i]= false;
				}
				AllDownReslist.Clear();
			    LoadOverEvent();
			}
			
		}
	}
	private void LoadOverEvent()
	{
		// loadingtype 4, 0 and any other unlisted value do nothing here except destroy the object.
		switch(loadingtype)
		{
		    case 1:
			    StoryManager.getInstance().NextPlayStory();
			    break;
		    case 2:
			    NewFightManager.getInstance().DestroyStartFightEffect();
			    NewFightManager.getInstance().LoadFightBackimage();
			    NewFightManager.getInstance().SetFightBothPos();
			    break;
		    case 3:
			    StartCoroutine(loadScene());
			    break;
		    case 4:
			    
			    break;
		    case 5:
			    PanTaoYManager.getInstance().LoadPanTyScene();
			    break;
			case 9:
				TestSkillManager.getInstance().LoadTestSkill();
			    break;
		}

		Destroy(gameObject);
	}
	
	public void SetUIWndProp(string pwnd, string cwnd, string closewnd, bool destroy)
	{
		pWndName = pwnd;
		cWndName = cwnd;
		closeWndName = closewnd;
		bDestroy = destroy;
	}
}
