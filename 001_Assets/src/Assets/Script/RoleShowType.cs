//角色显示图 (同 RoleAtlasType)
public enum RoleShowType { FULLBODYHUGE = 4 }
