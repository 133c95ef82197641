/*
 * Shows the player's friends ten per page in the slots TeamBack1 to TeamBack10, with left and
 * right buttons and a page label. The static friendId holds the selected friend. HYZDItemUpdate
 * clicks both read and write it, and setting it re-highlights the slots by toggling each one's
 * Back2 child. Start resets the selection to -1, so SetFriendInfo selects the first friend it
 * shows.
 */
using UnityEngine;
using System.Collections.Generic;


public class HYZDWndUpdate : AllWndEvent {

	List<int> friendIdList =new List<int>();
	int pageMax;
	int currPage;
	/// <summary>
	/// -1 means that no friend is selected.
	/// </summary>
	private static int id = -1;

	public static int friendId{
		get{
			return id;
		}
		
		set{
			id = value;
			// Slots are found by global name, and GameObject.Find returns only active objects, so
			// hidden slots are skipped.
			for(int i = 1 ; i < 11; i++)
			{
				GameObject backobj =GameObject.Find("TeamBack" + i);
				
				if(backobj != null)
				{
				HYZDItemUpdate pci = backobj.GetComponent<HYZDItemUpdate>();
				if(pci.friendId == id){
						pci.transform.FindChild("Back2").gameObject.SetActive(true);
					}else{
						pci.transform.FindChild("Back2").gameObject.SetActive(false);
					}
				}
			}
		}
	}


	// Use this for initialization
	void Start () {

		id= -1;
		friendIdList = FriendManager.getAllFriendId();
		// This is ceiling division with a floor of 1: 0 or 10 friends give 1 page, and 11 friends
		// give 2.
		pageMax = Mathf.Max(1, (friendIdList.Count + 9) / 10);
		SetFriendInfo(1);
	}
	void Update(){
	}
	void SetFriendInfo(int page){
	
		// Pages out of range are ignored, so leftPage on page 1 and rightPage on the last page do
		// nothing.
		if(page < 1 || page > pageMax)return;
		if(page ==1 ){
			
			transform.FindChild("Button_Left").gameObject.SetActive(false);
		}else{
			transform.FindChild("Button_Left").gameObject.SetActive(true);
		}
		
		if(page == pageMax){
			transform.FindChild("Button_Right").gameObject.SetActive(false);
		}else{
			transform.FindChild("Button_Right").gameObject.SetActive(true);
		}
		currPage = page;
		
		int index = 1;
		// Page 2 maps list indices 10 to 19 onto slots 1 to 10, and slots past the end of the list
		// are hidden.
		for(int i = (page-1)*10 ;i < (page-1)*10 + 10 ; i ++){
			Transform it = transform.FindChild("TeamBack" + index);
			index ++;
			if(i >= friendIdList.Count){
				it.gameObject.SetActive(false);
			}else{
				it.gameObject.SetActive(true);
				int fid = friendIdList[i];
                HYZDItemUpdate hyzdItemUpdate = it.GetComponent<HYZDItemUpdate>();
                hyzdItemUpdate.friendId = fid;
				if(friendId == -1){
					friendId = fid;
				}

				Transform iconBack = it.FindChild("IconBack");
				int profession = FriendManager.GetFriendProfession(fid);
				int sex = FriendManager.GetFriendSex(fid);
				iconBack.FindChild("Back").GetComponent<UISprite>().spriteName = IconManager.getInstance().GetProRoleImage(profession, sex);
				iconBack.FindChild("level").GetComponent<UILabel>().text = FriendManager.GetFriendGrade(fid)+"级";
                iconBack.FindChild("name").GetComponent<UILabel>().text = FriendManager.GetFriendName(fid);
				iconBack.FindChild("zhanli").GetComponent<UILabel>().text ="战斗力：xxx";
				
				int pid = FriendManager.GetFriendProfession(fid);
				iconBack.FindChild("zhiye").GetComponent<UISprite>().spriteName = IconManager.getInstance().GetProfessionIcon(pid);

			}
		}
		transform.FindChild("page").FindChild("Label").GetComponent<UILabel>().text = page + "/" + pageMax;
	}
	void leftPage(){
		SetFriendInfo(currPage-1);
	}
	
	void rightPage(){
		SetFriendInfo(currPage+1);
	}

	void fight(){
		SocketSend.SendDataToServer("d%d%d%d", new object[]{515,XyStart.FBID,-10, -4});
		Destroy(gameObject);
	}
}
