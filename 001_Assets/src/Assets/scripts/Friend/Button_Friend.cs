/*
 * Clicking opens the friends UI through FriendManager. When a tooltip shows while outline chat is
 * on, the private chat buffer is destroyed, and the outline chat text is read if no UI_DynamicText
 * object exists.
 */
using UnityEngine;

public class Button_Friend : MonoBehaviour {

	private void OnTooltip(bool show)
	{
		if( show && OutlineManager.getInstance().GetIfOutlineChat() ) {        
            BufferManager.getInstance().DestroyBuffer("privchatbuffer");
			
            GameObject bufgo = GameObject.Find("UI_DynamicText");
			
            if (bufgo == null) {
                string chatstr = OutlineManager.getInstance().GetOutlineChattext();
            } 
        } 
	}

	private void FriendButtonClick()
	{
		FriendManager.LoadFriendsUI();	
	}
	
}
