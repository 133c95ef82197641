/*
 * Starts every skill from the local player's list (fetched with argument 999) within one call,
 * without waiting between them, each cast from the position of slot (0, 4) onto that of slot (1,
 * 4).
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 技能测试: 测试资源(loadingtype 9)加载完后, 在战斗中间位置播放主角的全部技能
/// </summary>
public class TestSkillManager
{
    private static TestSkillManager testSkillMgr = new TestSkillManager();
    public static TestSkillManager getInstance()
    {
        return testSkillMgr;
    }

    public void LoadTestSkill()
    {
        List<FightSkillManager.SkillStru> skilllist = FightSkillManager.getInstance().getSkillList(GlobalObject.gMySelfId, 999);
        Vector3 attackpos = NewFightManager.getInstance().GetFightObjPos(0, 4);
        Vector3 battackpos = NewFightManager.getInstance().GetFightObjPos(1, 4);
        for (int i = 0; i < skilllist.Count; i++)
        {
            FightSkillManager.getInstance().PlaySkill(0, 4, 1, 4, attackpos, battackpos, 0, 0, skilllist[i].skillid);
        }
    }
}
