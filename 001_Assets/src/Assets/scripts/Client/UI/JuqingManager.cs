//进阶按钮提示
public class JuqingManager
{
	public enum Jq_Type { Jt_normal = 0, Jt_notcl_mats = 4, Jt_notzs_dj = 5 }	//AdButtonUpdate.tooltiptype: 0无 4材料不够 5需求等级
}
