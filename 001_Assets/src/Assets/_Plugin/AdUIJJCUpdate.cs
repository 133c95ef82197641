using UnityEngine;
//竞技场界面脚本
public class AdUIJJCUpdate : AllWndEvent {
	
	// Use this for initialization
	void Start () {
		// The window id is assigned in Start, not in Awake.
		cWndId = 112;
		
	}
	
	void RefreshCDTime() {
		JJCManager.refreshJJCCDTime ();
	}
}


public class Button_JJC : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }

    void JJCButtonClick()
    {
        // Opening the arena UI is left entirely to JJCManager.
        JJCManager.OpenJJCUI();
    }
}
