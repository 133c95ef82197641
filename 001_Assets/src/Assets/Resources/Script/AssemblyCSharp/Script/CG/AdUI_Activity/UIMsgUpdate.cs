/*
 * Drives one message entry: hovering shows its text as a tooltip, and MsgEvent opens a dialog
 * chosen by rewardId and then asks MsgManager.UpdateRewardPos to update the list for that message.
 */
using UnityEngine;

/// <summary>
/// 下面的奖励项 .点击奖励领取面板
/// </summary>
public class UIMsgUpdate : MonoBehaviour
{
    public Msg msg;
    public int type;                    //是否为未读信息
	private bool isShow;
	public int sort;

    void OnTooltip (bool show)
    {
        if (show)
        {
			string text = msg.msg;
			// Id 4 is a friend request, so a suffix is added after the sender name.
			if(msg.rewardId == 4)
			{
				text = msg.msg + "添加你为好友";
			}
			MyTooltip.ShowDynamicText(text	);			
        }
        else
        {
            MyTooltip.ShowDynamicText(string.Empty);            
        }
    }

    void MsgEvent()
    {
		// Unknown ids fall to the default warning frame, and every branch ends at UpdateRewardPos
		// below.
		switch(msg.rewardId)
		{
		case 4://玩家申请信息
			AddFriendsMessage(msg.msg);
			break;
		case 5://系统通知信息
			WarnInfoManager.getInstance().ShowWarnFram5(msg.msg ,39);
		break;
		case 54://pvp邮件

            WarnInfoManager.getInstance().ShowWarnFram(msg.msg, 3);
			break;
		case 55://收到祝福
			// Opens the wish window in front and hands it the message, whose param1 its send
			// buttons need.
			GameObject friendObj = UIManager.AddUIPrefabObj("Anchor_Center" , "UI_GetWish_1");
            friendObj.transform.localPosition = new Vector3(0 ,0 ,-10000);
            friendObj.GetComponent<UIFriendWishUpdate>().setMsg(msg);
            friendObj.transform.FindChild("WarnFrameText").GetComponent<UILabel>().text = msg.msg;
			break;
		case 56://礼包信息
             WarnInfoManager.getInstance().ShowWarnFram(msg.msg, 0);
			break;
		case 57: // 系统建议他人加为好友
            ReceivedBlessingsAddFriendsMessage(msg.msg);
			break;
		case 58:  //是否请求对方加为好友 0信件id
            WarnInfoManager.getInstance().ShowWarnFram5(msg.msg, 58, string.Empty, msg.param1, 0, string.Empty, 0);
            break;
		default :

            WarnInfoManager.getInstance().ShowWarnFram(msg.msg, 0);
            break;
		}

        MsgManager.UpdateRewardPos(msg);
    }

    //好友消息
    void AddFriendsMessage (string name)
    {
        string content = name + "添加你为好友, 确定添加?";
		WarnInfoManager.getInstance().ShowWarnFram5(content ,22 ,string.Empty ,0 ,0 ,name);
    }

    void ReceivedBlessingsAddFriendsMessage(string name)
    {
        // The text comes from msg.msg rather than the argument; MsgEvent passes msg.msg, so the
        // two match.
        string content = msg.msg + "是否加对方为好友？";
		WarnInfoManager.getInstance().ShowWarnFram5(content ,22 ,string.Empty ,0 ,0 ,name);
    }



}
