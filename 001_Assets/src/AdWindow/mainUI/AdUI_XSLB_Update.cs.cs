/*
 * Closes a one-shot button: clicking sends request 4098, clears ActivityManager.isShow, and
 * destroys the button.
 */
using UnityEngine;

public class AdUI_XSLB_Update : MonoBehaviour {

	// Use this for initialization
	void Start () {
		TopPosManager.getInstance().ShowEffect ("getXSLB", false);
	}

	void OnClick() {
		SocketSend.SendDataToServer("d%d",4098,0);
		ActivityManager.getInstance().isShow = false;
		Destroy(gameObject);
	}
}
