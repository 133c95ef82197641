using UnityEngine;

public class HYZDItemUpdate : MonoBehaviour {

	public int friendId ;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

	/// <summary>
	/// The first click selects this friend. A second click on the friend already selected opens the
	/// lineup.
	/// </summary>
	void click(){

		if(HYZDWndUpdate.friendId == friendId){
			enterLineup();
		}else{
			HYZDWndUpdate.friendId = friendId;
		}
	}

	void enterLineup(){
		LineupManager.LoadUILineup(2,friendId);
		XyStart.friendId = friendId;
		GameObject hyzd = GameObject.Find("UI_New_HYZD");
		if(hyzd)
			Destroy(hyzd);
	}
}
