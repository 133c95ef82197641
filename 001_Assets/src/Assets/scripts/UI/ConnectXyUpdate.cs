/*
 * Pages through the friends listed by FriendManager.ShowCanConnectFriends, keeping the current
 * page here, starting at 1 and bounded by FriendManager.CanConXyPageNum.
 */
using UnityEngine;

public class ConnectXyUpdate : AllWndEvent
{
    Transform ptrans;
    int currpage = 1;

	// Use this for initialization
	void Awake ()
    {
        // ptrans must be set before SetPageButtonState runs, because that method looks up the
        // Nextlist and Prelist buttons beneath it.
        ptrans = transform.FindChild("PageControl");
    
	}
    void nextPageEvent()
    {
        if (currpage >= FriendManager.CanConXyPageNum)
            return;

        currpage++;
        FriendManager.ShowCanConnectFriends(gameObject, currpage);
        
    }
    void prePageEvent()
    {
        if (currpage <= 1)
            return;

        currpage--;
        FriendManager.ShowCanConnectFriends(gameObject, currpage);
    }
    public void SetPageButtonState()
    {
        Transform nex = ptrans.FindChild("Nextlist");
        Transform pre = ptrans.FindChild("Prelist");
        // With 3 pages and currpage 3, only Prelist stays visible.
        if (currpage >= FriendManager.CanConXyPageNum)
            nex.gameObject.SetActive(false);
        else
            nex.gameObject.SetActive(true);

        if (currpage <= 1)
            pre.gameObject.SetActive(false);
        else
            pre.gameObject.SetActive(true);
    }
	
}
