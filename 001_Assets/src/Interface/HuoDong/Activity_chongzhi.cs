/*
 * Logs a message, then starts an SDK payment for the current player id.
 */
using UnityEngine;

public class Activity_chongzhi : MonoBehaviour {

	public void Loadchongzhi()
	{
		Debug.Log("充值！");
		SdkLoad.pay(GlobalObject.gMySelfId);
	}
}
