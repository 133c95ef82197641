/*
 * Static helper for NGUI windows: it loads prefabs under a parent, keeps a record of open windows
 * whose last entry is the current one, moves the current window to the front z, clears grid
 * children and formats times. Windows opened with bwnd enter mWndList; DestroyCurrWnd,
 * DestroyAllWnd and SetUITier update that record, and SetWndUpdate purges destroyed entries first.
 * The grid helpers detach each child before destroying it, then ask UIGrid or UITable to lay out
 * the rest again.
 */
using UnityEngine;
using System.Collections.Generic;
//界面管理: 预设加载、窗口记录、列表清理、时间显示
public static class UIManager
{
	public enum BaseWindID { Wnd_worldmap = 110, Wnd_EliteCopy = 111 }

	/// <summary>
	/// May hold destroyed windows until SetWndUpdate purges them.
	/// </summary>
	private static List<GameObject> mWndList = new List<GameObject>();//已打开的窗口,最后一个为当前窗口

	//在挂点(按名字查找)下加载界面预设; closename 关闭按钮, bwnd 作为窗口记录, objname 物体名(空则用预设名)
	public static GameObject AddUIPrefabObj(string parentname, string prefabname, string closename = "", bool bwnd = false, string objname = "")
	{
		//同名窗口已打开时不再开第二个
		GameObject openwnd = mWndList.Find(delegate(GameObject wnd) { return wnd != null && wnd.name == (objname == string.Empty ? prefabname : objname); });
		// Only windows recorded with bwnd are matched, so unrecorded prefabs can open twice.
		if (openwnd != null)
		{
			return openwnd;
		}
		GameObject obj = AddSinglePrefabObj(parentname, prefabname);
		if (obj == null)
		{
			return null;
		}
		if (objname != string.Empty)
		{
			obj.name = objname;
		}
		Transform closetrans = closename == string.Empty ? null : obj.transform.FindChild(closename);
		// A close button that already carries a UIButtonMessage is left alone; otherwise it is
		// wired to DestroyWndClick on an AllWndEvent, which is added to the window if missing.
		if (closetrans != null && closetrans.GetComponent<UIButtonMessage>() == null)
		{
			if (obj.GetComponent<AllWndEvent>() == null)
			{
				obj.AddComponent<AllWndEvent>();
			}
			UIButtonMessage closemsg = closetrans.gameObject.AddComponent<UIButtonMessage>();
			closemsg.target = obj;
			closemsg.functionName = "DestroyWndClick";
		}
		if (bwnd)
		{
			mWndList.Add(obj);
		}
		return obj;
	}

	public static GameObject AddSinglePrefabObj(string parentname, string prefabname)
	{
		GameObject parentobj = GameObject.Find(parentname);
		// Null when no object of that name is found.
		return parentobj == null ? null : AddSinglePrefabObj(parentobj.transform, prefabname);
	}

	public static GameObject AddSinglePrefabObj(Transform parent, string prefabname)
	{
		return AddChildObj(parent, Resources.Load(prefabname) as GameObject, prefabname);
	}

	//下载资源中的预设, 本地没有下载时用包内的
	public static GameObject AddDownloadPrefabObj(Transform parent, string prefabname)
	{
		GameObject prefab = LoadingManager.getInstance().GetResObj(prefabname + ".unity3d") as GameObject;
		if (prefab == null)
		{
			prefab = Resources.Load(prefabname) as GameObject;
		}
		return AddChildObj(parent, prefab, prefabname);
	}

	static GameObject AddChildObj(Transform parent, GameObject prefab, string objname)
	{
		if (parent == null || prefab == null)
		{
			return null;
		}
		GameObject obj = NGUITools.AddChild(parent.gameObject, prefab);
		// Renamed to the prefab name so name lookups, such as the one on the window record, match
		// it.
		obj.name = objname;
		return obj;
	}

	//全局清除窗口记录, bupdate 时把剩下的最上层窗口设为当前
	public static void DestroyCurrWnd(string wndname, bool bupdate = false)
	{
		// Searches from the top, so only the most recent window with that name leaves the record.
		for (int i = mWndList.Count - 1; i >= 0; i--)
		{
			if (mWndList[i] != null && mWndList[i].name == wndname)
			{
				mWndList.RemoveAt(i);
				break;
			}
		}
		SetWndUpdate(bupdate);
	}

	public static void DestoryWndObj(GameObject wndobj)
	{
		// Destroy takes effect at frame end, so the name is still readable for the record update.
		GameObject.Destroy(wndobj);
		DestroyCurrWnd(wndobj.name, true);
	}

	//关闭窗口, 只留下最早打开的 remain 个
	public static void DestroyAllWnd(int remain = 0)
	{
		SetWndUpdate(false);
		// Pops from the top: the remain oldest windows stay, and with 0 all of them close.
		while (mWndList.Count > remain)
		{
			GameObject.Destroy(mWndList[mWndList.Count - 1]);
			mWndList.RemoveAt(mWndList.Count - 1);
		}
	}

	public static bool GetHaveWndDestroy()
	{
		SetWndUpdate(false);
		return mWndList.Count > 0;
	}

	//去掉已销毁的窗口; bupdate 时最上层窗口重新置顶
	public static void SetWndUpdate(bool bupdate)
	{
		// Destroyed Unity objects compare equal to null, so this removes windows destroyed
		// elsewhere.
		mWndList.RemoveAll(delegate(GameObject obj) { return obj == null; });
		if (bupdate && mWndList.Count > 0)
		{
			SetUITier(mWndList[mWndList.Count - 1]);
		}
	}

	//点击窗口时置于最前(已在更前面的不动)并设为当前窗口
	public static void SetUITier(GameObject wndobj)
	{
		SetWndUpdate(false);
		for (int i = 0; i < mWndList.Count; i++)
		{
			Vector3 pos = mWndList[i].transform.localPosition;
			// Only windows at exactly the high z drop back to the middle z.
			if (pos.z == GlobalObject.gUIHeighPos)
			{
				mWndList[i].transform.localPosition = new Vector3(pos.x, pos.y, GlobalObject.gUIMiddlePos);
			}
		}
		mWndList.Remove(wndobj);
		mWndList.Add(wndobj);
		Vector3 wndpos = wndobj.transform.localPosition;
		// The clicked window moves to the end of the record, and its z is set to the high z unless
		// it is already lower.
		wndobj.transform.localPosition = new Vector3(wndpos.x, wndpos.y, Mathf.Min(wndpos.z, GlobalObject.gUIHeighPos));
	}

	//关闭聊天窗口时清掉聊天链接物体
	public static void DestroyChatListObj(GameObject wndobj)
	{
		if (wndobj.name == "AdUI_Chat")
		{
			MainUIManager.getInstance().ClearChatText();
		}
	}

	//清空列表子物体, breposition 时重新排列
	public static void ClearGridlist(string gridname, bool breposition = true)
	{
		GameObject gridobj = GameObject.Find(gridname);
		if (gridobj != null)
		{
			ClearGridlist(gridobj.transform, breposition);
		}
	}

	public static void ClearGridlist(Transform grid, bool breposition = true)
	{
		// Takes index 0 on each pass because DestroyGridItem detaches the child, so childCount
		// drops at once.
		while (grid.childCount > 0)
		{
			DestroyGridItem(grid.GetChild(0));
		}
		if (breposition)
		{
			RepositionGrid(grid);
		}
	}

	public static void ClearSingleGridlist(Transform grid)
	{
		ClearGridlist(grid, true);
	}

	public static void ClearGridlistBypos(string gridname, int pos)
	{
		GameObject gridobj = GameObject.Find(gridname);
		// A pos out of range does nothing.
		if (gridobj != null && pos < gridobj.transform.childCount)
		{
			DestroyGridItem(gridobj.transform.GetChild(pos));
			RepositionGrid(gridobj.transform);
		}
	}

	public static void ClearGridlistByname(string gridname, string itemname)
	{
		GameObject gridobj = GameObject.Find(gridname);
		Transform item = gridobj == null ? null : gridobj.transform.FindChild(itemname);
		if (item != null)
		{
			DestroyGridItem(item);
			RepositionGrid(gridobj.transform);
		}
	}

	public static void ClearTablelist(string tablename, bool breposition = true)
	{
		ClearGridlist(tablename, breposition);
	}

	//先移出列表再销毁, 排列时不再算它
	static void DestroyGridItem(Transform item)
	{
		// Destroy is deferred to frame end; detaching first keeps the grid from laying out a dying
		// item.
		item.parent = null;
		GameObject.Destroy(item.gameObject);
	}

	static void RepositionGrid(Transform grid)
	{
		UIGrid uigrid = grid.GetComponent<UIGrid>();
		if (uigrid != null)
		{
			uigrid.repositionNow = true;
		}
		UITable uitable = grid.GetComponent<UITable>();
		if (uitable != null)
		{
			uitable.repositionNow = true;
		}
	}

	//按鼠标点击的位置摆放菜单/提示窗口(父物体下的坐标, z 不变)
	public static Vector3 GetWndPosbyMouse(Transform wndtrans)
	{
		float z = wndtrans.localPosition.z;
		// Moves the window to the last NGUI hit point, reads the local position back, and keeps
		// the old z.
		wndtrans.position = UICamera.lastHit.point;
		Vector3 pos = wndtrans.localPosition;
		return new Vector3(pos.x, pos.y, z);
	}

	public static void ChangeLabelFont(UILabel label, string fontname)
	{
		label.font = Resources.Load(fontname);
	}

	//按钮及子物体置灰并不可点, bhui 为 false 时恢复
	public static void AllHui(Transform ptrans, bool bhui)
	{
		UIWidget[] widgets = ptrans.GetComponentsInChildren<UIWidget>();
		for (int i = 0; i < widgets.Length; i++)
		{
			// Gray is half brightness; restoring sets white, not the widget's earlier color.
			widgets[i].color = bhui ? new Color(0.5f, 0.5f, 0.5f) : Color.white;
		}
		if (ptrans.collider != null)
		{
			ptrans.collider.enabled = !bhui;
		}
	}

	//培养属性未保存时提示, 返回 true 则中止当前操作
	public static bool CheckPy(string strname)
	{
		PyPropManager pymgr = PyPropManager.getInstance();
		if (pymgr.getPyWndObj() == null || pymgr.getIsSave())
		{
			return false;
		}
		if (pymgr.CloseObj == null)
		{
			pymgr.CloseObj = pymgr.getPyWndObj();
		}
		WarnInfoManager.getInstance().ShowWarnFram5("有未保存的培养属性值, 确定放弃?", 20, "提示", 0, 0, strname, 0);
		return true;
	}

	public static Texture GetTextureByIconPath(string iconpath)
	{
		return Resources.Load(iconpath) as Texture;
	}

	//秒数显示为 时:分:秒
	public static string Gettimestring(int second)
	{
		second = second > 0 ? second : 0;
		// 3725 seconds gives 01:02:05; hours beyond 99 print more digits, and negatives show as
		// 00:00:00.
		return (second / 3600).ToString("D2") + ":" + (second % 3600 / 60).ToString("D2") + ":" + (second % 60).ToString("D2");
	}

	//秒数显示为 分:秒
	public static string GettimeMinu(int second)
	{
		second = second > 0 ? second : 0;
		// 125 gives 02:05; minutes are not capped at 59.
		return (second / 60).ToString("D2") + ":" + (second % 60).ToString("D2");
	}

	//时间戳显示为日期
	public static string GetTimeString(int unixtime)
	{
		return DataManager.getInstance().TimeFromUnixTimestamp(unixtime).ToString("yyyy-MM-dd HH:mm");
	}

	//当前服务器时间戳
	public static int GetCurrTime()
	{
		// Server time base plus seconds since the game started.
		return (int)(GlobalObject.gServerTime + Time.time);
	}

	//距离今天 24 点(北京时间)的秒数
	public static int GetToZerotime()
	{
		// Shifts by 8 hours before taking the day remainder; if the shifted remainder is 3600,
		// 82800 seconds are left.
		return 86400 - (GetCurrTime() + 8 * 3600) % 86400;
	}
}
