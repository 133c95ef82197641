//查看玩家菜单协议
public enum ProtoIndexes
{
	S_OPEN_ROLEINFO = CommandID.ROLE_CHECKOTHER,	//查看
	S_CHALLENGE = CommandID.JJC_CHALLENGE,		//切磋
	S_ADD_FRIEND = CommandID.UI_ADDFRIEND		//加好友/黑名单
}
