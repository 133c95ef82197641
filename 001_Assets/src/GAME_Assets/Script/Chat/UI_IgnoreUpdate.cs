using UnityEngine;

public class UI_IgnoreUpdate : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Drops all queued offline ids and closes the parent panel.
	/// </summary>
	void OnClick()
	{  	
		OutlineManager.getInstance().ClearChatName();
		Destroy(transform.parent.gameObject);
	}
}
