/*
 * Sends one of two wish replies for the message given through setMsg, after checking for at least
 * 5000 copper or at least 5 gold, then removes its own window. UIMsgUpdate sets the message when
 * it opens this window.
 */
using UnityEngine;

/// <summary>
/// 好友祝福
/// </summary>
public class UIFriendWishUpdate : AllWndEvent {

    Msg msg;

    public void setMsg(Msg msg)
    {
        this.msg = msg;
    }

    public void send1()
    {

        if (checkTime())
        {
            if (RoleManager.getInstance().GetRoleMOnyInfo().SilverNum < 5000)
            {
                WarnInfoManager.getInstance().ShowWarnInfo("铜钱不足", 4);
                return;
            }

            // The last argument picks the variant: 0 for the copper reply, 1 for the gold one.
            SocketSend.SendDataToServer("d%d%d", 1334, msg.param1, 0);
            Destroy(gameObject);
        }
    }

    public void send2()
    {
        if (checkTime())
        {
            if (RoleManager.getInstance().GetRoleMOnyInfo().GoldNum < 5)
            {

                WarnInfoManager.getInstance().ShowWarnInfo("元宝不足", 4);
                return;
            }

            SocketSend.SendDataToServer("d%d%d", 1334, msg.param1, 1);
            Destroy(gameObject);
        }
    }

    bool checkTime()
    {
        return true;
    }

}
