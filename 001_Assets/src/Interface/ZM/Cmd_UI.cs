//伙伴/活动界面协议
public enum Cmd_UI
{
	CMD_BARGAIN_PARTNER = CommandID.ROLE_GETPARNER,				//招募伙伴
	CMD_SET_PARTNER_PARTNER_BATTLE = CommandID.ROLE_PARNERINOUT,	//出战/休息
	LEIJITOP = CommandID.ACTIVITY_CJS								//冲级赛
}
