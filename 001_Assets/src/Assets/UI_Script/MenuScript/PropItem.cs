/*
 * Static lookup tables that map a slot position to a BagItem: type 0 for equipment, 1 for bag
 * props, 2 for buyback and 3 for shop. AddItem replaces whatever is at the position and ChangeItem
 * sets it to null. GetItem returns null for an empty or cleared slot or an unknown type. The
 * tables are shared by every caller because they are static.
 */
using UnityEngine;
using System.Collections;

public class PropItem : MonoBehaviour {

	static Hashtable mPropItemTable = new Hashtable();
	static Hashtable mEquipItemTable = new Hashtable();
	static Hashtable mBuybackTable = new Hashtable();
	static Hashtable mShopTable = new Hashtable();

	public static void AddItem(int type,int newpos,int oldpos,int iconid,string name){
		// An unknown type still builds the BagItem but stores it nowhere.
		BagItem item = new BagItem(newpos,oldpos,iconid,name);
		if(type == 0){
			mEquipItemTable[newpos] = item;
		}else if(type == 1){
			mPropItemTable[newpos] = item;
		}else if(type == 2){
			mBuybackTable[newpos] = item;
		}else if(type == 3){
			mShopTable[newpos] = item;
		}
	}

	//删除装备后调用此方法，防止信息有误
	public static void ChangeItem(int type,int pos){
		if(type == 0){
			mEquipItemTable[pos]= null;
		}else if(type == 1){
			mPropItemTable[pos]= null;
		}else if(type == 2){
			mBuybackTable[pos]= null;
		}else if(type == 3){
			mShopTable[pos]= null;
		}
	}
	public static BagItem GetItem(int type, int newpos)
	{
		BagItem item=null;
		if(type == 0){
			item = (BagItem) mEquipItemTable[newpos];
		}else if(type == 1){
			item = (BagItem) mPropItemTable[newpos];
		}else if(type == 2){
			item = (BagItem) mBuybackTable[newpos];
		}else if(type == 3){
			item = (BagItem) mShopTable[newpos];
		}
		return item;
	
	}
}
