/*
 * Runs the chosen action of an NPC task dialogue. tasktype 0 asks the server to accept the task. 1
 * exits a finished task or gives up an unfinished one. 2 submits it and plays a sound. The
 * dialogue closes afterwards whatever the type.
 */
using UnityEngine;

public class AdNpcTalk3 : MonoBehaviour {
	public int taskid = 0;
	public int tasktype = 0;//0 accept,1 give up,2 submit...

	void AcceptTaskEvent(){
		switch(tasktype){
		case 0:
			SocketSend.SendDataToServer("d%d",(int)NetNameColDefine.TASK_SOCKET_CREATE,taskid);
			break;
		case 1:
			if(TaskManager.getInstance().JudgeTaskFinish(taskid)){
				TaskManager.getInstance().TaskButtonDownEvent(taskid,TaskManager.TaskOpen.EXIT);
			}else{
				TaskManager.getInstance().TaskButtonDownEvent(taskid,TaskManager.TaskOpen.GIVEUP);
			}

			break;
		case 2:
			SocketSend.SendDataToServer("d%d",(int)NetNameColDefine.NPC_TASK,taskid);
			TaskManager.getInstance().currFinTaskid = taskid;
			MusicEffectUpdate.PlayOneShotByID(1022);
			break;
		}
		NpcManager.getInstance().CloseNpcTalk(1);
	}
}
