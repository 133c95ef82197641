/*
 * Drives the meditation panel: Start records the Unix start time and seats the role, and Update
 * shows remaining time as sumtime minus elapsed seconds, e.g. sumtime 21600 after 100 s shows
 * 21500. The panel slides up until local y reaches -405; CloseMeditationUI slides it down to -600
 * and then destroys it.
 */
using LitJson;
using System.Security.Cryptography;
using UnityEngine;

public class MeditationUpdate : MonoBehaviour {
	private UILabel label;
	/// <summary>
	/// Set by MeditationManager.LoadMeditationUI after the panel is created and read by Update
	/// every frame.
	/// </summary>
	public int sumtime = 0;//以秒为单位
	long starttime;//以秒为单位
	GameObject myselfobj;
	
	enum AniState{
		None = 0,
		Show = 1,
		Hide = 2,
	};
	
	private AniState aniState;
	private void Start()
	{
		myselfobj = this.gameObject;
		var tmpobj = myselfobj.transform.FindChild("Meditationtime");
		label = tmpobj.gameObject.GetComponent<UILabel>();
		starttime = DataManager.getInstance().ToUnixDateTime();
		aniState = AniState.Show;
		RoleManager.getInstance().ChangeMainRoleAin("sitdown");
	}
	
	private void Update()
	{
		if(label)
		{
			long currtime = DataManager.getInstance().ToUnixDateTime();
			int lefttime = sumtime - (int)(currtime - starttime);
			label.text = "练功剩余时间 " + UIManager.Gettimestring(lefttime);
		}
		if(aniState != AniState.None)
		{
			if(aniState == AniState.Show)
			{
				if(this.transform.localPosition.y<-405)
				{
					this.transform.Translate(0,0.05f,0);
				}
				else
				{
					aniState = AniState.None;
				}
			}
			else if(aniState == AniState.Hide)
			{
				if(this.transform.localPosition.y>-600)
				{
					this.transform.Translate(0,-0.05f,0);
				}
				else
				{
					GameObject.Destroy(myselfobj);
				}
			}
		}
	}
	
	public void CloseMeditationUI()
	{
		aniState = AniState.Hide;
	}
}
