/*
 * Paged list window: a left click anywhere except on an object named friendtext closes any open
 * Heroesmenu popup, and the page handlers keep currpage between 1 and JJCManager.GetSumPage() and
 * ask JJCManager to load the new page.
 */
using UnityEngine;

public class JJCHeroesUpdate  : AllWndEvent{

    int currpage = 1;
	void Update () {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit rh = UICamera.lastHit;      
            if (rh.collider != null && rh.collider.name == "friendtext")
                return;
            GameObject menu = GameObject.Find("Heroesmenu");
            if (menu)
            {
                menu.GetComponent<FriendsMenuUpdate>().DestroyWndClick();
            }
        }
	}

    void prePageEvent()
    {
        // On page 1 nothing changes and no load is requested.
        if (currpage > 1)
        {
            currpage -= 1;
            JJCManager.loadHeroeslistpage(currpage);
        }
    }
    void nextPageEvent()
    {
        int pagenum = JJCManager.GetSumPage();
        if (currpage < pagenum)
        {
            currpage += 1;
            JJCManager.loadHeroeslistpage(currpage);
        }
    }
}
