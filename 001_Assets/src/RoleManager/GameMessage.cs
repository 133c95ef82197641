//角色协议
public enum GameMessage
{
	CS_CHG_SCENE = CommandID.ROLE_INOUTSCENE,			//换地图
	CS_MOVE = CommandID.ROLE_MOVE,						//移动
	CS_PYBLE_ROLE_EH = CommandID.DUPLICATE_MAGICALPOWER,	//装备技能 (同 StTipsUpdate 的 585)
	CS_LIVEH_ACT = CommandID.XYHD_MOVEROOM				//蟠桃园房间内移动
}
