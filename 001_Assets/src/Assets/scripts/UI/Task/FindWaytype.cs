//寻路类型 (AutoFindWayManager: 0自动寻路 1寻路npc)
public enum FindWaytype { DUPLICATION = 0, TASK = 1 }
