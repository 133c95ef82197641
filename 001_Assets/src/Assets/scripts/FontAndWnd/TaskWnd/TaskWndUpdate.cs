/*
 * Controls the task window's two tabs, tracked in the static currshow: 1 after AcceptEvent and 2
 * after CanAcceptEvent. Tab events switch cWndId and reload the list through TaskManager.
 * TaskControlEvent sends the action button to DuplicateNameDown on tab 1 or PathfindingEvent on
 * tab 2. Both look up the NPC, finishing NPC and duplicate for currchoiceid, then act and close
 * the window. The static MoveToDuplicate and NpcFindWay open the world map to travel when the
 * target is on another map, or act directly on the current one.
 */
using UnityEngine;

public class TaskWndUpdate : AllWndEvent 
{
	public static int currshow = 1;
	public int currchoiceid = 0;

	Transform fqrwTrans;
	void Start()
	{
		cWndId = (int)MyColliderWndMag.Wnd_id.TASKWND;
		fqrwTrans = transform.FindChild("Button_FQRW");
	}

	void CanAcceptEvent()
	{
		// Returns early when the tab is already shown, so a repeated click doesn't reload the
		// list.
		if(currshow == 2)
			return;

		cWndId = (int)MyColliderWndMag.Wnd_id.CANACCEPTWND;
		TaskManager.getInstance().ifShowMline = true;
		TaskManager.getInstance().InitShowSet();
		TaskManager.getInstance().LoadTasknameDetail(2);
		
		// Button_FQRW is hidden on tab 2. AcceptEvent does not show it again; only SetFqRwBut
		// does.
		fqrwTrans.gameObject.SetActive(false);
		currshow = 2;
	}
	void AcceptEvent()
	{
		if(currshow == 1)
			return;

		cWndId = (int)MyColliderWndMag.Wnd_id.TASKWND;
		TaskManager.getInstance().ifShowMline = true;
		TaskManager.getInstance().InitShowSet();
		TaskManager.getInstance().LoadTasknameDetail(1);
		currshow = 1;
	}

	void TaskControlEvent()
	{
		if(currshow == 1)/**已接*/
		{
			/**副本查看*/
			DuplicateNameDown();
		}
		else if(currshow == 2)
		{
			/**引导*/
			PathfindingEvent();
		}
	}
	
	void GiveupTaskEvent()
	{
		if(currchoiceid == 0)
		{
			return;
		}

		SocketSend.SendDataToServer("d%d",(int)SocketSend.EventDefine.GIVEUPTASK,currchoiceid);
	}

	void PathfindingEvent()
	{
		int npcid = 0;
		int taskfinishnpc = 0;
		int duplicateid = 0;
		TaskManager.getInstance().GetNpcid(currchoiceid, ref npcid, ref taskfinishnpc, ref duplicateid);
		if(currshow == 1)
		{
			if(duplicateid != 0)
			{
				MoveToDuplicate(duplicateid);
			}
			else
			{
				NpcFindWay(npcid);
			}
		}
		else if(currshow == 2)
		{
			// On tab 2, a task with no NPC is accepted at once by a server request.
			if(npcid == 0)
			{
				SocketSend.SendDataToServer("d%d",(int)SocketSend.EventDefine.ACCEPTTASK,currchoiceid);
			}
			else
			{
				NpcFindWay(npcid);
			}

		}

		DestroyWndClick();
	}


	void DuplicateNameDown()
	{
		int npcid = 0;
		int taskfinishnpc = 0;
		int duplicateid = 0;
		TaskManager.getInstance().GetNpcid(currchoiceid, ref npcid, ref taskfinishnpc, ref duplicateid);
		if(TaskManager.getInstance().JudgeTaskFinish(currchoiceid))
		{
			// For a finished task with no finishing NPC, sends WHEREOPEN for it and requests
			// acceptance of task currchoiceid+1.
			if(taskfinishnpc == 0)
			{
				/**结算 接取下一个任务*/
				SocketSend.SendDataToServer("d%d",(int)SocketSend.EventDefine.WHEREOPEN,currchoiceid);
				SocketSend.SendDataToServer("d%d",(int)SocketSend.EventDefine.ACCEPTTASK,currchoiceid+1);
			}
			else
			{
				NpcFindWay(taskfinishnpc);
			}
		}
		else
		{
			AutoFindWayManager.getInstance().SrcWndId = (int)MyColliderWndMag.Wnd_id.MAINWND;
			if(duplicateid != 0)
			{
				MoveToDuplicate(duplicateid);
			}
			else
			{
				NpcFindWay(npcid);
			}
		}
		DestroyWndClick();
	}
	/// <summary>
	/// Moves to duplicate.
	/// </summary>
	public static void MoveToDuplicate(int duplicateid)
	{
		int mapid = DuplicateManager.getInstance().GetDuplicateInScene(duplicateid);
		// Ids above MinElitDupliteId open the elite window instead of travelling.
		if(duplicateid > DuplicateManager.MinElitDupliteId)
		{
			AutoFindWayManager.getInstance().DuplicatedId = duplicateid;
			EliteCopyManager.getInstance().LoadElitCopyWnd(mapid, (int)MyColliderWndMag.Wnd_id.MAINWND);
			return;
		}

		if(mapid != GlobalObject.gCurrMapId)
		{
			WorldMapManager.getInstance().LoadWorldMap();
			WorldMapManager.getInstance().WorldMapButtonEvent(mapid,0);
			// Travel to another map hands the search to AutoFindWayManager with mode 2, target
			// 99999 and the duplicate id. NpcFindWay uses mode 1 with the npc id instead.
			AutoFindWayManager.getInstance().SetifFindWay(2, 99999, duplicateid);
		}
		else
		{
			AutoFindWayManager.getInstance().DuplicatedId = duplicateid;
			GameObject mainroleObj = RoleManager.getInstance().GetMainRoleObj();       
			mainroleObj.GetComponent<RoleUpdate>().SetToTransmitPosmove();
		}
	}
	/// <summary>
	/// Npcs the find way.
	/// </summary>
	/// <param name="npcid">Npcid.</param>
	public static void NpcFindWay(int npcid)
	{
		Vector3 npcpos = Vector3.zero;
		int npcmap = RoomManager.getInstance().GetNpcSceneid(npcid);
		if(npcmap != GlobalObject.gCurrMapId)
		{
			WorldMapManager.getInstance().LoadWorldMap();
			WorldMapManager.getInstance().WorldMapButtonEvent(npcmap,0);
			AutoFindWayManager.getInstance().SetifFindWay(1, npcid, 0);
		}
		else
		{
			npcpos = NpcManager.getInstance().GetNpcPos(npcid);		
			GameObject mainroleObj = RoleManager.getInstance().GetMainRoleObj();
			mainroleObj.GetComponent<RoleUpdate>().ShowNpcTalk(npcid);	
			mainroleObj.GetComponent<RoleUpdate>().MoveRole(npcpos, 1, true, 0);
		}
	}

	public void SetFqRwBut(bool show)
	{
		if(fqrwTrans != null)
		{
			fqrwTrans.gameObject.SetActive(show);
		}
	}

}
