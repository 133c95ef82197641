/*
 * Clickable icon that keeps the latest wxlbnum, refreshed through onUptWxlb. On click it sends
 * that number in message 1796, shows a notice and removes its own top slot.
 */
using UnityEngine;

public class AdUI_Wxlb : MonoBehaviour {
    private int num;

	void Start () {
        UptData();
        ActivityManager.getInstance().onUptWxlb += UptData;
	}
	
	void Update () {
      
	}
    private void UptData()
    {
        num = ActivityManager.getInstance().wxlbnum;
    }

    void OnClick()
    {
        SocketSend.SendDataToServer("d%d", new object[] { 1796,num});
        WarnInfoManager.getInstance().ShowWarnInfo("您获得了2个温馨礼物", WarnWndType.WANRN_INFO);
        TopPosManager.getInstance().DestroyPos("AdUI_Wxlb");
        Debug.Log("温馨礼包发送消息值"+num);
    }
    private void OnDestroy()
    {
        ActivityManager.getInstance().onUptWxlb -= UptData;
    }
}
