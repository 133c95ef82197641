//持续buff id (BUFFER_PARTY 即体力buff, RoleManager.MainRolePhyPower 取 1)
public enum BufferId { BUFFER_PARTY = 1, BUFFER_BLESS = 2, BUFFER_BLESS2 = 3 }
