/*
 * Window handler with window id 113. Its event methods send relationship requests for the friend
 * selected in XyManager, after BtnChangeBg confirms that the matching button under MainWnd is
 * active.
 */
using UnityEngine;

public class XyMainUpdate : AllWndEvent
{
    public int buttontype = 0; //根据类型调整界面
    void Start()
    {
        cWndId = 113;
    }

    private void XyJyEvent()
    {
        if (!JudegeButtonState("Button_Jy"))
        {
            return;
        }
        int friendId = XyManager.getInstance().selectfriendid;
        SocketSend.SendDataToServer("d%d%d%d", new object[] { 1281, friendId, 2, 0 });
        WarnInfoManager.getInstance().ShowWarnInfo("已发送缔结仙友信息", 2);
    }

    void XyJwXlEvent()
    {
        if (!JudegeButtonState("Button_Jwxl"))
        {
            return;
        }
        int friendId = XyManager.getInstance().selectfriendid;
        // A nonzero buttontype sends the packet with last value 3 and opens a confirmation dialog.
        // Zero sends last value 0 and shows a notice.
        if (buttontype != 0)
        {
            SocketSend.SendDataToServer("d%d%d%d", new object[] { 1281, friendId, 3, 3 });
            WarnInfoManager.getInstance().ShowWarnFram5("是否取消仙侣?\n解除仙缘将会损失一半的亲密度。", 13, string.Empty, friendId, 0, string.Empty, 0);
        }
        else
        {
            SocketSend.SendDataToServer("d%d%d%d", new object[] { 1281, friendId, 3, 0 });
            WarnInfoManager.getInstance().ShowWarnInfo("已发送缔结仙侣信息", 2);
        }
       
    }

    void XyJCEvent()
    {
        int friendId = XyManager.getInstance().selectfriendid;
        // With no friend selected, no dialog is shown.
        if (friendId != 0)
        {
            WarnInfoManager.getInstance().ShowWarnFram5("是否解除仙缘?\n解除仙缘将会损失一半的亲密度。", 11, string.Empty, friendId, 0, string.Empty, 0);
        }
    }
    /// <summary>
    /// Throws if MainWnd or the named child is missing.
    /// </summary>
    bool JudegeButtonState(string cwndname)
    {
        Transform MainWnd = transform.FindChild("MainWnd");
        Transform ButtonGrid = MainWnd.FindChild(cwndname);
        return ButtonGrid.GetComponent<BtnChangeBg>().GetifActive();
    }
}
