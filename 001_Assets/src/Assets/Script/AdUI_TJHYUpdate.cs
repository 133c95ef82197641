/*
 * Sends whatever the InputField holds, with no check for an empty code, then closes the window
 * without waiting for a reply.
 */
using UnityEngine;

//新手激活码窗口: 确定时把输入的激活码发给服务器, 奖励或拒绝由服务器提示
public class AdUI_TJHYUpdate : AllWndEvent
{
	void sendCodeData()
	{
		string code = transform.FindChild("InputField").GetComponent<UIInput>().text;
		SocketSend.SendDataToServer("d%s", CommandID.NEWER_ACTIONCODE, code);
		DestroyWnd();
	}
}
