//帮派职位权限 (BanghuiManager.GetMemberProfession: 5帮主 4副帮主 1帮众)
public enum E_BangPaiPower { enBpPowrStd_Bz = 5 }
