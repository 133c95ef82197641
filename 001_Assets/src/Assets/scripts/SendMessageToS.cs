//地图协议
public class SendMessageToS
{
	public enum Net_GameServer
	{
		SERVER_MAPMOVE = CommandID.ROLE_INOUTSCENE,			//进入地图
		SERVER_MAPUP = CommandID.FIGHT_MERGERPLAY,			//扫荡
		SERVER_ZONE_REFZONE = 29	//刷新精英副本: EliteCopyUpdate 用作确认框类型, AllWndEvent 的 29 发 594 UPDATE_JYDUPLICATE
	}
}
