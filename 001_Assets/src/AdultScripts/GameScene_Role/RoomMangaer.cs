/*
 * Turns rows of a text table into RoomInfoStruct records kept in one static Hashtable keyed by
 * room ID. It then answers lookups against that table: the whole record, one of three scene names
 * picked by an index, or the room whose NPC list holds a given NPC id. Each row must be loaded
 * through LoadRoomDataFromtxt before the getters can find it; an unknown id gives a default
 * struct, an empty string or 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RoomManager : MonoBehaviour {

    public struct RoomInfoStruct
    {
        public int ID;
        public string room_a ;
        public string room_b ;
        public string room_c ;
        public string Name;
        public string dltext;
        public List<int> npcid;
    }
    /// <summary>
    /// Shared by every caller through the static field; a later row with the same ID replaces the
    /// earlier one.
    /// </summary>
    private static Hashtable mRoomInfotable = new Hashtable();

    private static RoomManager mRoomMgr = new RoomManager();

    public static RoomManager getInstance()
    {
        return mRoomMgr;
    }
    public void LoadRoomDataFromtxt(string[] headstr, string[] itemstr)
    {
        RoomInfoStruct infostru = new RoomInfoStruct();
        // A fresh list is made for each row, so a room without NPC columns still carries an empty,
        // non-null list.
        infostru.npcid = new List<int>();
        for (int i = 0; i < headstr.Length; i++)
        {
            // A row with fewer fields than headers stops here, and the remaining fields keep their
            // defaults.
            if (i >= itemstr.Length)
            {
                break;
            }
            switch (headstr[i])
            {
                case "id"://ID
                    infostru.ID = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "room_a"://准备场景
                    infostru.room_a = itemstr[i];
                    break;
                case "room_b"://动画
                    infostru.room_b = itemstr[i];
                    break;
                case "room_c"://战斗场景
                    infostru.room_c = itemstr[i];
                    break;
                case "name"://地图名称
                    infostru.Name = itemstr[i];
                    break;
                case "elite_duplicate":
                    infostru.dltext = itemstr[i];
                    break;
                // Each of the 22 NPC columns appends its value in header order; repeated ids are
                // kept.
                case "npc_0":
                case "npc_1":
                case "npc_2":
                case "npc_3":
                case "npc_4":
                case "npc_5":
                case "npc_6":
                case "npc_7":
                case "npc_8":
                case "npc_9":
                case "npc_10":
                case "npc_11":
                case "npc_12":
                case "npc_13":
                case "npc_14":
                case "npc_15":
                case "npc_16":
                case "npc_17":
                case "npc_18":
                case "npc_19":
                case "npc_20":
                case "npc_21":
                    int npcid2 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    infostru.npcid.Add(npcid2);
                    break;
            }
        }
        // A row with no id column is stored under key 0.
        mRoomInfotable[infostru.ID] = infostru;
    }

    public RoomInfoStruct GetRoomInfoStru(int id)
    {
        RoomInfoStruct mStru = new RoomInfoStruct();
        // The Hashtable indexer yields null for an absent key, so a missing room returns a default
        // struct whose strings and npcid list are null.
        if (mRoomInfotable[id]!=null)
        {
            mStru = (RoomInfoStruct)mRoomInfotable[id];
        }
        return mStru;
    }
    public string GetMainRoom(int id , int sort)
    {
        string str=string.Empty;
        RoomInfoStruct mStru = new RoomInfoStruct();
        if (mRoomInfotable[id] != null)
        {
            mStru = (RoomInfoStruct)mRoomInfotable[id];
            Debug.Log("地图名" + mStru.Name);
            // 0 gives room_a, 1 gives room_b and 2 gives room_c; any other sort leaves the empty
            // string.
            switch (sort)
            {
                case 0:
                    str = mStru.room_a;
                    break;
                case 1:
                    str = mStru.room_b;
                    break;
                case 2:
                    str =mStru.room_c;
                    break;

            }
        }
        Debug.Log("地图数据长度" + mRoomInfotable.Count);
        return str;
    }
    public int GetNpcSceneid(int npcid)
    {
        int sceneid = 0;
        // The break ends only the inner loop, so when an NPC is listed in several rooms the last
        // room enumerated wins, and Hashtable order is not defined; 0 is returned when no room
        // lists the NPC.
        foreach (DictionaryEntry kv in mRoomInfotable)
        {
            RoomInfoStruct stru = (RoomInfoStruct)kv.Value;
            List<int> idlist = stru.npcid;
            for (int i = 0; i < idlist.Count; i++)
			{
                if (npcid == idlist[i])
                {
                    sceneid = (int)kv.Key;
                    break;
                }
			}			
        }
        return sceneid;
    }
}
