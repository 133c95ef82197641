/*
 * Behaviour on each function button created by FunctionButtonMgr. SetButtype records which
 * function the button opens, and SetAimPos starts a slide toward a target. Update drives the slide
 * frame by frame until the button snaps into place or, if it is being released, destroys itself.
 * OpenFunWnd opens the window or sends the server request for that function. The role actions use
 * the role id passed through SetAimPos and send their requests through SocketSend.
 */
using UnityEngine;

public class FunctionButUpdate : MonoBehaviour
{
    int buttype;
    bool bmove = false;
    Vector3 vaimpos = Vector3.zero;
    bool movetype=true;
    int roleid=0;

    /// <summary>
    /// The slide stops once the button is within this many units of the target and then snaps onto
    /// it.
    /// </summary>
    float moveLen = 20f;
    /// <summary>
    /// SmoothDamp's running velocity, carried between frames through ref; the same field serves
    /// whichever axis is moving.
    /// </summary>
    float velocity = 1f;
    /// <summary>
    /// Smooth time, in seconds, passed to SmoothDamp.
    /// </summary>
    float moveSpeed = 0.1f;

    void Update()
    {
        if (bmove == false) return;
        MoveFunButton();
    }

    void MoveFunButton()
    {
        if (Vector3.Distance(transform.localPosition, vaimpos) > moveLen)
        {
            Vector3 vpos = transform.localPosition;
            // Top-bar functions ease only along y and all others only along x; the other
            // coordinate is set to the target at once.
            switch (buttype)
            {
                case (int)GlobalValue.FunctionType.Ft_Friend:
                case (int)GlobalValue.FunctionType.Ft_SystemMessage:
                case (int)GlobalValue.FunctionType.Ft_Task:
                case (int)GlobalValue.FunctionType.Ft_Music:
                case 164:
                    vpos.y = Mathf.SmoothDamp(transform.localPosition.y, vaimpos.y, ref velocity, moveSpeed);
                    vpos.x = vaimpos.x;
                    break;
                default:
                    vpos.x = Mathf.SmoothDamp(transform.localPosition.x, vaimpos.x, ref velocity, moveSpeed);
                    vpos.y = vaimpos.y;
                    break;
            }
            transform.localPosition = vpos;
        }
        else
        {
            transform.localPosition = vaimpos;
            // movetype false marks a button released by ReleaseAllFunObj, which is removed when it
            // arrives.
            if (movetype == false)
            {
                Destroy(gameObject);
            }
            bmove = false;
        }
    }
    void OpenFunWnd()
    {
        // z is reset to 0 first, undoing the -5 a guide target may have been given, even when the
        // click is then ignored during a fight.
        FunctionButtonMgr.getInstance().SetButReset(transform);

        if (GlobalObject.gbStartFight == true) return;
        //打开窗口
        switch (buttype)
        {
            case (int)GlobalValue.FunctionType.Ft_SeeInfo:
                CheckInfoEvent();
                break;
            case (int)GlobalValue.FunctionType.Ft_Chat:
                SendChatEvent();
                break;
            case (int)GlobalValue.FunctionType.Ft_AddFriend:
                AddFriendEvent(1);
                break;
            case (int)GlobalValue.FunctionType.Ft_AddBlacklist:
                AddFriendEvent(3);
                break;
            case (int)GlobalValue.FunctionType.Ft_Pk:
                Qiecuo(roleid);
                break;
			case (int)GlobalValue.FunctionType.Ft_Bag:
				BagManager.getInstance().LoadBagWnd();
				break;
			case (int)GlobalValue.FunctionType.Ft_Role:
				RoleManager.getInstance().LoadRoleWnd(GlobalObject.gMySelfId, 7, true);
				break;
			case (int)GlobalValue.FunctionType.Ft_Lineup:
                LineupManager.loadLineUpWnd(0);
				break;
			case (int)GlobalValue.FunctionType.Ft_Friend:
				FriendManager.LoadFriendsUI();
				break;
			case (int)GlobalValue.FunctionType.Ft_EliteCopy:
				break;
			case (int)GlobalValue.FunctionType.Ft_Jjc:
				JJCManager.OpenJJCUI();
				break;
			case (int)GlobalValue.FunctionType.Ft_SystemMessage:
                FriendManager.LoadFriendsUI();
				break;
			case (int)GlobalValue.FunctionType.Ft_Mediation:
				MeditationManager.MeditationButState();
				break;
			case (int)GlobalValue.FunctionType.Ft_Lb:
				LBManager.getInstance().LoadLBWnd(GlobalObject.gMySelfId, true);
				break;
			case (int)GlobalValue.FunctionType.Ft_BaGua:
                BaGBagManager.getInstance().LoadBGbagWnd();
				break;
			case (int)GlobalValue.FunctionType.Ft_Task:
				TaskManager.getInstance().LoadTaskUI();
				break;
			case (int)GlobalValue.FunctionType.Ft_BBS:
				Application.OpenURL("http://bbs.forum.example/forum.php?gid=67");
				break;
            case (int)GlobalValue.FunctionType.Ft_Music:
                MusicManager.getInstance().ControlMusic(gameObject);
                break;
            case (int)GlobalValue.FunctionType.Ft_Banghui:
                BanghuiManager.getInstance().OpenBpList();
                break;
        }
    }
    /// <summary>
    /// type false makes the button destroy itself on arrival. ckid is kept as the role id used by
    /// the info, friend and challenge actions.
    /// </summary>
    public void SetAimPos(Vector3 aimpos,bool type=true,int ckid=0)
    {
        roleid = ckid;
        vaimpos = aimpos;
        movetype = type;
        bmove = true;
    }
    public void SetButtype(int btype)
    {
        buttype = btype;
    }
    void CheckInfoEvent()
    {
		//检查导向窗口是否存在
		GameObject checkObj= CheckRoleManger.getInstance().GetCheckWndObj();
		if(checkObj!=null)
		{
			int showid=CheckRoleManger.getInstance().GetShowRoleId();
			// Skips the request when the info window is already open for this same role.
			if(showid==roleid)
			{
				return;
			}
		}
        // Sent as two ints: the protocol index and the role id.
        SocketSend.SendDataToServer("d%d", (int)ProtoIndexes.S_OPEN_ROLEINFO, roleid);
    }
    void Qiecuo(int roleId)
    {
        int dupType = DuplicateManager.getInstance().GetDupType(GlobalObject.gCurrMapId);
        // Any non-zero duplicate type for the current map blocks the challenge and shows a
        // warning.
        if (dupType != 0)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("副本中无法进行该操作!", 4);
            return;
        }
        SocketSend.SendDataToServer("d%d", (int)ProtoIndexes.S_CHALLENGE, roleId);
    }

    void AddFriendEvent(int type)
    {
        string name = RoleManager.getInstance().FindOtherRoleName(roleid);
        // Type 3 asks for the blacklist and type 1 for the friend list. The local list is checked
        // first, so an existing entry shows a warning instead of sending a request. The request
        // carries the protocol index, the type and the role name.
        if (type == 3)
        {
            if (FriendManager.GetIfBlacklist(name))
            {
                string warnstr ="[AA00BB]"+name+ "[-]已加入黑名单!";
                WarnInfoManager.getInstance().ShowWarnInfo(warnstr, 4);
                return;
            }
        }
        else if (type == 1)
        {
            if (FriendManager.GetIfMyselfFriend(name))
            {
				string warnstr = "[AA00BB]" + name + "[-]已是你的好友!";
                WarnInfoManager.getInstance().ShowWarnInfo(warnstr, 4);
                return;
            }
        }
        SocketSend.SendDataToServer("d%d%s", (int)ProtoIndexes.S_ADD_FRIEND, type, name);
    }
    void SendChatEvent()
    {
        string frindname = string.Empty;
        int level = 0;
        // Defaults used when the role is not a friend; for a friend, the name, level and job come
        // from the friend list. Only the name, id and job are passed to the chat window.
        int jobid = 4;

        frindname = RoleManager.getInstance().FindOtherRoleName(roleid);
        if (FriendManager.GetIfMyselfFriend(frindname))
        {
            FriendManager.GetFrienNameGrade(roleid, out frindname, out level,out jobid);
        }
        else
        {
            level = RoleManager.getInstance().GetOtherRoleGrade(roleid);
        }
        PrichatWndManager.getInstance().LoadPriChatWnd(frindname, roleid, jobid);
    }

}
