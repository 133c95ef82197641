/*
 * On click, sends the server a message with the old map id, then clears all fight sources.
 */
using UnityEngine;

public class FB_Btn : MonoBehaviour {

	void OnClick(){
		SocketSend.SendDataToServer ("d%d%d%d",new object[]{ 515, GlobalObject.gOldMapId, -10, -4 });
        NewFightManager.getInstance().ClearAllFightSrc();
	}
}
