/*
 * Holds per-window hooks for UI loading. GetUILoadObjName lists the window name first, plus
 * Item_New_Role for UI_New_RoleWnd. DownloadOverEvent has RoleManager load role data into the
 * given object only for UI_New_RoleWnd.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIDownloadManager : MonoBehaviour
{


	private static UIDownloadManager UIDownloadMgr = new UIDownloadManager();

	public UIDownloadManager()
	{

	}

	public static UIDownloadManager getInstance()
	{
		return UIDownloadMgr;
	}

	public void DownloadOverEvent(string wndname, GameObject uiwndobj)
	{

		if (wndname == "UI_New_RoleWnd")
		{
			RoleManager.getInstance().LoadRoleData(uiwndobj,true);
		}
        else if (wndname == string.Empty)
        {
        }
    }

	public List<string> GetUILoadObjName(string wndname)
	{

		List<string> objlist = new List<string> ();

		objlist.Add (wndname);

		if (wndname == "UI_New_RoleWnd") {
			objlist.Add("Item_New_Role");
		}
        else if (wndname == string.Empty)
        {
        }
        return objlist;
    }


}
