/*
 * Holds click handlers for the top activity buttons; each opens its feature through that feature's
 * manager, and GetRewardEvent toggles the reward panel via RewardView.open.
 */
using UnityEngine;

/// <summary>
/// 显示的奖励按钮
/// </summary>
public class btnShowRewardUpdate : MonoBehaviour
{
    public btnShowRewardUpdate()
    {

    }

	private void GetRewardEvent()
    {
        RewardView.open();
    }

	//点击精英副本的回调函数
	private void OpenElitCopyEvent()
	{
		EliteCopyManager.getInstance().LoadElitCopyWnd(0 , 0 );
	}
	
	//打开竞技场的回调函数
	private void OpenJJCEvent()
	{
		JJCManager.OpenJJCUI();
	}

	private void OpenHDEvent()
	{
		ActivityManager.getInstance().OpenWBossWnd();
	}

    private void OpenSCEvent()
    {

    }

    private void OpenMRQD()
    {
        AdUI_MRQD_Update.OpenMrqd();
    }


	private void getXSLB()
	{
        // Sends request 4098, clears ActivityManager.isShow and removes the "getXSLB" button,
        // which also makes TopPosManager repack the rest. The name must match the one the button
        // was registered under in LoadPos.
        SocketSend.SendDataToServer("d%d", 4098, 0);
        ActivityManager.getInstance().isShow = false;
        TopPosManager.getInstance().DestroyPos("getXSLB");
	}

    private void OpenWabao()
    {
        ActivityManager.getInstance().OpenWakuangUI();
    }

    private void OpenDianjin()
    {
        GoldenManager.getInstance().LoadDjsUI();
    }


    private void OpenGonggao()
    {

        UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_GongGao", "Button_Close", true, string.Empty);
    }

    private void OpenToutao()
    {
       TtManager.getInstance().LoadTtWnd();
    }

    private void Openchongjisai()
    {
		AdUI_ActivityManager.getInstance().LoadCjsUI();
    }

    private void Openshenmoshilian()
    {
        DevilTrialManager.getInstance().OpenSmslUI();
    }

    private void OpenBangpaiRW()
    {
        UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_BpRw", "Button_Close", true, string.Empty);
    }
}
