/*
 * Hides the camera's bottom-right, top-left and top-right anchors while this object exists and
 * shows them again in OnDestroy, after asking the Chat_Info object, if present, to show chat info.
 */
using UnityEngine;

public class PanTaoyUpdate : MonoBehaviour {

	private Transform pTrans;
	private string[] names = new string[] { "Anchor_BottomRight", "Anchor_TopLeft", "Anchor_TopRight" };

	void Start () {
		GameObject Chat_Info = GameObject.Find("Chat_Info");
		if (Chat_Info)
			Chat_Info.GetComponent<MainChatUpdate>().ShowChatInfo(true);
		pTrans = GameObject.Find("Camera").transform;
		foreach (string s in names) {
			pTrans.FindChild(s).gameObject.SetActive(false);
		}
	}
	
	void OnDestroy () {
		foreach (string s in names) {
			pTrans.FindChild(s).gameObject.SetActive(true);
		}
	}
	private void ExitPtyActive() {
		// The confirm dialog gets code 23 and the current room id from PanTaoYManager.
		int roomid = PanTaoYManager.getInstance().currRoomId;
		WarnInfoManager.getInstance().ShowWarnFram5("确定退出当前活动?",23,string.Empty,roomid);
	}
	private void OpenZB(){
		PanTaoYManager.getInstance().OpenLoadPtyZBUI();
	}
}
