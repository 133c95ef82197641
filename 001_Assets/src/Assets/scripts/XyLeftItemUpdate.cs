/*
 * Drives one friend entry in a list grid. Hover shows the selectObj highlight. A click either
 * selects the friend or, if that friend is already selected, opens or closes a popup menu.
 * Selecting first clears the pressed look on every entry in the grid under XyManager's main
 * window, then marks this entry. It then stores the id in XyManager, which keeps it in the static
 * XyStart.friendId. An entry with friendId 0 asks XyManager to open its connect panel instead.
 */
using UnityEngine;

public class XyLeftItemUpdate : MonoBehaviour
{
    public GameObject selectObj=null;

    public int friendId = 0;

    private Transform btnDown;
    private Transform btnUp;

    private GameObject iconObj;
    private GameObject btnObj;
    /// <summary>
    /// Caches children by fixed names, so a prefab without Button_None throws here.
    /// </summary>
    void Awake()
    {
        if (selectObj != null)
        {
            selectObj.gameObject.SetActive(false);
        }
        Transform btnNone = transform.FindChild("Button_None");
        btnUp = btnNone.FindChild("btnUp");
        btnDown = btnNone.FindChild("btnDown");
        iconObj = transform.FindChild("Icon").gameObject;

        btnObj = transform.FindChild("Button_None").gameObject;
    }

    private void showMenu(int friendId)
    {
        // Acts as a toggle. An existing Menu_Friends object is destroyed. Otherwise a new one is
        // created at the mouse position, scaled by 1.5 and moved one unit in z.
        GameObject obj = GameObject.Find("Menu_Friends");
        if (obj)
        {
            Destroy(obj);
        }
        else
        {
            obj = UIManager.AddUIPrefabObj("AdUI_XY", "Menu_Friends", string.Empty, false, string.Empty);
            Vector3 wndpos = UIManager.GetWndPosbyMouse(obj.transform);
            obj.transform.localPosition = wndpos + new Vector3(0, 0, -1);
            obj.transform.localScale = new Vector3(1.5f, 1.5f, 1);

            string namestr = FriendManager.GetFriendName(friendId);
            int gradenum = FriendManager.GetFriendGrade(friendId);

            obj.GetComponent<FriendsMenuUpdate>().SetNameGrade(namestr, friendId, 0, 0, 0);
        }
    }
    void OnClick()
    {
        if (friendId != 0)
        {
            // A second click on the already selected friend toggles the menu instead of selecting
            // again.
            if (friendId == XyManager.getInstance().selectfriendid)
            {
                showMenu(friendId);
                return;
            }
            SetAllSelectState();
            SetbtnButtonState(true);
            XyManager.getInstance().selectfriendid = friendId;
            XyManager.getInstance().SetFriendXyInfo(friendId);
        }
        else
        {
            XyManager.getInstance().ConnectXyEvent();
        }
    }

    void OnHover(bool isOver)
    {

        if (selectObj == null)
        {
            return;
        }
        if (isOver)
        {
            selectObj.gameObject.SetActive(true);
        }
        else
        {
            selectObj.gameObject.SetActive(false);
        }
    }

    public void SetbtnButtonState(bool down)
    {
        if (btnUp)
        {
            btnUp.gameObject.SetActive(!down);
        }
        if (btnDown)
        {
            btnDown.gameObject.SetActive(down);
        }
    }

    private void SetAllSelectState()
    {
        Transform xyHyGrid = XyManager.getInstance().xyMainWndObj.transform.FindChild("XyHyList/XyHyGrid");
        // Every child of the grid is expected to carry this component.
        for (int i = xyHyGrid.GetChildCount() - 1; i >= 0; i--)
        {
            Transform child = xyHyGrid.transform.GetChild(i);
            child.GetComponent<XyLeftItemUpdate>().SetbtnButtonState(false);
        }

    }

    public void showIcon(bool isShow)
    {
        btnObj.SetActive(!isShow);
        iconObj.SetActive(isShow);
    }
}
