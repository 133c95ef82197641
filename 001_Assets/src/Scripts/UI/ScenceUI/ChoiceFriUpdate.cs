/*
 * Shows one page of up to five friends, skipping those without surplus time, and lets the player
 * pick one for a lineup or fight alone. Start sets page 0 and fills the slots, and left and right
 * change the page and then refill. The page setter sets the arrow buttons from the count of
 * friends with surplus time. AddFriend sorts the list with HyzdComparer and marks the first filled
 * slot as chosen.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using LuaInterface;

public class ChoiceFriUpdate : AllWndEvent {
    public int friendid = 0;
    private int _page = 0;
    private int page {
        get {
            return _page;
        }
        set {
            transform.FindChild("Button_Left").gameObject.SetActive(value > 0);
			List<int> arr_data = FriendManager.GetFriendsList();
			for (int count = arr_data.Count - 1; count >= 0; count--)
            {
				bool hassurplustime = FriendManager.HasSurplusTime(arr_data[count]);
                if (!hassurplustime)
                {
					arr_data.RemoveAt(count);
                }
            }
			// The right arrow shows while a later page has entries: with 12 such friends, page 1
			// gives (1+1)*5=10<12, so it shows; page 2 gives 15 and hides it.
			transform.FindChild("Button_Right").gameObject.SetActive((value + 1) * 5 < arr_data.Count);
			// Values outside 0 to count-1 leave _page unchanged.
			if (value >= 0 && value < arr_data.Count)
                _page = value;
          }
    }
	private void Start(){
		page = 0;
		friendid = 0;
		AddFriend();
	}

    void SureEvent()
    {
        // No friend chosen, so confirming does nothing.
        if (friendid == 0)
            return;
        XyStart.friendId = friendid;

        LineupManager.LoadUILineup(2, friendid);
        DestroyWnd();
    }

    void SingleFightEvent()
    {
        // Sends the enter-duplicate request for XyStart.FBID with -10 and -4 as extra arguments,
        // then closes the window.
        SocketSend.SendDataToServer("d%d%d%d", (int)COM_TAG.COM_ENTERDUPLICATE_REQ, XyStart.FBID, -10, -4);
        DestroyWnd();
    }
	
	private void AddFriend() {
		clear();
		Transform trans = transform.FindChild("AdItem_Duiyou");
		List<int> arr_data = FriendManager.GetFriendsList();
		arr_data.Sort(new HyzdComparer());
		bool sure = false;
        int surechopl = 0;
		// Begins at the page's first index, and indexes past 4+page*5 are skipped, so at most five
		// slots are filled.
		for (int count = page * 5; count < arr_data.Count; count++) {
			bool hassurplustime = FriendManager.HasSurplusTime(arr_data[count]);
			if(!hassurplustime)
				continue;

            if (count > 4 + page * 5)
				continue;

            // Slot number 1 to 5: on page 1, index 7 gives 7-5+1=3, which is Duiyou3.
            int roundcpl = count - page * 5 + 1;

            Transform Duiyou = trans.FindChild("Duiyou" + roundcpl);
            Transform tempFind = Duiyou.FindChild("level");
            tempFind.GetComponent<UILabel>().text = FriendManager.GetFriendGrade(arr_data[count])+ "级";
            tempFind = Duiyou.FindChild("name");
            tempFind.GetComponent<UILabel>().text = FriendManager.GetFriendName(arr_data[count]);
            tempFind = Duiyou.FindChild("zhiye");
			
			int nPro = FriendManager.GetFriendProfession(arr_data[count]);
			tempFind.GetComponent<UILabel>().text = FamilyManager.getInstance().GetFamilyName(nPro);
            tempFind = Duiyou.FindChild("Icon");
			int nSex = FriendManager.GetFriendSex(arr_data[count]);
            // The icon id joins profession and sex: profession 3 and sex 1 give 31.
            int pid = nPro * 10 + nSex;
			AtlasManager.getInstance().SetAtlasIcon(tempFind, pid, 2, 0);
			tempFind.GetComponent<ChoiceFriItemUpdate>().friendid = arr_data[count];
			
			if (friendid == 0)
            {
				friendid = arr_data[count];
                Duiyou.FindChild("chose").gameObject.SetActive(true);
            }

			// Only entries with surplus time reach here, so the first filled slot becomes the
			// selection and its slot number is kept.
			if (!sure&&FriendManager.HasSurplusTime(arr_data[count])){
                friendid = arr_data[count];
                surechopl= roundcpl;
				sure = true;
			}
        }

		trans = transform.FindChild("AdItem_Duiyou");
		// Hides the chose marker in every slot except the selected one.
		for (int count = 1; count < 6; count++)
        {
            if (count != surechopl)
            {
                Transform chose = trans.FindChild("Duiyou" + count + "/chose");
                chose.gameObject.SetActive(false);
            }
        }

		// With no friend shown, the confirm button is disabled.
		if (!sure)
		{
			trans = transform.FindChild("Button_QD");
			trans.GetComponent<AdButtonUpdate>().SetActiveState(false);
		}
	}
	
	/// <summary>
	/// Blanks all five slots and resets their friendid to 0 before refilling.
	/// </summary>
	private void clear() {
		Transform trans = transform.FindChild("AdItem_Duiyou");
		for (int count = 1; count < 6; count++) {
			Transform child = trans.FindChild("Duiyou" + count);
			child.FindChild("chose").gameObject.SetActive(false);
			
			child.FindChild("Icon").GetComponent<UISprite>().spriteName = "Null";
			
			UILabel tempLabel = child.FindChild("level").GetComponent<UILabel>();
			tempLabel.text = string.Empty;
			tempLabel = child.FindChild("name").GetComponent<UILabel>();
			tempLabel.text = string.Empty;
			tempLabel = child.FindChild("zhiye").GetComponent<UILabel>();
			tempLabel.text = string.Empty;
			
			child.FindChild("Icon").GetComponent<ChoiceFriItemUpdate>().friendid = 0;
		}
    }
	
	private void left() {
		page--;
		AddFriend();
	}

    private void right() {
        page++;
        AddFriend();
    }
}
