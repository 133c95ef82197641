/*
 * Covers the role, forge, alchemy, lineup and hexagram windows. Each test logs a fresh account in
 * through the local Login helper, which sets the role's grade and copper, then checks labels in
 * the dumps. Costs are read from copper differences against the 5000 default. Tests with a _poor
 * account repeat the action with 50 copper and expect the refusal notice.
 */
using Xunit;

public class CharacterTests
{
	//服务器上放一个已有角色的帐号(等级、铜钱由测试定), 登录进主场景、展开功能按钮
	static string Login(string account, int grade, int silver = 5000)
	{
		// silver defaults to 5000, the base every copper assertion below subtracts from.
		return Harness.Login(account, grade, silver) + "click BottomRightwnd/Button_OpenFun\nwait 30\n";
	}

	[Fact]
	public void RoleWindowShowsMainRoleAndPartner()
	{
		string s = Harness.Play(Login("ct_role", 1) + "click BottomRightwnd/Button_Role\nwait 5\nscreen\nclick Ad_Item_RoleChose1\nwait 3\nscreen");
		Assert.Contains("name label=\"ct_role\"", s);
		Assert.Contains("name label=\"云中鹤\"", s);
		Assert.Contains("liliang label=\"14\"", s);
	}

	[Fact]
	public void EnhanceAndAdvanceWeapon()
	{
		// Enhancing costs 100 copper (5000 to 4900). The yuanbao advance costs 10 (1000 to 990)
		// and needs the confirm click.
		string s = Harness.Play(Login("ct_qh", 2) + "click BottomRightwnd/Button_LB\nwait 5\nclick AdUI_LB/AdItem_EquipQH/Button_QH\nwait 10\nscreen\n"
			+ "click AdUI_LB/Buttons/Button_JJ\nwait 5\nscreen\nclick AdUI_LB/AdItem_EquipJJ/Button_YBJJ\nwait 5\nclick UI_WarnFrame5/SureButton\nwait 10\nscreen");
		Assert.Contains("dengji1 label=\"(1级)\"", s);
		Assert.Contains("TongQian label=\"4900\"", s);
		Assert.Contains("Name1 label=\"[2aabdb]青锋剑[-]\"", s);
		Assert.Contains("info1_add label=\" +33\"", s);
		Assert.Contains("YuanBao label=\"990\"", s);
		// The same enhance with 50 copper must be refused.
		s = Harness.Play(Login("ct_qh_poor", 2, 50) + "click BottomRightwnd/Button_LB\nwait 5\nclick AdUI_LB/AdItem_EquipQH/Button_QH\nwait 3\nscreen");
		Assert.Contains("AdUI_WarnInfo label=\"铜钱不足\"", s);
	}

	[Fact]
	public void AlchemyUsesHerbsUntilTooFew()
	{
		// One alchemy run. After the first the herb count reads 5/3, so a run uses 3 herbs: 8,
		// then 5, then 2. The third run finds 2 below 3 and must not produce -1/3.
		string make = "click AdUI_LB/AdItem_Ld/AdItem_Liandan/Button_LD\nwait 30\n";
		string s = Harness.Play(Login("ct_ld", 2) + "click BottomRightwnd/Button_LB\nwait 5\nclick AdUI_LB/Buttons/Button_LD\nwait 5\n" + make + "screen\n" + make + make + "screen");
		Assert.Contains("shuliang label=\"5/3\"", s);
		Assert.Contains("shuliang label=\"2/3\"", s);
		Assert.DoesNotContain("shuliang label=\"-1/3\"", s);
	}

	[Fact]
	public void RecipeBookShowsLearnedRecipes()
	{
		string s = Harness.Play(Login("ct_scjn", 1) + "click BottomRightwnd/Button_LB\nwait 5\nclick AdUI_LB/Button_ScJn\nwait 5\nscreen\n"
			+ "click AdUI_SCJN/LeftMuliButton/Button_ShenfaDan\nwait 5\nclick AdUI_SCJN/Button_Lq\nwait 5\nscreen");
		Assert.Contains("Xuexi sprite=B_title_yxh", s);
		Assert.Contains("Name1 label=\"身法丹\"", s);
		Assert.Contains("xuexi label=\"未学习该丹方\"", s);
		// Verbatim regex: the weapon recipe's closing colour tag and quote, then whitespace, then
		// its learned state.
		Assert.Matches(@"青锋剑\[-\]""\s+State label=""已学会""", s);
	}

	[Fact]
	public void TakeMedicineMadeByAlchemy()
	{
		// Opens the pill tab of the role window. It runs once before alchemy and once after.
		string dy = "click BottomRightwnd/Button_Role\nwait 5\nclick AdUI_Role/Buttons/Button_DY\nwait 5\n";
		string s = Harness.Play(Login("ct_dy", 10) + dy + "screen\nclick AdUI_Role/Button_Close\nwait 3\n"
			+ "click BottomRightwnd/Button_LB\nwait 5\nclick AdUI_LB/Buttons/Button_LD\nwait 5\nclick AdUI_LB/AdItem_Ld/AdItem_Liandan/Button_LD\nwait 10\nclick AdUI_LB/Close\nwait 3\n"
			+ dy + "click AdUI_Role/AdItem_DyFs/DyWnd/Table/Itemdy00/Button_Usedy\nwait 3\nclick UI_WarnFrame5/SureButton\nwait 10\nscreen");
		// IndexOf finds the first dump, taken before any pill was made. Between Itemdy00 and
		// Itemdy01 it must hold no take button.
		int first = s.IndexOf("Itemdy00");
		Assert.DoesNotContain("label=\"服食\"", s.Substring(first, s.IndexOf("Itemdy01") - first));
		Assert.Contains("Back sprite=I_dan60_400001", s);
		Assert.Contains("shuxing label=\"[f8ce8d]力量[-][49cf4d]+10[-]\"", s);
	}

	[Fact]
	public void CultivateAndSave()
	{
		string s = Harness.Play(Login("ct_py", 2) + "click BottomRightwnd/Button_Role\nwait 5\nclick AdUI_Role/Buttons/Button_PY\nwait 5\nclick AdUI_Role/AdItem_PY/BtnPY\nwait 10\nscreen\n"
			+ "click AdUI_Role/AdItem_PY/Item_New_Culture/Button_Sure\nwait 10\nscreen");
		// Cultivating costs 400 copper (5000 to 4600). The saved strength is only matched as some
		// number out of 28.
		Assert.Contains("TongQian label=\"4600\"", s);
		Assert.Contains("Label label=\"保存\"", s);
		Assert.Matches("liliang3 label=\"[0-9]+/28\"", s);
		s = Harness.Play(Login("ct_py_poor", 2, 50) + "click BottomRightwnd/Button_Role\nwait 5\nclick AdUI_Role/Buttons/Button_PY\nwait 5\nclick AdUI_Role/AdItem_PY/BtnPY\nwait 3\nscreen");
		Assert.Contains("AdUI_WarnInfo label=\"铜钱不够!\"", s);
	}

	[Fact]
	public void EquipAnotherDivineSkill()
	{
		string s = Harness.Play(Login("ct_st", 10) + "click BottomRightwnd/Button_Role\nwait 5\nclick AdUI_Role/Buttons/Button_ST\nwait 5\n"
			+ "click AdUI_Role/AdItem_ST/ST/ST2\nwait 3\nscreen\nclick AdItem_ST/AdTips_ST/Button_ZB\nwait 10\nscreen");
		Assert.Contains("Name label=\"剑气纵横\"", s);
		// The match depends on the dump putting the icon on the next line under ST7, indented 14
		// spaces.
		Assert.Contains("ST7\n              Icon sprite=I_st80_1102", s);
	}

	[Fact]
	public void RecruitPartner()
	{
		// Invite partner 101. It runs once in the first Play and again with 50 copper in the
		// second.
		string zm = "click BottomRightwnd/Button_Lineup\nwait 5\nclick AdUI_BZ/Buttons/Button_ZM\nwait 5\nclick ZMGrid/101/RoleBack1\nwait 3\nclick AdItem_ZM/AdZm_Tips/Button_YQ\nwait 10\nscreen\n";
		// Inviting 101 a second time must leave the last team count at (1/8). The first invite
		// took copper from 5000 to 4500.
		string s = Harness.Play(Login("ct_zm", 10) + zm + "click ZMGrid/101/RoleBack1\nwait 3\nclick AdItem_ZM/AdZm_Tips/Button_YQ\nwait 10\nscreen");
		Assert.Contains("AdUI_WarnInfo label=\"成功招募新伙伴\"", s);
		Assert.Contains("teamInfo label=\"(2/8)\"", s);
		Assert.Contains("TongQian label=\"4500\"", s);
		Assert.StartsWith("teamInfo label=\"(1/8)\"", s.Substring(s.LastIndexOf("teamInfo")));
		s = Harness.Play(Login("ct_zm_poor", 10, 50) + zm);
		Assert.Contains("AdUI_WarnInfo label=\"铜钱不足\"", s);
	}

	//新角色(1级只能一人上阵)把主角挪到另一个开着的阵位
	[Fact]
	public void MoveInLineup()
	{
		// OnPress is sent to a slot before each drag. A grade-1 role has a single hero, which is
		// moved from slot 5 to slot 8 and then dragged onto the left panel.
		string s = Harness.Play(Login("ct_bz", 1) + "click BottomRightwnd/Button_Lineup\nwait 5\nsend AdItem_BZ/IconBack/IconBack5 OnPress\nwait 2\n"
			+ "drag AdItem_BZ/IconBack/IconBack5 AdItem_BZ/IconBack/IconBack8\nwait 10\nsend AdItem_BZ/IconBack/IconBack8 OnPress\nwait 2\n"
			+ "drag AdItem_BZ/IconBack/IconBack8 AdUI_BZ/LeftBack/IconBack/IconBack1\nwait 3\nscreen");
		// The hero's icon sits in slot 8, and the drag off the lineup is refused.
		Assert.Contains("IconBack8\n              Icon sprite=I_role80_10", s);
		Assert.Contains("AdUI_WarnInfo label=\"主角不能下阵\"", s);
	}

	[Fact]
	public void DivinePickUpEquipMergeAndExchangeHexagrams()
	{
		// Prefix of the bag slots. The slot number is appended where it is used.
		string bag = "AdUI_GXBag/Bottom_IconBack/IconBack";
		// Grade 30 and 200000 copper cover divination, auto-divine and auto-pickup. It then equips
		// slot 1, merges slot 2 into the first worn slot, and tries two exchanges.
		string s = Harness.Play(Login("ct_bg", 30, 200000) + "click BottomRightwnd/Button_BaGua\nwait 5\nclick AdUI_GXBag/Button_Bugua\nwait 5\n"
			+ "click AdUI_BaGua/AdItem_BgWnd/NPC/1\nwait 30\nscreen\nclick AdUI_BaGua/Button_YJBG\nwait 400\nscreen\nclick AdUI_BaGua/Button_YJSQ\nwait 30\nscreen\n"
			+ "click " + bag + "1\nwait 3\nclick AdUI_GXBag/AdTips_Gxbb/Button_ZB\nwait 30\n"
			+ "drag " + bag + "2 AdUI_GXBag/Top_IconBack/IconBack1\nwait 30\nclick UI_WarnFrame5/SureButton\nwait 30\nscreen\nclick AdUI_GXBag/Button_XYGX\nwait 5\n"
			+ "click AdUI_GXDH/Item_GuaXiang/GXDHTable/20\nwait 3\nclick AdUI_GXDH/Item_GuaXiang/AdTips_Gxdh/Button_Buy\nwait 3\nscreen\n"
			+ "click AdUI_GXDH/Item_GuaXiang/GXDHTable/1\nwait 3\nclick AdUI_GXDH/Item_GuaXiang/AdTips_Gxdh/Button_Buy\nwait 3\nclick UI_WarnFrame5/SureButton\nwait 30\nscreen");
		Assert.Contains("tongqian2 label=\"19万\"", s);
		Assert.Contains("GuaxiangItem1\n", s);
		Assert.DoesNotMatch("GXeffect\n +Guaxiang", s);
		// The merged hexagram in worn slot 1 must be one of sprites 1 to 3.
		Assert.Matches("IconBack1\n +bg2 sprite=B_panel_icon60\n +Guaxiang sprite=I_bagua60_[123]\n", s);
		Assert.Matches("baguajiacheng2 label=\"[12]0\"", s);
		// Exchange item 20 is refused for lack of lingyao. Item 1 is bought after confirming,
		// which leaves 18.
		Assert.Contains("AdUI_WarnInfo label=\"灵爻数量不足!\"", s);
		Assert.Contains("lingyao2 label=\"18\"", s);
	}
}
