/*
 * Shows a countdown to the next hourly shop refresh. It sends request 576 when the window starts
 * and again each time the countdown reaches zero, then moves the deadline forward one hour.
 */
using UnityEngine;

public class AdUI_RShopUpt : AllWndEvent {
    private UILabel time;
    private int initServerTime;
	// Use this for initialization
    void Awake()
    {
        // This is the local Time.time at which (server time + elapsed) next crosses an hour. For
        // example, server 10000 and time 5 give (10005 % 3600) = 2805, and 3600 − 2805 + 5 = 800.
        initServerTime = 3600 - (GlobalObject.gServerTime + (int)Time.time) % 3600 + (int)Time.time;
        time = transform.FindChild("Time").GetComponent<UILabel>();
        
    }
	void Start () 
	{
        cWndId = 142;
        SocketSend.SendDataToServer("d%d", 576, 0);
	}
	
	// Update is called once per frame
	void Update ()
	{
        int timeSec = initServerTime - (int)Time.time;
        if (timeSec <= 0)
        {
            SocketSend.SendDataToServer("d%d", 576, 0);
            initServerTime += 3600;
            timeSec = initServerTime - (int)Time.time;
        }
        time.text = "距离下次商品刷新时间为: " + UIManager.Gettimestring(timeSec);
	}
}
