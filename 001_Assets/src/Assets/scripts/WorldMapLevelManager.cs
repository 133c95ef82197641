//世界地图
public class WorldMapLevelManager
{
	public enum MapId { WordMap_ID = 11 }	//主城, 同 OpenFightOver 回到的地图
}
