/*
 * Shows a gang information panel in one of two modes, chosen by lookName: empty means the player's
 * own gang, any other value is the name of another gang being viewed. Start subscribes Upt,
 * UptMember and SetUIByDuty to the matching BanghuiManager events, fills the panel once, and
 * OnDestroy removes the same handlers. Because both choose their events by lookName, it has to be
 * set before Start runs and left unchanged afterwards. The buttons shown and their slots depend on
 * the mode and on the player's post. The click handlers open one child window at a time, show
 * confirmations or send requests to the server.
 */
using UnityEngine;

public class AdUI_Bp : AllWndEvent
{
    Transform bpInfo;
    UILabel bpxy;
    Transform grid;
    /// <summary>
    /// The player's post in their own gang. It is read in Awake and read again in SetUIByDuty;
    /// posts 5 and 4 get their own button layouts, and every other value gets the ordinary member
    /// layout.
    /// </summary>
    public int duty;
    Transform btnQuit;
    Transform btnJsbp;
    Transform btnXgxy;
    Transform btnShenhe;
    Transform btnDt;
    Transform btnSq;
    Transform btnQtbp;
	
	Transform pos1;
	Transform pos2;
	Transform pos3;
	Transform pos4;

    /// <summary>
    /// Set by AdUI_BpListItemUpt.ck right after the prefab is created. Unity runs Start later, so
    /// the value is in place when Start picks its events.
    /// </summary>
    public string lookName = string.Empty;

    /// <summary>
    /// The one open child window. Each Open method and openSx destroys the previous one before
    /// adding a new one, so at most one stays open.
    /// </summary>
    GameObject cWnd;
    GameObject objecteffect;

    void Awake()
    {
		duty						= BanghuiManager.getInstance().getBhStru(true).bhpost;
		bpInfo						= transform.FindChild("BpInfo/Text");
		bpxy						= transform.FindChild("Bpxy/xy/bpxy").GetComponent<UILabel>();
		grid						= transform.FindChild("grid");
		btnQuit						= transform.FindChild("Buttons/Button_Quit");
		btnJsbp						= transform.FindChild("Buttons/Button_Jsbp");
		btnXgxy						= transform.FindChild("Buttons/Button_Xgxy");
		btnShenhe					= transform.FindChild("Buttons/Button_Shh");
		btnDt						= transform.FindChild("Buttons/Button_Dt");
		btnSq						= transform.FindChild("Buttons/Button_SQ");
		btnQtbp						= transform.FindChild("Buttons/Button_Qtbp");
		pos1						= transform.FindChild("Buttons/pos1");
		pos2						= transform.FindChild("Buttons/pos2");
		pos3						= transform.FindChild("Buttons/pos3");
		pos4						= transform.FindChild("Buttons/pos4");
    }

    void SetUIByDuty()
    {
        // When viewing another gang, only the apply button is shown. It is active only when no
        // request to that gang is pending and getBhId is 0, meaning the player has no gang.
        if (string.Empty != lookName)
        {
            btnQuit.gameObject.SetActive(false);
            btnJsbp.gameObject.SetActive(false);
            btnXgxy.gameObject.SetActive(false);
            btnShenhe.gameObject.SetActive(false);
            btnDt.gameObject.SetActive(false);
            btnSq.gameObject.SetActive(true);
            btnQtbp.gameObject.SetActive(false);

            var if_sq = BanghuiManager.getInstance().ifAskfor(lookName);
            btnSq.GetComponent<AdButtonUpdate>().SetActiveState(!if_sq && BanghuiManager.getInstance().getBhId() == 0);
            return;
        }

        // Read again because onMyBhInfoUpt calls this method after the player's post changes.
        duty = BanghuiManager.getInstance().getBhStru(true).bhpost;
        // Post 5 layout: events at pos1, review at pos2, disband at pos3 and other gangs at pos4.
        // The quit button is hidden and the declaration button is shown.
        if (5 == duty)
        {
            btnQtbp.gameObject.SetActive(true);
            btnQtbp.localPosition = pos4.localPosition;

            btnJsbp.gameObject.SetActive(true);
            btnJsbp.localPosition = pos3.localPosition;

            btnDt.gameObject.SetActive(true);
            btnDt.localPosition = pos1.localPosition;

            btnShenhe.gameObject.SetActive(true);
            btnShenhe.localPosition = pos2.localPosition;

            btnQuit.gameObject.SetActive(false);
            btnXgxy.gameObject.SetActive(true);
        }
        else if (4 == duty)
        {
            // Post 4 layout: quit at pos1, events at pos2, review at pos3 and other gangs at pos4.
            // The disband button is hidden.
            btnQtbp.gameObject.SetActive(true);
            btnQtbp.localPosition = pos4.localPosition;

            btnShenhe.gameObject.SetActive(true);
            btnShenhe.localPosition = pos3.localPosition;

            btnDt.gameObject.SetActive(true);
            btnDt.localPosition = pos2.localPosition;

            btnQuit.gameObject.SetActive(true);
            btnQuit.localPosition = pos1.localPosition;

            btnJsbp.gameObject.SetActive(false);
            btnXgxy.gameObject.SetActive(true);
        }
        else
        {
            // Ordinary member layout: quit, events at pos2 and other gangs at pos3. The events
            // button's active state is not changed here.
            btnQuit.gameObject.SetActive(true);

            btnQtbp.gameObject.SetActive(true);
            btnQtbp.localPosition = pos3.localPosition;

            btnDt.localPosition = pos2.localPosition;

            btnJsbp.gameObject.SetActive(false);
            btnShenhe.gameObject.SetActive(false);
            btnXgxy.gameObject.SetActive(false);
        }
    }

    void Upt()
    {
        // Passing true reads the player's own gang and false reads the viewed gang, matching the
        // events subscribed in Start.
        var info = BanghuiManager.getInstance().getBhStru(lookName == string.Empty);
        bpInfo.FindChild("bpname").GetComponent<UILabel>().text	= "帮派名称 " + info.bhname;

		// The leader name is stored as bytes and turned into a string by DataManager.GetStrbyByte
		// before it is shown.
		string leadername			= DataManager.getInstance().GetStrbyByte(info.bzname, 6, 6, 1);
        bpInfo.FindChild("bzname").GetComponent<UILabel>().text	= "帮主名称 " + leadername;
        bpInfo.FindChild("exp").GetComponent<UILabel>().text	= "帮派经验 " + info.bhexp;
        bpInfo.FindChild("level").GetComponent<UILabel>().text	= "帮派等级 " + info.bhgrade;
        bpInfo.FindChild("num").GetComponent<UILabel>().text	= "帮派人数 " + info.bhmnum + '/' + info.bhmaxnum;
        bpInfo.FindChild("sort").GetComponent<UILabel>().text	= "帮派排名 " + info.bhranking;
        bpxy.text = info.bhxuanyan;

    }

    void UptMember()
    {
        // The grid is emptied first so that each update rebuilds it with one AdUI_BpItem per
        // member and no stale rows.
        UIManager.ClearGridlist(grid);
        var list		= BanghuiManager.getInstance().GetMyBhMember(lookName == string.Empty);

        foreach (var item in list)
        {
            var obj		= UIManager.AddSinglePrefabObj(grid, "AdUI_BpItem");
            var script	= obj.GetComponent<AdUI_BpItem>();
            script.Set(item);
        }
    }

    // Use this for initialization
    void Start()
    {
        cWndId = 148;
        if (lookName == string.Empty)
        {
            BanghuiManager.getInstance().onMyBhInfoUpt		+= SetUIByDuty;
            BanghuiManager.getInstance().onMyBhUpt			+= Upt;
            BanghuiManager.getInstance().onUptMyBhMember	+= UptMember;
            BanghuiManager.getInstance().onRemoveMyself		+= DestroyWndClick;

        }
        else
        {
            BanghuiManager.getInstance().onOtherBhUpt		+= Upt;
            BanghuiManager.getInstance().onUptOtherBhMember	+= UptMember;
        }

        // Data and members are filled before SetUIByDuty, which only arranges the buttons.
        Upt();
        UptMember();
        SetUIByDuty();

        // CheckIsMyBh returns false in own mode, so the task effect is loaded only when showing
        // the player's own gang.
        if (CheckIsMyBh() == false)
        {
            BprwEffectRes();
        }
    }

    void BprwEffectRes()
    {
        // The effect is loaded and parented to this window at a fixed local offset when any of
        // three states holds: a first reward can be claimed, a task can be assigned, or a gang
        // task is active.
        if (BpHdManager.getInstance().canGetFirst || BpHdManager.getInstance().canZhipai || TaskManager.getInstance().GetBhTaskId() != 0)
        {
            objecteffect = FightSkillManager.getInstance().LoadEffectRes("" + 9000001, this.transform.localPosition, 1, 0);
            objecteffect.transform.parent = this.transform;
            objecteffect.transform.localPosition = new Vector3(-320, 85f, -10);
        }
        else
        {
            // Otherwise any effect loaded earlier is destroyed.
            GameObject.Destroy(objecteffect);
        }
    }


    #region Click

    void OpenShenhe()
    {
        // Any open child window is replaced. The new one is moved 10 units toward the camera so it
        // draws above this panel.
        if (cWnd) Object.Destroy(cWnd);
        cWnd = UIManager.AddSinglePrefabObj(transform, "AdUI_BpShenhe");
        cWnd.transform.localPosition += new Vector3(0, 0, -10);
    }

    void OpenDt()
    {
        if (cWnd) Object.Destroy(cWnd);
        cWnd = UIManager.AddSinglePrefabObj(transform, "AdUI_BpDt");
        cWnd.transform.localPosition += new Vector3(0, 0, -10);
    }

    void OpenXGXY()
    {
        if (cWnd) Object.Destroy(cWnd);
        cWnd = UIManager.AddSinglePrefabObj(transform, "AdUI_BpXGXY");
        cWnd.transform.localPosition += new Vector3(0, 0, -10);
    }

    void OpenBpRw()
    {
        // Does nothing while another gang is being viewed.
        if (CheckIsMyBh()) return;

		UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_BpRw", string.Empty, true, string.Empty);
    }

    void Quit()
    {
        // Only shows a confirmation dialog with code 4; no request is sent here.
        WarnInfoManager.getInstance().ShowWarnFram5("确定退出帮派？退出帮派后，24小时内将无法参加帮派活动。", 4, string.Empty, 0, 0, string.Empty, 0);
    }

    void jsbp()
    {
        // Shows a confirmation dialog with code 3; this method sends no request itself.
        WarnInfoManager.getInstance().ShowWarnFram5("解散帮派后所有帮派信息将清零，且所有成员24小时内无法参加帮派活动，您确定要解散？", 3, string.Empty, 0, 0, string.Empty, 0);
    }

    void sq()
    {
        // Sends a join request for the viewed gang, then tints every sprite under the apply button
        // as visual feedback.
        SocketSend.SendDataToServer("d%s", (int)(FunIntDefineServer.E_ADC2S_ASBHVO), lookName);
        var ss = btnSq.GetComponentsInChildren<UISprite>();
        foreach (var item in ss)
        {
            item.color = new Color(0, 1f, 1f, 1f);
        }
    }
	
    void Qtbp()
    {
		var obj		= UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_BpList", string.Empty, true, string.Empty);
        var script	= obj.GetComponent<AdUI_BpListUpt>();
        // 164 equals the cWndId that AdUI_BpListUpt uses for its own window.
        script.pWndId	= 164;
    }

    void openSx()
    {
        if (CheckIsMyBh()) return;

        if (cWnd) Object.Destroy(cWnd);
        cWnd = UIManager.AddSinglePrefabObj(transform, "AdUI_BpSx");
        // Pushed 50 units on z, deeper than the other child windows, which use 10.
        cWnd.transform.localPosition += new Vector3(0, 0, -50);
    }

    #endregion



    /// <summary>
    /// Returns true only when lookName is not empty and differs from the player's own gang name,
    /// that is, when another gang is being viewed.
    /// </summary>
    bool CheckIsMyBh()
    {
        if (lookName == BanghuiManager.getInstance().GetMyBhName() || lookName == string.Empty) return false;
        return true;
    }

    bool CheckTime()
    {
        // Returns false while BpHuodong is positive and true otherwise.
        if (BanghuiManager.getInstance().BpHuodong > 0) return false;
        return true;
    }

    void OnDestroy()
    {
        // Uses the same lookName test as Start so the handlers removed match the ones added.
        if (lookName == string.Empty)
        {
            BanghuiManager.getInstance().onMyBhInfoUpt		-= SetUIByDuty;
            BanghuiManager.getInstance().onMyBhUpt			-= Upt;
            BanghuiManager.getInstance().onUptMyBhMember	-= UptMember;
            BanghuiManager.getInstance().onRemoveMyself		-= DestroyWndClick;
        }
        else
        {
            BanghuiManager.getInstance().onOtherBhUpt		-= Upt;
            BanghuiManager.getInstance().onUptOtherBhMember	-= UptMember;
        }
    }

    public static void BPRWUpdate()
    {
		// Returns at once when the current map id is above 10000.
		if (GlobalObject.gCurrMapId > 10000)
		{
			return;
		}

        // When a gang task is active or a task can be assigned, loads the gang-task top button and
        // turns on its effect.
        if (TaskManager.getInstance().GetBhTaskId() != 0 || BpHdManager.getInstance().canZhipai)
        {
            FunctionButtonMgr.getInstance().LoadTopFunBut( FunIntDefineData.E_CLIMB_RANK_BANGPAIRW, string.Empty );
            TopPosManager.getInstance().ShowEffect("OpenBangpaiRW", true);//帮派任务特效
        }
    }
}
