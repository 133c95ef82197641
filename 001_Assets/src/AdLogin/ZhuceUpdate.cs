/*
 * Registration window: it checks the account and both password fields, opens the connection,
 * stores the new account in LoginManager, and closes itself. LoginUpdate.Update sends the
 * registration request once connected with logintype 1.
 */
using UnityEngine;

public class ZhuceUpdate : AllWndEvent {
	UIInput nameinput;
	UIInput passinput;
	UIInput passinput2;
	//是否发送登入
	bool sendnewlogin =false;
	// Use this for initialization
	void Start () {
		Transform ta = transform.FindChild("InputName");
		nameinput  = ta.GetComponent<UIInput>();
		ta = transform.FindChild("InputPass");
		passinput = ta.GetComponent<UIInput>();
		ta = transform.FindChild("InputPass2");
		passinput2 = ta.GetComponent<UIInput>();
	}

	/// <summary>
	/// Checks run in order and stop at the first failure: empty name, empty password, empty
	/// confirmation, then mismatch.
	/// </summary>
	void ZcSureEvent(){
		if(nameinput.text==string.Empty){
			WarnInfoManager.getInstance().ShowWarnInfo("请输入帐号",4);
			return;
		}
		if(passinput.text==string.Empty){
			WarnInfoManager.getInstance().ShowWarnInfo("请输入密码",4);
			return;
		}
		if(passinput2.text==string.Empty){
			WarnInfoManager.getInstance().ShowWarnInfo("请确认密码",4);
			return;
		}
		if(passinput2.text != passinput.text){
			WarnInfoManager.getInstance().ShowWarnInfo("两次输入的密码不一致。请重新输入",4);
			return;
		}

		WarnInfoManager.getInstance().ShowWarnInfo("创建账号中...",2);
		// The request is not sent here. LoginUpdate.Update sends it once the socket connects and
		// LoginManager's send flag is set.
		MainClientUpdate.ConnectServer();
		LoginManager.getInstance().SetZhuceInfo(nameinput.text,passinput.text,true,1);
		//取消掉打开的窗口wnd
		ZcCancelEvent();
	}

	void ZcCancelEvent(){
		DestroyWnd();
	}
}
