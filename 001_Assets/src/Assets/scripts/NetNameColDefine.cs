//任务/引导协议
public enum NetNameColDefine
{
	TASK_SOCKET_CREATE = CommandID.TASK_RECEIVE,	//接任务
	NPC_TASK = CommandID.TASK_RECORD,				//交任务
	NEW_HAND_TEST = CommandID.NEWBIE_GUIDE			//新手引导
}
