/*
 * A room window with cWndId 132 that lists member ids and shows them three at a time, with left
 * and right page buttons. AddUserId and RemoveUserId change the list and redraw through UptGrid,
 * which reads the name, grade and icon for each id it shows. StartActiveEvent either asks the
 * player to confirm leaving or sends a start request for roomid.
 */
using UnityEngine;
using System.Collections.Generic;

public class PareActiveUpdate : AllWndEvent
{
	public int roomid;
	public int type = 0;
	List<int>UserIdList =new List<int>();
	GameObject PageLBtn;
	GameObject PageRBtn;
	int page = 0;//当前第一位的下标
	
	void Awake () {
		PageLBtn = transform.FindChild ("PageL").gameObject;
		PageRBtn = transform.FindChild ("PageR").gameObject;
	}
	
	void Start () {
		cWndId = 132;
	}

	public void StartActiveEvent(){
		if (roomid == 0)
			return;
		// A nonzero type shows the leave confirmation with code 23, and type 0 sends message 1312
		// for this room. Nothing happens while roomid is 0.
		if(type != 0)
		{
			WarnInfoManager.getInstance().ShowWarnFram5("确定退出当前活动?",23,string.Empty,roomid);
		}
		else
		{
			SocketSend.SendDataToServer("d%d%d%d",new object[]{1312,2,roomid,0x1});
		}
	}

	public void AddUserId(int userId){//加入好友
		UserIdList.Add (userId);
		UptGrid ();
	}
	
	public void RemoveUserId(int userId){//离开好友
		UserIdList.Remove (userId);
		UptGrid ();
	}

	void UptGrid(){//进入、离开房间
		PageLBtn.SetActive (page>0);
		// Example: with 5 ids and page 0, the slots show ids 0 to 2 and only PageR is visible; at
		// page 2 they show ids 2 to 4 and only PageL is visible.
		PageRBtn.SetActive (page+3<UserIdList.Count);
		Transform TeamP = transform.FindChild ("TeamP");
		int n = 1;
		for (int i = page; i < page+3; i ++) {
			Transform temp = TeamP.FindChild ("TeamBack"+n++);
			if(i < UserIdList.Count){
				int userid = UserIdList[i];
				int grade = RoleManager.getInstance().GetOtherRoleInfo(userid).Grade;
				string name = RoleManager.getInstance().GetOtherRoleInfo(userid).Name;
				string icon_name = IconManager.getInstance().GetOtherLineIconName(userid, 1);
				SetSingleIconInfo(temp, "Lv." + grade, name, icon_name);
			}else{
				SetSingleIconInfo(temp);
			}
		}
	}

	//点击切换页面
	#region OnClick
	void PageL(){
		if(page > 0){
			page--;
			UptGrid ();
		}
	}
	void PageR(){
		if(page+3 < UserIdList.Count){
			page++;
			UptGrid ();
		}
	}
	#endregion

	void SetSingleIconInfo(Transform ptrans,string grade = "", string name = "", string iconname = "Null"){
		Transform itemback = ptrans.FindChild ("IconBack/Icon");
		itemback.GetComponent<UISprite> ().spriteName = iconname;
		itemback = ptrans.FindChild ("IconBack/name");
		itemback.GetComponent<UILabel> ().text = name;
		itemback = ptrans.FindChild ("IconBack/Level");
		itemback.GetComponent<UILabel> ().text = grade;
	}

	void ActiveAutoStart(bool isauto)
	{
		int auto = isauto ? 1 : 0;
		// Uses the room id from PanTaoYManager, not the roomid field.
		int roomid = PanTaoYManager.getInstance().currRoomId;
		SocketSend.SendDataToServer("d%d%d%d",new object[]{1301,2,roomid,auto});
	}
}
