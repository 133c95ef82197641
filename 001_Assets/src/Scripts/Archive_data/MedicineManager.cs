/*
 * Keeps the medicine table parsed from text rows and answers lookups on it.
 * LoadMedicineDataFromtxt turns each header and value row into a MedicineStruct stored in a static
 * Hashtable by id, and the getters read single fields by id, most returning 0, an empty string or
 * "Null" when the id is unknown. GetidBytype combines this table with ScJnManager data to decide
 * how many medicines of one type to list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;

public class MedicineManager : MonoBehaviour {
	
	/// <summary>
	/// mat_n pairs with num_n for slots 1 to 5, read by slot number through getMatId and getNum.
	/// </summary>
	public struct MedicineStruct {
		public int id;
		public int type;
		public string icon;
		public int need_level;
		public int price;
		public int max_amount;
		public int grade;
		public int efficacy;
		public int mat_1;
		public int num_1;
		public int mat_2;
		public int num_2;
		public int mat_3;
		public int num_3;
		public int mat_4;
		public int num_4;
		public int mat_5;
		public int num_5;
		public string name;
		public string desc;
		public string funtion;
	}
	
	/// <summary>
	/// The shared instance reads one static table, so every instance sees the same data.
	/// </summary>
	private static MedicineManager mMedicineManager=new MedicineManager();
	private static Hashtable mMedicineTable=new Hashtable();
	public static MedicineManager getInstance(){
		return mMedicineManager;
	}
	
	/// <summary>
	/// Loads one medicine row from the text table.
	/// </summary>
	/// <param name="headstr">Column names.</param>
	/// <param name="itemstr">Row values.</param>
	public void LoadMedicineDataFromtxt(string[] headstr,string[] itemstr){
		// Columns match values by index up to the shorter array; "value" fills price, "med_type"
		// type, "med_class" grade and "misc" desc, and max_amount and efficacy have no column so
		// stay 0. A repeated id replaces the earlier row.
		MedicineStruct mStruct=new MedicineStruct();
		for(int i=0;i<headstr.Length;i++){
			if(i>=itemstr.Length){
				break;
			}
			switch(headstr[i]){
			case "id":
				mStruct.id=DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "name":
				mStruct.name=itemstr[i];
				break;
			case "icon":
				mStruct.icon=itemstr[i];
				break;
			case "need_level":
				mStruct.need_level=DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "value":
				mStruct.price=DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "med_type":
				mStruct.type=DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "med_class":
				mStruct.grade=DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "mat_1":
				mStruct.mat_1=DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "num_1":
				mStruct.num_1=DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "mat_2":
				mStruct.mat_2=DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "num_2":
				mStruct.num_2=DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "mat_3":
				mStruct.mat_3=DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "num_3":
				mStruct.num_3=DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "mat_4":
				mStruct.mat_4=DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "num_4":
				mStruct.num_4=DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "mat_5":
				mStruct.mat_5=DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "num_5":
				mStruct.num_5=DataManager.getInstance().ConvertToInt(itemstr[i]);
				break;
			case "misc":
				mStruct.desc=itemstr[i];
				break;
			case "function":
				mStruct.funtion=itemstr[i];
				break;
			}
		}
		mMedicineTable[mStruct.id]=mStruct;
	}
	
	public string getLDName(int id){
		string name=string.Empty;
		if(mMedicineTable[id]!=null){
			name=((MedicineManager.MedicineStruct)mMedicineTable[id]).name;
		}
		return name;
	}
	
	public int getMatId(int id,int sort){
		// Sort 1 to 5 selects a slot and any other sort gives 0; the entry is cast directly, so
		// the id must already be loaded.
		MedicineStruct mDate=(MedicineStruct)mMedicineTable[id];
		switch(sort){
		case 1:return mDate.mat_1;
		case 2:return mDate.mat_2;
		case 3:return mDate.mat_3;
		case 4:return mDate.mat_4;
		case 5:return mDate.mat_5;
		default:
			return 0;
		}
	}
	
	public int getNum(int id,int sort){
		// Same slot selection as getMatId, returning the paired count.
		MedicineStruct mDate=(MedicineStruct)mMedicineTable[id];
		switch(sort){
		case 1:return mDate.num_1;
		case 2:return mDate.num_2;
		case 3:return mDate.num_3;
		case 4:return mDate.num_4;
		case 5:return mDate.num_5;
		default:
			return 0;
		}
	}
	
	public MedicineStruct GetDyInfo(int id)
	{
		MedicineStruct mDate=new MedicineStruct();
		if(mMedicineTable[id]!=null){
			mDate=(MedicineStruct)mMedicineTable[id];
		}
		return mDate;
	}
	
	public string GetDyName(int id)
	{
		string _Name=string.Empty;
		if(mMedicineTable[id]!=null){
			_Name=((MedicineManager.MedicineStruct)mMedicineTable[id]).name;
		}
		return _Name;
	}
	public int GetDyPrice(int id)
	{
		int price=0;
		if(mMedicineTable[id]!=null){
			price=((MedicineManager.MedicineStruct)mMedicineTable[id]).price;
		}
		return price;
	}

	public List<int>GetidBytype(int type){
		List <int>mlist=new List<int>();
		// Collects ids whose stored type equals type - 1, e.g. GetidBytype(1) picks med_type 0, in
		// the Hashtable's enumeration order.
		IDictionaryEnumerator myEnu=mMedicineTable.GetEnumerator();
		while(myEnu.MoveNext()){
			MedicineStruct mData=(MedicineStruct)myEnu.Entry.Value;
			if(mData.type==type-1){
				mlist.Add((int)myEnu.Key);
			}
		}
		// mMaxCount ends as the index of the last id whose ScJn data is in use, then one more is
		// added if the list has it: with 5 ids and entries 1 and 2 in use it becomes 3 and ids 0
		// to 3 are returned. With none in use only the first id is returned; an empty list gives
		// an empty result.
		int mMaxCount=-1;
		for(int i=0;i<mlist.Count;i++){
			int bh=ScJnManager.getInstance().GetScJnData(mlist[i]).bh;
			bool isuse=ScJnManager.getInstance().getDyIfUse(bh);
			mMaxCount=isuse==true?i:mMaxCount;
		}
		mMaxCount=mlist.Count>mMaxCount+1?mMaxCount+1:mMaxCount;
		List <int>needlist=new List<int>();
		for(int i=0;i<=mMaxCount;i++){
			needlist.Add(mlist[i]);
		}
		return needlist;
	}
	
	public int GetDyGrade(int dyid)
	{
		int grade=0;
		if(mMedicineTable[dyid]!=null){
			grade=((MedicineManager.MedicineStruct)mMedicineTable[dyid]).grade;
		}
		return grade;
	}
	public int GetDyType(int dyid){
		int type=0;
		if(mMedicineTable[dyid]!=null){
			type=((MedicineManager.MedicineStruct)mMedicineTable[dyid]).type;
		}
		return type;
	}
	public string GetDyIcon(int dyid)
	{
		// An unknown id gives the literal string "Null" rather than an empty string.
		string _AnimationName="Null";
		if(mMedicineTable[dyid]!=null){
			_AnimationName=((MedicineManager.MedicineStruct)mMedicineTable[dyid]).icon;
		}
		return _AnimationName;
	}
}
