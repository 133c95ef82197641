/*
 * Sends the edited notice or declaration text to the server. MyBhUpdate sets type to 1 or 2; with
 * type 0 nothing is sent and the dialog stays open.
 */
using UnityEngine;

public class ModifyGgXyUpdate : AllWndEvent {
	public int type = 0;
	void SureModify()
	{
		Transform findtran = gameObject.transform.FindChild("ModifyInput");
		UIInput findinput = findtran.gameObject.GetComponent<UIInput>() as UIInput;
		string currtext = findinput.text;
		if (type != 0) 
		{
			SocketSend.SendDataToServer ("d%d%s",(int)E_WillToSrv.ENUM_ToSrvModifyBangPaiInfo, type, currtext);
			DestroyWndClick();
		}
	}
}
