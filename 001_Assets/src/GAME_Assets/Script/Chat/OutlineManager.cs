/*
 * Tracks the friend IDs of private messages that arrived while no chat window for that sender was
 * open, and turns them into the bottom-right notice. OutlineChatInfo queues an ID. If that sender
 * has no window, ControlOutlineInfo raises the shared tip flag, which MsgTipUpdate and
 * PrivChatProUpdate read. GetOutlineChattext groups the queued IDs by sender and writes one row
 * per sender into the UI_DynamicText panel. DestoryOutlineid and ClearChatName empty the queue.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.InteropServices;                   //封内存
using System.Net.Sockets;


//离线聊天
public class OutlineManager : MonoBehaviour {
	
	public struct MsgStru{
		public int  id;
		public string sendname;
		public int msgCount;
	};
	/// <summary>
	/// One entry is added per received message, so the same sender ID can appear several times;
	/// GetOutlineChattext counts these duplicates.
	/// </summary>
	private List<int> OutlineChatIDlist = new List<int>();
	public bool tip = false;
	public int Count = 0;
	
	
	private static OutlineManager mOutlineObj = new OutlineManager();
	public static OutlineManager getInstance()
	{
		return mOutlineObj;
	}
	
	public void OutlineChatInfo(int sendchatid)
	{
		OutlineChatIDlist.Add(sendchatid);	//将聊天着的ID加入到频道名字列表中		
		FriendManager.ModifyFriendShine(sendchatid,1);		
		GameObject temp=GameObject.Find("UI_PriChatWnd"+System.Convert.ToString(sendchatid));
		if(!temp)
		{
			ControlOutlineInfo();		//走打开或者修改聊天框的流程				
			
		}
		FriendManager.ControlIconShineByid(sendchatid);
	}
	
	public void ControlOutlineInfo()
	{
		// Proceeds only when integer division of the map id by 10000 gives zero. For example, map
		// 1203 passes and map 20001 returns early.
		if(GlobalObject.gCurrMapId/10000!=0)
		{
			return;
		}
		if(GetIfOutlineChat())													//有离线状态
		{
			if(!GameObject.Find("Buffer_Indicate")&&!GameObject.Find("UI_DynamicText")&&!GameObject.Find("AdUI_HY"))		//并且buff indicate 消失				
			{	
				tip = true;							//启动组件闪烁							
				
			}
		}
	}
	
	public bool GetIfOutlineChat()
	{
		if(OutlineChatIDlist.Count>0)
		{
			return true;
		}
		return false;
	}
	
	public List<int> GetOutlineChatId()
	{
		return OutlineChatIDlist;
	}
	public void DestoryOutlineid(int id)
	{
		if(OutlineChatIDlist.Count>0)
		{
			if(OutlineChatIDlist.Remove(id))
			{
				// Recurses until Remove finds no match, so every copy of the ID is removed, not
				// just the first.
				DestoryOutlineid(id);
			}
		}
	}	
	
	public void ClearChatName()
	{
		OutlineChatIDlist.Clear();
	}
	
	bool inMsgList(int id,ref List<MsgStru> MsgList)
	{
		for(int i=0; i<MsgList.Count; ++i)
		{
			MsgStru msgStru =MsgList[i];
			if(msgStru.id == id)
			{
				// MsgStru is a struct, so the incremented copy must be written back into the list
				// or the count is lost.
				msgStru.msgCount += 1;
				MsgList[i] = msgStru;
				return true;
			}
		}
		return false;
	}
	
	public string GetOutlineChattext()
	{
		List<MsgStru> MsgList = new List<MsgStru>();
		for(int i=0; i<OutlineChatIDlist.Count; ++i)
		{	
			int id=OutlineChatIDlist[i];			
			string sendname=FriendManager.GetFriendName(OutlineChatIDlist[i]);
			if(inMsgList(id,ref MsgList))
			{
				continue;
			}
			
			MsgStru mystru = new MsgStru();
			mystru.id = id;
			mystru.sendname=sendname;
			mystru.msgCount = 1;
			MsgList.Add(mystru);			
		}
		
		Count=MsgList.Count;
		
		GameObject mybuttonobj=GameObject.Find("Button_Friend");
		GameObject mydyobj=GameObject.Find("UI_DynamicText");
		if(mydyobj==null)
		{
			mydyobj=UIManager.AddUIPrefabObj("Anchor_BottomRight","UI_DynamicText");
			mydyobj.transform.localPosition=new Vector3(120,-290,0);
		}
		
		string sendStr=string.Empty;
		
		UIManager.ClearGridlist("Grid",true);
		
		foreach(MsgStru tempstru in MsgList)
		{
			sendStr=string.Empty;
			sendStr+=tempstru.sendname.PadRight(8);
			sendStr+=" [BB00FF]消息[-]"+"("+tempstru.msgCount+")";
			mydyobj.GetComponent<PrivChatProUpdate>().SetText(mybuttonobj.transform.localPosition,sendStr,getInstance().getMsgCount(),tempstru.id);   
		}
		return sendStr;
		
	}
	
	public void ModifyOutlineChatUI()
	{
		GameObject temp=GameObject.Find("UI_DynamicText");
		if(temp)
		{
			if(!OutlineManager.getInstance().GetIfOutlineChat())
			{
				Destroy(temp);
			}
			else
			{
				string str=OutlineManager.getInstance().GetOutlineChattext();
			}
		}
	}
	
	public int getMsgCount()
	{
		return Count;
	}
}
