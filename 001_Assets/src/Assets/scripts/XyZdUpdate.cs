/*
 * Window handler that opens the line-change window for gkbh. It also sends a start request when
 * XyLNum is positive, closing the window either way.
 */
using UnityEngine;

public class XyZdUpdate : AllWndEvent
{
    public int gkbh;
    void ChangeLineEvent()
    {
        XyCgManager.getInstance().LoadChangeLineWnd(gkbh);
    }
    void SureStartFight()
    {
        if (XyCgManager.getInstance().XyLNum > 0)
        {
            int cgid = XyCgManager.getInstance().XyCgId;
            SocketSend.SendDataToServer("d%d%d", new object[] { 1299, 1, cgid });
        }
        else
        {
            WarnInfoManager.getInstance().ShowWarnInfo("仙缘令不够!", 4);
        }
        DestroyWndClick();
    }
  

}
