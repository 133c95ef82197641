/*
 * Handles a click on one friend slot in the friend-choice window. It checks that the friend still
 * has surplus time, clears the markers on the other slots and toggles this slot's marker. It then
 * enables or disables the window's confirm button and records the chosen id in ChoiceFriUpdate and
 * in HYZDWndUpdate.friendId.
 */
using UnityEngine;

public class ChoiceFriItemUpdate : MonoBehaviour {
    /// <summary>
    /// Zero marks an empty slot; ChoiceFriUpdate.clear sets it back to 0 and AddFriend fills it.
    /// </summary>
    public int friendid = 0;
    void OnClick() {
        if (friendid == 0)
            return;

        if (!FriendManager.HasSurplusTime(friendid))
        {
            ChangeSurButtonState(false);
            return;
        }

        SetCwndActive();
        Transform chose = transform.parent.FindChild("chose");
        bool state = chose.gameObject.activeSelf;
        chose.gameObject.SetActive(!state);

        // The confirm button follows the new marker state: it is enabled when the slot becomes
        // selected and disabled when it is deselected.
        ChangeSurButtonState(!state);
        HYZDWndUpdate.friendId = friendid;
    }

    //改变确认按钮颜色
    void ChangeSurButtonState(bool state)
    {
        // The icon sits under its slot, the slot under the slot container, and the container under
        // the window that holds Button_QD.
        Transform child = transform.parent.parent.parent;
        Transform surtran = child.FindChild("Button_QD");
        surtran.GetComponent<AdButtonUpdate>().SetActiveState(state);
    }

    //设置全部取消选择
    void SetCwndActive()
    {
        Transform trans = transform.parent.parent;
        // Every sibling slot except this one loses its marker, so at most one marker stays on
        // after a click.
        for (int i = trans.GetChildCount() - 1; i >= 0; i--)
        {
            Transform child = trans.GetChild(i);
            if (child != transform.parent)
            {
                child.FindChild("chose").gameObject.SetActive(false);
            }
        }
        // The parent window's friendid is set even when the click is about to deselect this slot.
        trans.parent.GetComponent<ChoiceFriUpdate>().friendid = friendid;
    }
}
