/*
 * Advances an NPC task dialogue one step per TaskEvent, showing the next line and link text from
 * TaskManager in the NpcTalk label; index holds the step. For a task not yet received, running out
 * of lines sends 551 with the task id and closes the dialogue. For a received task, step 2 shows
 * the reply line and step 3 sends 553.
 */
using UnityEngine;
public class NpcTalkUpdate : MonoBehaviour
{
	public int taskid;
	public bool receive;
	private UILabel npctalklabel;
	public int index=0;
	public int npcid;
	
	private void Start()
	{	
		GameObject temp=GameObject.Find("NpcTalk");
		npctalklabel=temp.GetComponent<UILabel>();
	}
	
	private void TaskEvent()
	{
		string talktext=string.Empty;
		string linkname=string.Empty;
		UIManager.ClearGridlist("NpcTalkEvent");
		Transform tmptrans=transform.FindChild("linktext");
		if(receive)
		{
			// A received task at step 0 shows a reminder and jumps index to 4, so the next event
			// falls to the final else branch and closes the dialogue.
			if(index==0)
			{
				index=4;
				npctalklabel.text="你还没有去吗?";
			}	
			else if(index==2)
			{
				TaskManager.getInstance().GetTaskNpcTalk(taskid,3,ref talktext,ref linkname);
				if(talktext!=string.Empty&&linkname!=string.Empty&&talktext!="\r"&&linkname!="\r")
				{
					index++;
					npctalklabel.text=talktext;
					tmptrans.gameObject.GetComponent<UILabel>().text=linkname;					
				}
			}
			else if(index==3)
			{
				SocketSend.SendDataToServer("d%d",553,taskid);//向服务器发送收到信息			
				NpcManager.getInstance().CloseNpcTalk();
			}
			else
			{
				NpcManager.getInstance().CloseNpcTalk();
			}			
		}
		else
		{
			TaskManager.getInstance().GetTaskNpcTalk(taskid,index,ref talktext,ref linkname);
			if(talktext!=string.Empty&&linkname!=string.Empty)
			{	
				
				index++;						
				npctalklabel.text=talktext;
				tmptrans.gameObject.GetComponent<UILabel>().text=linkname;
			}
			else
			{
				if(!receive)
				{
					SocketSend.SendDataToServer("d%d",551,taskid);			//在线领取						
				}					
				NpcManager.getInstance().CloseNpcTalk();
			}	
		}
		
		
		
	}
	
	private void ShopEvent()
	{
	}
	
	private void NextNpcTaskTalk()
	{
		if(!TaskManager.getInstance().GetifHaveTask(npcid))
		{
			NpcManager.getInstance().CloseNpcTalk();			
		}		
	}
	private void ZMEvent()
	{
	}
	
	private void RandomShopEvent()
	{
		NpcManager.getInstance().CloseNpcTalk();
		RandomShopManager.getInstance().LoadRandomShopUI();
	}
}
