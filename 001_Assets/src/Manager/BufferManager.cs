/*
 * Holds buff definitions and the on-screen buff icons. LoadBuffDataFromtxt fills mBuffdataTable
 * from text rows, and the getter methods read it back, returning defaults for unknown ids. Server
 * updates pass through UpdateNewBuffer into mSituation; once the map is entered, ShowNewBuffer
 * creates, retimes or removes icons in mBufferTable, and InitShowBuffer replays mSituation to
 * rebuild them. BufferShineUpdate animates two further sets on each call: alpha pulsing for
 * mShineObjlist and sliding for mMoveObjTable. Every table is static, so all instances share them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BufferManager : MonoBehaviour
{
    /// <summary>
    /// Keyed by buff id; holds the icon GameObject that ShowNewBuffer created for that buff.
    /// </summary>
    private static Hashtable mBufferTable = new Hashtable();     // 持续显示的BUFFER表
    /// <summary>
    /// Keyed by buff id; holds the latest time value from UpdateNewBuffer, and is kept even while
    /// no map is entered.
    /// </summary>
    private static Hashtable mSituation = new Hashtable();       // 已经开始计算的持续buff，用来断线重连

    private static List<GameObject> mShineObjlist = new List<GameObject>();  // 闪烁一段时间的BUFFER对象列表

    private static Hashtable mMoveObjTable = new Hashtable();    // 移动的buff表
    /// <summary>
    /// Keyed by buffid; holds the BuffStru values from LoadBuffDataFromtxt, and a later row with
    /// the same id replaces the earlier one.
    /// </summary>
    private static Hashtable mBuffdataTable = new Hashtable();    // buff数据表

    /// <summary>
    /// One buff definition row. Each field is filled from the column named in its case in
    /// LoadBuffDataFromtxt; ttype has no column there.
    /// </summary>
    public struct BuffStru
    {
        public int buffid;      // buffID
        public int effectid;
        public int iconid;
        public int type;
        public int ttype;
        public int lifeeffect;

        public int gjadd;
        public int fyadd;
        public int mzadd;
        public int sbadd;
        public int zjadd;

        public int gdadd;
        public int bjadd;
        public int rxadd;
        public int pjadd;
        public int bsadd;
        public int nqadd;
        public int effectid2;
        public int delaytime;

        public string desc;
    }

    /// <summary>
    /// Top-left corner of the icon grid, in the local coordinates of the icons' parent.
    /// </summary>
    private const float posx = -230;
    private const float posy = -20;

    const int maxnum = 100;         // buff最大显示

    /// <summary>
    /// Shared pulse direction for every object in mShineObjlist: false fades out and true fades in.
    /// </summary>
    private static bool show = false;
    private static BufferManager bufferMgr = new BufferManager();

    public static BufferManager getInstance()
    {
        return bufferMgr;
    }

    /// <summary>
    /// headstr holds column names and itemstr holds one row's values at the same indexes. Columns
    /// are read until either array ends and unknown names are skipped. Absent columns stay 0 or
    /// null, and a row with no "id" column is stored under key 0.
    /// </summary>
    public void LoadBuffDataFromtxt(string[] headstr, string[] itemstr)
    {
        BuffStru stru = new BuffStru();

        for (int i = 0; i < headstr.Length; i++)
        {
            if (i >= itemstr.Length)
            {
                break;
            }

            switch (headstr[i])
            {
                case "id":
                    stru.buffid = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "type":
                    stru.type = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "icon":
                    stru.iconid = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "life":
                    stru.lifeeffect = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "attack_rate":
                    stru.gjadd = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "defend_rate":
                    stru.fyadd = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "ap_rate":
                    stru.mzadd = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "dp_rate":
                    stru.sbadd = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "pp_rate":
                    stru.zjadd = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "bp_rate":
                    stru.gdadd = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "crit_rate":
                    stru.bjadd = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "tenacity_rate":
                    stru.rxadd = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "wreck_rate":
                    stru.pjadd = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "slay_rate":
                    stru.bsadd = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;

                case "misc":
                    stru.desc = itemstr[i];
                    break;

                case "effect_id":
                    stru.effectid = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;

                case "effect_id_2":
                    stru.effectid2 = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;

                case "t":
                    stru.delaytime = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
            }
        }

        // The struct is boxed into the Hashtable, so each later read returns a copy.
        mBuffdataTable[stru.buffid] = stru;

    }

    /// <summary>
    /// Returns the stored record, or an all-default record (zeros and a null desc) when buffid is
    /// unknown.
    /// </summary>
    public BuffStru GetBuffDataStru(int buffid)
    {
        BuffStru temp = new BuffStru();

        // Hashtable returns null for a missing key; this method and the getters below detect
        // unknown ids that way.
        if (mBuffdataTable[buffid] != null)
        {
            temp = (BuffStru)mBuffdataTable[buffid];
        }

        return temp;
    }

    public int GetBuffTime(int buffid)
    {
        // Unknown ids give 1, and known ids give the record's ttype.
        int retvalue = 1;

        if (mBuffdataTable[buffid] != null)
        {
            retvalue = ((BuffStru)mBuffdataTable[buffid]).ttype;
        }

        return retvalue;
    }

    /// <summary>
    /// Returns the secondary effect id effectid2 and its delay; for an unknown id, both ref values
    /// keep whatever the caller passed in.
    /// </summary>
    public void GetBuffEffectId(int buffid, ref int effectid, ref int delaytime)
    {
        if (mBuffdataTable[buffid] != null)
        {
            BuffStru stru = (BuffStru)mBuffdataTable[buffid];
            effectid = stru.effectid2;
            delaytime = stru.delaytime;

        }
    }

    /// <summary>
    /// Maps effectid to a pair of sprite names and a direction. effectid / 10 selects the case from
    /// 101 to 112, and effectid % tempnum then equals the last digit. For example, 1011 gives 101
    /// and 1, which yields "tubx" and "gongjx", while 1010 gives 0, which yields "tubs" and
    /// "gongjs". Ids outside these ranges leave all the ref values untouched.
    /// </summary>
    public void GetBuffAddEffect(int buffid, ref string leftname, ref string rightname, ref int movetype)
    {
        if (mBuffdataTable[buffid] != null)
        {
            BuffStru stru = (BuffStru)mBuffdataTable[buffid];

            int tempnum = stru.effectid / 10;

            if (tempnum > 0)
            {
                switch (tempnum)
                {
                    case 101:
                        {
                            movetype = stru.effectid % tempnum;
                            if (movetype == 0)
                            {
                                leftname = "tubs";
                                rightname = "gongjs";
                            }
                            else
                            {
                                leftname = "tubx";
                                rightname = "gongjx";
                            }
                        }
                        break;
                    case 102:
                        {
                            movetype = stru.effectid % tempnum;
                            if (movetype == 0)
                            {
                                leftname = "tubs";
                                rightname = "fangys";
                            }
                            else
                            {
                                leftname = "tubx";
                                rightname = "fangyx";
                            }
                        }
                        break;
                    case 103:
                        {
                            movetype = stru.effectid % tempnum;
                            if (movetype == 0)
                            {
                                leftname = "tubs";
                                rightname = "mingzs";
                            }
                            else
                            {
                                leftname = "tubx";
                                rightname = "mingzx";
                            }
                        }
                        break;
                    case 104:
                        {
                            movetype = stru.effectid % tempnum;
                            if (movetype == 0)
                            {
                                leftname = "tubs";
                                rightname = "duobs";
                            }
                            else
                            {
                                leftname = "tubx";
                                rightname = "duobx";
                            }
                        }
                        break;
                    case 105:
                        {
                            movetype = stru.effectid % tempnum;
                            if (movetype == 0)
                            {
                                leftname = "tubs";
                                rightname = "zhaojs";
                            }
                            else
                            {
                                leftname = "tubx";
                                rightname = "zhaojx";
                            }
                        }
                        break;
                    case 106:
                        {
                            movetype = stru.effectid % tempnum;
                            if (movetype == 0)
                            {
                                leftname = "tubs";
                                rightname = "geds";
                            }
                            else
                            {
                                leftname = "tubx";
                                rightname = "gedx";
                            }
                        }
                        break;
                    case 107:
                        {
                            movetype = stru.effectid % tempnum;
                            if (movetype == 0)
                            {
                                leftname = "tubs";
                                rightname = "baojs";
                            }
                            else
                            {
                                leftname = "tubx";
                                rightname = "baojx";
                            }
                        }
                        break;
                    case 108:
                        {
                            movetype = stru.effectid % tempnum;
                            if (movetype == 0)
                            {
                                leftname = "tubs";
                                rightname = "renxs";
                            }
                            else
                            {
                                leftname = "tubx";
                                rightname = "renxx";
                            }
                        }
                        break;
                    case 109:
                        {
                            movetype = stru.effectid % tempnum;
                            if (movetype == 0)
                            {
                                leftname = "tubs";
                                rightname = "pojs";
                            }
                            else
                            {
                                leftname = "tubx";
                                rightname = "pojx";
                            }
                        }
                        break;
                    case 110:
                        {
                            movetype = stru.effectid % tempnum;
                            if (movetype == 0)
                            {
                                leftname = "tubs";
                                rightname = "biss";
                            }
                            else
                            {
                                leftname = "tubx";
                                rightname = "bisx";
                            }
                        }
                        break;
                    case 111:
                        {
                            movetype = stru.effectid % tempnum;
                            if (movetype == 0)
                            {
                                leftname = "tubs";
                                rightname = "nuqs";
                            }
                            else
                            {
                                leftname = "tubx";
                                rightname = "nuqx";
                            }
                        }
                        break;
                    case 112:
                        {
                            movetype = stru.effectid % tempnum;
                            if (movetype == 0)
                            {
                                leftname = "tubs";
                                rightname = "shengms";
                            }
                            else
                            {
                                leftname = "tubx";
                                rightname = "shengmx";
                            }
                        }
                        break;

                }
            }



        }



    }

    /// <summary>
    /// Each call moves the alpha of every live object in mShineObjlist by 0.02. Because show is
    /// shared, the first object to reach 0 or 1 reverses the direction for the whole list. The
    /// method then advances the sliding buffs.
    /// </summary>
    public void BufferShineUpdate()
    {
        for (int i = 0; i < mShineObjlist.Count; i++ )
        {
            GameObject child = mShineObjlist[i];

            if (child)
            {
                if (!show)
                {
                    // Each object in the list must have a UISprite among its children; the first
                    // one found is the sprite that fades.
                    if (child.GetComponentInChildren<UISprite>().alpha > 0)
                    {
                        child.GetComponentInChildren<UISprite>().alpha -= 0.02f;
                    }
                    else
                    {
                        show = true;
                    }
                }
                else
                {
                    if (child.GetComponentInChildren<UISprite>().alpha < 1)
                    {
                        child.GetComponentInChildren<UISprite>().alpha += 0.02f;
                    }
                    else
                    {
                        show = false;
                    }
                }
            }
        }

        OjbMoveUpdate();
    }

    /// <summary>
    /// Describes one sliding buff: the object that moves, the object it moves relative to, and a
    /// direction code from 1 to 4.
    /// </summary>
    private struct MovebufferStru
    {
        public GameObject movobj;
        public GameObject aimobj;
        public int type;
    }

    /// <summary>
    /// Entries whose aimobj is missing or destroyed are skipped; each of the others takes one step
    /// per call.
    /// </summary>
    private void OjbMoveUpdate()
    {
        foreach (DictionaryEntry kvp in mMoveObjTable)
        {
            MovebufferStru movebuffer = (MovebufferStru)kvp.Value;
            if (movebuffer.aimobj)
            {
                Movebytype(movebuffer.movobj, movebuffer.aimobj.transform.localPosition, movebuffer.type);
            }
        }
    }

    /// <summary>
    /// While the object's localPosition stays at least 50 units from aimpos on the direction's
    /// axis, each call nudges it 0.002 toward the aim with Transform.Translate. After that it is
    /// snapped back 100 units out through SetInitPos, so it loops. Type 1 moves down from above, 2
    /// moves up from below, 3 moves left from the right, and 4 moves right from the left; any other
    /// type does nothing.
    /// </summary>
    private void Movebytype(GameObject bufferobj, Vector3 aimpos, int type)
    {
        if (bufferobj == null)
        {
            return;
        }

        switch (type)
        {
            case 1:
                {
                    if (bufferobj.transform.localPosition.y >= aimpos.y + 50)
                    {
                        // For type 1 with aim y at 0, the object starts at y 100 and creeps down
                        // while y >= 50; once it drops below 50 it returns to 100.
                        bufferobj.transform.Translate(0, -0.002f, 0);
                    }
                    else
                    {
                        SetInitPos(bufferobj, aimpos, type);
                    }
                }
                break;
            case 2:
                {
                    if (bufferobj.transform.localPosition.y <= aimpos.y - 50)
                    {
                        bufferobj.transform.Translate(0, 0.002f, 0);
                    }
                    else
                    {
                        SetInitPos(bufferobj, aimpos, type);
                    }
                }
                break;
            case 3:
                {
                    if (bufferobj.transform.localPosition.x >= aimpos.x + 50)
                    {
                        bufferobj.transform.Translate(-0.002f, 0, 0);
                    }
                    else
                    {
                        SetInitPos(bufferobj, aimpos, type);
                    }
                }
                break;
            case 4:
                {
                    if (bufferobj.transform.localPosition.x <= aimpos.x - 50)
                    {
                        bufferobj.transform.Translate(0.002f, 0, 0);
                    }
                    else
                    {
                        SetInitPos(bufferobj, aimpos, type);
                    }
                }
                break;

        }
    }

    /// <summary>
    /// Places the object 100 units from aimpos on the side given by type, and copies the other two
    /// coordinates from aimpos.
    /// </summary>
    private void SetInitPos(GameObject bufferobj, Vector3 aimpos, int type)
    {
        if (bufferobj == null)
        {
            return;
        }

        switch (type)
        {
            case 1:
                {
                    bufferobj.transform.localPosition = new Vector3(aimpos.x, aimpos.y + 100, aimpos.z);
                }
                break;
            case 2:
                {
                    bufferobj.transform.localPosition = new Vector3(aimpos.x, aimpos.y - 100, aimpos.z);
                }
                break;
            case 3:
                {
                    bufferobj.transform.localPosition = new Vector3(aimpos.x + 100, aimpos.y, aimpos.z);
                }
                break;
            case 4:
                {
                    bufferobj.transform.localPosition = new Vector3(aimpos.x - 100, aimpos.y, aimpos.z);
                }
                break;

        }
    }

    /// <summary>
    /// The object joins the shared pulse in BufferShineUpdate until DeleteBuffer or ClearBufferList
    /// removes it; it must have a UISprite among its children.
    /// </summary>
    public void AddBufferToList(GameObject bufferobj)
    {
        mShineObjlist.Add(bufferobj);
    }

    /// <summary>
    /// Registers a sliding buff under buffername and replaces any entry that has the same name.
    /// With an aimobj, the object is moved to its starting offset at once; without one, it stays
    /// where it is and OjbMoveUpdate skips it.
    /// </summary>
    public void AddMoveBufferToTable(string buffername,GameObject bufferobj, GameObject aimobj=null,int movetype=1)
    {
        MovebufferStru movebuffer;
        movebuffer.movobj = bufferobj;
        movebuffer.aimobj = aimobj;
        movebuffer.type = movetype;

        if (aimobj)
        {
            SetInitPos(bufferobj, aimobj.transform.localPosition, movetype);
        }
        mMoveObjTable[buffername] = movebuffer;
    }

    public void DestroyBuffer(string buffername)
    {
        // An unknown name does nothing.
        if (mMoveObjTable[buffername] != null)
        {
            Destroy(((MovebufferStru)mMoveObjTable[buffername]).movobj);
            mMoveObjTable.Remove(buffername);
        }
    }

    /// <summary>
    /// Takes the object out of the pulse and restores full alpha on its first UISlicedSprite child,
    /// without destroying the object.
    /// </summary>
    public void DeleteBuffer(GameObject bufferobj)
    {
        if (bufferobj)
        {
            bufferobj.GetComponentInChildren<UISlicedSprite>().alpha = 1.0f;

            mShineObjlist.Remove(bufferobj);
        }
        
    }

    /// <summary>
    /// Destroys every shining and sliding object and empties both collections; mBufferTable and
    /// mSituation stay as they are.
    /// </summary>
    public void ClearBufferList()
    {
        for (int i = 0; i < mShineObjlist.Count; i++)
        {
            GameObject currobj = mShineObjlist[i];
            Destroy(currobj);
            currobj = null;
        }

        mShineObjlist.Clear();

        foreach (DictionaryEntry kvp in mMoveObjTable)
        {
            MovebufferStru movebuffer = (MovebufferStru)kvp.Value;
            Destroy(movebuffer.movobj);
            movebuffer.movobj = null;
        }

        mMoveObjTable.Clear();
    }

    // 更新决斗buff
    public void UpdateNewBuffer(int userid, int id, int time)
    {
        // Only the local player's buffs are kept; updates for other users are ignored.
        if (userid != GlobalObject.gMySelfId)
        {
            return;
        }

        // The time is recorded before the map check, so a buff received outside the map is still
        // shown later by InitShowBuffer.
        mSituation[id] = time;

        if (!GlobalObject.gbEnterMap)
        {
            return;
        }

        ShowNewBuffer(id, time);
        RoleManager.getInstance().RefTili();
    }

    /// <summary>
    /// Replays every stored time through ShowNewBuffer, which creates the missing icons and retimes
    /// the existing ones.
    /// </summary>
    public void InitShowBuffer()
    {
        foreach (DictionaryEntry kvp in mSituation)
        {            
            ShowNewBuffer((int)kvp.Key, (int)kvp.Value);
        }
    }

    /// <summary>
    /// This path never shows the party buff.
    /// </summary>
    private void ShowNewBuffer(int id, int time)
    {
        if (id == (int)BufferId.BUFFER_PARTY)
        {
            return;
        }

        // With no icon yet, a new "Adsit_Buffer" prefab is added under the "Role_Info" object,
        // which must exist in the scene.
        if (mBufferTable[id] == null)   //创建
        {
            //get main ui
            GameObject mainui = GameObject.Find("Role_Info");

            GameObject newbuff = UIManager.AddSinglePrefabObj(mainui.transform, "Adsit_Buffer");

            if (newbuff)
            {
                // The slot is taken before the new icon is added to mBufferTable, so the new icon,
                // still at its prefab position, does not count as occupying a slot.
                int currnum = GetFreeBufferSlot();
                mBufferTable[id] = newbuff;

                //设置name、几行几列
                if (currnum < 10)
                {
                    // Only slots 0 to 9, which form two rows of five, get a sprite name and a grid
                    // position; later icons keep the sprite and position they had in the prefab.
                    newbuff.GetComponentInChildren<UISlicedSprite>().spriteName = GetBufferName(id);
                    newbuff.transform.localPosition = GetBufferPos(currnum);
                }

                newbuff.GetComponent<UIBuffUpdate>().id = id;
                newbuff.GetComponent<UIBuffUpdate>().bufferTime = time;
            }

        }
        else  //修改时间
        {
            GameObject tempbuff = (GameObject)mBufferTable[id];

            if (tempbuff != null)
            {
                // A time of 0 or less removes the icon and forgets the buff entirely; a positive
                // time only updates the value the icon holds.
                if (time <= 0)   //销毁
                {
                    Destroy(tempbuff);
                    mBufferTable.Remove(id);
                    mSituation.Remove(id);
                }
                else
                {
                    tempbuff.GetComponent<UIBuffUpdate>().bufferTime = time;
                }
            }
        }
    }

    // 获得buff时间
    public int GetSituationtime(int situid)
    {
        // Returns 0 for buffs that were never reported or have already been removed.
        if (mSituation[situid] != null)
        {
            return (int)mSituation[situid];
        }

        return 0;
    }

    //ui: kill buffer childs
    public void DestroyAllBuffer()
    {
        // Destroys the icons but keeps mSituation, so InitShowBuffer can recreate them. It then
        // asks Unity to unload assets that are no longer referenced.
        foreach (DictionaryEntry kvp in mBufferTable)
        {
            GameObject tempbuff = (GameObject)kvp.Value;
            Destroy(tempbuff);
            tempbuff = null;
        }

        mBufferTable.Clear();
        Resources.UnloadUnusedAssets();
    }

    /// <summary>
    /// Only forgets the table entry; the caller destroys the object itself, as Bufferitem does.
    /// </summary>
    public void DestroyBufferItem(int id)
    {
        mBufferTable.Remove(id);
    }

    /// <summary>
    /// Slots fill rows of five, 40 apart on x and 25 apart downward on y, at z -3. Slot 7 gives x =
    /// -230 + 2 × 40 = -150 and y = -20 - 1 × 25 = -45. The pos &lt; 5 branch yields the same x as
    /// the modulo branch.
    /// </summary>
    private Vector3 GetBufferPos(int pos)
    {
        Vector3 retpos = new Vector3(0, 0, -3);

        if (pos < 5)
        {
            retpos.x = posx + pos * 40;
        }
        else
        {
            retpos.x = posx + (pos % 5) * 40;
        }

        retpos.y = posy - (pos / 5) * 25;

        return retpos;
    }

    /// <summary>
    /// Returns the lowest slot below mBufferTable.Count whose exact grid position no icon occupies,
    /// or Count when all of those slots are taken. For example, icons at slots 0 and 2 give 1, so
    /// freed slots are reused before new ones.
    /// </summary>
    private int GetFreeBufferSlot()
    {
        int slot = 0;
        while (slot < mBufferTable.Count)
        {
            bool used = false;
            foreach (DictionaryEntry kvp in mBufferTable)
            {
                GameObject buff = (GameObject)kvp.Value;
                // An icon that is destroyed but still in the table tests false here, so its slot
                // counts as free.
                if (buff && buff.transform.localPosition == GetBufferPos(slot))
                {
                    used = true;
                    break;
                }
            }
            if (!used)
            {
                break;
            }
            slot++;
        }
        return slot;
    }

    //memo: buff图标名字
    private string GetBufferName(int id)
    {
        // Ids other than the three known buffs give an empty sprite name.
        string currstr = string.Empty;
        if (id == (int)BufferId.BUFFER_PARTY)
        {
            currstr = "D_Icon_TLZ";
        }
        else if (id == (int)BufferId.BUFFER_BLESS)
        {
            currstr = "money";
        }
        else if (id == (int)BufferId.BUFFER_BLESS2)
        {
            currstr = "exp";
        }

        return currstr;
    }

    /// <summary>
    /// Destroys the icon but leaves its id in mBufferTable.
    /// </summary>
    public void DestroyUIBuff(int buffId)
    {
        Destroy((GameObject)mBufferTable[buffId]);
    }
}
