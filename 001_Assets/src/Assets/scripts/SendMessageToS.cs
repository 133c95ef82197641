//地图协议
public class SendMessageToS
{
	public enum Net_GameServer
	{
		SERVER_MAPMOVE = CommandID.ROLE_INOUTSCENE,			//进入地图
		SERVER_MAPUP = CommandID.FIGHT_MERGERPLAY,			//扫荡
		SERVER_ZONE_REFZONE = CommandID.ELITDUPLICATE_RECORD	//刷新精英副本
	}
}
