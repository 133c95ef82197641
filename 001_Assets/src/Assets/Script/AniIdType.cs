//角色动作表现 (ChangeRoleAni, 仙缘升级时发 561 2)
public enum AniIdType { WAIT = 0, SITDOWN = 1, LEVELUP_EFFECT = 2 }
