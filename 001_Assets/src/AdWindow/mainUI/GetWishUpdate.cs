using UnityEngine;

public class GetWishUpdate : MonoBehaviour {
	public string friendName;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// friendName must be set before this runs; it is sent as is.
	/// </summary>
	private void addFriend(){
		SocketSend.SendDataToServer("d%d%s",537,1,friendName);
	}
}
