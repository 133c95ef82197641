/*
 * UpdateIntimateWnd reloads the XyManager window data only while that window object exists.
 */
using UnityEngine;

//亲密度(仙缘)界面
public class IntimateManager : MonoBehaviour
{
	private static IntimateManager intimateMgr = new IntimateManager();
	public static IntimateManager getInstance()
	{
		return intimateMgr;
	}

	//角色信息变化后刷新打开着的仙缘界面
	public void UpdateIntimateWnd()
	{
		if (XyManager.getInstance().xyMainWndObj != null)
			XyManager.getInstance().LoadXyWndData();
	}
}
