/*
 * Drives a countdown icon: it reads the use count and end time from ActivityManager in Start and
 * takes later changes through the onUptJbp event. Each frame it shows the time left and manages an
 * effect attached to the icon. Once time runs out, it resets the use count and removes the
 * AdUI_JBP slot. Clicking toggles a popup window.
 */
using UnityEngine;

public class AdUI_JBP : MonoBehaviour {
	
	UILabel lbTime;

	int JBPtime;

	int num;
	
	GameObject effectObj;
	
	GameObject mJBPWndObj;
	
	int jbptime = 3*24*60*60;

	void Awake () {
		lbTime = transform.FindChild ("Time").GetComponent<UILabel> ();
		// Paired with the removal in OnDestroy so the handler does not stay on the manager after
		// this object is gone.
		ActivityManager.getInstance ().onUptJbp += new ActivityManager.OnUptJbp (UptData);
	}
	void Start () {
		JBPtime = ActivityManager.getInstance ().JBPTime;
		num = ActivityManager.getInstance ().HasBeenUsednum;
		Debug.Log (JBPtime);
		Debug.Log(num);
	}
	void UptData(int num,int time){
		this.num = num;
		JBPtime = time;
	}
	void Update () {
		// JBPtime is an end point on the Time.time clock, so an end of 500 at Time.time 380 shows
		// 120 seconds left.
		string timestr = UIManager.GettimeMinu (JBPtime - (int)Time.time);
		lbTime.text = "[6EECEB]"+timestr;
		//经过之后检查聚宝
		geteffectObj();
	}
	void geteffectObj(){
		int timetemp = JBPtime - (int)Time.time;
		timetemp = (timetemp > 0) ? timetemp : 0;
		if(timetemp > 0)
		{
			if(effectObj != null){
				return;
			}
			// The null check above means the effect is loaded only while no effect is held.
			effectObj = FightSkillManager.getInstance().LoadEffectRes(""+9000014 , this.transform.localPosition, 1, 0);
			effectObj.transform.parent = this.transform;
			effectObj.transform.localPosition = new Vector3(-440,-120,210);
			// Above 5 uses the effect is removed right after loading.
			if(num > 5){
				Destroy(effectObj);
			}
			
		}else{
			DestroyIcon();
		}
	}
	/// <summary>
	/// The first click creates the popup and keeps it; the next click destroys that instance.
	/// </summary>
	void JbEvent () {
		Debug.Log(JBPtime);
		Debug.Log(UIManager.GetCurrTime());
		if(mJBPWndObj == null){
			mJBPWndObj = UIManager.AddUIPrefabObj("Anchor_Center","AdUI_jubao", "Button_Close", true , string.Empty);
		}else{
			Destroy(mJBPWndObj);
		}
	}
	void DestroyIcon(){
		ActivityManager.getInstance().HasBeenUsednum = 0;
		TopPosManager.getInstance().DestroyPos("AdUI_JBP");
	}
	
	void OnDestroy () {
		ActivityManager.getInstance ().onUptJbp -= new ActivityManager.OnUptJbp (UptData);
	}
}
