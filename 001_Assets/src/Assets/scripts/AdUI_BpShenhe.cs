/*
 * Lists the applications for the player's guild and lets the player approve or reject the selected
 * ones. Start clears BhSqManager's list, requests it with the guild name cached in Awake, and
 * subscribes SqListUpt, which rebuilds one AdUI_BpShenheItem row per entry. Rows add themselves to
 * the static userItemList when selected and remove themselves when deselected. AgreeOrIgnore then
 * sends a decision for each listed row and destroys it.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdUI_BpShenhe : AllWndEvent {

	private static bool _isSelectAll = false;
	/// <summary>
	/// The flag is static so that rows can clear it; the setter shows or hides the checkmark,
	/// guarded by Unity's null test on BtnSelectAll.
	/// </summary>
	public static bool isSelectAll{
		get{
			return _isSelectAll;
		}
		set{
			_isSelectAll = value;
			if(BtnSelectAll)
				BtnSelectAll.gameObject.SetActive(value);
		}
	}
	static Transform BtnSelectAll;	
	Transform grid;
	public static List<GameObject> userItemList = new List<GameObject>();
	public string bhName = string.Empty;
	
	void Awake(){
		BtnSelectAll = transform.FindChild("Check_box/Checkmark");
		// userItemList is static and outlives any one window, so Awake empties it before any row
		// is built.
		userItemList.Clear();
		grid = transform.FindChild("grid");
		bhName = BanghuiManager.getInstance().GetMyBhName();
	}
	
	void Start () {
		cWndId = 167;
		isSelectAll = false;
		BhSqManager.getInstance().ClearSqList();
		SocketSend.SendDataToServer("d%s",1044,bhName);
		BhSqManager.getInstance().onBhSqUpt += SqListUpt;
	}

	void SqListUpt(){
		UIManager.ClearGridlist(grid);
		userItemList.Clear();
		List<BhSqManager.ShenQlogStru> list = BhSqManager.getInstance().GetSqList();
		foreach(BhSqManager.ShenQlogStru s in list){
			GameObject obj = UIManager.AddSinglePrefabObj(grid,"AdUI_BpShenheItem");
			obj.GetComponent<AdUI_BpShenheItem>().Set(s);
		}
		grid.GetComponent<UIGrid>().repositionNow = true; 
	}

	/// <summary>
	/// Sends nothing if no place is free or if the selection exceeds the free places; for example,
	/// 3 free places with 4 selected shows the second warning.
	/// </summary>
	void Agree(){
		int freeNum = BanghuiManager.getInstance().GetBhFreePos();
		if(freeNum <= 0){
			WarnInfoManager.getInstance().ShowWarnInfo("帮派人数已达上限!",4);
			return;
		}
		if(userItemList.Count > freeNum){
			WarnInfoManager.getInstance().ShowWarnInfo("帮派人数已接近上限,无法批准所有玩家入帮!",4);
			return;
		}
		AgreeOrIgnore(0);		
	}
	
	void Ignore(){
		AgreeOrIgnore(1);
	}
	
	void SelectAll(){
		isSelectAll = !isSelectAll;
		for(int i=0;i<grid.childCount;i++){
			// SendMessage calls each row's Select with the new flag, so every row joins or leaves
			// userItemList.
			grid.GetChild(i).SendMessage("Select",isSelectAll);
		}
	}
	
	void AgreeOrIgnore(int type){
		//处理完的用户删除
		for(int i=0;i<userItemList.Count;i++){
			GameObject o = userItemList[i];
			int userid = o.GetComponent<AdUI_BpShenheItem>().userid;
			// Type 0 means agree and 1 means ignore. Detaching the row before Destroy lets the
			// reposition below lay out only the remaining rows, since Destroy completes only at
			// the end of the frame.
			SocketSend.SendDataToServer("d%d%d",1043,userid,type);
			o.transform.parent = null;
			Destroy(o);
		}
		userItemList.Clear();
		
		grid.GetComponent<UIGrid>().repositionNow = true;
	}
	
	void Update () {
	}

	void OnDestroy(){
		BhSqManager.getInstance().onBhSqUpt -= SqListUpt;
	}
}
