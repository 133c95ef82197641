/*
 * Keeps the game's task table and the player's task state, and builds the task window and
 * auto-path button from them. LoadTaskDataFromtxt turns each text row into a TaskInfoStruct keyed
 * by id and gives each task's accept and submit NPCs their share of the row through NpcManager.
 * The player state has three parts: a per-task completion flag list (mTaskList, index id-1), a
 * table of accepted tasks with kill progress (mReciveTasktable), and three lists derived from
 * both: offered tasks, their NPCs, and accepted tasks whose goals are met. SaveTaskRecord,
 * SaveReceiveTaskinfo and GiveUpTask change the state and then call ShowAcceptTaskinfo, which
 * rebuilds the derived lists and, inside a map, picks the auto-path target
 * (currTaskid/currTasktype). The window methods and the query methods read the derived lists, so
 * those lists are only as fresh as the last ShowAcceptTaskinfo or InitShowSet call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class TaskManager
{


    float Linesnum;
    //加载数据到表格
    public void LoadTaskDataFromtxt(string[] headstr, string[] itemstr)
    {
        TaskInfoStruct tempTaskinfo = new TaskInfoStruct();
        NpcManager.TaskStruct tempTaskstru = new NpcManager.TaskStruct();
        // answer3 starts as an empty string rather than null when the "accept_answer_3" column is
        // missing. Any other string column that is missing leaves its field null.
        tempTaskinfo.answer3 = string.Empty;
        tempTaskstru.answer3 = string.Empty;

        for (int j = 0; j < headstr.Length; j++)
        {
            // A value row shorter than the header stops the loop early, and the remaining fields
            // keep their defaults. For example, 60 headers and 58 values leave the last two
            // columns unset.
            if (j >= itemstr.Length)
            {
                break;
            }
            switch (headstr[j])
            {
                // The id becomes the table key at the end. A row without an "id" column is stored
                // under key 0, which GetCanAcceptTaskList skips.
                case "id":
                    tempTaskinfo.taskid = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    tempTaskstru.taskid = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;
                case "name":
                    tempTaskinfo.name = itemstr[j];
                    tempTaskstru.name = itemstr[j];
                    break;

                // GettypeName treats type 0 as main line, 1 as branch and 2 as elite. bpTask looks
                // for type 11.
                case "type":
                    tempTaskinfo.type = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    tempTaskstru.tasktype = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "level":
                    tempTaskinfo.grade = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    tempTaskstru.needgrade = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                // The prerequisite task id. GetCanAcceptTaskList offers this task only after the
                // prerequisite's completion flag is nonzero.
                case "prelude":
                    tempTaskinfo.lasttask = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    tempTaskstru.lasttask = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                // The accept and submit NPC ids decide, after the loop, which NPCs receive this
                // task through ModifyNpcTaskInfo.
                case "accept":
                    tempTaskinfo.acceptnpc = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "finish":
                    tempTaskinfo.submitnpc = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "zone":
                    tempTaskinfo.place = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                // The dungeon that must be cleared. Ids above 20000 are checked and routed as
                // elite dungeons in JudgeTaskFinish and TaskButtonDownEvent.
                case "duplicate":
                    tempTaskinfo.finishcopy = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "kill":
                    tempTaskinfo.killmonster = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "kill_num":
                    tempTaskinfo.killnum = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "drop":
                    tempTaskinfo.dropup = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "drop_num":
                    tempTaskinfo.getnum = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "plot_start":
                    tempTaskinfo.startstory = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "plot_end":
                    tempTaskinfo.endstory = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "exp":
                    tempTaskinfo.rewardexp = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    tempTaskstru.rewardexp = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "silver":
                    tempTaskinfo.rewardcopper = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    tempTaskstru.rewardcopper = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "skill":
                    tempTaskinfo.rewardskill = new List<int>();
                    // Semicolon-separated skill ids, so "101;102" gives [101, 102]. An empty cell
                    // splits into a single empty string, and the check below then leaves the list
                    // empty. If the row has no "skill" column at all, rewardskill stays null.
                    string[] strlist = System.Text.RegularExpressions.Regex.Split(itemstr[j], ";", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    if (strlist[0] != string.Empty)
                    {
                        for (int pj = 0; pj < strlist.Length; pj++)
                        {
                            tempTaskinfo.rewardskill.Add(DataManager.getInstance().ConvertToInt(strlist[pj]));
                        }
                    }

                    break;

                // item_0 to item_4 are rewards for everyone. The item_5_* columns hold one reward
                // per school, and GetRewardItemId picks one of them.
                case "item_0":
                    tempTaskinfo.item_0 = DataManager.getInstance().ConvertToInt(itemstr[j]);

                    break;

                case "item_1":
                    tempTaskinfo.item_1 = DataManager.getInstance().ConvertToInt(itemstr[j]);

                    break;

                case "item_2":
                    tempTaskinfo.item_2 = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "item_3":
                    tempTaskinfo.item_3 = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "item_4":
                    tempTaskinfo.item_4 = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "item_num_0":
                    tempTaskinfo.item_num_0 = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "item_num_1":
                    tempTaskinfo.item_num_1 = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "item_num_2":
                    tempTaskinfo.item_num_2 = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "item_num_3":
                    tempTaskinfo.item_num_3 = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "item_num_4":
                    tempTaskinfo.item_num_4 = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "item_5_1":
                    tempTaskinfo.item_5_1 = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "item_5_2":
                    tempTaskinfo.item_5_2 = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "item_5_3":
                    tempTaskinfo.item_5_3 = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "item_5_4":
                    tempTaskinfo.item_5_4 = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "item_5_5":
                    tempTaskinfo.item_5_5 = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "item_5_6":
                    tempTaskinfo.item_5_6 = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;
                case "item_num_5":
                    tempTaskinfo.item_num_5 = DataManager.getInstance().ConvertToInt(itemstr[j]);

                    break;
                // needtype_1 to needtype_3 tell GetNeedTaskType how to reach the target for the
                // accept, submit and in-progress stages. 0 means an NPC and 1 means a dungeon, as
                // SetAutofindPathIcon and TaskButtonDownEvent branch on them.
                case "needtype_1":
                    tempTaskinfo.needtype1 = DataManager.getInstance().ConvertToInt(itemstr[j]);

                    break;
                case "needtype_2":
                    tempTaskinfo.needtype2 = DataManager.getInstance().ConvertToInt(itemstr[j]);

                    break;

                case "needtype_3":
                    tempTaskinfo.needtype3 = DataManager.getInstance().ConvertToInt(itemstr[j]);

                    break;
                case "misc":
                    tempTaskinfo.taskdesc = itemstr[j];
                    break;

                case "need_1":
                    tempTaskinfo.taskneed1 = itemstr[j];
                    break;

                case "need_2":
                    tempTaskinfo.taskneed2 = itemstr[j];
                    break;

                case "need_3":
                    tempTaskinfo.taskneed3 = itemstr[j];
                    break;

                // Dialogue pairs. The three accept pairs are indices 1-3 in GetTaskNpcTalk, and
                // the finish pair is index 4.
                case "accept_ask_1":
                    tempTaskinfo.talk1 = itemstr[j];
                    tempTaskstru.talk1 = itemstr[j];
                    break;

                case "accept_answer_1":
                    tempTaskinfo.answer1 = itemstr[j];
                    tempTaskstru.answer1 = itemstr[j];
                    break;

                case "accept_ask_2":
                    tempTaskinfo.talk2 = itemstr[j];
                    tempTaskstru.talk2 = itemstr[j];
                    break;

                case "accept_answer_2":
                    tempTaskinfo.answer2 = itemstr[j];
                    tempTaskstru.answer2 = itemstr[j];
                    break;
                case "accept_ask_3":
                    tempTaskinfo.talk3 = itemstr[j];
                    tempTaskstru.talk3 = itemstr[j];
                    break;

                case "accept_answer_3":
                    tempTaskinfo.answer3 = itemstr[j];
                    tempTaskstru.answer3 = itemstr[j];
                    break;
                case "finish_ask_1":
                    tempTaskinfo.talk4 = itemstr[j];
                    tempTaskstru.talk4 = itemstr[j];
                    break;


                case "finish_answer_1":
                    tempTaskinfo.answer4 = itemstr[j];
                    tempTaskstru.answer4 = itemstr[j];
                    break;

                case "auto_task":
                    tempTaskinfo.autotaskid = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;

                case "auto_finish":
                    tempTaskinfo.autonpc = DataManager.getInstance().ConvertToInt(itemstr[j]);
                    break;
            }
        }

        // Stores the struct boxed in the Hashtable. A later row with the same id replaces the
        // earlier one.
        mTaskInfotable[tempTaskinfo.taskid] = tempTaskinfo;
        // When one NPC both gives and takes the task, npctype is set to 3. Otherwise it keeps its
        // default value.
        if (tempTaskinfo.acceptnpc == tempTaskinfo.submitnpc)
        {
            tempTaskstru.npctype = 3;
        }
        // Called once for the accept NPC with 1 and once for the submit NPC with 2. When the two
        // ids are equal, that NPC receives both calls.
        NpcManager.getInstance().ModifyNpcTaskInfo(tempTaskinfo.acceptnpc, 1, tempTaskstru);
        NpcManager.getInstance().ModifyNpcTaskInfo(tempTaskinfo.submitnpc, 2, tempTaskstru);
    }

    /// <summary>
    /// A Hashtable indexer returns null for a missing key, so an unknown task id gives 0 here. The
    /// other lookups in this class use the same null test.
    /// </summary>
    public int getFinishNpcId(int taskId)
    {
        int finishNpcId = 0;
        if (mTaskInfotable[taskId] != null)
        {
            finishNpcId = ((TaskInfoStruct)mTaskInfotable[taskId]).submitnpc;
        }

        return finishNpcId;
    }

    /// <summary>
    /// Returns the list stored in the table row itself, not a copy. For a row loaded without a
    /// "skill" column this is null, and for an unknown id it is a new empty list.
    /// </summary>
    public List<int> GetSkillReward(int taskid)
    {
        List<int> listint = new List<int>();
        if (mTaskInfotable[taskid] != null)
        {
            listint = ((TaskInfoStruct)mTaskInfotable[taskid]).rewardskill;
        }

        return listint;
    }

    /// <summary>
    /// Maps a stage to a target. Stage 1 (accept) gives needtype1 and acceptnpc, stage 2 (submit)
    /// gives needtype2 and submitnpc, and stage 3 (in progress) gives needtype3 and place. For an
    /// unknown task or any other stage, the ref outputs keep the caller's starting values. For
    /// example, SetAutofindPathIcon starts with 0 and 0, so it then gets type 0 and target 0.
    /// </summary>
    void GetNeedTaskType(int taskid, int type, ref int needtype, ref int needid)
    {
        if (mTaskInfotable[taskid] != null)
        {
            TaskInfoStruct tempstru = (TaskInfoStruct)mTaskInfotable[taskid];
            if (type == 1)
            {
                needtype = tempstru.needtype1;
                needid = tempstru.acceptnpc;
            }
            else if (type == 2)
            {
                needtype = tempstru.needtype2;
                needid = tempstru.submitnpc;
            }
            else if (type == 3)
            {
                needtype = tempstru.needtype3;
                needid = tempstru.place;
            }

        }
    }

    /// <summary>
    /// An unknown id returns 0, the same value as a main-line task, so unknown ids pass the "type
    /// == 0" filters used elsewhere.
    /// </summary>
    int GetTaskType(int taskid)
    {
        int tasktype = 0;
        if (mTaskInfotable[taskid] != null)
        {
            tasktype = ((TaskInfoStruct)mTaskInfotable[taskid]).type;
        }

        return tasktype;
    }

    /// <summary>
    /// Reacts to a task update flagged by NewFightManager. It does nothing when the map id is above
    /// 10000, the same cutoff SetAutofindPathIcon uses. It first refreshes all derived state so
    /// that JudgeTaskFinish and the route reflect the update.
    /// </summary>
    public void ControlTaskUpdate()
    {
        if (GlobalObject.gCurrMapId > 10000)
        {
            return;
        }
        ShowAcceptTaskinfo();

        // While a beginner guide is running, the pending update is dropped instead of moving the
        // player.
        if (NewHandManager.mCurrGuideId != 0)
        {           
            NewFightManager.getInstance().TaskUpdateId = 0;
            return;
        }
        int tempTaskId = NewFightManager.getInstance().TaskUpdateId;
        if (tempTaskId != 0)
        {
            WarnInfoManager.getInstance().ShowWarnInfo("任务已更新!", 4);
            // A task whose goals are met is routed to its submit target (stage 2). Otherwise it is
            // routed to its in-progress target (stage 3). The pending id is cleared afterwards so
            // the same update is handled once.
            bool bFinish = JudgeTaskFinish(tempTaskId);
            if (bFinish)
            {
                TaskButtonDownEvent(tempTaskId, 2);
            }
            else
            {

                TaskButtonDownEvent(tempTaskId, 3);
            }
            NewFightManager.getInstance().TaskUpdateId = 0;

        }

    }

    /// <summary>
    /// Walks the accepted tasks in Hashtable order and skips those that are not main line. The
    /// break then ends the loop after the first main-line task, whether or not it matched. So the
    /// result is that task's startstory when its finishcopy equals duplicateid, and 0 otherwise.
    /// </summary>
    public int GetStartStroy(int duplicateid)
    {
        int storyid = 0;
        foreach (DictionaryEntry it in mReciveTasktable)
        {

            TaskInfo temptask = (TaskInfo)it.Value;
            int taskid = temptask.taskid;
            if (GetTaskType(taskid) != 0)
            {
                continue;
            }

            TaskInfoStruct tempstru = GetTaskInfoStru(taskid);
            if (tempstru.finishcopy == duplicateid)
            {
                TaskInfoStruct tempstru1 = GetTaskInfoStru(taskid);
                storyid = tempstru1.startstory;
            }
            break;
        }
        return storyid;
    }

    /// <summary>
    /// Works like GetStartStroy, but returns the end story and the task id through ref. When the
    /// first main-line task's dungeon does not match, both outputs keep the caller's values.
    /// </summary>
    public void GetEndStroy(int duplicateid, ref int storyid, ref int taskid)
    {
        foreach (DictionaryEntry it in mReciveTasktable)
        {
            TaskInfo temptask = (TaskInfo)it.Value;
            int tempid = temptask.taskid;
            if (GetTaskType(tempid) != 0)
            {
                continue;
            }
            TaskInfoStruct tempstru = GetTaskInfoStru(tempid);
            if (tempstru.finishcopy == duplicateid)
            {
                TaskInfoStruct tempstru1 = GetTaskInfoStru(tempid);
                storyid = tempstru1.endstory;
                taskid = tempid;
            }
            break;
        }

    }




    //获取任务npc信息
    public void GetNpcid(int taskid, ref int acceptid, ref int finishid, ref int duplicateid)
    {
        if (mTaskInfotable[taskid] != null)
        {
            TaskInfoStruct tempstru = (TaskInfoStruct)mTaskInfotable[taskid];
            acceptid = tempstru.acceptnpc;
            finishid = tempstru.submitnpc;
            duplicateid = tempstru.finishcopy;

        }
    }

    /// <summary>
    /// An unknown id gives a default struct: ids and numbers 0, strings null, rewardskill null.
    /// Unboxing makes a copy, so changing the result does not change the table.
    /// </summary>
    public TaskInfoStruct GetTaskInfoStru(int taskid)
    {
        TaskInfoStruct tempstru = new TaskInfoStruct();
        if (mTaskInfotable[taskid] != null)
        {
            tempstru = (TaskInfoStruct)mTaskInfotable[taskid];
        }

        return tempstru;
    }

    /// <summary>
    /// Returns the live list. SaveTaskRecord clears this list object and then replaces it, so a
    /// reference taken earlier ends up empty and never sees later records.
    /// </summary>
    public List<int> GetTaskList()
    {
        return mTaskList;
    }

    /// <summary>
    /// Replaces the completion flags with the list decoded by TypeSixToTwelve. Outside a map it
    /// stops there. Inside a map it rebuilds the derived state, removes finished tasks from the
    /// accepted and derived collections, and then, unless a guide is running, shows again the talk
    /// with the NPC the main role is speaking to. Any exception is shown as warning text.
    /// </summary>
    public void SaveTaskRecord(string datastring)
    {
        mTaskList.Clear();
        mTaskList = DataManager.getInstance().TypeSixToTwelve(datastring);

        if (!GlobalObject.gbEnterMap)
            return;

        try
        {
            ShowAcceptTaskinfo();

            // List index i holds the flag for task id i+1. For example, flags [1,0,1] remove tasks
            // 1 and 3 from the accepted table.
            for (int i = 0; i < mTaskList.Count; i++)
            {
                if (mTaskList[i] == 1)
                {
                    DestoryTaskid(i + 1);
                }
            }

            if (NewHandManager.mCurrGuideId != 0)
            {
                return;
            }

            GameObject roleObj = RoleManager.getInstance().GetMainRoleObj();
            if (roleObj)
            {
                int trlkNpcid = roleObj.GetComponent<RoleUpdate>().GetTalkNpcid();

                if (trlkNpcid != 0)
                {

                    NpcManager.getInstance().ShowNpcTalk(trlkNpcid, true);
                }
            }
        }
        catch (System.Exception ex)
        {
            WarnInfoManager.getInstance().ShowWarnInfo(ex.ToString(), 2);
        }


    }


    /// <summary>
    /// Empties the "TaskList" grid and resets the line counter.
    /// </summary>
    void ClearTaskUIdata()
    {
        UIManager.ClearGridlist("TaskList", false);
        Linesnum = 0;

    }
    /// <summary>
    /// Order matters here. The offered list is rebuilt first, then the met-goal list. Only inside a
    /// map are NPC head icons refreshed and the auto-path target recomputed, and that step reads
    /// the offered list built just before.
    /// </summary>
    public void ShowAcceptTaskinfo()
    {
        GetCanAcceptTaskList();
        UpdateTaskState();
        if (GlobalObject.gbEnterMap)
        {
            NpcManager.getInstance().UpdateNpcHeadIcon();
            UpdateAutoPathdata();
        }
    }
    /// <summary>
    /// 判断任务是否可以接受
    /// </summary>
    void GetCanAcceptTaskList()
    {

        mCanReceiveTaskId.Clear();
        mAcceptNpcidList.Clear();
        int mainlevel = RoleManager.getInstance().GetMainRoleGrade();
        bool bAccept = false;
        ArrayList keylist = new ArrayList(mTaskInfotable.Keys);
        keylist.Sort();
        foreach (int key in keylist)
        {

            TaskInfoStruct tempstru = (TaskInfoStruct)mTaskInfotable[key];
            if (tempstru.taskid == 0)
            {
                continue;
            }

            // Example for the id check: flags [1,1,0,0] with main tasks 1-4. Tasks 1 and 2 are
            // skipped as finished, 3 is offered, and 4 is blocked by bAccept. A task 5 has no flag
            // slot and is skipped entirely.
            if (tempstru.taskid - 1 >= mTaskList.Count)
            {
                continue;
            }
            if (mTaskList[tempstru.taskid - 1] == 1)
            {
                continue;
            }
            // Main-line offers add no NPC id to mAcceptNpcidList. If the lowest unfinished
            // main-line task is already accepted, bAccept is still set, so no main-line task is
            // offered.
            if (tempstru.type == 0 && !bAccept)
            {
                if (mReciveTasktable[tempstru.taskid] == null)
                {
                    mCanReceiveTaskId.Add(tempstru.taskid);
                }
                bAccept = true;

                continue;
            }

            if (tempstru.grade <= mainlevel)
            {
                if (tempstru.lasttask != 0)
                {

                    if (mTaskList[tempstru.lasttask - 1] != 0 && mReciveTasktable[tempstru.taskid] == null)
                    {
                        mCanReceiveTaskId.Add(tempstru.taskid);
                        mAcceptNpcidList.Add(tempstru.acceptnpc);
                    }
                }
                else if (mReciveTasktable[tempstru.taskid] == null)
                {
                    mCanReceiveTaskId.Add(tempstru.taskid);
                    mAcceptNpcidList.Add(tempstru.acceptnpc);
                }



            }


        }

    }
    //获取npc是否有待接任务
    public bool GetifHaveTask(int npcid)
    {
        for (int i = 0; i < mAcceptNpcidList.Count; i++)
        {
            if (mAcceptNpcidList[i] == npcid)
            {
                return true;
            }
        }
        return false;
    }
    //检查任务是否可以接受
    public bool GetTaskifReceive(int taskid)
    {
        int tasklevel = GetTaskInfoStru(taskid).grade;
        int mainlevel = RoleManager.getInstance().GetMainRoleInfo().Grade;
        if (mainlevel < tasklevel)
        {
            return false;
        }
        if (mReciveTasktable[taskid] != null)
        {
            return false;
        }
        for (int i = 0; i < mCanReceiveTaskId.Count; i++)
        {
            if (mCanReceiveTaskId[i] == taskid)
            {
                return true;
            }
        }
        return false;
    }
    //检查任务是否可以提交
    public bool GetTaskifAccept(int taskid)
    {
        if (taskid == 0)
        {
            return true;
        }

        bool bfinish = GetTaskFinish(taskid);
        bool baccept = mReciveTasktable[taskid] != null ? true : false;

        if (bfinish || baccept)
        {
            return true;

        }
        return false;
    }
    /// <summary>
    /// Ids of 0 or below count as finished, and ids past the end of the flag list count as
    /// unfinished.
    /// </summary>
    public bool GetTaskFinish(int taskid)
    {
        if (taskid <= 0)
        {
            return true;
        }
        if (taskid - 1 >= mTaskList.Count)
        {
            return false;
        }
        if (mTaskList[taskid - 1] == 1)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// True only for an accepted task whose goals were met at the last UpdateTaskState and whose
    /// completion flag is not yet 1.
    /// </summary>
    public bool GetTaskifFinish(int taskid)
    {
        if (taskid - 1 >= mTaskList.Count)
        {
            return false;
        }

        if (mTaskList[taskid - 1] == 1)
        {
            return false;
        }
        for (int i = 0; i < mFinishTaskId.Count; i++)
        {
            if (mFinishTaskId[i] == taskid)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Appends the nonzero place of each accepted known task to the caller's list without clearing
    /// it first. Tasks that share a place add the same id more than once.
    /// </summary>
    public void GetReceiveTaskCopyid(ref List<int> duplicateid)
    {
        foreach (DictionaryEntry it in mReciveTasktable)
        {
            TaskInfo temptask = (TaskInfo)it.Value;
            int taskid = temptask.taskid;
            if (mTaskInfotable[taskid] == null)
            {
                continue;
            }
            TaskInfoStruct tempstru = (TaskInfoStruct)mTaskInfotable[taskid];
            if (tempstru.place != 0)
            {
                duplicateid.Add(tempstru.place);
            }
        }

    }


    //判断任务是否完成
    public bool JudgeTaskFinish(int taskid)
    {
        if (mReciveTasktable[taskid] == null)
        {
            return false;
        }

        if (mTaskInfotable[taskid] == null)
        {
            return false;
        }

        TaskInfo tempinfo = (TaskInfo)mReciveTasktable[taskid];

        TaskInfoStruct tempstru = (TaskInfoStruct)mTaskInfotable[taskid];


        if (tempinfo.killnum < tempstru.killnum)
        {
            return false;
        }
        if (tempstru.finishcopy != 0)
        {
            if (tempstru.finishcopy > 20000)
            {
                if (!DuplicateManager.getInstance().GetEliteCopyFinish(tempstru.finishcopy))
                {
                    return false;
                }
            }
            else if (!DuplicateManager.getInstance().GetifCopyFinish(tempstru.finishcopy))
            {
                return false;
            }
        }

        if (tempstru.getnum > 0)
        {
            int tempid = tempstru.dropup;
            if (tempid != 0 && BagManager.getInstance().GetPropNum(tempid) < tempstru.getnum)
            {
                return false;
            }
        }
        return true;
    }
    /// <summary>
    /// The auto-path target and its stage: 1 accept, 2 submit, 3 in progress, 0 none.
    /// UpdateAutoPathdata sets them, and SetAutofindPathIcon, TaskButtonDownEvent, LoadTaskUI and
    /// the list builders read them.
    /// </summary>
    int currTaskid = 0, currTasktype = 0;

    /// <summary>
    /// First looks for the lowest-id accepted main-line task that is in the table, with stage 2 if
    /// its goals are met and stage 3 if not. If there is none, it takes the lowest-id offered
    /// main-line task whose level the role has reached, with stage 1. If neither exists, both
    /// fields stay 0, and SetAutofindPathIcon then shows the fallback sprite.
    /// </summary>
    public void UpdateAutoPathdata()
    {
        currTaskid = 0; currTasktype = 0;
        int type = 3;
        ArrayList keylist = new ArrayList(mReciveTasktable.Keys);
        keylist.Sort();
        foreach (int taskid in keylist)
        {
            int tasktype = GetTaskType(taskid);
            if (tasktype != 0)
            {
                continue;
            }
            if (mTaskInfotable[taskid] != null)
            {
                TaskInfoStruct tempstru = (TaskInfoStruct)mTaskInfotable[taskid];
                bool bFinish = JudgeTaskFinish(taskid);
                if (bFinish)
                {
                    currTasktype = 2;
                }
                else
                {
                    currTasktype = 3;

                }

                currTaskid = tempstru.taskid;
                type = tempstru.type;
                break;
            }
        }
        if (currTaskid != 0)
        {
            SetAutofindPathIcon();
            return;
        }
        type = 3;
        mCanReceiveTaskId.Sort();
        int mainlevel = RoleManager.getInstance().GetMainRoleInfo().Grade;
        foreach (int taskid in mCanReceiveTaskId)
        {
            int tasktype = GetTaskType(taskid);
            if (tasktype != 0)
            {
                continue;
            }
            if (mTaskInfotable[taskid] != null)
            {
                TaskInfoStruct tempstru = (TaskInfoStruct)mTaskInfotable[taskid];
                if (tempstru.grade <= mainlevel)
                {
                    currTaskid = tempstru.taskid;
                    currTasktype = 1;
                    type = tempstru.type;
                    break;
                }

            }
        }
        SetAutofindPathIcon();

    }
    /// <summary>
    /// Sets the auto-task button's sprite for the current target. A dungeon target uses the dungeon
    /// icon, and an NPC target uses the NPC's icon_80. While a target id exists, the "9000001"
    /// effect is created once under the button. Without one, the effect is destroyed and the target
    /// is reset. Any exception is ignored.
    /// </summary>
    void SetAutofindPathIcon()
    {
        if (GlobalObject.gCurrMapId > 10000)
        {
            return;
        }
        try
        {

            GameObject ad = GameObject.Find("Anchor_TopRight");
            if (ad != null)
            {
                Transform iconobj = ad.transform.FindChild("Control_Info/Button_Autotask/Background");

                int tempType = 0; int tempid = 0;
                string sprname = string.Empty;
                GameObject autowndobj = null;
                GetNeedTaskType(currTaskid, currTasktype, ref tempType, ref tempid);
                if (tempType == 1)
                {
                    sprname = DuplicateManager.getInstance().GetDuplicateIcon(tempid);
                }
                else if (tempType == 0)
                {
                    sprname = NpcManager.getInstance().GetNpcDataStru(tempid).icon_80;

                    // For a task marked with autonpc whose goals are met, TaskButtonDownEvent(0,
                    // 0) uses currTaskid/currTasktype to start walking to the submit target at
                    // once.
                    if (GetTaskInfoStru(currTaskid).autonpc != 0 && currTasktype == 2)
                    {
                        TaskButtonDownEvent(0, 0);
                    }

                }
                if (tempid != 0)
                {
                    if (autoPathObj == null)
                    {
                        autoPathObj = FightSkillManager.getInstance().LoadEffectRes("9000001", Vector3.zero, 1);
                        if (autoPathObj != null)
                        {
                            Transform autoWnd = ad.transform.FindChild("Control_Info/Button_Autotask");
                            autoPathObj.transform.parent = autoWnd;
                            autoPathObj.transform.localPosition = new Vector3(-4, 6, -2);
                        }
                    }
                }
                else
                {
                    GameObject.Destroy(autoPathObj);
                    autoPathObj = null;
                    currTaskid = 0; currTasktype = 0;
                    sprname = "I_fb80";



                }

                iconobj.GetComponent<UISprite>().spriteName = sprname;
            }

            // After the icon is set, a target at stage 2 or 3 is passed to the guide manager's
            // submit or guide check. Accept-stage targets are not.
            if (currTaskid != 0 && currTasktype != 1)
            {
                if (currTasktype == 2)
                {
                    NewHandManager.getInstance().CanSubmitJudge(currTaskid);

                }
                else
                {
                    NewHandManager.getInstance().TaskGuideJudge(currTaskid);
                }
            }
        }
        catch (System.Exception)
        {
        }

    }


    //判断任务状态
    bool JudgeTaskState(int aceptstate, int type)
    {
        bool bType = false;
        if (aceptstate == 1)
        {
            foreach (DictionaryEntry at in mReciveTasktable)
            {
                int taskid = (int)at.Key;
                int tasktype = GetTaskType(taskid);
                if (tasktype == type)
                {
                    bType = true;
                    break;
                }
            }
        }
        else if (aceptstate == 2)
        {
            for (int i = 0; i < mCanReceiveTaskId.Count; i++)
            {
                int taskid = mCanReceiveTaskId[i];
                int tasktype = GetTaskType(taskid);
                if (tasktype == type)
                {
                    bType = true;
                    break;
                }
            }
        }

        return bType;
    }
    //获取任务名称
    public string GetTaskName(int taskid)
    {
        string taskName = string.Empty;
        if (mTaskInfotable[taskid] != null)
        {
            taskName = ((TaskInfoStruct)mTaskInfotable[taskid]).name;
        }


        return taskName;
    }


    /// <summary>
    /// Removes the task from the accepted table and from the offered and met-goal lists.
    /// List.Remove deletes only the first match, and mAcceptNpcidList is left as it is.
    /// </summary>
    void DestoryTaskid(int taskid)
    {
        mReciveTasktable.Remove(taskid);

        mCanReceiveTaskId.Remove(taskid);
        mFinishTaskId.Remove(taskid);



    }
    /// <summary>
    /// Appends id and name pairs to the caller's lists in Hashtable order, without clearing either
    /// list.
    /// </summary>
    public void GetReceiveTaskid(ref List<int> taskid, ref List<string> taskname)
    {
        foreach (DictionaryEntry at in mReciveTasktable)
        {
            int tempid = (int)at.Key;
            taskid.Add(tempid);
            string name = GetTaskName(tempid);
            taskname.Add(name);
        }
    }

    /// <summary>
    /// The first accepted task of type 11 found in Hashtable order. When none exists, it is a
    /// default TaskInfo with taskid 0.
    /// </summary>
    TaskInfo bpTask
    {
        get
        {
            foreach (DictionaryEntry at in mReciveTasktable)
            {
                TaskInfo temp = (TaskInfo)at.Value;
                if (mTaskInfotable[temp.taskid] != null)
                {
                    TaskInfoStruct tempStru = (TaskInfoStruct)mTaskInfotable[temp.taskid];

                    if (tempStru.type == 11)
                    {
                        return temp;
                    }
                }
            }
            return new TaskInfo();
        }

    }

    /// <summary>
    /// Fills the type-11 task's details through ref. With no such task, taskId is 0 and the rest
    /// comes from a row keyed 0 or from a default struct. itemId comes from GetTaskRewardlist,
    /// while itemNum always has six entries taken from item_num_0 to item_num_5. acceptId receives
    /// the submit NPC.
    /// </summary>
    public void GetBpTaskInfo(ref string name, ref string mudi, ref string miaoshu, ref int exp, ref int money, ref int[] itemId, ref int[] itemNum, ref int dupId
    , ref int acceptId, ref int taskId)
    {

        taskId = bpTask.taskid;

        name = GetTaskName(taskId);

        TaskInfoStruct tempStru = GetTaskInfoStru(taskId);
        mudi = GetTaskAimStr(taskId);
        miaoshu = tempStru.taskdesc;
        exp = tempStru.rewardexp;
        money = tempStru.rewardcopper;
        itemId = GetTaskRewardlist(taskId).ToArray();
        itemNum = new int[6];
        itemNum[0] = tempStru.item_num_0;
        itemNum[1] = tempStru.item_num_1;
        itemNum[2] = tempStru.item_num_2;
        itemNum[3] = tempStru.item_num_3;
        itemNum[4] = tempStru.item_num_4;
        itemNum[5] = tempStru.item_num_5;
        dupId = tempStru.finishcopy;
        acceptId = tempStru.submitnpc;


    }
    public int GetBhTaskId()
    {
        return bpTask.taskid;
    }

    /// <summary>
    /// Records or replaces the accepted entry for this id, including its kill count, and then
    /// rebuilds the derived state so the finish checks see the new progress. Type-11 tasks also
    /// refresh AdUI_Bp.
    /// </summary>
    public void SaveReceiveTaskinfo(int id, int mark, int killnum)
    {
        TaskInfo info = new TaskInfo();
        info.taskid = id;
        info.taskmark = mark;
        info.killnum = killnum;
        mReciveTasktable[id] = info;
        ShowAcceptTaskinfo();
        if (GetTaskInfoStru(id).type == 11)
        {
            AdUI_Bp.BPRWUpdate();
        }

    }

    /// <summary>
    /// Rebuilds the met-goal list from accepted tasks that are in the table, have a flag slot, are
    /// not flagged 1, and pass JudgeTaskFinish. Ids past the flag list are left out here, even
    /// though JudgeTaskFinish does not check the flags.
    /// </summary>
    public void UpdateTaskState()
    {
        mFinishTaskId.Clear();
        foreach (DictionaryEntry it in mReciveTasktable)
        {
            TaskInfo temptask = (TaskInfo)it.Value;

            int taskid = temptask.taskid;


            if (mTaskInfotable[taskid] == null)
            {
                continue;

            }
            TaskInfoStruct tempstru = (TaskInfoStruct)mTaskInfotable[taskid];
            if (taskid - 1 >= mTaskList.Count)
            {
                continue;
            }
            if (mTaskList[taskid - 1] == 1)
            {
                continue;
            }

            if (JudgeTaskFinish(tempstru.taskid))
            {

                mFinishTaskId.Add(temptask.taskid);


            }


        }
    }

    /// <summary>
    /// Reads the first bracketed segment, splits it on "/", and parses parts 1 and 2. Part 0 is
    /// ignored. For example, "go [x/1/205]" gives type 1 and id 205. Text with no closing bracket
    /// leaves the outputs unchanged. Fewer than three parts, or a non-numeric part, throws.
    /// </summary>
    void GetTexttypeid(string textstr, ref int type, ref int id)
    {
        string taskname = string.Empty;
        bool bStart = false;
        for (int i = 0; i < textstr.Length; i++)
        {
            if (textstr[i] == '[')
            {
                bStart = true;
                continue;
            }
            else if (textstr[i] == ']')
            {
                string[] strlist = System.Text.RegularExpressions.Regex.Split(taskname, "/", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                type = System.Convert.ToInt32(strlist[1]);
                id = System.Convert.ToInt32(strlist[2]);


                break;
            }
            if (bStart)
            {
                taskname = taskname + textstr[i];
            }
        }
    }

    /// <summary>
    /// Indices 1-3 return the accept ask/answer pairs and 4 returns the finish pair. Any other
    /// index, or an unknown task, leaves the outputs unchanged.
    /// </summary>
    public void GetTaskNpcTalk(int taskid, int index, ref string talk, ref string answer)
    {
        if (mTaskInfotable[taskid] != null)
        {
            TaskInfoStruct tempstru = (TaskInfoStruct)mTaskInfotable[taskid];

            switch (index)
            {
                case 1:
                    talk = tempstru.talk1;
                    answer = tempstru.answer1;
                    break;

                case 2:
                    talk = tempstru.talk2;
                    answer = tempstru.answer2;
                    break;

                case 3:
                    talk = tempstru.talk3;
                    answer = tempstru.answer3;
                    break;

                case 4:
                    talk = tempstru.talk4;
                    answer = tempstru.answer4;
                    break;

            }
        }

    }

    /// <summary>
    /// Indexes the dialogue as one sequence: 1, 3 and 5 are the accept asks, 2, 4 and 6 their
    /// answers, and 7 the finish ask. The finish answer cannot be reached here. Other indices, or
    /// an unknown task, give an empty string.
    /// </summary>
    public string GetNpcTaskTalk(int taskid, int index)
    {
        string tempstru = string.Empty;
        if (mTaskInfotable[taskid] != null)
        {
            TaskInfoStruct tempstru1 = (TaskInfoStruct)mTaskInfotable[taskid];

            switch (index)
            {
                case 1:
                    tempstru = tempstru1.talk1;
                    break;

                case 2:
                    tempstru = tempstru1.answer1;
                    break;

                case 3:
                    tempstru = tempstru1.talk2;
                    break;

                case 4:
                    tempstru = tempstru1.answer2;
                    break;

                case 5:
                    tempstru = tempstru1.talk3;
                    break;

                case 6:
                    tempstru = tempstru1.answer3;
                    break;
                case 7:
                    tempstru = tempstru1.talk4;
                    break;
            }
        }
        return tempstru;
    }

    /// <summary>
    /// Returns the last accept ask that is not an empty string, checking 3, then 2, then 1.
    /// </summary>
    public string GetNpcEndTalk(int taskid)
    {
        if (mTaskInfotable[taskid] != null)
        {
            TaskInfoStruct tempstru1 = (TaskInfoStruct)mTaskInfotable[taskid];

            if (tempstru1.talk3 != string.Empty)
            {
                return tempstru1.talk3;
            }
            if (tempstru1.talk2 != string.Empty)
            {
                return tempstru1.talk2;
            }
            if (tempstru1.talk1 != string.Empty)
            {
                return tempstru1.talk1;
            }
        }

        return string.Empty;
    }

    public void ClearNpctalkItem()
    {
        UIManager.ClearGridlist("NpcTalkEvent", false);

    }
    /// <summary>
    ///控制任务列表
    /// </summary>

    int defposx = -88, defposy = 50, scalex = 14, scaley = 14;
    /// <summary>
    /// When true, the first task button built always fills the detail panel. When false, that
    /// happens only for the auto-path task, or for any task if there is no target. LoadTaskUI
    /// resets it to false.
    /// </summary>
    public bool ifShowMline = false;
    public int currBhTaskid = 0;

    //显示任务类型
    bool mainshow = true,//默认显示任务本地的状态
branchshow = true,
eliteshow = true;
    /// <summary>
    /// True while the detail panel still needs filling during a list build. The first eligible
    /// button fills it and clears the flag, so callers set it to true before rebuilding.
    /// </summary>
    bool showdesc = true;
    //任务排序按钮
    int tasksort = 1000;
    /// <summary>
    /// The effect under the auto-task button. SetAutofindPathIcon creates it once while there is a
    /// target and destroys it when there is none.
    /// </summary>
    GameObject autoPathObj;
    /// <summary>
    /// Category 0, 1 and 2 read the main, branch and elite flags. Any other value gives false,
    /// which collapses that category.
    /// </summary>
    bool GetCurrIfShow(int type)
    {
        bool ifshow = false;
        if (type == 0)
        {
            ifshow = mainshow;
        }
        else if (type == 1)
        {
            ifshow = branchshow;
        }
        else if (type == 2)
        {
            ifshow = eliteshow;
        }
        return ifshow;
    }
    /// <summary>
    /// Drops the task locally, rebuilds the derived state, and rebuilds the accepted view with the
    /// detail panel chosen again. If the window is closed, the rebuild returns without doing
    /// anything.
    /// </summary>
    public void GiveUpTask(int taskid)
    {
        if (mReciveTasktable[taskid] != null)
        {
            mReciveTasktable.Remove(taskid);
        }
        showdesc = true;
        ShowAcceptTaskinfo();
        LoadTasknameDetail(1);
    }
    /// <summary>
    /// Clears only the player's state. The loaded task table and the auto-path fields are kept.
    /// </summary>
    public void DestoryAllTaskInfo()
    {

        mReciveTasktable.Clear();
        mTaskList.Clear();
        mAcceptNpcidList.Clear();
        mCanReceiveTaskId.Clear();
        mFinishTaskId.Clear();
    }
    /// <summary>
    /// Routes the player to a task's target for one stage. TaskOpen lists the submit (2) and
    /// in-progress (3) stages, and stage 1 is the accept target. With taskid 0 it uses the current
    /// auto-path target. If that is also 0, it toggles the task window instead. Exceptions are
    /// logged and the call returns.
    /// </summary>
    public void TaskButtonDownEvent(int taskid = 0, int downtype = 0)
    {
        try
        {
            if (taskid == 0)
            {
                taskid = currTaskid;
                downtype = currTasktype;
            }

            if (taskid == 0)
            {
                getInstance().LoadTaskUI();
                return;
            }

            GameObject rolemain = RoleManager.getInstance().GetMainRoleObj();
            if (rolemain == null)
            {
                return;
            }



            int needid = 0, tempid = 0;
            // needid receives the stage's need type and tempid its target id. An unknown task or
            // stage leaves both at 0, which is treated as an NPC route to NPC 0.
            GetNeedTaskType(taskid, downtype, ref needid, ref tempid);
            //npc任务地点
            if (needid == 0)
            {

                Vector3 npcpos = Vector3.zero;
                // An NPC in another scene opens the world map on that scene and queues automatic
                // pathing. In the same scene the role opens the talk and walks to the NPC, and the
                // click effect is shown only when the NPC is more than 0.1 units away.
                int sceneid = RoomManager.getInstance().GetNpcSceneid(tempid);
                //如果不在本场景
                if (sceneid != GlobalObject.gCurrMapId)
                {
                    WorldMapManager.getInstance().LoadWorldMap();
                    WorldMapManager.getInstance().WorldMapButtonEvent(sceneid);
                    AutoFindWayManager.getInstance().SetifFindWay((int)FindWaytype.TASK, tempid, sceneid);

                    return;
                }
                else
                {
                    npcpos = NpcManager.getInstance().GetNpcPos(tempid);
                    rolemain.GetComponent<RoleUpdate>().ShowNpcTalk(tempid);
                    if (Vector3.Distance(rolemain.transform.position, npcpos) > 0.1f)
                    {
                        ClickFloorManager.getInstatnce().LoadClickEffect(npcpos, "choiceNpc", true);
                    }
                    rolemain.GetComponent<RoleUpdate>().MoveRole(npcpos, 1, true) ;
                }


            }
            else if (needid == 1)
            {
                //副本任务地点
                int storyduplicate = DuplicateManager.getInstance().GetDuplicateInScene(tempid);

                // Elite dungeons (ids above 20000) open the elite window for the scene that holds
                // them. A normal dungeon in another scene opens the world map and queues dungeon
                // pathing. In the same scene the role moves to the transmit point.
                if (tempid > 20000)
                {
                    AutoFindWayManager.getInstance().DuplicatedId = tempid;
                    EliteCopyManager.getInstance().LoadElitCopyWnd(storyduplicate);

                    return;
                }
                if (storyduplicate != GlobalObject.gCurrMapId)
                {

                    WorldMapManager.getInstance().LoadWorldMap();
                    WorldMapManager.getInstance().WorldMapButtonEvent(storyduplicate);
                    AutoFindWayManager.getInstance().SetifFindWay((int)FindWaytype.DUPLICATION, 99999, tempid);
                }
                else
                {
                    AutoFindWayManager.getInstance().DuplicatedId = tempid;
                    rolemain.GetComponent<RoleUpdate>().SetToTransmitPosmove();
                }


            }
            else if (needid == 2)
            {
                WarnInfoManager.getInstance().ShowWarnInfo("任务已更新!", 4);
            }
            else if (needid == 3)
            {
            }
        }
        catch (System.Exception ex)
        {
            Debug.Log(ex.ToString());
        }

    }


    /// <summary>
    /// Rebuilds the met-goal and offered lists, expands all three categories, and resets the detail
    /// flag and the name counter, ready for a fresh window.
    /// </summary>
    public void InitShowSet()
    {
        UpdateTaskState();
        GetCanAcceptTaskList();
        mainshow = true;//默认显示任务本地的状态
        branchshow = true;
        eliteshow = true;
        showdesc = true;
        tasksort = 1000;
    }
    GameObject TaskWndObj;
    /// <summary>
    /// Toggles the window. On open it picks the tab as follows. An auto-path target at stage 1
    /// opens the offered view (2), and any other target opens the accepted view (1). With no
    /// target, the accepted view opens if any main-line or branch task is accepted, and the offered
    /// view otherwise.
    /// </summary>
    public void LoadTaskUI()
    {
        if (TaskWndObj != null)
        {
            GameObject.Destroy(TaskWndObj);
            // The field itself is not cleared. Once the destroy has run, Unity's overloaded ==
            // null check makes the next call see it as null and open the window again.
            UIManager.DestroyCurrWnd(TaskWndObj.name);
        }
        else
        {
            ifShowMline = false;
            TaskWndObj = UIManager.AddUIPrefabObj("Anchor_Center", "AdUI_RW", "Button_Close");
            InitShowSet();
            if (currTaskid != 0)
            {
                int wndtype = currTasktype == 1 ? 2 : 1;
                LoadTasknameDetail(wndtype);
                if (wndtype == 1)
                {
                    SetButState(false, true);
                }
                else
                {
                    SetButState(true, false);
                }
            }
            else
            {
                if (GetShowRecTask())
                {
                    LoadTasknameDetail(1);
                    SetButState(false, true);
                }
                else
                {
                    LoadTasknameDetail(2);
                    SetButState(true, false);
                }
            }

        }
    }


    bool GetShowRecTask()
    {
        foreach (DictionaryEntry at in mReciveTasktable)
        {
            TaskInfo temptask = (TaskInfo)at.Value;
            int type = GetTaskType(temptask.taskid);
            if (type == 0 || type == 1)
            {
                return true;
            }
        }
        return false;
    }
    /// <summary>
    /// Passes the pressed states of the window's two tab buttons to AdButtonUpdate. The window must
    /// be open.
    /// </summary>
    void SetButState(bool yjstate, bool kjstate)
    {
        TaskWndObj.transform.FindChild("ButObj/Button_YJRW").GetComponent<AdButtonUpdate>().SetDownState(yjstate);
        TaskWndObj.transform.FindChild("ButObj/Button_KJRW").GetComponent<AdButtonUpdate>().SetDownState(kjstate);
    }
    /// <summary>
    /// 常规加载任务列表
    /// </summary>
    /// <param name="type"></param>
    public void LoadTasknameDetail(int type)
    {
        if (TaskWndObj == null)
        {
            return;
        }
        UIManager.ClearGridlist("CurrTaskGrid");
        Transform NeedTasklabel = TaskWndObj.transform.FindChild("NeedTasklabel");
        NeedTasklabel.GetComponent<UILabel>().text = string.Empty;
        Transform TaskWndObjpanel = TaskWndObj.transform.FindChild("TaskLeftWnd/CurrTask");
        TaskWndObjpanel.localPosition = new Vector3(0, -7.5f, 0);
        UIPanel tempPanel = TaskWndObjpanel.GetComponent<UIPanel>();
        TaskWndObjpanel.GetComponent<UIPanel>().clipRange = new Vector4(0, 7.5f, 160, 400);
        if (type == 1)
        {
            SetTaskButtonInfo(1);
            ShowAcceptTaskButton((int)Tasktype.MainTask);
            SetTaskButtonInfo(2);
            ShowAcceptTaskButton((int)Tasktype.BranchTask);
            SetTaskButtonInfo(3);
            ShowAcceptTaskButton((int)Tasktype.EliteTask);



        }
        else if (type == 2)
        {
            SetTaskButtonInfo(1);
            ShowCanAcceptTaskButton((int)Tasktype.MainTask);
            SetTaskButtonInfo(2);
            ShowCanAcceptTaskButton((int)Tasktype.BranchTask);
            SetTaskButtonInfo(3);
            ShowCanAcceptTaskButton((int)Tasktype.EliteTask);
        }
        TaskWndUpdate.currshow = type;
    }
    /// <summary>
    /// Shows or hides the detail and reward panels and the go button. The abandon button is hidden
    /// for main-line tasks and in the offered view. It reads currchoiceid, so UpdateTaskDesc sets
    /// that first.
    /// </summary>
    void ControlTaskDescShow(bool show, int tasktype = 1)
    {
        Transform desc = TaskWndObj.transform.FindChild("RWxiangqing");
        desc.gameObject.SetActive(show);
        desc = TaskWndObj.transform.FindChild("RWjiangli");
        desc.gameObject.SetActive(show);
        desc = TaskWndObj.transform.FindChild("Button_FQRW");
        if (tasktype == 1)
        {
            int currTaskid = TaskWndObj.GetComponent<TaskWndUpdate>().currchoiceid;
            int type = GetTaskInfoStru(currTaskid).type;
            if (type == 0)
            {
                desc.gameObject.SetActive(false);
            }
            else
            {
                desc.gameObject.SetActive(show);
            }
        }
        else if (tasktype == 2)
        {
            desc.gameObject.SetActive(false);
        }
        desc = TaskWndObj.transform.FindChild("Button_LJQW");
        desc.gameObject.SetActive(show);
    }
    /// <summary>
    /// 控制任务按钮
    /// </summary>
    /// <param name="type">1 已接受 2 可接受</param>
    /// <param name="taskid">任务id</param>
    void ControlTaskButton(int type, int taskid = 0)
    {
        Transform desc = TaskWndObj.transform.FindChild("Button_LJQW");
        Transform NeedTasklabel = TaskWndObj.transform.FindChild("NeedTasklabel");
        if (taskid == 0)
        {
            desc.gameObject.SetActive(false);
            NeedTasklabel.GetComponent<UILabel>().text = string.Empty;
        }
        else
        {
            NeedTasklabel.GetComponent<UILabel>().text = string.Empty;
            desc.gameObject.SetActive(true);
            Transform tempsprite = desc.FindChild("Background");
            if (type == 1)
            {
                bool isFinish = JudgeTaskFinish(taskid);
                if (isFinish)
                {
                    tempsprite.GetComponent<UISprite>().spriteName = "B_title_wcrw";
                }
                else
                {
                    tempsprite.GetComponent<UISprite>().spriteName = "B_title_ljqw";
                }
            }
            else
            {
                int mainLevel = RoleManager.getInstance().GetMainRoleGrade();
                int taskLevel = GetTaskInfoStru(taskid).grade;
                if (taskLevel > mainLevel)
                {
                    desc.gameObject.SetActive(false);
                    NeedTasklabel.GetComponent<UILabel>().text = taskLevel + "级开启";
                }
                else
                {
                    tempsprite.GetComponent<UISprite>().spriteName = "B_title_jsrw";
                }


            }
        }

        string tempname = GetTaskAimStr(taskid);
        Transform RWxiangqing = TaskWndObj.transform.FindChild("RWxiangqing/mudi2");
        RWxiangqing.GetComponent<UILabel>().text = tempname;

    }
    /// <summary>
    /// 获取任务目标字串
    /// </summary>
    /// <param name="taskid"></param>
    /// <returns></returns>
    string GetTaskAimStr(int taskid)
    {
        string taskName = string.Empty;
        int needid = 0, tempid = 0;
        TaskInfoStruct tempstru = GetTaskInfoStru(taskid);
        if (tempstru.finishcopy != 0)
        {
            string duplicatename = DuplicateManager.getInstance().GetDuplicateName(tempstru.finishcopy);


            taskName = "通关副本" + "[00FF00]" + duplicatename + "[-]";
        }
        if (tempstru.killmonster != 0)
        {
            string monstername = MonsterManager.getInstatce().GetMonsterName(tempstru.killmonster);

            int killnum = GetkillMonsterNum(taskid);
            taskName += "  杀怪" + "[00FF00]" + monstername + " " + killnum + "/" + tempstru.killnum + "[-]";
        }
        if (tempstru.dropup != 0)
        {
            string itemname = ItemManager.GetItemName(tempstru.dropup);
            int itemnum = BagManager.getInstance().GetPropNum(tempstru.dropup);
            taskName += "  收集" + "[00FF00]" + itemname + " " + itemnum + "/" + tempstru.getnum + "[-]";

        }

        if (taskName == string.Empty)
        {
            GetNeedTaskType(taskid, 2, ref needid, ref tempid);
            taskName = "前往 " + "[00FF00]" + NpcManager.getInstance().GetNpcDataStru(tempid).Name;
        }
        return taskName;
    }

    /// <summary>
    /// Returns 0 for a task that is not accepted.
    /// </summary>
    int GetkillMonsterNum(int taskid)
    {
        int killnum = 0;
        if (mReciveTasktable[taskid] != null)
        {
            killnum = ((TaskInfo)mReciveTasktable[taskid]).killnum;
        }
        return killnum;
    }
    /// <summary>
    /// The three category header buttons of the current list. ChangeButtonState sets their expanded
    /// state.
    /// </summary>
    GameObject ZxWndObj;
    GameObject ZhixWndObj;
    GameObject JinyWndObj;

    /// <summary>
    /// buttontype % 10 selects what is built: 1, 2 and 3 are the main, branch and elite headers,
    /// and 9 is a task row. For a row, buttontype / 10 is its category, so callers pass type*10+9.
    /// For example, a branch row is 19, and it marks the branch header as expanded. Each button is
    /// then renamed "ButtonItemTask" plus the counter, replacing the Itemtask_* names set above.
    /// </summary>
    GameObject SetTaskButtonInfo(int buttontype, int taskid = 0, string taskname = "")
    {
        GameObject instObj = null;
        int wndtype = buttontype % 10;
        switch (wndtype)
        {
            case 1:
            case 2:
                instObj = UIManager.AddSinglePrefabObj("CurrTaskGrid", "AdItem_Tasktype");
                Transform tempsprite = instObj.transform.FindChild("Background");
                if (wndtype == 1)
                {
                    instObj.name = "Itemtask_zhux";
                }
                else if (wndtype == 2)
                {
                    instObj.name = "Itemtask_zhix";
                    tempsprite.GetComponent<UISprite>().spriteName = "B_title_zhix";
                }

                instObj.GetComponent<TaskMemberUpdate>().buttontype = wndtype;
                break;
            case 3:
                instObj = UIManager.AddSinglePrefabObj("CurrTaskGrid", "AdItem_Tasktype");
                Transform tempsprite1 = instObj.transform.FindChild("Background");
                tempsprite1.GetComponent<UISprite>().spriteName = "B_title_jy";
                instObj.name = "Itemtask_jy";
                instObj.GetComponent<TaskMemberUpdate>().buttontype = wndtype;
                break;
            case 9:
                instObj = UIManager.AddSinglePrefabObj("CurrTaskGrid", "AdItem_RW");

                instObj.GetComponent<TaskMemberUpdate>().taskid = taskid;
                Transform temp = instObj.transform.FindChild("Name");
                taskname = DataManager.getInstance().GetStrbyByte(taskname, 10, 7, 1);
                temp.GetComponent<UILabel>().text = taskname;
                // Rows for tasks whose goals are met are drawn green.
                if (JudgeTaskFinish(taskid))
                {
                    temp.GetComponent<UILabel>().text = "[2DF104]" + taskname + "[-]";
                }
                int masterType = buttontype / 10;
                //得到当前状态
                ChangeButtonState(masterType, true);
                break;
        }
        if (wndtype == 1)
        {
            ZxWndObj = instObj;
        }
        else if (wndtype == 2)
        {
            ZhixWndObj = instObj;
        }
        else if (wndtype == 3)
        {
            JinyWndObj = instObj;
        }
        instObj.name = "ButtonItemTask" + tasksort;
        tasksort++;
        return instObj;
    }
    /// <summary>
    ///  tasktype 1,已接受 2 可接受
    /// </summary>
    /// <param name="tasktype"></param>
    /// <param name="taskid"></param>
    public void UpdateTaskDesc(int tasktype, int taskid = 0)
    {
        TaskWndObj.GetComponent<TaskWndUpdate>().currchoiceid = taskid;
        if (taskid == 0)
        {
            ControlTaskDescShow(false);
            return;
        }
        ControlTaskDescShow(true, tasktype);
        int type = GetTaskType(taskid);

        Transform RWxiangqing = TaskWndObj.transform.FindChild("RWxiangqing");
        TaskInfoStruct tempstru = GetTaskInfoStru(taskid);



        Transform label1 = RWxiangqing.FindChild("Name2");
        string typename = GettypeName(type);
        label1.GetComponent<UILabel>().text = typename + tempstru.name;

        label1 = RWxiangqing.FindChild("neirong");//任务详情
        label1.GetComponent<UILabel>().text = tempstru.taskdesc;

        label1 = TaskWndObj.transform.FindChild("RWjiangli/exp1");//获取经验
        if (tempstru.rewardexp != 0)
        {
            label1.GetComponent<UILabel>().text = "+" + tempstru.rewardexp;
        }
        else
        {
            label1.GetComponent<UILabel>().text = string.Empty;
        }
        label1 = TaskWndObj.transform.FindChild("RWjiangli/tongqian1");//获取银币铜币
        if (tempstru.rewardcopper != 0)
        {
            label1.GetComponent<UILabel>().text = "+" + tempstru.rewardcopper;
        }
        else
        {
            label1.GetComponent<UILabel>().text = string.Empty;
        }

        string tempgift = string.Empty;
        if (tempstru.rewardcopper != 0)
        {
            tempgift = "经验: " + DataManager.getInstance().ConvertString(tempstru.rewardexp);
        }
        if (tempstru.rewardcopper != 0)
        {
            tempgift += " 铜钱: " + DataManager.getInstance().ConvertString(tempstru.rewardcopper);
        }
        ControlTaskButton(tasktype, taskid);
        List<int> rewardlist = getInstance().GetTaskRewardlist(taskid);

        ControlRewardIcon(rewardlist);


    }
    /// <summary>
    /// Main-line tasks (0) and unknown types get no prefix.
    /// </summary>
    string GettypeName(int type)
    {
        string typename = string.Empty;
        //0 主线 1支线 2精英
        switch (type)
        {
            case 1:
                typename = "【支】";
                break;
            case 2:
                typename = "【精】";
                break;
        }
        return typename;
    }
    /// <summary>
    /// Fills reward slots Item1 to Item6 in list order and hides the unused ones. For example,
    /// three rewards show slots 1-3 and hide 4-6. Entries past the sixth are not shown.
    /// </summary>
    void ControlRewardIcon(List<int> rewardlist)
    {
        for (int i = 0; i < 6; i++)
        {
            if (rewardlist.Count > i)
            {
                SetRewardItem(i + 1, rewardlist[i]);
            }
            else
            {
                SetRewardItem(i + 1, 0);
            }
        }
    }



    /// <summary>
    /// Uses the bag icon for the item, and hides the slot when the id is 0.
    /// </summary>
    void SetRewardItem(int itemsort, int itemid, int itemnum = 1)
    {
        Transform Itemobj = TaskWndObj.transform.FindChild("RWjiangli/Item" + itemsort);
        if (itemid != 0)
        {
            Transform icon = (Itemobj.FindChild("Icon"));

            string name = IconManager.getInstance().GetbagIconName(itemid);
            icon.GetComponent<UISprite>().spriteName = name;
            Itemobj.gameObject.SetActive(true);
        }
        else
        {
            Itemobj.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// When the task has skill rewards, it returns that stored list object itself. Otherwise it
    /// collects item_0 to item_4 and then the school item, skipping zeros. For example, item_0=501,
    /// item_1=0, item_2=502 and school item 601 give [501, 502, 601].
    /// </summary>
    public List<int> GetTaskRewardlist(int taskid)
    {
        TaskInfoStruct tempstru = GetTaskInfoStru(taskid);
        List<int> mItemlist = new List<int>();
        if (tempstru.rewardskill == null || tempstru.rewardskill.Count <= 0)
        {
            int spitemid = GetRewardItemId(tempstru);


            AddRewarditemlist(ref mItemlist, tempstru.item_0);
            AddRewarditemlist(ref mItemlist, tempstru.item_1);
            AddRewarditemlist(ref mItemlist, tempstru.item_2);
            AddRewarditemlist(ref mItemlist, tempstru.item_3);
            AddRewarditemlist(ref mItemlist, tempstru.item_4);
            AddRewarditemlist(ref mItemlist, spitemid);


        }
        else
        {
            mItemlist = tempstru.rewardskill;
        }

        return mItemlist;
    }


    void AddRewarditemlist(ref List<int> itemlist, int itemid)
    {
        if (itemid != 0)
        {
            itemlist.Add(itemid);
        }
    }

    /// <summary>
    /// Schools 1-6 pick item_5_1 to item_5_6. Any other school gives 0, which AddRewarditemlist
    /// drops.
    /// </summary>
    int GetRewardItemId(TaskInfoStruct tempstru)
    {
        int schoolid = RoleManager.getInstance().GetMyRoleSchool();
        int itemid = 0;
        switch (schoolid)
        {
            case 1:
                itemid = tempstru.item_5_1;
                break;
            case 2:
                itemid = tempstru.item_5_2;
                break;
            case 3:
                itemid = tempstru.item_5_3;
                break;
            case 4:
                itemid = tempstru.item_5_4;
                break;
            case 5:
                itemid = tempstru.item_5_5;
                break;
            case 6:
                itemid = tempstru.item_5_6;
                break;
        }
        return itemid;
    }
    /// <summary>
    /// When the category is expanded, it adds a row for each accepted task of that type in
    /// ascending id order, skipping tasks with an empty name. With no accepted tasks at all, it
    /// clears the detail panel instead. When the category is collapsed, only the header's state is
    /// updated.
    /// </summary>
    void ShowAcceptTaskButton(int type = 0)
    {

        if (GetCurrIfShow(type))
        {
            if (mReciveTasktable.Count <= 0)
            {
                UpdateTaskDesc(1, 0);//默认打开
            }
            else
            {
                ArrayList keylist = new ArrayList(mReciveTasktable.Keys);
                keylist.Sort();
                foreach (int taskid in keylist)
                {
                    int tasktype = GetTaskType(taskid);

                    if (tasktype == type)
                    {
                        string name = GetTaskName(taskid);
                        if (name != string.Empty)
                        {
                            GameObject temp = SetTaskButtonInfo(type * 10 + 9, taskid, name);
                            if (showdesc)
                            {
                                if (!ifShowMline)
                                {
                                    if (currTaskid == 0 || currTaskid == taskid)
                                    {
                                        UpdateTaskDesc(1, taskid);
                                        showdesc = false;
                                    }
                                }
                                else
                                {
                                    UpdateTaskDesc(1, taskid);
                                    showdesc = false;
                                }


                            }

                        }

                    }
                }
            }
        }
        else
        {
            ChangeButtonState(type, false);
        }

    }


    /// <summary>
    /// Like ShowAcceptTaskButton, but over the offered list sorted by id. If no row claimed the
    /// detail panel, the panel is hidden after the loop. A later category's build can still fill
    /// it, because showdesc stays true.
    /// </summary>
    void ShowCanAcceptTaskButton(int type = 0)
    {

        int level = RoleManager.getInstance().GetMainRoleInfo().Grade;
        if (GetCurrIfShow(type))
        {
            if (mCanReceiveTaskId.Count <= 0)
            {
                UpdateTaskDesc(2, 0);
            }
            else
            {
                mCanReceiveTaskId.Sort();
                for (int i = 0; i < mCanReceiveTaskId.Count; i++)
                {
                    int taskid = mCanReceiveTaskId[i];
                    int taskLevel = GetTaskInfoStru(taskid).grade;
                    if (GetTaskType(taskid) == type)
                    {
                        TaskInfoStruct tempstru = (TaskInfoStruct)mTaskInfotable[taskid];
                        GameObject temp = SetTaskButtonInfo(type * 10 + 9, taskid, tempstru.name);
                        if (showdesc)
                        {
                            if (!ifShowMline)
                            {
                                if (currTaskid == 0 || currTaskid == taskid)
                                {
                                    UpdateTaskDesc(2, taskid);
                                    showdesc = false;
                                }
                            }
                            else
                            {
                                UpdateTaskDesc(2, taskid);
                                showdesc = false;
                            }

                        }
                    }

                }
                if (showdesc)
                {
                    ControlTaskDescShow(false);
                }
            }
        }
        else
        {
            ChangeButtonState(type, false);
        }

    }
    /// <summary>
    /// Category 0, 1 or 2 selects the header. A header that was not built this time is skipped.
    /// </summary>
    void ChangeButtonState(int type, bool state)
    {
        switch (type)
        {
            case 0:
                if (ZxWndObj)
                {
                    ZxWndObj.GetComponent<TaskMemberUpdate>().SetMemberState(state);
                }
                break;
            case 1:
                if (ZhixWndObj)
                {
                    ZhixWndObj.GetComponent<TaskMemberUpdate>().SetMemberState(state);
                }
                break;
            case 2:
                if (JinyWndObj)
                {
                    JinyWndObj.GetComponent<TaskMemberUpdate>().SetMemberState(state);
                }
                break;
        }


    }
    /// <summary>
    /// A nonzero type toggles a category (1 main, 2 branch, 3 elite) and rebuilds the wndtype view.
    /// Type 0 shows taskid in the detail panel for that view. showdesc is reset first so the
    /// rebuild chooses the detail task again.
    /// </summary>
    public void ChangeTaskTypeShow(int wndtype, int type, int taskid)
    {
        showdesc = true;
        if (type != 0)
        {
            if (type == 1)
            {
                mainshow = !mainshow;
            }
            else if (type == 2)
            {
                branchshow = !branchshow;
            }
            else if (type == 3)
            {
                eliteshow = !eliteshow;
            }
            LoadTasknameDetail(wndtype);
        }
        else
        {

            UpdateTaskDesc(wndtype, taskid);
        }
    }
    /// <summary>
    /// Adds a function button under Control_Info, sets every sprite in it to the task icon, and
    /// gives it button type 123.
    /// </summary>
    public void ShowTaskIcon(bool isShow)
    {
        GameObject temp = UIManager.AddSinglePrefabObj("Control_Info", "AdItem_Function");
        temp.transform.localPosition = new Vector3(-8.9f, -105f, -100f);
        UISprite[] tempsprite = temp.GetComponentsInChildren<UISprite>();
        for (int i = 0; i < tempsprite.Length; i++)
        {
            tempsprite[i].spriteName = "D_Icon_RW";
        }
        temp.GetComponent<FunctionButUpdate>().SetButtype(123);

    }
    /// <summary>
    /// ============
    /// 任务系统 共享数据
    /// ============
    /// </summary>
    struct TaskInfo
    {
        public int taskid;//任务id
        public int taskmark;//任务标志
        public int killnum;
    }
    /// <summary>
    /// One row of the task table as LoadTaskDataFromtxt fills it. It is a value type, but
    /// rewardskill is a reference, so copies of a row share the same list.
    /// </summary>
    public struct TaskInfoStruct
    {
        public int taskid;
        public string name;
        public int type;
        public int grade;
        public int lasttask;
        public int acceptnpc;
        public int submitnpc;
        public int place;
        public int finishcopy;//任务通关副本  
        public int killmonster;//杀死怪物
        public int killnum;//怪物数量
        public int dropup;//获取物品
        public int getnum;
        public int patner;
        public int startstory;//任务开始剧情
        public int endstory;//任务结束剧情
        public int rewardexp;//任务经验
        public int item_0;//任务获得物品
        public int item_1;
        public int item_2;
        public int item_3;
        public int item_4;
        public int item_num_0;
        public int item_num_1;
        public int item_num_2;
        public int item_num_3;
        public int item_num_4;

        public int item_5_1;
        public int item_5_2;
        public int item_5_3;
        public int item_5_4;
        public int item_5_5;
        public int item_5_6;
        public int item_num_5;

        public int rewardcopper;//铜钱


        public List<int> rewardskill;

        public int needtype1;
        public int needtype2;
        public int needtype3;

        public int autotaskid;
        public int autonpc;


        public string taskdesc;//任务简介
        public string taskneed1;
        public string taskneed2;
        public string taskneed3;
        public string talk1;
        public string answer1;
        public string talk2;
        public string answer2;
        public string talk3;
        public string answer3;
        public string talk4;
        public string answer4;
    }
    /// <summary>
    /// The single shared instance, created when the class is first used and returned by
    /// getInstance.
    /// </summary>
    static TaskManager taskMgr = new TaskManager();
    /// <summary>
    /// Task id to boxed TaskInfoStruct. Reading a row gives a copy, so changing a row means
    /// assigning it back.
    /// </summary>
    Hashtable mTaskInfotable = new Hashtable();
    /// <summary>
    /// Task id to TaskInfo for accepted tasks. Hashtable iteration order is not id order, so
    /// methods that need order copy and sort the keys.
    /// </summary>
    Hashtable mReciveTasktable = new Hashtable();
    /// <summary>
    /// Completion flags, where index id-1 holds task id's flag and 1 means finished. Its length
    /// limits which ids the offer and met-goal checks consider.
    /// </summary>
    List<int> mTaskList = new List<int>();
    /// <summary>
    /// The accept NPCs of the current non-main-line offers, in the same order as they are added to
    /// mCanReceiveTaskId.
    /// </summary>
    List<int> mAcceptNpcidList = new List<int>();
    /// <summary>
    /// Tasks the player can accept now, rebuilt by GetCanAcceptTaskList.
    /// </summary>
    List<int> mCanReceiveTaskId = new List<int>();

    /// <summary>
    /// Accepted, unfinished tasks whose goals were met at the last UpdateTaskState.
    /// </summary>
    List<int> mFinishTaskId = new List<int>();


    public int uishowstate { get; set; }

    public int currFinTaskid { get; set; }
    static Dictionary<string, int> dc;
    public static TaskManager getInstance()
    {
        return taskMgr;
    }
    /// <summary>
    /// These values match the stage codes that GetNeedTaskType takes. The accept stage (1) has no
    /// constant here.
    /// </summary>
    public class TaskOpen   //TaskButtonDownEvent的downtype
    {
        public const int EXIT = 2;      //任务已完成,去交任务
        public const int GIVEUP = 3;    //任务未完成,去任务地点
    }
}
