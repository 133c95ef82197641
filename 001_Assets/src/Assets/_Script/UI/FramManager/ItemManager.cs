/*
 * Keeps a static item table, loaded one row at a time from header and value arrays, and a list of
 * ids in the order they were first loaded. Every getter goes through getItemInfoStruct, which
 * falls back to defaults for unknown ids. GetRandomName picks a random loaded id and returns its
 * bag icon name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

//道具管理类(item表)
public class ItemManager : MonoBehaviour
{
	public struct ItemInfoStruct
	{
		public int ID;              //id
		public string name;         //name
		public string Icon;         //icon
		public int type;            //type 道具类型(BagManager.propType)
		public int price;           //value 铜钱价格
		public int Maxpile;         //pile 最大堆叠数
		public int rate;            //rate 元宝单价
		public int duplicate;       //duplicate 掉落副本
		public int make;            //make 可学会的生产技能
		public string misc;         //misc 说明
	}

	private static Hashtable mItemtable = new Hashtable();
	private static List<int> mIdList = new List<int>();

	/// <summary>
	/// 加载道具表
	/// </summary>
	public static void LoadItemDataFromtxt(string[] headstr, string[] itemstr)
	{
		ItemInfoStruct info = new ItemInfoStruct();
		// Defaulting to -1 makes a row without a duplicate column mean that no dungeon drops it.
		info.duplicate = -1;
		for (int i = 0; i < headstr.Length; i++)
		{
			if (i >= itemstr.Length) break;
			switch (headstr[i])
			{
				case "id": info.ID = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "name": info.name = itemstr[i]; break;
				case "icon": info.Icon = itemstr[i]; break;
				case "type": info.type = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "value": info.price = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "pile": info.Maxpile = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "rate": info.rate = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "duplicate": info.duplicate = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "make": info.make = DataManager.getInstance().ConvertToInt(itemstr[i]); break;
				case "misc": info.misc = itemstr[i]; break;
			}
		}
		// The id is appended only on its first load, so the list has no duplicates; reloading an
		// id overwrites its data but keeps its list position.
		if (mItemtable[info.ID] == null)
			mIdList.Add(info.ID);
		mItemtable[info.ID] = info;
	}

	public static ItemInfoStruct getItemInfoStruct(int id)
	{
		// An unknown id gives an empty name and misc, the "Null" icon, duplicate -1 and zero for
		// all numbers.
		ItemInfoStruct info = new ItemInfoStruct();
		info.name = string.Empty;
		info.Icon = "Null";
		info.misc = string.Empty;
		info.duplicate = -1;
		if (mItemtable[id] != null)
			info = (ItemInfoStruct)mItemtable[id];
		return info;
	}

	public static void GetItemInfoByid(int id, ref ItemInfoStruct info)
	{
		info = getItemInfoStruct(id);
	}

	public static string GetItemName(int id)
	{
		return getItemInfoStruct(id).name;
	}

	public static string GetItemIconName(int id)
	{
		return getItemInfoStruct(id).Icon;
	}

	//奖励信息(RewardView)里显示的道具名; 说明见 misc
	public static string GetItemMisc(int id)
	{
		// This returns the item name, not the misc field.
		return GetItemName(id);
	}

	public static int GetItemType(int id)
	{
		return getItemInfoStruct(id).type;
	}

	public static int getItemPrice(int id)
	{
		// The 200000 threshold matches BagManager's equipment check.
		return id < 200000 ? EquipManager.GetEquipPrice(id) : getItemInfoStruct(id).price;//装备的价格在装备表
	}

	public static int getMaxpile(int id)
	{
		return getItemInfoStruct(id).Maxpile;
	}

	//元宝单价
	public static int GetItemRate(int id)
	{
		return getItemInfoStruct(id).rate;
	}

	//掉落该道具的副本, 没有为-1
	public static int getItemDuplicate(int id)
	{
		return getItemInfoStruct(id).duplicate;
	}

	//技能书对应的生产技能
	public static int gerItemMake(int id)
	{
		return getItemInfoStruct(id).make;
	}

	//刷宝转动时随机显示的道具图标
	public static string GetRandomName()
	{
		if (mIdList.Count == 0)
			return "Null";
		// The integer Random.Range excludes its upper bound, so the index runs from 0 to Count-1.
		return IconManager.getInstance().GetbagIconName(mIdList[Random.Range(0, mIdList.Count)]);
	}
}
