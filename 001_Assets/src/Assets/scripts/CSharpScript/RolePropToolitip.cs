/*
 * Responds to hover only when Proptype is 3 and a skill id is set; showing displays the skill's
 * description and name, and hiding clears both texts.
 */
using UnityEngine;

//角色属性悬停提示, Proptype 3: 技能说明
public class RolePropToolitip : MonoBehaviour
{
	public int Proptype = 0;
	public int skillid = 0;

	void OnTooltip(bool show)
	{
		if (Proptype != 3 || skillid == 0)
		{
			return;
		}
		if (show)
		{
			MyTooltip.ShowDynamicText(FightSkillManager.getInstance().GetSkillDesc(skillid), FightSkillManager.getInstance().GetSkillNmae(skillid));
		}
		else
		{
			MyTooltip.ShowDynamicText(string.Empty, string.Empty);
		}
	}
}
