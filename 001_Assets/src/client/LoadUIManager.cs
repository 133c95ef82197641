/*
 * Shows a spinning loading indicator. StartLoadUI gives CenterTrans to a LoadResThread and starts
 * its runload on a background thread. runload adds the AdUI_QuanQuan prefab under that transform
 * once and then rotates its quanquan child without end. EndLoadUI calls DestoryObj and aborts that
 * thread, so it needs a prior StartLoadUI, which sets newThrd.
 */
using UnityEngine;
using System.Threading;

public class LoadUIManager : MonoBehaviour {
	
	public Transform CenterTrans;
	LoadResThread resThread = new LoadResThread();
	Thread newThrd;
	
	static LoadUIManager loadMgr = new LoadUIManager();
	public static LoadUIManager getInstance(){return loadMgr;}
	
	public void StartLoadUI()
    {
		Debug.Log("开始加载" + Time.time);
        resThread.pWndTrans = CenterTrans;
        newThrd = new Thread(new ThreadStart(resThread.runload));
        newThrd.IsBackground = true;
        newThrd.Start();
	}
	
	public void EndLoadUI()
	{
		Debug.Log("加载结束" + Time.time);
		resThread.DestoryObj();
	   	newThrd.Abort();
		Debug.Log("线程中止" + Time.time);
	}
}
public class LoadResThread
{
	private GameObject quanObj;
	public Transform pWndTrans;
	public void runload()
	{
		if(quanObj == null)
		{
			Debug.Log("加载对象" + Time.time);
			Object parentObj = Resources.Load("AdUI_QuanQuan") as GameObject;
			if(parentObj != null)
			{
				quanObj = NGUITools.AddChild(pWndTrans.gameObject,parentObj as GameObject);
				quanObj.transform.localPosition = new Vector3(0,0,-5000); 
			}
		}
		if (quanObj != null)
		{
			quanObj.SetActive(true);
		}
		Transform tt = quanObj.transform.FindChild("quanquan");
		// The loop has no exit condition; only the Abort in EndLoadUI ends it.
		while (true)
		{
			tt.Rotate(Vector3.forward * -10);
			Thread.Sleep(2);
		}
	}
	public void DestoryObj()
	{
		if(quanObj != null )
		{
			Debug.Log("隐藏对象" + Time.time);
		}
	}
}
