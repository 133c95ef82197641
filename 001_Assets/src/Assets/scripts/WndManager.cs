/*
 * Keeps two lookups keyed by window id, built from table rows: a name and a help text.
 * LoadWndDataFromtxt is called once per row with the header and item cells. The guide code
 * resolves window and child object names through GetWndName, and GetOtherGuideId reads a stored
 * name back as a number.
 */
using UnityEngine;
using System.Collections;

public class WndManager : MonoBehaviour {

	private static WndManager wndMgr = new WndManager();

	Hashtable mWndtable = new Hashtable();
	Hashtable mDesctable = new Hashtable();//help text..
	public static WndManager getInstance(){
		return wndMgr;
	}

	/// <summary>
	/// Cells are matched to headers by position, and headers beyond the row's cells are ignored. A
	/// row with no id column is stored under 0, and a repeated id overwrites the earlier row.
	/// </summary>
	public void LoadWndDataFromtxt(string[] headstr,string[] itemstr){
		int alltableid = 0;
		string name = string.Empty;
		string desc = string.Empty;
		for(int i=0;i<headstr.Length;i++){
			if(i >=itemstr.Length){
				break;
			}
			switch(headstr[i]){
			case "id":
				alltableid = DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "name":
				name = itemstr[i];
				break;
			case "long":
				desc = itemstr[i];//help btn...
				break;
			}
		}
		// Help texts store line breaks as a backslash followed by n, and these become real
		// newlines.
		if(desc != string.Empty){
			desc = desc.Replace("\\n","\n");
		}
		mWndtable[alltableid] = name;
		mDesctable[alltableid] = desc;
	}
	public string GetWndName(int wndid){
		string wndname = string.Empty;
		if(mWndtable[wndid] != null){
			wndname = (string)mWndtable[wndid];
		}
		return wndname;
	}
	public string GetHelpStr(int wndid){
		string helpstr = string.Empty;
		if(mDesctable[wndid] != null){
			helpstr = (string)mDesctable[wndid];
		}
		return helpstr;
	}

	//from the config file ,find guid id
	public int GetOtherGuideId(int wndid){//find by the server wndid
		int mguideid = 0;
		if(mWndtable[wndid] != null){
			string mvalue = (string)mWndtable[wndid];
			mguideid = DataManager.getInstance().ConvertToInt(mvalue);
		}
		return mguideid;
	}
}
