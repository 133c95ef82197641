/*
 * Each load method stores a window id in the inherited cWndId and then has FriendManager load that
 * list or window. Start presets 113, the same id loadXiany sets.
 */
using UnityEngine;

public class AdUI_HYUpdate : AllWndEvent {

	// Use this for initialization
	void Start () {
		cWndId = 113;
	}

	public void loadHy(){
		cWndId = 108;
		FriendManager.LoadAllFriendToList(1,false);
	}
	public void loadMsr(){
		cWndId = 150;
		FriendManager.LoadAllFriendToList(4,false);
	}
	public void loadHmd(){
		cWndId = 151;
		FriendManager.LoadAllFriendToList(3,false);
	}
	public void loadMLZCJ()
	{
		cWndId = 119;
		FriendManager.loadMLZCJ();
	}
	private void loadMLZDH()
	{
		cWndId = 120;
		FriendManager.loadMLZDH();
	}
	public void loadXiany()
	{
		cWndId = 113;
		FriendManager.LoadXyhdWnd();
	}
}
