/*
 * Holds sound effect rows keyed by id, loaded one table row at a time. Lookups return the bundle
 * name and the loop value, or an empty string and -1 for ids not loaded. MusicEffectUpdate uses
 * them to choose which bundle to play.
 */
using UnityEngine;
using System.Collections.Generic;

public class MusicEffectManager {
	
	public struct EffectStru{
		public int ID;				//编号
		public string Name;			//名称
		public int Loop; 			//是否循环
		public string Desc; 		//存储位置
	}
	
	
	private Dictionary<int,EffectStru> mDictionary = new Dictionary<int,EffectStru>();
	private static MusicEffectManager mEffectMgr = new MusicEffectManager();
	
	public static MusicEffectManager getInstance(){
		return mEffectMgr;
	}
	
	
	public void LoadMusicEffectDataFromTableB(string[] headstr,string[] itemstr){
		EffectStru effectstru = new EffectStru();
		for (int i = 0; i < headstr.Length; i++)
        {
            if (i >= itemstr.Length)
            {
                break;
            }

            switch (headstr[i])
            {
            	case "id":
				    effectstru.ID = DataManager.getInstance().ConvertToInt(itemstr[i]);
					break;
				case "sound_eff":
				    effectstru.Name = itemstr[i];
					break;
				case "time":
				    // The "time" column is stored as Loop; MusicEffectUpdate loops the sound only
				    // when it is 1.
				    effectstru.Loop = DataManager.getInstance().ConvertToInt(itemstr[i]);
					break;
				case "desc":
				    effectstru.Desc = itemstr[i];
					break;
			}
		}
		// A row without an id is stored under 0; a repeated id overwrites the earlier row.
		mDictionary[effectstru.ID] = effectstru;
	}
	
	public string getNameByID(int id){
		if(!mDictionary.ContainsKey(id)){
			return string.Empty;
		}
		return mDictionary[id].Name;
	}
	
	public int getDefaultLoopByID(int id){
		if(!mDictionary.ContainsKey(id)){
			return -1;
		}
		return mDictionary[id].Loop;
	}
	
	
}
