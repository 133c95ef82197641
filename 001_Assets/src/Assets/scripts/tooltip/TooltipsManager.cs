/*
 * Builds NGUI color-tagged tooltip strings for equipment, items, random-shop goods and bagua
 * entries from the game's data managers; each method only returns text and shows nothing itself.
 */
using UnityEngine;

//tips文字: 装备、道具、商店、卦象
public static class TooltipsManager
{
	//EquipManager.GetEquiptxtValue 的属性序号
	static string[] mPropName = { "", "命中", "格挡", "暴击", "闪避", "生命", "物理攻击", "物理防御", "穿透", "必杀", "法术攻击", "法术防御", "韧性", "破击" };

	//装备tips type:2身上装备 3出售 5商店  wndType:1自己 2他人  partnerid:999主角  showdesc:显示描述
	public static string GetEquipTooltipNam(int equipid, int pos, int type, int wndType, int partnerid, bool showdesc)
	{
		EquipManager.EquipInfoStruct info = EquipManager.getEquipInfo(equipid);
		string str = "[00FFFF]需要等级:[-] " + info.gradeneed;
		if (info.proneed != 0)
		{
			str += "\n[00FFFF]职业:[-] " + FamilyManager.getInstance().GetFamilyName(info.proneed);
		}
		int qhgrade = 0;
		// The strengthen grade is read only for an equipped piece in one's own window; 999 reads
		// the main role's slot and any other id reads the partner's, which may also replace
		// equipid before the stats are read.
		if (type == 2 && wndType == 1 && pos != 0)
		{
			if (partnerid == 999)
			{
				RoleManager.EquipInfoStru equip = new RoleManager.EquipInfoStru();
				RoleManager.getInstance().GetEquipStruByid(pos, ref equip);
				qhgrade = equip.Strengthengrade;
			}
			else
			{
				PartnerManager.GetPartnerEquipid(partnerid, pos, ref equipid, ref qhgrade);
			}
		}
		if (qhgrade > 0)
		{
			str += "\n[FFAA00]强化 +" + qhgrade + "[-]";
		}
		// Starts at 1 because index 0 has no name; only nonzero stats are listed.
		for (int i = 1; i < mPropName.Length; i++)
		{
			int value = EquipManager.GetEquiptxtValue(equipid, i);
			if (value != 0)
			{
				str += "\n" + mPropName[i] + " +" + value;
			}
		}
		if (showdesc && !string.IsNullOrEmpty(info.desc))
		{
			str += "\n[ADADAD]" + info.desc + "[-]";
		}
		return str;
	}

	//道具tips
	public static string getItemTips(int itemid)
	{
		string str = ItemManager.getItemInfoStruct(itemid).misc;
		int pile = ItemManager.getMaxpile(itemid);
		if (pile > 1)
		{
			str += "\n堆叠上限: " + pile;
		}
		return str;
	}

	//随机商店tips showbuy:悬停时提示点击购买 showprice:显示价格
	public static string GetRandomShopTips(int itemid, bool showbuy, bool showprice, int price)
	{
		// Ids below 200000 are shown as equipment with slot 0, so they get no strengthen line; all
		// others are shown as items.
		string str = itemid < 200000 ? GetEquipTooltipNam(itemid, 0, 5, 1, 999, false) : getItemTips(itemid);
		if (showprice && price > 0)
		{
			str += "\n[FFAA00]价格: " + price + "[-]";
		}
		if (showbuy)
		{
			str += "\n[ADADAD]点击购买[-]";
		}
		return str;
	}

	//卦象tips dtype:8背包 9装备 type:1显示出售价格
	public static string GetGxbbTipsText(int bgid, int dtype, int bgpos, int type)
	{
		// Leading newlines are trimmed so the text starts at its first line.
		string str = BaGManager.getInstance().GetControlProp(bgid, dtype, bgpos).TrimStart('\n');
		if (type == 1)
		{
			str += "\n出售价格: " + BaGManager.getInstance().GetSaleBaGuaPrice(bgid);
		}
		return str;
	}
}
