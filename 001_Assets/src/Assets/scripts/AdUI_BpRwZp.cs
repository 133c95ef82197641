/*
 * Lists members from BanghuiManager.GetBpRwList three at a time so the player can pick one. Start
 * stores the list in Memberlist and draws it. Left and Right step page by one through its setter,
 * which ignores out-of-range values and otherwise redraws through Upt. Upt fetches the list again,
 * fills the three slots and their userId entries, and the zp handlers send the chosen userId with
 * request 1062 and then close.
 */
using UnityEngine;
using System.Collections.Generic;

public class AdUI_BpRwZp : AllWndEvent {
	int _page;
	int page {
		get {
			return _page;
		}
		set {
			// page is the first listed index and moves by one, so each step shifts the rows by a
			// single member. With 5 members, only values 0 to 4 are accepted, and Upt runs only
			// after an accepted change.
			if(value < 0 || value >= Memberlist.Count){
				return;
			}
			_page = value;
			Upt();
		}
	}

	Transform btnL;
	Transform btnR;

	UISprite[] icon = new UISprite[3];
	UILabel[] name = new UILabel[3];
	UILabel[] level = new UILabel[3];
	int[] userId = new int[3];
	
	void Awake(){
		btnL = transform.FindChild("btnL");
		btnR = transform.FindChild("btnR");
		for(int i = 0;i < 3;++i){
			Transform t = transform.FindChild("Friend" + (i + 1));
			icon[i] = t.FindChild("HBTX").GetComponent<UISprite>();
			name[i] = t.FindChild("name").GetComponent<UILabel>();
			level[i] = t.FindChild("Level").GetComponent<UILabel>();
		}
	}

	void Upt(int hyid = 0){
		FriendManager.FriendStru friendStru = FriendManager.GetFriendInfoStru(hyid);
		// The colour tag comes from the single friend record for hyid, which defaults to 0, and
		// the same tag is applied to all three rows.
		bool isonline = friendStru.onlinesign == 0 ? false : true;
		string color = (isonline ? "[d2af78]" : "[aaaaaa]");
		// All slots are cleared first, so rows past the end of the list stay blank and keep userId
		// 0, which the zp handlers treat as empty.
		for(int i = 0;i < 3;++i){
			icon[i].spriteName = "Null";
			name[i].text = string.Empty;
			userId[i] = 0;
			level[i].text = string.Empty;
		}
		List<BanghuiManager.MemberStru> mList = BanghuiManager.getInstance().GetBpRwList();
		// An empty list closes this window instead of drawing it.
		if(mList.Count <= 0){
			Destroy(gameObject);
			return;
		}
		for(int i = 0;i < 3;++i){
			int index = i + page;
			if(index > mList.Count-1){
				continue;
			}
			string spriteName = IconManager.getInstance().GetRole80FangIcon(mList[index].pro,mList[index].sex);
			icon[i].spriteName = spriteName;
			name[i].text = color + mList[index].username;
			userId[i]    = mList[index].userid;
			level[i].text = color + "lv."+mList[index].grade;
		}
		btnL.gameObject.SetActive(page > 0);
		// Right shows only while members remain beyond the three shown. With 5 members, page 2
		// shows indices 2 to 4 and hides Right, because 5 is not less than 5.
		btnR.gameObject.SetActive(page + 3 < Memberlist.Count);
	}

	void Start () {
		Set(BanghuiManager.getInstance().GetBpRwList());
		Upt();
	}

	void Update () {
	
	}

	void Left(){
		--page;
	}

	void Right(){
		++page;
	}

	List<BanghuiManager.MemberStru> Memberlist = null;
	public void Set(List<BanghuiManager.MemberStru> Memberlist){
		this.Memberlist = Memberlist;
	}

	void zp1(){
		// A userId of 0 marks an empty slot, so nothing is sent and the window stays open.
		if(userId[0] == 0){
			return;
		}
		SocketSend.SendDataToServer("d%d",1062,userId[0]);
		DestroyWndClick();
	}
	
	void zp2(){
		if(userId[1] == 0){
			return;
		}
		SocketSend.SendDataToServer("d%d",1062,userId[1]);
		DestroyWndClick();
	}
	
	void zp3(){
		if(userId[2] == 0){
			return;
		}
		SocketSend.SendDataToServer("d%d",1062,userId[2]);
		DestroyWndClick();
	}
}
