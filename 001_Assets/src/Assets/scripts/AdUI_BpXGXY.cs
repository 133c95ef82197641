/*
 * Edits the guild declaration. Start loads the current text into the input, and Commit refuses
 * text in which Rule.CheckStr produced a '*'. Otherwise Commit sends the input's own text with
 * 1031 and 2, then destroys the window.
 */
using UnityEngine;

public class AdUI_BpXGXY : AllWndEvent {

	UIInput xyInput;

	void Awake(){
		xyInput = transform.FindChild("xyInput").GetComponent<UIInput>();
	}

	void Start () {
		cWndId = 166;
		xyInput.text = BanghuiManager.getInstance().getBhXuanYan();
	}

	void Update () {
	
	}

	void Commit(){
		string text = xyInput.text;
		text = Rule.getInstance().CheckStr(text);
		if(text.IndexOf("*") != -1){
			WarnInfoManager.getInstance().ShowWarnInfo("帮派宣言含有非法字符！",4);
			return;
		}
		SocketSend.SendDataToServer("d%d%s",1031,2,xyInput.text);
		Destroy(gameObject);
	}
}
