using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AndoridTestEffect : MonoBehaviour 
{
	private WWW www2103;
	private GameObject numlabelObj;
	private GameObject framenumObj;
	Resolution screenres;
	Camera currcamera;
	static List<GameObject> mEffectObjlist = new List<GameObject>();

	void Start () 
	{
		framenumObj = GameObject.Find("CurrGameFps");
		GameObject cameraobj = GameObject.Find("Camera");
		currcamera = cameraobj.GetComponent<Camera>();
		screenres = Screen.currentResolution;
	}
	void Update () 
	{
		if(framenumObj)
		{

		}
	}

	GameObject LoadEffectRes(Vector3 newpos)
	{
		GameObject instance = null;
		if(www2103 == null)
		{
			WarnInfoManager.getInstance().ShowWarnInfo("特效不存在!",(int)WarnType.STR);
			return null;
		}
			
		AssetBundle ab = www2103.assetBundle;
		GameObject gameobj = (GameObject)ab.mainAsset;
		instance = (GameObject)Instantiate(gameobj, Vector3.zero, Quaternion.identity);
		instance.transform.position = newpos;
		return instance;
	}

	IEnumerator LoadEffectBundle(string filepath,string filename)
	{
		string fullfilename = filepath + filename;
		if(www2103 == null)
		{
			WWW www = new WWW(fullfilename);
			yield return www;
			if (www.error == null) 
			{
				// The WWW is kept only on success, so a failed download leaves the field null and
				// a later call tries again.
				www2103 = www;
			}
		}
	}

	void PlayTestEffect()
	{
		Camera camera = GameObject.Find("Camera").camera;
		float ddd = camera.transform.position.x;
		// The effect spawns at the camera's x, with a fixed y of -0.3 and z of -1.
		Vector3 postemp= new Vector3(ddd,-0.3f,-1f);
		GameObject effectobj = LoadEffectRes(postemp);
		if(effectobj != null)
		{
			mEffectObjlist.Add(effectobj);
			ChangeCurrEffectNum(mEffectObjlist.Count);
		}
	}

	void ClearAllEffect()
	{
		for (int i = 0; i< mEffectObjlist.Count; i++)
		{
			Destroy( mEffectObjlist[i]);
		}
		mEffectObjlist.Clear();
		ChangeCurrEffectNum(0);
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}

	void ChangeCurrEffectNum(int num=0)
	{
		if(numlabelObj)
		{
			numlabelObj.GetComponent<UILabel>().text = string.Empty+num;
		}
	}

	void TestShader()
	{
		Material mt = new Material(Shader.Find("Particles/Additive"));
	}
}
