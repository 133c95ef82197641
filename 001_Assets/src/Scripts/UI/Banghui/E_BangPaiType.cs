//帮派职位 (ItemBhMenuUpdate.PromoteFBz 任命副帮主)
public enum E_BangPaiType { ENum_BpPro_YuanLao = 4 }
