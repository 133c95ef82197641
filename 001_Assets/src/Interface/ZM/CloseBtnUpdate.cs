using UnityEngine;

public class CloseBtnUpdate : MonoBehaviour {
	public string Name = string.Empty;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Destroys the first active object named Name. Does nothing if there is none.
	/// </summary>
	void OnClick(){
		GameObject tagert = GameObject.Find(Name);
		if(tagert != null){
			Destroy(tagert);
		}
	}
}
