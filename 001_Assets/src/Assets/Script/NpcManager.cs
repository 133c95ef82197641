/*
 * Keeps the NPC table loaded from text rows, places NPCs in the scene, and drives the NPC talk and
 * task windows. Rows parsed by LoadNpcDataFromtxt fill mNpcDataTable, and ModifyNpcTaskInfo
 * attaches task entries to them. CreateNpcLayout fills slot positions, and LoadSceneNpc turns each
 * slot into a scene object: the loaded asset through LoadNpcAsset, or a default placeholder.
 * CreateNpcTaskIcon reads each NPC's task entries and TaskManager to pick a head icon and record a
 * 0/1/2 state in mNpcStatetable, and that state later picks the text the talk window shows.
 * ShowNpcTalk classifies the NPC's tasks and opens a window held in npcWndObj, with mTalkNpcId
 * naming its NPC; the talk helpers that follow read these two fields, so a window must be opened
 * before they are called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Text.RegularExpressions;

public class NpcManager : MonoBehaviour
{
    /// <summary>
    /// One NPC row. It is a value type, so a copy read out of mNpcDataTable must be stored back
    /// after changes, as ModifyNpcTaskInfo does. Tasktable maps task id to TaskStruct and stays
    /// null until a task is attached; SaleEquipid stays null unless the row had a shop column.
    /// </summary>
    public struct NpcInfoStruct
    {
        public int ID;
        public int Icon;
        public int type;
        public string Name;
        public string Talktxt;
        public string acctxt;
        public string fintxt;
        public string Misctxt;
        public List<int> SaleEquipid;
        public Hashtable Tasktable;
        public string icon_80;
        public string atlas_322;
        public string icon_322;
        /// <summary>
        /// Stored in thousandths; GetHeight divides by 1000.
        /// </summary>
        public int height;
    }
    
    /// <summary>
    /// Task entry kept in an NPC's Tasktable. npctype decides how CreateNpcTaskIcon and
    /// AcceptTaskNpc treat the task on this NPC, with values 1, 2 and 3 handled there; a tasktype
    /// of 2 gets a tinted name in the task list.
    /// </summary>
    public struct TaskStruct
    {
        public int taskid;
        public string name;
        public int tasktype;
        public int needgrade;
        public int lasttask;
        public int npctype;
        public int rewardexp;
        public int rewardcopper;
        public int taskstate;

        public string  talk1;
        public string  answer1;
        public string  talk2;
        public string  answer2;
        public string  talk3;
        public string  answer3;
        public string  talk4;
        public string  answer4;
    }

    /// <summary>
    /// Placement of one NPC in a layout slot. The x position comes from posx, while y and z are
    /// computed at placement from npchight and GetRolePosZ.
    /// </summary>
    private struct SceneNpcStru
    {
        public int id;
        public int type;
        public float posx;
        public int posz;
    }
    /// <summary>
    /// NPC whose talk window is open, or 0 when none is. DiffStateHandle sets it, CloseNpcTalk
    /// clears it, and the text and portrait helpers read it.
    /// </summary>
    private int mTalkNpcId = 0;
    private int startpos;
    private int currlines;
    private static Dictionary<string, int> cj;
    private int linesdis = 15;

    /// <summary>
    /// Head icon objects keyed by NPC id; AddIconRes destroys the previous one before storing a new
    /// one.
    /// </summary>
    Hashtable mNpcIconObjTable = new Hashtable();
    /// <summary>
    /// Guide objects keyed by NPC id, registered through AddGuideIcon; UpdateNpcNameUI keeps their
    /// x on the NPC.
    /// </summary>
    Hashtable mNpcDriectTable = new Hashtable();
    /// <summary>
    /// Scene object per NPC id: the placeholder from CreateDefaultNpc, later replaced by the loaded
    /// asset in LoadNpcAsset.
    /// </summary>
    Hashtable mNpcObjTable = new Hashtable();
    /// <summary>
    /// Parsed NpcInfoStruct rows keyed by ID; DeleteAllSceneNpc leaves this table intact.
    /// </summary>
    Hashtable mNpcDataTable = new Hashtable();
    /// <summary>
    /// Layout slot index (0, 1, 2 …) mapped to SceneNpcStru; CreateNpcLayout rebuilds it.
    /// </summary>
    Hashtable mNpcLayouttable = new Hashtable();
    /// <summary>
    /// Per-NPC talk state set by CreateNpcTaskIcon. GetTalkText maps 0 to the dialogue text, 1 to
    /// the accept text and 2 to the finish text.
    /// </summary>
    Hashtable mNpcStatetable = new Hashtable();

    /// <summary>
    /// Current talk window. The load methods replace it, and most UI helpers look up its children
    /// by name.
    /// </summary>
    private GameObject npcWndObj = null;

    public NpcManager()
    {
    }

    /// <summary>
    /// Single shared instance; callers reach all the tables through getInstance.
    /// </summary>
    private static NpcManager npcMgr = new NpcManager();
    public static NpcManager getInstance()
    {
        return npcMgr;
    }

    /// <summary>
    /// headstr names each column and itemstr holds one row's values in the same order. A row
    /// shorter than the header stops at its last value, and unknown column names are ignored. The
    /// finished struct is stored under its ID, so a repeated ID replaces the earlier row and a row
    /// without an id column lands under 0.
    /// </summary>
    public void LoadNpcDataFromtxt(string[] headstr, string[] itemstr)
    {
        NpcInfoStruct curInfo = new NpcInfoStruct();
        for (int i = 0; i < headstr.Length; i++)
        {
            if (i >= itemstr.Length)
                break;
            switch (headstr[i])
            {
                case "id":
                    curInfo.ID = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "name":
                    curInfo.Name = itemstr[i];
                    break;
                case "icon":
                    curInfo.Icon = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "type":
                    curInfo.type = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
                case "dialogue":
                    curInfo.Talktxt = itemstr[i];
                    break;
                case "accept_task":
                    curInfo.acctxt = itemstr[i];
                    break;
                case "finish_task":
                    curInfo.fintxt = itemstr[i];
                    break;
                case "misc":
                    curInfo.Misctxt = itemstr[i];
                    break;
                case "icon_80":
                    curInfo.icon_80 = itemstr[i];
                    break;
                case "atlas_322":
                    curInfo.atlas_322 = itemstr[i];
                    break;
                case "icon_322":
                    curInfo.icon_322 = itemstr[i];
                    break;
                // Semicolon-separated ids. Entries that convert to 0 are dropped, so "101;0;205"
                // gives [101, 205].
                case "shop":
                    curInfo.SaleEquipid = new List<int>();
                    string textstr = itemstr[i];
                    string[] equidarr = Regex.Split(textstr, ";", RegexOptions.IgnoreCase);
                    for (int k = 0; k < equidarr.Length; k++)
                    {
                        int curEquipId = DataManager.getInstance().ConvertToInt(equidarr[k]);
                        if (curEquipId != 0)
                        {
                            curInfo.SaleEquipid.Add(curEquipId);
                        }
                    }
                    break;
                case "height":
                    curInfo.height = DataManager.getInstance().ConvertToInt(itemstr[i]);
                    break;
            }
        }
        mNpcDataTable[curInfo.ID] = curInfo;
    }

    /// <summary>
    /// Fills the atlas and sprite names for one NPC when type is 4. Any other type, or an unknown
    /// id, leaves both ref arguments as the caller set them.
    /// </summary>
    public void GetAtlasName(int id, int type, ref string AtlasName, ref string IconName)
    {
        if (mNpcDataTable[id] != null)
        {
            NpcInfoStruct Info = (NpcInfoStruct)mNpcDataTable[id];

            switch (type)
            {
                case 4:
                    {
                        AtlasName = Info.atlas_322;
                        IconName = Info.icon_322;
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Converts the stored height from thousandths to scene units: 1500 gives 1.5. An unknown id
    /// leaves height unchanged.
    /// </summary>
    public void GetHeight(int id,ref float height)
    {
        if (mNpcDataTable[id] != null)
        {
            NpcInfoStruct Info = (NpcInfoStruct)mNpcDataTable[id];
            height = Info.height;
            height = height / 1000f;
        }
    }

    /// <summary>
    /// Attaches or replaces a task entry on an NPC, keyed by taskid. The incoming npctype is kept
    /// only when it is 3; any other value is overwritten by the npctype argument. Unknown NPC ids
    /// are ignored.
    /// </summary>
    public void ModifyNpcTaskInfo(int npcid, int npctype, TaskStruct taskstru)
    {
        if (mNpcDataTable[npcid] != null)
        {
            NpcInfoStruct curInfo = (NpcInfoStruct)mNpcDataTable[npcid];
            // The first task creates the table. Because NpcInfoStruct is a value type, the new
            // reference reaches mNpcDataTable only through the write-back below.
            if (curInfo.Tasktable == null)
            {
                curInfo.Tasktable = new Hashtable();
            }

            if (taskstru.npctype != 3)
            {
                taskstru.npctype = npctype;
            }
            curInfo.Tasktable[taskstru.taskid] = taskstru;
            // Without this store, the table created above would be lost with the local copy.
            mNpcDataTable[npcid] = curInfo;
        }
    }

    /// <summary>
    /// Never returns null. An unknown id yields a default struct with ID 0, Icon 0 and null
    /// strings.
    /// </summary>
    public NpcInfoStruct GetNpcDataStru(int npcid)
    {
        NpcInfoStruct curInfo = new NpcInfoStruct();
        if (mNpcDataTable[npcid] != null)
            curInfo = (NpcInfoStruct)mNpcDataTable[npcid];
        return curInfo;
    }

    /// <summary>
    /// Keeps only digits and commas, so "12a,3b" becomes "12,3"; an empty input gives an empty
    /// string.
    /// </summary>
    private string GetridofChar(string idstr)
    {
        string curidstr = string.Empty;
        for (int i = 0; i < idstr.Length; i++)
        {
            if (idstr[i] >= '0' && idstr[i] <= '9' || idstr[i] == ',')
                curidstr += idstr[i];
        }
        return curidstr;
    }

    /// <summary>
    /// Instantiates one object for each layout slot that holds a nonzero id. It uses the cached
    /// "npc_&lt;icon&gt;.unity3d" asset when LoadingManager has it and the default placeholder
    /// otherwise. Maps with an id above 10000 get no NPCs.
    /// </summary>
    public void LoadSceneNpc()
    {
        if (GlobalObject.gCurrMapId > 10000)
        {
            return;
        }
        foreach (DictionaryEntry layer in mNpcLayouttable)
        {
            SceneNpcStru curnpcstru = (SceneNpcStru)layer.Value;
            if (curnpcstru.id != 0)
            {
                NpcInfoStruct Info = GetNpcDataStru(curnpcstru.id);
                int IconId = Info.Icon;
                string filename = "npc_" + IconId + ".unity3d";
                object asset = LoadingManager.getInstance().GetResObj(filename);

                if (asset != null)
                {
                    // The slot key is passed rather than the NPC id, because LoadNpcAsset reads
                    // the position from the layout.
                    LoadNpcAsset(filename, (int)layer.Key);
                }
                else
                {
                    CreateDefaultNpc(curnpcstru.id, curnpcstru.posx, curnpcstru.posz);
                }
            }
        }
    }

    /// <summary>
    /// Common y for every placed NPC; z is then derived from it through GetRolePosZ.
    /// </summary>
    float npchight = 0.1f;
    /// <summary>
    /// Builds a placeholder NPC from the Ad_NpcDefault resource, registers it under its id, and
    /// attaches a name label and a task icon.
    /// </summary>
    private void CreateDefaultNpc(int npcId,float posX,int posY)
    {
        // 创建Npc
        GameObject newRole = (GameObject)GameObject.Instantiate(Resources.Load("Ad_NpcDefault"), Vector3.zero, Quaternion.identity);
        if (newRole != null)
        {
            // 计算人物摆放位置
            float posZ = AllObjBaseClass.GetRolePosZ(npchight);
            newRole.transform.position = new Vector3(posX, npchight, posZ);
            newRole.transform.localScale = new Vector3(0.218f, 0.376f, 1f);
            newRole.tag = "Npctag";
            // The object name carries the NPC id as text.
            newRole.name = Convert.ToString(npcId);
            mNpcObjTable[npcId] = newRole;
            NpcInfoStruct Info = GetNpcDataStru(npcId);
            // NPCs of type 2 get a second line appended to their name.
            string npcname = Info.type == 2 ? Info.Name + "\n(随机商店)" : Info.Name;
            GameObject nameObj = AllObjBaseClass.CreateSceneRoleName(npcname, newRole.transform.position, npcId);
            nameObj.transform.parent = newRole.transform;
            CreateNpcTaskIcon(npcId);
        }
    }

    /// <summary>
    /// Replaces the NPC in layout slot pos with the loaded asset. Guide children are moved off the
    /// old object before it is destroyed, and the name label and task icon are then rebuilt for the
    /// new object. An empty slot or a missing asset does nothing.
    /// </summary>
    public void LoadNpcAsset(string filename, int pos)
    {
        if (mNpcLayouttable[pos] == null)
        {
            return;
        }
        SceneNpcStru curnpcstru = (SceneNpcStru)mNpcLayouttable[pos];
        float posX = curnpcstru.posx;
        int npcId = curnpcstru.id;

        object asset = LoadingManager.getInstance().GetResObj(filename);
        if (asset != null)
        {
            GameObject npcObject = (GameObject)GameObject.Instantiate((GameObject)asset);
            if (npcObject != null)
            {
                // Each child's PackedSprite is given the scene camera found by the name Camera.
                for (int i = 0; i < npcObject.transform.childCount; i++)
                {
                    Transform item = npcObject.transform.GetChild(i);
                    item.GetComponent<PackedSprite>().RenderCamera = GameObject.Find("Camera").camera;
                }
                float resRatio = ControlPlatform.GetResolutionRatio();
                // Scale follows the platform resolution ratio in x and y only.
                npcObject.transform.localScale = new Vector3(resRatio, resRatio, 1f);
                ObjManager.getInstance().AddShadowToObj(npcObject, 1);
                float posZ = AllObjBaseClass.GetRolePosZ(npchight);
                npcObject.transform.position = new Vector3(posX, npchight, posZ);
                npcObject.tag = "Npctag";
                // Adds a collider on the NPC body: centred 0.2 up, 0.2 wide and 1.0 tall.
                BoxCollider boxCollider = npcObject.AddComponent<BoxCollider>() as BoxCollider;
                boxCollider.center = new Vector3(0.0f, 0.2f);
                boxCollider.size = new Vector3(0.2f, 1.0f, 0.1f);
                npcObject.name = Convert.ToString(npcId);
                // Must run before the Destroy below, because destroying the placeholder first
                // would take its guide children with it.
                LoadNpcGuide(npcObject, (GameObject)mNpcObjTable[npcId]);
                GameObject.Destroy((GameObject)mNpcObjTable[npcId]);
                mNpcObjTable[npcId] = npcObject;
                Vector3 namepos = npcObject.transform.position;
                NpcInfoStruct Info = GetNpcDataStru(npcId);

                string npcname = Info.type == 2 ? Info.Name + "\n(随机商店)" : Info.Name;
                GameObject nameobj = AllObjBaseClass.CreateSceneRoleName(npcname, namepos, npcId);
                nameobj.transform.parent = npcObject.transform;
                // Zeroing the local z keeps the label on the NPC's own depth plane after
                // parenting.
                Vector3 temppos = nameobj.transform.localPosition;
                temppos.z = 0f;
                nameobj.transform.localPosition = temppos;
                CreateNpcTaskIcon(npcId);
            }
        }
    }

    /// <summary>
    /// Moves the AdUI_XsDownDirect and AdUI_GuideText children, when present, from srcobj to
    /// newnpcobj. A null srcobj, as when no placeholder existed, does nothing.
    /// </summary>
    private void LoadNpcGuide(GameObject newnpcobj, GameObject srcobj)
    {
        if (srcobj == null)
        {
            return;
        }
        Transform temptrans = srcobj.transform.FindChild("AdUI_XsDownDirect");
        if (temptrans != null)
        {
            temptrans.parent = newnpcobj.transform;
        }
        temptrans = srcobj.transform.FindChild("AdUI_GuideText");
        if (temptrans != null)
        {
            temptrans.parent = newnpcobj.transform;
        }
    }

    /// <summary>
    /// Maps each occupied layout slot to "npc_&lt;icon&gt;"; NPCs with icon 0 are left out.
    /// </summary>
    public Hashtable GetSceneAllNpc()
    {
        Hashtable Npctab = new Hashtable();
        foreach (DictionaryEntry layer in mNpcLayouttable)
        {
            SceneNpcStru curnpcstru = (SceneNpcStru)layer.Value;
            if (curnpcstru.id != 0)
            {
                int pos = (int)layer.Key;
                NpcInfoStruct Info = GetNpcDataStru(curnpcstru.id);
                int iconid = Info.Icon;
                if (iconid != 0)
                {
                    Npctab[pos] = "npc_" + iconid;
                }
            }
        }
        return Npctab;
    }

    /// <summary>
    /// Replaces the whole layout with the given NPC ids in order, keyed 0, 1, 2 and so on. x starts
    /// at -1.5 and steps by 0.3, so three NPCs sit at -1.5, -1.2 and -0.9, all with posz -2.
    /// </summary>
    public void CreateNpcLayout(int copyid, params int[] npcid)
    {
        float posx = -1.5f;
        int posz = -2;
        int layeridx = 0;
        mNpcLayouttable.Clear();
        for (int i = 0; i < npcid.Length; i++)
        {
            SceneNpcStru Info;
            Info = new SceneNpcStru();
            Info.id = npcid[i];
            Info.posx = posx;
            Info.posz = posz;
            mNpcLayouttable[layeridx] = Info;
            layeridx += 1;
            posx = posx + 0.3f;
        }
    }

    /// <summary>
    /// Opens the talk window for an NPC. A second call for the NPC whose window is already open
    /// does nothing, and any other open window is closed first. retushow suppresses the window when
    /// the NPC has no task to show.
    /// </summary>
    public void ShowNpcTalk(int npcId,bool retushow = false)
    {
        if (npcWndObj && mTalkNpcId == npcId)
        {
            return;
        }
        CloseNpcTalk();

        int tasktype = 0;
        List<int> taskState = new List<int>();
        List<int> taskTidList = new List<int>();
        // Fills parallel lists of task ids and states for DiffStateHandle: 1 acceptable, 2
        // accepted, 3 accepted with JudgeTaskFinish true.
        GetNpcDhType(npcId, ref tasktype, ref taskState, ref taskTidList);

        DiffStateHandle(retushow, npcId, taskState, taskTidList);
    }

    /// <summary>
    /// Chooses the window from the value GetMaxNum returns for statelist. With no tasks, it shows
    /// nothing when retushow is set, the function-button window for an NPC with a nonzero type, or
    /// the plain dialogue otherwise. State 1 opens a task list for several tasks or the dialogue
    /// sequence for one. State 2 opens a list for several tasks, or else the function window or the
    /// accept text. State 3 opens the reward window with the finish text.
    /// </summary>
    private void DiffStateHandle(bool retushow,int npcid, List<int> statelist,List<int> idlist)
    {
        int npcfuntype = GetNpcFunBut(npcid);
        // Set before any window is built, because the text and portrait helpers read it.
        mTalkNpcId = npcid;

        if (idlist.Count <= 0 || statelist.Count <= 0)
        {
            if (retushow)
            {
                return;
            }
            if (npcfuntype != 0)
            {
                LoadRwDhMainWnd(npcid, 0);
            }
            else
            {
                LoadRwDh2(npcid, 0);
            }
            return;
        }

        int pos = 0;
        // pos comes back from GetMaxNum and is used below to index idlist, so the two lists must
        // stay parallel.
        int maxnum = DataManager.getInstance().GetMaxNum(statelist, ref pos);
        switch (maxnum)
        {
            case 1:
                if (idlist.Count > 1)  //任务大于1   
                {
                    LoadRwDhMainWnd(npcid, 1);
                }
                else
                {
                    getInstance().LoadTalkUI2(idlist[0], 0);
                }
                break;
            case 2:
                if (idlist.Count > 1)
                {
                    LoadRwDhMainWnd(npcid, 1);
                }
                else
                {
                    if (npcfuntype != 0)
                    {
                        LoadRwDhMainWnd(npcid, 0);
                    }
                    else
                    {
                        LoadRwDh2(npcid, 1);
                    }
                }
                break;
            case 3:
                string talktext = GetTalkText(npcid, 2);
                // A task id of 0 opens nothing.
                int tempid = idlist[pos];
                if (tempid != 0)
                {
                    LoadTaskRewardUI(tempid,talktext, 2);
                }
                break;
        }
    }

    /// <summary>
    /// Opens AdUI_RWDH and fills in the NPC text and portrait. It then adds the function button
    /// and, when showtaskitem is nonzero, the task rows.
    /// </summary>
    private void LoadRwDhMainWnd(int npcid, int showtaskitem = 0)
    {
        npcWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_RWDH", "Button_Close", true, string.Empty);
        if (npcWndObj)
        {
            SetNpcTalkText();
            NpcTaskEvent(npcid, showtaskitem);
        }
    }

    /// <summary>
    /// Opens AdUI_RWDH2 as a single speech. The mask is hidden, the NPC's text for talktype (0
    /// dialogue, 1 accept, 2 finish) is shown under its coloured name, and the player portrait is
    /// blanked.
    /// </summary>
    private void LoadRwDh2(int npcid, int talktype = 0)
    {
        npcWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_RWDH2", "Button_Close", true, string.Empty);
        Transform temptrans = npcWndObj.transform.FindChild("MaskTexture");
        temptrans.gameObject.SetActive(false);
        string taklktext = GetTalkText(npcid, talktype);
        // The bracketed hex code and [-] are NGUI colour markup around the name.
        string npctalk = "[FFAA00]" + GetName(npcid) + ":[-]\n" + taklktext;
        temptrans = npcWndObj.transform.FindChild("Talktext");
        temptrans.GetComponent<UILabel>().text = npctalk;
        int iconid = GetNpcDataStru(npcid).Icon;

        string icon_322 = IconManager.getInstance().GetTalk322Icon(iconid, 2);
        temptrans = npcWndObj.transform.FindChild("NpcIcon");
        AtlasManager.getInstance().SetAtlasIcon(temptrans, iconid, 4, 1);

        temptrans = npcWndObj.transform.FindChild("RoleIcon");
        temptrans.GetComponent<UISprite>().spriteName = "Null";
    }

    /// <summary>
    /// Returns the NPC's type, which selects the function button for values 1 to 4. Returns 0 for
    /// unknown ids.
    /// </summary>
    private int GetNpcFunBut(int npcid)
    {
        int type = 0;
        if (mNpcDataTable[npcid] != null)
        {
            NpcInfoStruct Info = (NpcInfoStruct)mNpcDataTable[npcid];
            Hashtable curtask = Info.Tasktable;
            type = Info.type;
        }
        return type;
    }

    /// <summary>
    /// Walks the NPC's tasks in ascending id order, skipping finished ones and those above the main
    /// role's grade, and records every nonzero state from GetTaskstate. A main-line task (type 0)
    /// with a state wins outright: the lists are cleared to hold only it, and the walk stops. For
    /// example, ids 5 (side, state 1) and 8 (main, state 2) end as [8] and [2]. The lists are
    /// appended to, and an unknown NPC or one without tasks leaves them untouched.
    /// </summary>
    public void GetNpcDhType(int npcid, ref int tasktype, ref List<int> statelist, ref List<int> idlist)
    {
        if (mNpcDataTable[npcid] != null)
        {
            NpcInfoStruct Info = (NpcInfoStruct)mNpcDataTable[npcid];
            Hashtable curtask = Info.Tasktable;
            if (curtask == null)
            {
                return;
            }
            // 玩家已接任务
            List<int> receivetaskid = new List<int>();
            List<string> receivetaskname = new List<string>();
            TaskManager.getInstance().GetReceiveTaskid(ref receivetaskid, ref receivetaskname);

            // 从小到大排序
            ArrayList tasksort = new ArrayList(curtask.Keys);
            tasksort.Sort();
            int mygrade = 1;
            RoleManager.RoleInfoStruct minfo = RoleManager.getInstance().GetMainRoleInfo();
            mygrade = minfo.Grade;
            foreach (int taskid in tasksort)
            {
                // 完成过的任务不再显示
                bool finish = TaskManager.getInstance().GetTaskFinish(taskid);
                if (finish)
                    continue;
                // 任务等级条件满足
                int taskdgrade = 0;
                TaskManager.TaskInfoStruct taskinfo = TaskManager.getInstance().GetTaskInfoStru(taskid);
                taskdgrade = taskinfo.grade;
                if (taskdgrade > mygrade)
                    continue;
                // 任务类型 0-主线 1-等级支线 2-势力支线 11-师门支线
                TaskManager.TaskInfoStruct _taskstru = TaskManager.getInstance().GetTaskInfoStru(taskid);
                // tasktype is set by every task examined with type 0, 1, 2 or 11, so the last one
                // seen decides it; tasks of other types add nothing.
                switch (_taskstru.type)
                {
                    case 0:
                        tasktype = 0;
                        int n = GetTaskstate(taskid, receivetaskid);
                        if (n != 0)
                        {
                            statelist.Clear();
                            idlist.Clear();
                            idlist.Add(taskid);
                            statelist.Add(n);
                            return;
                        }
                        break;
                    case 1:
                    case 2:
                        tasktype = 1;
                        int m = GetTaskstate(taskid, receivetaskid);
                        if (m != 0)
                        {
                            idlist.Add(taskid);
                            statelist.Add(m);
                        }
                        break;
                    case 11:
                        tasktype = 11;
                        int p = GetTaskstate(taskid, receivetaskid);
                        if (p != 0)
                        {
                            idlist.Add(taskid);
                            statelist.Add(p);
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Returns 1 when TaskManager reports the task can be received. Otherwise it returns 3 or 2
    /// when the task is in the accepted list and JudgeTaskFinish is true or false, or 0 when it is
    /// not. The receivable check runs first, so it wins when both could apply.
    /// </summary>
    private int GetTaskstate(int taskid, List<int> receivetaskid)
    {
        // 可接
        bool flaginfo = TaskManager.getInstance().GetTaskifReceive(taskid);
        if (flaginfo)
        {
            return 1;
        }

        // 已接
        for (int i = 0; i < receivetaskid.Count; i++)
        {
            if (receivetaskid[i] == taskid)
            {
                bool flaginfo2 = TaskManager.getInstance().JudgeTaskFinish(taskid);
                if (flaginfo2)
                {
                    return 3;
                }
                else
                {
                    return 2;
                }
            }
        }

        return 0;
    }

    /// <summary>
    /// Adds the rows of the open AdUI_RWDH window. A function button chosen by the NPC's type comes
    /// first; then, when type is nonzero, one row per task follows in ascending id order. An id of
    /// 0 or an empty data table returns early.
    /// </summary>
    public void NpcTaskEvent(int npcid, int type = 0)
    {
        if (npcid == 0)
        {
            return;
        }
        if (mNpcDataTable.Count <= 0)
        {
            return;
        }
        NpcInfoStruct Info = (NpcInfoStruct)mNpcDataTable[npcid];
        // Function buttons use row types 8 to 11 for NPC types 1 to 4, which keeps them apart from
        // the task row types 0 to 2 set by AddTaskName.
        if (Info.type == 1)
        {
            SetTalkButtonName("招募", 8, npcid);
        }
        else if(Info.type == 2)
        {
            SetTalkButtonName("随机商店", 9, npcid);
        }
        else if(Info.type == 3)
        {
            SetTalkButtonName("商店", 10, npcid);
        }
        else if (Info.type == 4)
        {
            SetTalkButtonName("新手激活码", 11, npcid);
        }
        if (type == 0)
        {
            return;
        }
        Hashtable Tasktable = Info.Tasktable;
        if (Tasktable != null)
        {
            List<int> receivetaskid = new List<int>();
            List<string> receivetaskname = new List<string>();
            TaskManager.getInstance().GetReceiveTaskid(ref receivetaskid, ref receivetaskname);

            ArrayList tasksort = new ArrayList(Tasktable.Keys);
            tasksort.Sort();
            foreach (int taskid in tasksort)
            {
                TaskStruct Info2 = (TaskStruct)Tasktable[taskid];
                string txtname = Info2.name;
                // Names of tasktype 2 entries are tinted with colour markup.
                if (Info2.tasktype == 2)
                {
                    txtname = "[FFDB00]" + Info2.name + "[-]";
                }
                AcceptTaskNpc(npcid,Info2.taskid, txtname,receivetaskid,receivetaskname,Info2.npctype);
            }
        }
    }

    /// <summary>
    /// Adds one function-button row named "1". Its AdNpcTaskUpdate receives the NPC id in its
    /// taskid field and the button type in tasktype. Does nothing without an open window.
    /// </summary>
    private void SetTalkButtonName(string text,int buttontype,int npcid)
    {
        if (npcWndObj == null)
        {
            return;
        }
        Transform temptrans = npcWndObj.transform.FindChild("AdItem_RWDH1");
        // Adds the list container to the window when it is not there yet.
        if (temptrans == null)
        {
            UIManager.AddDownloadPrefabObj(npcWndObj.transform, "AdItem_RWDH1");
        }
        GameObject downloaditem = UIManager.AddSinglePrefabObj("NpcTasklistGrid", "AdItem_Tasklist");
        if (downloaditem != null)
        {
            Transform selecttrans = downloaditem.transform.FindChild("weixuanzhong");
            selecttrans.GetComponent<AdNpcTaskUpdate>().taskid = npcid;
            selecttrans.GetComponent<AdNpcTaskUpdate>().tasktype = buttontype;
            downloaditem.GetComponentInChildren<UILabel>().text = text;
            downloaditem.name = "1";
        }
    }

    /// <summary>
    /// Adds the rows a task earns on this NPC. Acceptable tasks are listed unless npctype is 2. An
    /// accepted task is listed as accepted when npctype is 1, and as completed only once finished
    /// when npctype is 2. For other values, JudgeTaskFinish decides between completed and accepted.
    /// Rows get type 0, 1 or 2 for acceptable, accepted or completed.
    /// </summary>
    private void AcceptTaskNpc(int npcid, int taskid, string taskname, List<int> receivetaskid, List<string> receivetaskname,int npctype = 3)
    {
        // 可接
        if (npctype != 2  && TaskManager.getInstance().GetTaskifReceive(taskid))
        {
            AddTaskName(taskid, "[FEFFFF]" + taskname + "(可接)" + "[-]", 0);
        }

        // 已接
        for (int i = 0; i < receivetaskid.Count; i++)
        {
            if (receivetaskid[i] == taskid)
            {
                if (npctype == 1)
                {
                    AddTaskName(receivetaskid[i], "[DDD509]" + taskname + "(已接)" + "[-]", 1);
                }
                else if (npctype == 2)
                {
                    bool flaginfo = TaskManager.getInstance().JudgeTaskFinish(taskid);
                    if (flaginfo)
                    {
                        AddTaskName(taskid, "[2DF104]" + taskname + "(已完成)" + "[-]", 2);
                    }
                }
                else
                {
                    bool flaginfo2 = TaskManager.getInstance().JudgeTaskFinish(taskid);
                    if (flaginfo2)
                    {
                        AddTaskName(taskid, "[2DF104]" + taskname + "(已完成)" + "[-]", 2);
                    }
                    else
                    {
                        AddTaskName(receivetaskid[i], "[DDD509]" + taskname + "(已接)" + "[-]", 1);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Appends one task row to the grid, and the row's AdNpcTaskUpdate receives taskid and type.
    /// The row is named "3" for accepted and "2" for completed, and keeps the prefab name
    /// otherwise. Does nothing without an open window.
    /// </summary>
    public void AddTaskName(int taskid, string tasktext, int type = 0)
    {
        if (npcWndObj == null)
        {
            return;
        }
        Transform temptrans = npcWndObj.transform.FindChild("AdItem_RWDH1");
        if (temptrans == null)
        {
            UIManager.AddDownloadPrefabObj(npcWndObj.transform, "AdItem_RWDH1");
        }
        GameObject downloaditem = UIManager.AddSinglePrefabObj("NpcTasklistGrid", "AdItem_Tasklist");
        if (downloaditem != null)
        {
            Transform tempptrans = downloaditem.transform.FindChild("weixuanzhong/bg1");
            tempptrans.GetComponent<UISprite>().spriteName = "B_panel_xuanx";


            Transform selecttrans = downloaditem.transform.FindChild("weixuanzhong");
            selecttrans.GetComponent<AdNpcTaskUpdate>().taskid = taskid;
            selecttrans.GetComponent<AdNpcTaskUpdate>().tasktype = type;
            downloaditem.GetComponentInChildren<UILabel>().text = tasktext;
            if (type == 1)
            {
                downloaditem.name = "3";
            }
            else if (type == 2)
            {
                downloaditem.name = "2";
            }
            
            // Tells the parent UIGrid to lay out its rows again on its next update, so the new row
            // takes its place.
            downloaditem.transform.parent.GetComponent<UIGrid>().repositionNow = true;
        }
    }

    public void LoadNpcTalkText(int taskid, int sort)
    {
        string cmytalk = TaskManager.getInstance().GetNpcTaskTalk(taskid, sort);
        string nexttalk = TaskManager.getInstance().GetNpcTaskTalk(taskid, sort+1);
        if (nexttalk == string.Empty)
        {
            LoadTaskRewardUI(taskid, cmytalk);
        }
        else
        {
            string newtxt = string.Empty;
            if (sort % 2 == 1)
            {
                newtxt = "[FFAA00]" + GetName(mTalkNpcId) + ":[-]\n" + cmytalk;
                SetTalkIcon();
            }
            else
            {
                newtxt = "[00FFFF]" + RoleManager.getInstance().GetMainRoleName() + ":[-]\n" + cmytalk;
                SetTalkIcon(1);
            }
            Transform temptrans = npcWndObj.transform.FindChild("Talktext");
            temptrans.GetComponent<UILabel>().text = newtxt;
        }
    }

    /// <summary>
    /// Rebuilds npcWndObj as AdUI_RWDH with the NPC's speech and portrait plus an AdItem_RWDH3
    /// reward panel. tasktype goes to AdNpcTalk3 and sets the button label. Experience and copper
    /// come from TaskManager, and the other two amounts are passed 0, which hides them.
    /// </summary>
    private void LoadTaskRewardUI(int taskid,string talktext,int tasktype = 0)
    {
        if (npcWndObj != null)
        {
            // The old window is removed from UIManager's record and destroyed before the new one
            // is created.
            UIManager.DestroyCurrWnd(npcWndObj.name, true);
            GameObject.Destroy(npcWndObj);
            npcWndObj = null;
        }
        npcWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_RWDH", "Button_Close", true, string.Empty);
        Transform temptrans = npcWndObj.transform.FindChild("NPCtalk");
        temptrans.GetComponent<UILabel>().text = "[FFAA00]" + GetName(mTalkNpcId) + ":[-]\n" + talktext;

        temptrans = npcWndObj.transform.FindChild("NpcIcon");
        int tempicon = GetNpcDataStru(mTalkNpcId).Icon;
        AtlasManager.getInstance().SetAtlasIcon(temptrans, tempicon, 4, 1);

        GameObject newassit = UIManager.AddSinglePrefabObj(npcWndObj.transform, "AdItem_RWDH3");
        newassit.GetComponent<AdNpcTalk3>().tasktype = tasktype;
        newassit.GetComponent<AdNpcTalk3>().taskid = taskid;
        SetRecTaskButName(newassit.transform, tasktype);
        TaskManager.TaskInfoStruct curTaskInfo = TaskManager.getInstance().GetTaskInfoStru(taskid);
        SetRewardShuz(curTaskInfo.rewardexp, newassit.transform, "exp");
        SetRewardShuz(curTaskInfo.rewardcopper, newassit.transform, "tongq");
        SetRewardShuz(0, newassit.transform, "liq");
        SetRewardShuz(0, newassit.transform, "yuanb");
        List<int> rewardlist = TaskManager.getInstance().GetTaskRewardlist(taskid);
        SetRewardIcon(rewardlist, newassit.transform);
    }

    /// <summary>
    /// Fills the five reward slots Icon1 to Icon5 in list order. Slots past the list's end are
    /// hidden, and entries beyond the fifth are not shown.
    /// </summary>
    private void SetRewardIcon(List<int> rewardlist,Transform objtrans)
    {
        for (int i = 0; i < 5; i++)
        {
            if (rewardlist.Count > i)
            {
                SetRewardItem(rewardlist[i], objtrans, i + 1);
            }
            else
            {
                SetRewardItem(0,objtrans,i+1);
            }
        }
    }

    /// <summary>
    /// Sets the accept button label for tasktype 0, 1 or 2; other values keep the prefab's text.
    /// </summary>
    private void SetRecTaskButName(Transform ptrans,int tasktype)
    {
        Transform temptrans = ptrans.Find("Button_AcTask/wenzi");
        switch (tasktype)
        {
            case 0:
                temptrans.GetComponent<UILabel>().text = "接受任务";
                break;
            case 1:
                temptrans.GetComponent<UILabel>().text = "前往";
                break;
            case 2:
                temptrans.GetComponent<UILabel>().text = "完成任务";
                break;
        }
    }

    /// <summary>
    /// An amount of zero hides its entry under jiangli; any other value is written as text.
    /// </summary>
    private void SetRewardShuz(int shuz,Transform ptrans,string cwndname)
    {
        Transform temptrans = ptrans.FindChild("jiangli/" + cwndname);
        if (shuz != 0)
        {
            temptrans.GetComponentInChildren<UILabel>().text = string.Empty + shuz;
        }
        else
        {
            temptrans.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Resolves the icon by id range. Ids strictly between 400000 and 500000 use MedicineManager,
    /// and ids below 200000 use EquipManager. All others, including 400000 and 500000 themselves,
    /// use ItemManager. An itemid of 0 hides the slot.
    /// </summary>
    private void SetRewardItem(int itemid, Transform ptrans,int sort)
    {
        Transform temptrans = ptrans.FindChild("jiangli/Icon" + sort);
        if (itemid != 0)
        {
            string iconid = string.Empty;
            if (itemid < 500000 && itemid > 400000)
            {
                iconid = MedicineManager.getInstance().GetDyIcon(itemid);
            }
            else if (itemid < 200000)
            {
                iconid = EquipManager.getEquipInfo(itemid).icon;
            }
            else
            {
                iconid = ItemManager.getItemInfoStruct(itemid).Icon;
            }

            Transform _trans = temptrans.FindChild("Icon");
            _trans.GetComponent<UISprite>().spriteName = iconid;
        }
        else
        {
            temptrans.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// type 0 shows the NPC portrait and blanks the role's. Any other value shows the main role's
    /// portrait, keyed as profession * 10 + sex (profession 2 and sex 1 give 21), and blanks the
    /// NPC's.
    /// </summary>
    private void SetTalkIcon(int type = 0)
    {
        Transform npcicon = npcWndObj.transform.FindChild("NpcIcon");
        Transform boyicon = npcWndObj.transform.FindChild("RoleIcon");
        string iconname = string.Empty;
        if (type == 0)
        {
            int _iconid = GetNpcDataStru(mTalkNpcId).Icon;
            AtlasManager.getInstance().SetAtlasIcon(npcicon, _iconid, 4, 1);
            boyicon.GetComponent<UISprite>().spriteName = "Null";
        }
        else
        {
            int profession = RoleManager.getInstance().GetMyRoleSchool();
            int sex = RoleManager.getInstance().GetMainRoleSex();
            AtlasManager.getInstance().SetAtlasIcon(boyicon, profession * 10 + sex, 4, 0);
            npcicon.GetComponent<UISprite>().spriteName = "Null";
        }
    }

    public void LoadTalkUI2(int taskid,int type=0)
    {
        if (npcWndObj != null)
        {
            UIManager.DestroyCurrWnd(npcWndObj.name, true);
            GameObject.Destroy(npcWndObj);
            npcWndObj = null;
        }
        if (type == 0)
        {
            npcWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_RWDH2", string.Empty, false, string.Empty);
            npcWndObj.transform.localPosition = new Vector3(0, 0, -1950); // 设置专业的文字层级，正常弹窗会把其他效果盖掉
            Transform temp = npcWndObj.transform.FindChild("MaskTexture");
            temp.GetComponent<AdNpcTalk2>().taskid = taskid;
            LoadNpcTalkText(taskid, 1);
        }
        else
        {
            string talktext = string.Empty;
            if (type == 1)
            {
                talktext = TaskManager.getInstance().GetNpcEndTalk(taskid);
            }
            else if (type == 2)
            {
                talktext = GetNpcDataStru(mTalkNpcId).Talktxt;
            }
            LoadTaskRewardUI(taskid,talktext,type);
        }
    }

    /// <summary>
    /// Writes the copper and experience of the TaskStruct stored for taskid under the current NPC
    /// into jiangli/jiangli.
    /// </summary>
    private void SetReward(GameObject pwndobj,int taskid)
    {
        if (mNpcDataTable[mTalkNpcId] != null)
        {
            NpcInfoStruct Info = (NpcInfoStruct)mNpcDataTable[mTalkNpcId];
            if (Info.Tasktable[taskid] != null)
            {
                TaskStruct Taskinfo = (TaskStruct)Info.Tasktable[taskid];
                string jiangtext = Taskinfo.rewardcopper + "铜钱       " + Taskinfo.rewardexp + "经验";
                Transform temptrans = pwndobj.transform.FindChild("jiangli/jiangli");
                temptrans.GetComponent<UILabel>().text = jiangtext;
            }
        }
    }

    private string GetNpclastTalk(int taskid)
    {
        string cmytalk = string.Empty;
        string nxttalk = string.Empty;
        string lasttalk = string.Empty;
        for (int i = 1; i < 6; i++)
        {
            TaskManager.getInstance().GetTaskNpcTalk(taskid, i, ref cmytalk, ref nxttalk);
            if (nxttalk == string.Empty)
            {
                lasttalk = cmytalk;
                break;
            }
        }
        return lasttalk;
    }

    /// <summary>
    /// Shows or hides the task list and, when present, Item_Button.
    /// </summary>
    private void ControlTalk1(bool show)
    {
        Transform temptrans = npcWndObj.transform.FindChild("AdItem_RWDH1");
        if (show)
        {
            temptrans.gameObject.SetActive(true);
        }
        else
        {
            temptrans.gameObject.SetActive(false);
        }
        temptrans = npcWndObj.transform.FindChild("Item_Button");
        if (temptrans)
        {
            if (show)
            {
                temptrans.gameObject.SetActive(true);
            }
            else
            {
                temptrans.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Back action from a sub-panel. type 2 removes AdItem_RWDH2 and type 3 removes AdItem_RWDH3;
    /// in every case the list is shown again and the NPC text refreshed.
    /// </summary>
    public void TalkBackEvent(int type)
    {
        if (type == 2)
        {
            Transform temptrans = npcWndObj.transform.FindChild("AdItem_RWDH2");
            GameObject.Destroy(temptrans.gameObject);
        }
        else if (type == 3)
        {
            Transform temptrans = npcWndObj.transform.FindChild("AdItem_RWDH3");
            GameObject.Destroy(temptrans.gameObject);
        }
        ControlTalk1(true);
        SetNpcTalkText();
    }

    /// <summary>
    /// Picks the dialogue, accept or finish text from the state CreateNpcTaskIcon stored for the
    /// current NPC.
    /// </summary>
    private void SetNpcTalkText()
    {
        if (npcWndObj == null)
        {
            return;
        }
        Transform temptrans = npcWndObj.transform.FindChild("NPCtalk");
        UILabel ulabel = temptrans.GetComponent<UILabel>();
        string talkt = "[FFAA00]" + GetName(mTalkNpcId) + ":[-]\n";
        int ntstate = GetNpcState(mTalkNpcId);
        string talk = talkt + GetTalkText(mTalkNpcId, ntstate);
        ulabel.text = talk;

        temptrans = npcWndObj.transform.FindChild("NpcIcon");
        int iconid = GetNpcDataStru(mTalkNpcId).Icon;
        AtlasManager.getInstance().SetAtlasIcon(temptrans, iconid, 4, 1);
    }

    /// <summary>
    /// Destroys the open window through UIManager and forgets its NPC. With no window open,
    /// mTalkNpcId is left as it is.
    /// </summary>
    public void CloseNpcTalk(int type = 0)
    {
        if (npcWndObj != null)
        {
            UIManager.DestoryWndObj(npcWndObj);
            npcWndObj = null;
            mTalkNpcId = 0;
        }
    }

    /// <summary>
    /// Selecting a different NPC closes the current window.
    /// </summary>
    public void ChoiceNpcJudge(int npcid)
    {
        if (npcid != mTalkNpcId)
        {
            CloseNpcTalk();
        }
    }

    private string GetName(int npcId)
    {
        if (mNpcDataTable[npcId] == null)
        {
            return string.Empty;
        }

        return ((NpcInfoStruct)mNpcDataTable[npcId]).Name;
    }

    /// <summary>
    /// type 0 gives the dialogue text, 1 the accept text and 2 the finish text; other values fall
    /// back to dialogue. Unknown ids give an empty string.
    /// </summary>
    private string GetTalkText(int npcId,int type = 0)
    {
        if (mNpcDataTable[npcId] == null)
        {
            return string.Empty;
        }

        NpcInfoStruct Info = (NpcInfoStruct)mNpcDataTable[npcId];
        string text = Info.Talktxt;
        switch (type)
        {
            case 0:
                text = Info.Talktxt;
                break;
            case 1:
                text = Info.acctxt;
                break;
            case 2:
                text = Info.fintxt;
                break;
        }
        return text;
    }

    /// <summary>
    /// Returns 0 for NPCs with no recorded state.
    /// </summary>
    private int GetNpcState(int npcid)
    {
        int state = 0;
        if (mNpcStatetable[npcid] != null)
        {
            state = (int)mNpcStatetable[npcid];
        }
        return state;
    }

    private string GetMiscText(int npcId)
    {
        if (mNpcDataTable[npcId] == null)
        {
            return string.Empty;
        }

        return ((NpcInfoStruct)mNpcDataTable[npcId]).Misctxt;
    }

    /// <summary>
    /// Spawns a role from the resource named "role_" followed by the profession and sex values, so
    /// profession 2 and sex 1 load "role_21". Each child's PackedSprite is given the scene camera,
    /// and the wait animation starts. A nonzero dir sets the rotation (0, 180, 0, 0); otherwise the
    /// role keeps the identity rotation.
    /// </summary>
    public GameObject CreateRoleObj(int roleid,int rolesex,int profession,Vector3 rolepos, int dir = 0)
    {
        GameObject newRole = (GameObject)GameObject.Instantiate(Resources.Load("role_" + profession + rolesex), Vector3.zero, Quaternion.identity);
        if (newRole != null)
        {
            SuperSprite sprite = newRole.GetComponent<SuperSprite>();
            for (int i = 0; i < newRole.transform.childCount; i++)
            {
                Transform temp = newRole.transform.GetChild(i);
                temp.GetComponent<PackedSprite>().RenderCamera = GameObject.Find("Camera").camera;
            }
            sprite.DoAnim("wait");
            newRole.GetComponent<RoleUpdate>().mRoleId = roleid;
            newRole.transform.position = rolepos;
            if (dir != 0)
            {
                newRole.transform.rotation = new Quaternion(0, 180, 0, 0);
            }
            else
            {
                newRole.transform.rotation = Quaternion.identity;
            }
        }
        return newRole;
    }

    /// <summary>
    /// Recomputes task icons and states for every occupied layout slot.
    /// </summary>
    public void UpdateNpcHeadIcon()
    {
        foreach (DictionaryEntry layer in mNpcLayouttable)
        {
            SceneNpcStru curnpcstru = (SceneNpcStru)layer.Value;
            int npcid = curnpcstru.id;
            if (npcid != 0)
            {
                CreateNpcTaskIcon(npcid);
            }
        }
    }

    /// <summary>
    /// Picks one head icon per NPC from its task entries, in Hashtable order. For npctype 3, a task
    /// with GetTaskifFinish true sets I_other_wh1 with state 2 and stops; otherwise the first
    /// receivable task sets I_other_gth with state 1. For npctype 2, a finished task sets
    /// I_other_wh1 with state 1 and stops. For npctype 1, the first receivable task sets
    /// I_other_gth with state 2. Skipped on maps above 10000 and for unknown NPCs.
    /// </summary>
    public void CreateNpcTaskIcon(int npcid)
    {
        if (GlobalObject.gCurrMapId > 10000)
        {
            return;
        }
        if (mNpcDataTable[npcid] == null)
        {
            return;
        }
        NpcInfoStruct Info = (NpcInfoStruct)mNpcDataTable[npcid];
        Hashtable taskHash = Info.Tasktable;
        if (taskHash != null)
        {
            GameObject iconObj = null;
            foreach (DictionaryEntry taskid in taskHash)
            {
                int curtaskid = (int)taskid.Key;
                TaskStruct taskinfo = (TaskStruct)taskid.Value;
                if (taskinfo.npctype == 3)
                {
                    bool istaskfinish = TaskManager.getInstance().GetTaskifFinish(curtaskid);
                    if (istaskfinish)
                    {
                        // Icons are created at the origin; UpdateNpcNameUI moves them above the
                        // NPC.
                        iconObj = AllObjBaseClass.CreateSceneIcon("I_other_wh1", Vector3.zero);
                        AddIconRes(iconObj, npcid);
                        mNpcStatetable[npcid] = 2;
                        break;
                    }
                    else
                    {
                        bool flagiret = TaskManager.getInstance().GetTaskifReceive(curtaskid);
                        // The null check keeps the first receivable icon, but a later finished
                        // task can still replace it and end the loop.
                        if (flagiret && iconObj == null)
                        {
                            iconObj = AllObjBaseClass.CreateSceneIcon("I_other_gth", Vector3.zero);
                            AddIconRes(iconObj, npcid);
                            mNpcStatetable[npcid] = 1;
                        }
                    }
                }
                else if (taskinfo.npctype == 2)
                {
                    bool istaskfinish = TaskManager.getInstance().GetTaskifFinish(curtaskid);
                    if (istaskfinish)
                    {
                        iconObj = AllObjBaseClass.CreateSceneIcon("I_other_wh1", Vector3.zero);
                        AddIconRes(iconObj, npcid);
                        mNpcStatetable[npcid] = 1;
                        break;
                    }
                }
                else if(taskinfo.npctype == 1)
                {
                    bool flagiret = TaskManager.getInstance().GetTaskifReceive(curtaskid);
                    if (flagiret && iconObj == null)
                    {
                        iconObj = AllObjBaseClass.CreateSceneIcon("I_other_gth", Vector3.zero);
                        AddIconRes(iconObj, npcid);
                        mNpcStatetable[npcid] = 2;
                    }
                }
            }

            // When no icon was chosen, the state drops to 0 and any old icon is removed.
            if (iconObj == null)
            {
                mNpcStatetable[npcid] = 0;
                DestroyTaskIcon(npcid);
            }
        }
    }

    /// <summary>
    /// Stores iconobj as the NPC's head icon and destroys any previous one, so each NPC holds at
    /// most one icon.
    /// </summary>
    public void AddIconRes(GameObject iconobj,int npcid)
    {
        if (mNpcIconObjTable[npcid] != null)
        {
            GameObject temp = (GameObject)mNpcIconObjTable[npcid];
            GameObject.Destroy(temp);
            temp = null;
        }
        mNpcIconObjTable[npcid] = iconobj;
    }

    /// <summary>
    /// Applies the same one-per-NPC rule to guide objects.
    /// </summary>
    public void AddGuideIcon(GameObject iconobj, int npcid)
    {
        if (mNpcDriectTable[npcid] != null)
        {
            GameObject.Destroy((GameObject)mNpcDriectTable[npcid]);
        }
        mNpcDriectTable[npcid] = iconobj;
    }

    private void DestroyTaskIcon(int npcid)
    {
        if (mNpcIconObjTable[npcid] != null)
        {
            GameObject.Destroy((GameObject)mNpcIconObjTable[npcid]);
            mNpcIconObjTable.Remove(npcid);
        }
    }

    /// <summary>
    /// Destroys every guide object and empties the table.
    /// </summary>
    public void DestoryGuideIcon()
    {
        foreach (DictionaryEntry layer in mNpcDriectTable)
        {
            GameObject.Destroy((GameObject)layer.Value);
        }
        mNpcDriectTable.Clear();
    }

    /// <summary>
    /// Places each head icon above its NPC at the sprite height plus 0.3. Each guide object is
    /// moved to its NPC's x and keeps its own y and z. Entries whose NPC object is missing or
    /// destroyed fail the Unity bool conversion and are skipped.
    /// </summary>
    public void UpdateNpcNameUI()
    {
        foreach (DictionaryEntry layer in mNpcIconObjTable)
        {
            GameObject mapobj = (GameObject)mNpcObjTable[layer.Key];
            GameObject iconObj = (GameObject)layer.Value;
            if ((bool)mapobj)
            {
                Vector3 pos = mapobj.transform.position;
                // 计算式样变量
                int idx = (int)layer.Key;
                float ffff = SpriteManager.getInstance().GetSpriteHeight(idx);
                float hight = ffff + 0.3f;
                pos.y += hight;
                iconObj.transform.position = pos;
            }
        }
        foreach (DictionaryEntry layer in mNpcDriectTable)
        {
            GameObject mapobj = (GameObject)mNpcObjTable[layer.Key];
            GameObject iconObj = (GameObject)layer.Value;
            if ((bool)mapobj)
            {
                Vector3 pos = iconObj.transform.position;
                Vector3 mapPos = mapobj.transform.position;
                pos.x = mapPos.x;

                iconObj.transform.position = pos;
            }
        }
    }

    /// <summary>
    /// Destroys all icons, guide objects and NPC objects and clears their tables and the states.
    /// The parsed data and the layout are kept, so LoadSceneNpc can rebuild the same NPCs.
    /// </summary>
    public void DeleteAllSceneNpc()
    {
        foreach (DictionaryEntry layer in mNpcIconObjTable)
        {
            GameObject obj = (GameObject)layer.Value;
            GameObject.Destroy(obj);
            obj = null;
        }
        mNpcIconObjTable.Clear();
        DestoryGuideIcon();
        foreach (DictionaryEntry layer in mNpcObjTable)
        {
            GameObject obj = (GameObject)layer.Value;
            GameObject.Destroy(obj);
            obj = null;
        }
        mNpcObjTable.Clear();
        mNpcStatetable.Clear();
    }

    /// <summary>
    /// Returns a point 0.1 below the NPC, with z recomputed for that height; returns Vector3.zero
    /// for an unknown id.
    /// </summary>
    public Vector3 GetNpcPos(int npcid)
    {
        Vector3 temppos = Vector3.zero;
        if (mNpcObjTable[npcid] != null)
        {
            GameObject npcObj = (GameObject)mNpcObjTable[npcid];
            temppos = npcObj.transform.position;
            temppos.y -= 0.1f;
            temppos.z = AllObjBaseClass.GetRolePosZ(temppos.y);
        }
        return temppos;
    }

    public GameObject GetNpcObj(int npcid)
    {
        GameObject obj = null;
        if (mNpcObjTable[npcid] != null)
        {
            obj = (GameObject)mNpcObjTable[npcid];
        }
        return obj;
    }

    /// <summary>
    /// Returns the shop ids parsed from the NPC's row; the list is null when the row had no shop
    /// column.
    /// </summary>
    public List<int> getSaleTable(int id)
    {
        return ((NpcInfoStruct)mNpcDataTable[id]).SaleEquipid;
    }

    /// <summary>
    ///  增加激活码
    /// </summary>
    public void AddNewerActionCodeUI() 
    {
        // Looks for an existing AdUI_HY window by name and otherwise creates AdUI_TJHY. Any
        // AdUI_RWDH found by name is then destroyed.
        GameObject codeObj = GameObject.Find("AdUI_HY");
        if (!codeObj)
        {
            codeObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_TJHY", "Button_Close", true, string.Empty);
        }
        if (null != GameObject.Find("AdUI_RWDH"))
        {
            GameObject.Destroy(GameObject.Find("AdUI_RWDH"));
        }
        if (codeObj)
        {
            Transform temptrans0 =codeObj.transform.FindChild("InputField");
            UIInput ctemp = temptrans0.gameObject.GetComponent<UIInput>();
            // The input gets focus on every platform except Android.
            if (!ControlPlatform.Plat_Android)
            { 
                ctemp.selected = true;
            }
            // Placed at z -2500, further forward than the -1950 used by the step-by-step dialogue.
            codeObj.transform.localPosition = new Vector3(0, 0, -2500);
            Transform temptrans1 = codeObj.transform.FindChild("Label");
            temptrans1.GetComponent<UILabel>().text = "请输入激活码";
            Transform tempt2 = codeObj.transform.FindChild("Button_Sure");
            // The confirm button's AdButtonUpdate is wired to the handler named sendCodeData.
            tempt2.GetComponent<AdButtonUpdate>().FunctionName = "sendCodeData";
            
        }
    }
}
