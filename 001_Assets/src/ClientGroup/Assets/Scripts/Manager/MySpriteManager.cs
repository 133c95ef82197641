/*
 * Parses one data-table row into a sprite id and height, which are kept in a private Hashtable.
 * GetSpriteHeight does not read that table; it asks the role, NPC or monster manager, chosen by id
 * range.
 */
using UnityEngine;
using System.Collections;
public class MySpriteManager : MonoBehaviour {
    private static MySpriteManager spriteMgr = new MySpriteManager();
    private Hashtable mSpritetable = new Hashtable();
    public static MySpriteManager getInstance()
    {
        return spriteMgr;
    }

    public void LoadSpriteDataFromtxt(string[] headstr, string[] itemstr)
    {
        int spriteid = 0;
        int height = 0;

        // Headers and cells are paired by index, so anything past the shorter array is ignored, as
        // are columns other than id and height.
        for (int i = 0; i < headstr.Length; ++i)
        {
            if (i >= itemstr.Length)
            {
                break;
            }
            switch (headstr[i])
            {
                case "id":
                    spriteid = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "height":
                    height = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
            }
        }
        // A row whose id converts to 0 is not stored, and a repeated id overwrites the earlier
        // height.
        if (spriteid != 0)
        {
            mSpritetable[spriteid] = height;
        }
    }

    public float GetSpriteHeight(int id)
    {
        //height:0.25
        float spriteheight = 0.25f;
        // Example: id 50 goes to RoleManager, 500 to NpcManager and 5000 to MonsterManager. An id
        // of 10000 or more returns the 0.25 default untouched.
        if (id < 100)
        {
            //role
            RoleManager.getInstance().GetHeight(id, ref spriteheight);
        }
        else if (id < 1000)
        {
            //npc
            NpcManager.getInstance().GetHeight(id, ref spriteheight);
        }
        else if (id < 10000)
        {
            //monster
            MonsterManager.getInstatce().GetHeight(id, ref spriteheight);
        }

        return spriteheight;
    }
}
