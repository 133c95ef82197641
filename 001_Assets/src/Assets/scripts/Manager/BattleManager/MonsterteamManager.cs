/*
 * Keeps monster team definitions loaded one table row at a time. Each row gives a team id, a name
 * and up to nine monster ids from the columns p_0 to p_8. Lookups by team id return that list or
 * name, or an empty value for unknown ids.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MonsterteamManager : MonoBehaviour {
	
	
	
	private struct teamStru{
		public List<int> idlist;
		public string name;
	}
	
	private Hashtable mMteamtable = new Hashtable();
	
	private static MonsterteamManager monsterTeamMgr = new MonsterteamManager();
	
	public static MonsterteamManager getInstance(){
		return monsterTeamMgr;
	}
	
	public void LoadMonsterteamData(string[] headstr,string[] itemstr)
	{
		teamStru teamstarStru = new teamStru();
		List<int> idlist = new List<int>();
		
		int teamid = 0;
		for (int i = 0; i < headstr.Length; i++)
        {
            // A row shorter than the header stops parsing early; a row without an id column is
            // stored under id 0.
            if (i >= itemstr.Length)
            {
                break;
            }

            switch (headstr[i])
            {
            	case "id":
				    teamid = DataManager.getInstance().ConvertToInt(itemstr[i]);
					break;
				case "name":
				    teamstarStru.name = itemstr[i];
					break;
				case "p_0":
				case "p_1":
				case "p_2":
				case "p_3":
				case "p_4":
				case "p_5":
				case "p_6":
				case "p_7":
				case "p_8":
					int mIndex = DataManager.getInstance().ConvertToInt(itemstr[i]);
					idlist.Add(mIndex);
					break;
			}
		}
		teamstarStru.idlist = idlist;
		// A later row with the same id replaces the earlier one.
		mMteamtable[teamid] = teamstarStru;
	}
	
	public List<int> GetMonsterteamInfo(int teamid)
	{
		List<int> mlist = new List<int>();
		if(mMteamtable[teamid] != null)
		{
			// Returns the stored list itself, so changes by callers alter the table; unknown ids
			// get a fresh empty list.
			mlist = ((teamStru)mMteamtable[teamid]).idlist;
		}
		
		return mlist;
	}
	
	public string getTeamName(int id){
		string mName =string.Empty;
		if(mMteamtable[id] != null){
			mName = ((teamStru)mMteamtable[id]).name;
		}
		return mName;
	}
}
