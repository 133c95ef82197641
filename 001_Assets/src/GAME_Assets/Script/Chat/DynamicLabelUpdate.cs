using UnityEngine;
using System.Runtime.InteropServices;                   //封内存
using System.Net.Sockets;

public class DynamicLabelUpdate : MonoBehaviour {
	
	public int mWndid;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// Opens the private chat with friend mWndid, then removes this label from the grid.
	/// </summary>
	void OnClick()
	{
		string name=string.Empty;
		int sex=0;
		int grade=0;
		FriendManager.GetFrienNameGrade(mWndid,out name,out sex,out grade);		
		PrichatWndManager.getInstance().LoadPriChatWnd(name,mWndid,grade);
		Destroy(gameObject);
		
	}
}
