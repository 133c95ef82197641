/*
 * Holds one pending movement target for the main role. SetifFindWay records the target and raises
 * FindWay, and StartFindWay acts on it. npc id 9999 sends a duplicate-entry request for
 * DuplicatedId and clears FindWay. npc id 99999 moves the role to the transmit position. Any other
 * id walks the role to that NPC.
 */
using UnityEngine;

public class AutoFindWayManager : MonoBehaviour {

	/// <summary>
	/// The type and npc id are static, so they are shared by all instances, while FindWay and
	/// DuplicatedId belong to the single instance that getInstance returns.
	/// </summary>
	private static int mtype = 0; 
	private static int mNpcid = 0;
	
	private static int mTransPos = 99999;
	
	private static AutoFindWayManager autofwayMgr = new AutoFindWayManager(); 
	
	public static AutoFindWayManager getInstance()
	{
		return autofwayMgr;
	}
	
	public bool FindWay
	{
		get;set;
	}
	
	public int DuplicatedId
	{
		get;
		set;
	}
	public int SrcWndId;
	
	public void SetifFindWay(int type,int npcid = 0, int duplicateid = 0)
	{
		//type = 0 为自动寻路 1-为自动寻路npc 
		if(npcid != 0)
		{
			// Any nonzero npc id gets a click marker at that NPC's position, including the
			// sentinel 9999.
			Vector3 npcpos = NpcManager.getInstance().GetNpcPos(npcid);
			ClickFloorManager.getInstatnce().LoadClickEffect(npcpos,"choiceNpc",true);
		}
		FindWay = true;
		mtype = type;
		mNpcid = npcid;
		DuplicatedId = duplicateid;
	}
	
	public void StartFindWay()
	{
		if(FindWay)
		{
			GameObject rolemain = RoleManager.getInstance().GetMainRoleObj();
			if(mNpcid == 9999)
			{
				SocketSend.SendDataToServer("d%d%d%d",(int)COM_TAG.COM_ENTERDUPLICATE_REQ, DuplicatedId , -10 ,-4);
				FindWay = false;
				return;
			}
			else if(mNpcid == 99999)
			{
				rolemain.GetComponent<RoleUpdate>().SetToTransmitPosmove();
			}
			else
			{
				if(mtype == 1)
					rolemain.GetComponent<RoleUpdate>().ShowNpcTalk(mNpcid);
				
				Vector3 pos = NpcManager.getInstance().GetNpcPos(mNpcid);
				// The target is set 0.2 below the NPC, and its z is recomputed from that y so the
				// role's depth matches its height on screen.
				pos.y -= 0.2f;
				pos.z = AllObjBaseClass.GetRolePosZ(pos.y);
				rolemain.GetComponent<RoleUpdate>().MoveRole(pos,1,true,0);
			}
		}
	}
}
