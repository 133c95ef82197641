/*
 * One application row. Set fills the labels and userid from a BhSqManager record, and a click or
 * the window's Select message toggles selection. Toggling keeps AdUI_BpShenhe.userItemList and the
 * highlight in step.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdUI_BpShenheItem : MonoBehaviour {

	private bool _isSelect;
	private bool isSelect
	{
		get{return _isSelect;}
		set{
			_isSelect = value;
			// The Contains check prevents duplicate entries when Select(true) reaches a row that
			// is already selected. Deselecting also clears the window's select-all flag.
			if(_isSelect){
				if(!AdUI_BpShenhe.userItemList.Contains(gameObject))
					AdUI_BpShenhe.userItemList.Add(gameObject);
			}else{
				AdUI_BpShenhe.userItemList.Remove(gameObject);
				AdUI_BpShenhe.isSelectAll = false;
			}
			SelectBg.gameObject.SetActive(_isSelect);
		}
	}
	
	Transform SelectBg;
	
	UILabel name;
	UILabel level;
	UILabel jjcpm;
	UILabel time;
	public int userid;
	
	void Awake(){
		SelectBg = transform.FindChild("Box2/Box_click");
		
		name = transform.FindChild("name").GetComponent<UILabel>();
		level = transform.FindChild("level").GetComponent<UILabel>();
		jjcpm = transform.FindChild("jjcpm").GetComponent<UILabel>();
		time = transform.FindChild("time").GetComponent<UILabel>();
	}
	void Start () {	
	}
	
	public void Set(BhSqManager.ShenQlogStru stru){
		name.text = stru.username;
		level.text = stru.grade+"级";
		jjcpm.text = stru.ranking+"名";
		time.text = getSqTime(stru.sqtime);
		userid = stru.userid;
	}

	string getSqTime(int sqtime){
		string timeStr = string.Empty;
		// The age is gServerTime plus Time.time minus the application time, shown in the largest
		// whole unit: 59 seconds shows as now, 7200 as 2 hours, and 90000 as 1 day.
		int timespan = (int)(GlobalObject.gServerTime + Time.time - sqtime);
		if(timespan < 60){
			timeStr = "当前";
		}else if(timespan < 60*60){
			timeStr = timespan/60+"分钟前";
		}else if(timespan < 24*60*60){
			timeStr = timespan/(60*60)+"小时前";
		}else{
			timeStr = timespan/(60*60*24)+"天前";
		}
		return timeStr;
	}
	
	void OnClick(){
		isSelect = !isSelect;
	}
	
	void Select(bool isSelect){
		this.isSelect = isSelect;
	}
	
	void Update () {
	}
}
