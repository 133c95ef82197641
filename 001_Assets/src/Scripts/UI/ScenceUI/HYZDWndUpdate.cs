/*
 * Contains the friend ordering used by the choice window, a hover highlight for duplicate items,
 * and the entry point for entering or sweeping a duplicate. Entering can go straight to the server
 * or be routed through AutoFindWayManager. In the routed case the request is sent later, when
 * StartFindWay runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;

/// <summary>
/// Friends with surplus time come first, then higher grade first. For example, a friend with time
/// at grade 30 sorts before one without time at grade 50. Two friends with time at grades 30 and 50
/// sort as 50, then 30.
/// </summary>
public class HyzdComparer : IComparer<int>
{
    public int Compare(int id1, int id2)
	{
		FriendManager.FriendStru Friend1 = new FriendManager.FriendStru();
		FriendManager.FriendStru Friend2 = new FriendManager.FriendStru();
		FriendManager.GetFriendInfoByid(id1, ref Friend1);
		FriendManager.GetFriendInfoByid(id2, ref Friend2);
		float grade1 = Friend1.grade;
		float grade2 = Friend2.grade;
		
		bool bHasSurplusTime1 = FriendManager.HasSurplusTime(id1);
		bool bHasSurplusTime2 = FriendManager.HasSurplusTime(id2);
		if(bHasSurplusTime1 && !bHasSurplusTime2)
			return -1;
		if(!bHasSurplusTime1 && bHasSurplusTime2)
			return 1;
		
		if(grade1 < grade2)
		{
			return 1;
		}
		else if(grade1 > grade2)
		{
			return -1;
		}
		return 0;
	}
}


public class CommDupliteTips : MonoBehaviour {
	public int itemid;

	Transform highlightTrans;

	void Start(){
		// The highlight is a sibling named "highlight". It starts hidden and is shown only while
		// the pointer hovers over an item whose itemid is nonzero.
		highlightTrans = transform.parent.FindChild("highlight");
		highlightTrans.gameObject.SetActive(false);
	}
	void OnHover(bool show)
	{
		if(itemid == 0)	return;
		
		if(highlightTrans != null)
		    highlightTrans.gameObject.SetActive(show);
	}
	void OnTooltip(bool show) {
	}
}


public class DuplicateItemUpdate : MonoBehaviour {
    
	private  int currID = 0;
	
	bool ifenter = false;
	bool ifmopup = false;
	
	public void SetDuplicateData(int id, bool enter, bool mopup)
	{
		currID = id;
		ifenter = enter;
		ifmopup = mopup;
	}
	
    /// <summary>
    /// Requires at least 10 physical power. The duplicate list UI is torn down before the request
    /// is sent, and this item destroys itself afterwards.
    /// </summary>
    void EnterDuplicate()
	{
		if(currID == 0)
			return;
		
		if(RoleManager.getInstance().MainRolePhyPower < 10)
		{
			WarnInfoManager.getInstance().ShowWarnInfo("当前体力值不够",4);
			return;
		}
		
		DuplicateManager.getInstance().DestroyDuplicateUI();
		
		// When the current map id exceeds 10000, the client first requests the main scene. It then
		// queues the duplicate through AutoFindWayManager with the npc value 9999, and
		// StartFindWay later sends the entry request for currID.
		if(GlobalObject.gCurrMapId > 10000)
		{
            int mainsceneid = NewFightManager.getInstance().MainSceneId;
            NewFightManager.getInstance().DuplicateFight = false;
            SocketSend.SendDataToServer("d%d%d%d", (int)COM_TAG.COM_ENTERDUPLICATE_REQ, mainsceneid, -10, -4);
            AutoFindWayManager.getInstance().SetifFindWay(1, 9999, currID);
		}
		else
		{
			SocketSend.SendDataToServer("d%d%d%d",(int)COM_TAG.COM_ENTERDUPLICATE_REQ, currID , -10, -4);
		}
		
		Destroy(gameObject);	
	}
	
	void MopUpDuplicate() {
		MopUpManager.getInstance().LoadMopUpWnd(1, currID);
        XyStart.FBID = currID;
	}
	
	/// <summary>
	/// Clamps the tip to x &lt;= 220 and -90 &lt;= y &lt;= 0. For example, a mouse position of
	/// (300, 40) becomes (220, 0).
	/// </summary>
	void SetTipsPos(GameObject pobj) {
		Vector3 newpos = UIManager.GetWndPosbyMouse(pobj.transform);
		if(newpos.x > 220)
		{
			newpos.x = 220;	
		}
		if(newpos.y > 0)
		{
			newpos.y = 0;	
		}
		
		if(newpos.y < -90)
		{
			newpos.y = -90;	
		}
		pobj.transform.localPosition = newpos;
	}	
}
