/*
 * Handles the window's TT button: a zero count or full stamina only shows a warning, otherwise a
 * success message is shown and a request is sent to the server.
 */
using UnityEngine;

public class Ttupdate : AllWndEvent
{

    public int state;
	// Use this for initialization
	void Start () {
        cWndId = 147;
    }

    private void ButtonTTEvent()
    {
        if (TtManager.getInstance().GetTT == 0)
        { 
            WarnInfoManager.getInstance().ShowWarnInfo("桃子已吃完! 请下次再来!", 4);
        }
        else
        {
            // Stamina of 500 or above counts as full.
            if (RoleManager.getInstance().MainRolePhyPower >= 500)
            {
                 WarnInfoManager.getInstance().ShowWarnInfo("体力已满! 无法领取!", 4);
            }
            else
            {
                WarnInfoManager.getInstance().ShowWarnInfo("您已成功吃桃! 获得体力!", 4);
                SocketSend.SendDataToServer("d%d", 608, 1);
            }
        }
    }
}
