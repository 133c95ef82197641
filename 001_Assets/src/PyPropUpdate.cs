/*
 * Runs a partner growth panel. Start caches child transforms and lays out the type buttons. The
 * select methods record a type that PyEvent sends to the matching handler. Each handler checks
 * copper or yuanbao against a cost, then shows a warning or sends message 581. Saving or
 * cancelling clears the manager's table for the looked-up partner and restores the buttons.
 */
using UnityEngine;

public class PyPropUpdate : AllWndEvent
{

    /// <summary>
    /// Static, so every instance's ControlPyButtonShow toggles the Button_Py of whichever instance
    /// started last.
    /// </summary>
    public static Transform pYPropTrans = null;
    private Transform surePYTrans;

    private Transform pyBtn;
    private int partnerid;

	/// <summary>
	/// 0 runs TqczEvent, 1 KsczEvent and 2 YhczEvent; it stays 0 until a select method runs, so
	/// PyEvent uses the copper path by default.
	/// </summary>
	int pyType;
    Transform PyTypeBtns;

    void Start()
    {
        surePYTrans = transform.FindChild("Item_New_Culture");
        surePYTrans.gameObject.SetActive(false);
        pYPropTrans = transform.FindChild("Button_Py");
        pyBtn = transform.FindChild("BtnPY");
        PyTypeBtns = transform.FindChild("Buttons");
        SetTypeBtnPos();
    }

    //设置传导按钮的位置
    private void SetTypeBtnPos()
    {
        int level = VipManager.getInstance().currLevel;
        // When VIP value 16 for the current level is above zero, Button_YHCZ is shown and the
        // other two shift left to make room; otherwise it is hidden and they spread out.
        bool isopen = VipManager.getInstance().GetVipValue(level, 16) > 0;
        if (isopen)
        {
            PyTypeBtns.FindChild("Button_KSCZ").localPosition = new Vector3(64.52728f, -155.6045f, -1.0f);
            PyTypeBtns.FindChild("Button_TQCZ").localPosition = new Vector3(-90.47268f, -155.6045f, -1.0f);
            PyTypeBtns.FindChild("Button_YHCZ").gameObject.SetActive(true);
        }
        else
        {
            PyTypeBtns.FindChild("Button_KSCZ").localPosition = new Vector3(174.73f, -155.6045f, -1.0f);
            PyTypeBtns.FindChild("Button_TQCZ").localPosition = new Vector3(-8.8f, -155.6045f, -1.0f);
            PyTypeBtns.FindChild("Button_YHCZ").gameObject.SetActive(false);
            
        }
    }

    void PyEvent()
    {
        // Refreshes partnerid before dispatch, because KsczEvent and YhczEvent send the field
        // without reading it again.
        partnerid = AdUI_RoleUpdate.getPartnerId();
        switch (pyType)
        {
            case 0:
                TqczEvent();
                break;

            case 1:
                KsczEvent();
                break;

            case 2:
                YhczEvent();
                break;

            default: break;
        }
    }

    void selectTq()
    {
        PyPropManager.currBtn = 0;
        pyType = 0;
    }

    void selectKs()
    {
        PyPropManager.currBtn = 1;
        pyType = 1;
    }

    void selectYh()
    {
        PyPropManager.currBtn = 2;
        pyType = 2;
    }

    //铜钱传递
    public void TqczEvent()
    {
        // Each handler stops here, before any cost check or message, when UIManager.CheckPy
        // returns true.
        if (UIManager.CheckPy(string.Empty)) return;
        partnerid = AdUI_RoleUpdate.getPartnerId();
        // The copper cost depends on the partner; the last argument of message 581 (0, 1 or 2)
        // matches pyType.
        if (RoleManager.getInstance().GetTongQianNum() < PyPropManager.getInstance().GetPyTongQianNum(partnerid))
        {
            WarnInfoManager.getInstance().ShowWarnInfo("铜钱不够!", 4);
        }
        else
        {
            SocketSend.SendDataToServer("d%d%d", new object[] { 581, partnerid, 0 });
        }
    }

    //飞升成长
    public void FsczEvent()
    {
        if (UIManager.CheckPy(string.Empty)) return;
        // Unlike the other handlers, having 300 yuanbao only opens a confirm dialog; nothing is
        // sent here.
        int num = 300;
        if (num > RoleManager.getInstance().GetYuanBaoNum())
        {
            WarnInfoManager.getInstance().ShowWarnInfo("元宝不够!", 4);
        }
        else
        {
            WarnInfoManager.getInstance().ShowWarnFram5("是否花费" + num + "元宝进行飞升成长?", 15, "提示", 3, 0, string.Empty, 0);
        }
    }

    //快速成长
    public void KsczEvent()
    {
        if (UIManager.CheckPy(string.Empty)) return;
        int num = 10;
        if (num > RoleManager.getInstance().GetYuanBaoNum())
        {
            WarnInfoManager.getInstance().ShowWarnInfo("元宝不够!", 4);
        }
        else
        {
            SocketSend.SendDataToServer("d%d%d", new object[] { 581, partnerid, 1 });
        }
    }

	//一键传导
	public void YhczEvent()
	{
		if (UIManager.CheckPy(string.Empty)) return;
		int num = 100;
		if (num > RoleManager.getInstance().GetYuanBaoNum())
		{
			WarnInfoManager.getInstance().ShowWarnInfo("元宝不够!", 4);
		}
		else
		{
            SocketSend.SendDataToServer("d%d%d", new object[] { 581, partnerid, 2 });
		}
	}

    //保存培养
    public void PySureEvent()
    {
        // Only saving sends message 580; cancelling just clears the table and restores the
        // buttons.
        PyPropManager.getInstance().ClearTable(RoleManager.getInstance().GetLookupPartnerid());
        ControlPyButtonShow(true);
        partnerid = AdUI_RoleUpdate.getPartnerId();
        SocketSend.SendDataToServer("d%d", new object[] { 580, AdUI_RoleUpdate.getPartnerId()});
        PyPropManager.getInstance().setIsSave(true);
    }

    //取消保存
    private void PyCancelEvent()
    {
        PyPropManager.getInstance().ClearTable(RoleManager.getInstance().GetLookupPartnerid());
        ControlPyButtonShow(true);
        PyPropManager.getInstance().setIsSave(true);
    }

    /// <summary>
    /// With true, shows Button_Py and BtnPY and hides Item_New_Culture; with false, does the
    /// reverse. isSave follows bshow only when Item_New_Culture was found.
    /// </summary>
    public void ControlPyButtonShow(bool bshow)
    {
        if (pYPropTrans != null)
        {
            pYPropTrans.gameObject.SetActive(bshow);
        }
        if (surePYTrans != null)
        {
            PyPropManager.getInstance().setIsSave(bshow);
            surePYTrans.gameObject.SetActive(!bshow);
            pyBtn.gameObject.SetActive(bshow);
        }
    }

   private int GetYuanbaoNum(int type)
    {
        // Type 1 costs 10, 2 costs 100 and 3 costs 300, matching KsczEvent, YhczEvent and
        // FsczEvent; any other type gives 0.
        int num = 0;
        switch (type)
        {
            case 1:
                num = 10;
                break;

            case 2:
                num = 100;
                break;

            case 3:
                num = 300;
                break;

            default:
                break;
        }
        return num;
    }
}
