/*
 * Handles tooltip and clicks for one duplicate entry, identified by fbId, with a state from
 * DuplicateManager.FBState. OnTooltip builds colour-tagged text from the entry's data, and the
 * content depends on the state. OnClick sends a start request to the server, and hyzzEvent opens
 * the AdUI_Zudui prefab. Both need a MainRolePhyPower of at least 10. SetDupState assigns the id
 * and then the state, so the state setter runs and hides the hyzzBtn child unless the state is
 * INBATTLE.
 */
using UnityEngine;
using System;

public class DuplicateToolitip : MonoBehaviour 
{
	public int fbId = 0;
	int _fbState=0;
	public int fbState
	{
		get{return _fbState;}
		set
		{
			Transform teamButTrans = transform.FindChild("hyzzBtn");
			if(teamButTrans)
			{
				if(value!=(int)DuplicateManager.FBState.INBATTLE)
					teamButTrans.gameObject.SetActive(false);//hyzzBtn
			}
			_fbState = value;
		}
	}

	void OnTooltip(bool show)
	{
		if(fbId == 0)
			return;
		
		if (show)
		{
			DuplicateManager.DuplicateInfoStruct tempinfost = DuplicateManager.getInstance().GetDuplicateData(fbId);
			string showstr = String.Empty;

			if(fbState>(int)DuplicateManager.FBState.FINISH)
			{
				int addcount = 0;
				// Adds one use for each day of the month since mFinishtime. For example, finished
				// on day 3 and today day 5 give addcount 2, so the remainder is mMaterial -
				// (mCount + 2).
				if(tempinfost.mFinishtime < System.DateTime.Now.Day)
				{
					addcount = +System.DateTime.Now.Day - tempinfost.mFinishtime;
				}
				int resetcount = tempinfost.mMaterial - (tempinfost.mCount + addcount);
				if(resetcount > 0)
				{
					showstr =  "[00FF00]"+tempinfost.Name+"[-]\n[FFFFFF]剩余刷新次数："+resetcount+"次[-]\n[ADADAD]点击\""+tempinfost.Name+"\"开启\""+tempinfost.Name+"\"[-]";
				}
				else
				{				
					showstr =  "[00FF00]"+tempinfost.Name+"[-]\n[FF0000]剩余刷新次数：0次[-]\n\n[ADADAD]次数已用完,明天再来吧![-]";
				}

			}
			else if(fbState == (int)DuplicateManager.FBState.MAP)
			{
				// In MAP state only the WEEK and DAY types get text; any other type shows an empty
				// tooltip.
				if(tempinfost.mDenpetype == DuplicateManager.denpeType.WEEK)
				{
					showstr = "[00FF00]"+tempinfost.Name+"[-]\n[FF0000]本周已完成[-]";
				}
				else if(tempinfost.mDenpetype == DuplicateManager.denpeType.DAY)
				{
					showstr = "[00FF00]"+tempinfost.Name+"[-]\n[FF0000]本日已完成[-]";
				}
			}
			else if(fbState == (int)DuplicateManager.FBState.INBATTLE)
			{
				string teamrequire = string.Empty;
				if(tempinfost.mVip == 0)
				{
					teamrequire += " [ADADAD]非贵宾队伍专用[-]";
				}
				else
				{
					teamrequire = "\n[ADADAD]贵宾专线通道：队伍成员"+DuplicateManager.MinVipTeamMemberNum+"人以上[-]";
				}		
				showstr =  "[00FF00]"+tempinfost.Name+"[-]\n[ADADAD]开启队伍开启副本，组队匹配通关[-]\n[F9F55F]进入要求：\n入场资格[-]"
					+tempinfost.mMaterial+"[F9F55F]次/天[-]"+teamrequire
						+"\n[00FF00]当前推荐战力："+tempinfost.mRecommend+"[-]";
			}

			MyTooltip.ShowDynamicText(showstr, String.Empty);
		}
		else
		{
			MyTooltip.ShowDynamicText(string.Empty, String.Empty);
		}
	}

	void OnClick()
	{
		// MAP and FINISH entries ignore clicks.
		if(fbState == (int)DuplicateManager.FBState.MAP || fbState == (int)DuplicateManager.FBState.FINISH)
		{
			return;
		}
		if(RoleManager.getInstance().MainRolePhyPower < 10)
		{
			WarnInfoManager.getInstance().ShowWarnInfo("当前体力值不够",(int)WarnType.CENTERSHOW);
			return;
		}
		// Records the chosen id in the static XyStart.FBID, which hyzzEvent also sets.
		XyStart.FBID = fbId;
		SocketSend.SendDataToServer("d%d%d%d",(int)SocketSend.EventDefine.STARTRUNENVELOPE, XyStart.FBID, -10, -4);
	}

	void hyzzEvent()
	{
		if(fbId == 0)
		{
			return;
		}

		if(RoleManager.getInstance().MainRolePhyPower < 10)
		{
			WarnInfoManager.getInstance().ShowWarnInfo("当前体力值不够",(int)WarnType.CENTERSHOW);
			return;
		}

		GameObject AdTeamobj = UIManager.AddSinglePrefabObj(this.transform.parent.parent,"AdUI_Zudui");
		AdTeamobj.transform.localPosition += new Vector3(0,0,-10);
		XyStart.FBID = fbId;
	}
	
	public void SetDupState(int id,int state)
	{
		fbId = id;
		fbState = state;
	}
}
