//装备
public class EquipEntityManager
{
	/// <summary>
	/// Slot numbers 1 to 6 are set explicitly in the order weapon, helmet, necklace, armor, ring,
	/// boot, so none of them is 0.
	/// </summary>
	public enum EquipPos { EquipPos_Weapon = 1, EquipPos_Helmet = 2, EquipPos_Necklace = 3, EquipPos_Armor = 4, EquipPos_Ring = 5, EquipPos_Boot = 6 }
	//初始装备id, 武器加职业 (同 OneKeyDress.GetRecommandEquip)
	public enum EquipID { EquipID_WEAPON = 100110, EquipID_Head = 100101, EquipID_Shoulder = 100102, EquipID_Cloth = 100103, EquipID_Belt = 100104, EquipID_Boot = 100105 }
	public enum EquipSort { Sort_0 = 0, Sort_1 = 1, Sort_6 = 6, Sort_7 = 7 }	//装备位 1..6
}
