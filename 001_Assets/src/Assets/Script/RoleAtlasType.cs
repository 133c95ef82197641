//角色图集 (1:70 2:80 3:200 4:322)
public enum RoleAtlasType { SMALL = 1, NORMAL = 2, BIG1 = 3, FULLBODYHUGE = 4 }
