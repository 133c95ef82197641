//伙伴显示图 (PartnerManager.GetAtlasName 4:322)
public enum PartnerShowType { FULLBODYHUGE = 4 }
