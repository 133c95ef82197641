/*
 * Ends the current activity through PanTaoYManager, then destroys this object.
 */
using UnityEngine;

public class EndActiveUpdate : MonoBehaviour
{
	private void ExitCurrActive()
    {
        PanTaoYManager.getInstance().PtyHdExit();
		Destroy(gameObject);
	}
}
