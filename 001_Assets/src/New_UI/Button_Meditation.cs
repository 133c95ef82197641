/*
 * Toggles meditation: with "UI_NewMeditation" present it closes the panel, sends 0 and sets the
 * role to "wait"; otherwise it warns while the role moves or sends 1 to the server.
 */
using UnityEngine;

public class Button_Meditation : MonoBehaviour {
	private void MeditationButtonClick()
	{
		if(GameObject.Find("UI_NewMeditation"))
		{
			MeditationManager.StartMeditation(0);
			SocketSend.SendDataToServer("d%d",(int)Protocol.C2S_MeditationRespond,0);
			RoleManager.getInstance().ChangeMainRoleAin("wait");
		}
		else
		{
			GameObject tmproleobj = RoleManager.getInstance().GetMainRoleObj();
			bool isMove = tmproleobj.GetComponent<RoleUpdate>().GetRoleIfMove();
			if(isMove == true)
			{
				WarnInfoManager.getInstance().ShowWarnInfo("角色移动中!",4);
			}
			else
			{
				SocketSend.SendDataToServer("d%d",(int)Protocol.C2S_MeditationRespond,1);
			}
		}
	}
}
