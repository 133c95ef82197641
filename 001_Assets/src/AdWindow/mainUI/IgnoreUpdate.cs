/*
 * Ignore button: destroys every bottom-right message icon, empties both icon lists, and closes its
 * parent window.
 */
using UnityEngine;

public class IgnoreUpdate : MonoBehaviour {
	void OnClick() {
		for(int i = 0;i<MsgManager.UIMsgList.Count;i++)
		{
			GameObject.Destroy(MsgManager.UIMsgList[i]);
		}
		// The data list and the icon list are cleared together so their indexes stay aligned.
		MsgManager.msgList_2.Clear();
		MsgManager.UIMsgList.Clear();
		GameObject.Destroy(transform.parent.gameObject);
	}
}
