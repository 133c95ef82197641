/*
 * Daily sign-in window. Setting the static day and isSign properties re-runs refresh, which
 * redraws the open window; with no window open the values are only stored. Start records the
 * window object and clears the OpenMRQD effect. sign checks bag space against a per-day table
 * before sending the request.
 */
using UnityEngine;

public class AdUI_MRQD_Update : AllWndEvent {
	/// <summary>
	/// Set in Start and shared by the static members. refresh does nothing while it is null or
	/// destroyed.
	/// </summary>
	private static GameObject wndObj;
	private static bool _isSign = true;
	private static int _day = 0;
	public static int day{
		get{
			return _day;
		}
		set{
			_day = value;
			refresh();
		}
	}
	public static bool isSign{
		get{
			return _isSign;
		}
		set{
			_isSign = value;
			refresh();
		}
	}
	// Use this for initialization
	void Start () {
		TopPosManager.getInstance().ShowEffect("OpenMRQD",false);
		cWndId = 138;
		wndObj = gameObject;
		refresh();
	}

	void Update(){
	}

	static void refresh(){
		if(wndObj){
			wndObj.transform.FindChild("lianxu").GetComponent<UILabel>().text = day+"天";
			Transform itemGrid = wndObj.transform.FindChild("item");
			// For day = 3, items 1 to 3 show their claimed mark and items 4 to 7 hide it.
			for(int i = 1;i<=7;i++){
				if(i<=day){
					itemGrid.FindChild("item"+i+"/ylq").gameObject.SetActive(true);
				}else{
					itemGrid.FindChild("item"+i+"/ylq").gameObject.SetActive(false);
				}
			}
			// k counts the days that are claimed or claimable today. With day 3 and isSign false,
			// k = 4, so items 5 to 7 are greyed.
			int k = day+(isSign?0:1);
			for(int i =1;i<8;i++){
				if(i>k){
					SetColor(wndObj.transform.FindChild("item/item"+i),true);
				}else{
					SetColor(wndObj.transform.FindChild("item/item"+i),false);
				}
			}
		}
	}
	static void SetColor(Transform ptrans,bool isHui){
		UILabel[] labels = ptrans.GetComponentsInChildren<UILabel>();
		foreach(UILabel label in labels){
			// Greyed items get grey labels; active items get gold labels.
			label.color = isHui?new Color(0.5f,0.5f,0.5f):new Color(1.0f,0.74f,0.02f);
		}
		ptrans.FindChild("bg").GetComponent<UISprite>().color = isHui?new Color(0f,1f,1f):new Color(1f,1f,1f);
		ptrans.FindChild("day").GetComponent<UISprite>().color = isHui?new Color(0f,1f,1f):new Color(1f,1f,1f);
	}
	public static void showIcon(){
		showIcon(isSign);
	}
	static private void  showIcon(bool isShow){
		// Nothing is loaded before the map is entered. The OpenMRQD effect is shown only when
		// today is not yet signed.
		if(!GlobalObject.gbEnterMap){
			return;
		}
		FunctionButtonMgr.getInstance().LoadTopFunBut(126);
		if(!isShow){
			TopPosManager.getInstance().ShowEffect("OpenMRQD",true);		
		}
	}
	void sign(){
		if(!isSign){
			// Bag slots needed, indexed by the current day count. For example, day 2 needs 2 free
			// slots and day 6 needs 3.
			int[] number = {1,1,2,1,1,1,3};
			if(BagManager.getInstance().GetBagCapaCity()<number[day]){
				WarnInfoManager.getInstance().ShowWarnInfo("背包剩余容量不足",4);
			}else{
				SocketSend.SendDataToServer("d%d",4097,0);
			}
		}else{
			WarnInfoManager.getInstance().ShowWarnInfo("今天已签过",4);
		}
	}
	public static void OpenMrqd(){
		UIManager.AddUIPrefabObj("Anchor_Center","AdUI_MRQD","",true,"");
	}
}
