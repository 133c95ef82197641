/*
 * Bridges to the current Android activity for SDK init, exit and pay. Init is deferred: once
 * isInit is cleared, the next Update sets it back and, on Android SDK builds with no user id yet,
 * calls the activity's init method with 960. exit and pay call the activity on Android SDK builds.
 * Elsewhere exit quits the application and pay does nothing.
 */
using UnityEngine;

public class SdkLoad : MonoBehaviour {
    /// <summary>
    /// Starts true, so Update does nothing until another component clears it.
    /// </summary>
    public bool isInit = true;
	// Use this for initialization
	void Awake () {
        
	}
	
	// Update is called once per frame
	void Update () {
        
        if (!isInit)
        {
            isInit = true;
            Debug.Log("加载sdk1" + transform.name);
            if (ControlPlatform.Plat_AndroidAndSdk)
            {
                Debug.Log("findsdk1");
                if (GlobalObject.gMyUid == null)
                {
                    Debug.Log("findsdk1");
                    AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                    AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject>("currentActivity");
                    Debug.Log("findsdk" + activity);
                    activity.Call("startLanvatraInit", new object[] { 960 });
                    Debug.Log("findover" + activity);
                }
            }  
        }	 
	}
    public static void exit()
    {
        if (ControlPlatform.Plat_AndroidAndSdk)
        {
            AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject>("currentActivity");
            activity.Call("startLanvatraExit");
        }
        else
        {
            Application.Quit();
        }
        
    }
    public static void pay(int characterId)
    {
        if (ControlPlatform.Plat_AndroidAndSdk)
        {
            AndroidJavaClass jo = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = jo.GetStatic<AndroidJavaObject>("currentActivity");
            // The id is passed as a string, so 42 becomes "42".
            string name = characterId + "";
            activity.Call("startLanvatraPaySdk", new object[] { name });
        }
    }
	 
}
