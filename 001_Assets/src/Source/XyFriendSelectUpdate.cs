/*
 * A friend picker with up to five slots, TeamBack1 to TeamBack5, filled on Start from
 * FriendManager's friend list. Unused slots are hidden and the first friend is selected. The
 * selection lives in a static field shared with XyCgFriendBtnUpdate, and selectFriendFinish passes
 * it to LineupManager and XyStart.
 */
using UnityEngine;
using System.Collections.Generic;

public class XyFriendSelectUpdate : MonoBehaviour {
	
	public int gkbh;
	private static int friendId;
	public int type;
	Transform[] FriBtn = new Transform[5];
	public static int selectFriendId {
		get { 
			return friendId; 
		}

		// Setting the selection re-marks every slot found by GameObject.Find. The loop stops at
		// the first name it cannot find, and because Find skips inactive objects, slots after a
		// hidden one are not updated.
		set {
			friendId = value;
		
			for(int i = 1; i < 6; i++){
				GameObject tmp = GameObject.Find("TeamBack"+i);
				if(tmp == null){ return ;}
				
				XyCgFriendBtnUpdate tmpUp =tmp.GetComponent<XyCgFriendBtnUpdate>();
				if(tmpUp.friendId == value){
					tmpUp.isSelect = true;
				}else{
					tmpUp.isSelect = false;
				}
			}
		}
	}
	List<int> XyFriendList =new List<int>();
	
	void Start () {
		LoadXyFriendList ();
	}
	
	void Update () {
		
	}

	void LoadXyFriendList()
	{
		XyFriendList = FriendManager.GetXyFriendsList ();
		for (int i = 0; i < 5; i ++) {
			int n = i + 1;
			FriBtn [i] = transform.FindChild ("TeamBack" + n);
			//名字等资料    名字、等级、职业

			if (XyFriendList.Count > i)
			{
				int friendid = XyFriendList[i];
				FriBtn [i].GetComponent <XyCgFriendBtnUpdate>().friendId = friendid;
				Transform temp = FriBtn[i].FindChild("IconBack");
				temp.FindChild("level").GetComponent<UILabel>().text = FriendManager.GetFriendGrade(friendid) + "级";
				temp.FindChild("name").GetComponent<UILabel>().text = FriendManager.GetFriendName(friendid);
				temp.FindChild("zhanli").GetComponent<UILabel>().text = "战斗力：xxx";
				int family = FriendManager.GetFriendProfession(friendid);
				int sex = FriendManager.GetFriendSex(friendid);
				temp.FindChild("Back").GetComponent<UISprite>().spriteName = IconManager.getInstance().GetProRoleImage(family,sex);
				
				int proType = FriendManager.GetFriendProfession(friendid);
				temp.FindChild("zhiye").GetComponent<UISprite>().spriteName = IconManager.getInstance().GetProfessionIcon(proType);

				// The setter runs before the slots after the first are filled, so those slots
				// still hold whatever friendId they had.
				if(i == 0)	selectFriendId = friendid;
			}else{
				FriBtn [i].gameObject.SetActive(false);
			}
		}
	}

	void selectFriendFinish()
	{
		LineupManager.LoadUILineup(1,selectFriendId);
		XyStart.friendId = friendId;
	}
	private void DestroyWndClick()
	{
		Destroy(this.gameObject);
	}

}
