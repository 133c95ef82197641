/*
 * Handles the actions on the guild member context menu for the member in memberid: private chat,
 * viewing details, adding a friend or a blacklist entry, promoting, handing over leadership and
 * kicking. Each server action sends one request and then closes the menu through DestroyWndClick.
 * Chat instead destroys the whole "UI_MyBhWnd" window.
 */
using UnityEngine;

public class ItemBhMenuUpdate : AllWndEvent {
	public int memberid;
	void SendChat()
	{
		int leibie = 1;
        // The chat category is 2 when the member has no friend name (an empty string) and 1 when
        // they do.
        if (FriendManager.GetFriendName(memberid) == string.Empty)
        {
            leibie = 2;
        }
        PrichatWndManager.getInstance().LoadPriChatWnd(BanghuiManager.getInstance().GetBhMemberName(memberid), memberid, leibie);
		GameObject currchucalan1 = GameObject.Find ("UI_MyBhWnd");
		NGUITools.Destroy (currchucalan1);
	}
	void InquireDetail()
	{
		// The source window and the member id are stored on CheckRoleManger before the request
		// goes out.
		CheckRoleManger.getInstance().pWndId = (int)E_WndId.E_WndId_BangHui;
		CheckRoleManger.getInstance().SetCheckRoleId(memberid);
		SocketSend.SendDataToServer ("d%d",(int)E_WillToSrv.ENUM_ToSrvCheckUserPro,memberid);			
		DestroyWndClick();
	}
	void AddFriend()
	{
		string friendname = BanghuiManager.getInstance().GetBhMemberName(memberid);
		// For an unknown member nothing is sent, but the menu still closes.
		if (friendname != string.Empty) 
		{
			SocketSend.SendDataToServer ("d%d%s",(int)E_WillToSrv.ENUM_ToSrvAddUserFriend,(int)E_FriendLabel.enLabelFriend,friendname);
		}
		DestroyWndClick();
	}
	void AddBalcklist()
	{
		string friendname = BanghuiManager.getInstance().GetBhMemberName(memberid);
		if (friendname != string.Empty) 
		{
			SocketSend.SendDataToServer ("d%d%s",(int)E_WillToSrv.ENUM_ToSrvAddUserFriend,(int)E_FriendLabel.enLabelBlackList,friendname);
		}
		DestroyWndClick();
	}
	
	void PromoteFBz()
	{
		SocketSend.SendDataToServer ("d%d%d",(int)E_WillToSrv.ENUM_ToSrvPromoteUserOrFire,memberid,(int)E_BangPaiType.ENum_BpPro_YuanLao);
		DestroyWndClick();
	}
	void AssignmentBh()
	{
		SocketSend.SendDataToServer ("d%d",(int)E_WillToSrv.ENUM_ToSrvTransferLeaderPower,memberid);
		DestroyWndClick();
	}
	void KickoutBh()
	{
		SocketSend.SendDataToServer("d%d",(int)E_WillToSrv.ENUM_ToSrvKickUserOutOfBangPai,memberid);
		DestroyWndClick();
	}
}
