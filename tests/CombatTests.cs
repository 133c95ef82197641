/*
 * Each test logs a role in through Harness, scripts client input as newline-separated commands,
 * and checks the labels dumped by each "screen" command. Tests that need server state the UI
 * cannot set up log the role in first, then edit the World roles directly before the scripted
 * session starts. Multi-screen scripts are split on "MainCamera", so element 0 comes before the
 * first dump and element n is the nth dump.
 */
using Xunit;

//战斗: 野外战斗、副本、精英副本、扫荡、组队、竞技场、世界BOSS、神魔试炼、行魇长廊 (J38–J46)
public class CombatTests
{
	//走到传送点打开副本界面, 进第一个副本, 点"前进"走向怪物开战, 打完一队
	const string Dungeon = "touch Transfer\nwait 600\nclick DuplicateItem1\nwait 150\nclick UI_Go\nwait 1200\n";
	/// <summary>
	/// Leaving puts the role back on the map it stood on before entering the dungeon.
	/// </summary>
	const string Leave = "click Button_Leave\nwait 150\n";

	//先建角色, 记上已通关第一个副本, 再登录
	static string Cleared(string account)
	{
		Harness.Play(Harness.EnterWorld(account));
		Harness.Server.mWorld.FindRole(account).mDupDone.Add(1);
		return Harness.Login(account);
	}

	[Fact]
	public void J38_FieldFight()
	{
		string s = Harness.Play(Harness.EnterWorld("cb38") + Dungeon + "screen");
		Assert.Contains("Label label=\"镇外小径\"", s);
		Assert.Contains("Title label=\"战斗胜利\"", s);
		// First team of dungeon 10001 pays a third of its 200 experience, and 200 / 3 = 66 by
		// integer division. Stamina drops by the 10 that entering costs, which takes it from 100
		// to 90.
		Assert.Contains("jy1 label=\"+66\"", s);
		Assert.Contains("Tilizhi label=\"90/500\"", s);
	}

	//打完两队通关回城, 扫荡三次; 再扫荡七次体力不够
	[Fact]
	public void J39_J41_ClearThenMopUp()
	{
		string[] s = Harness.Play(Harness.EnterWorld("cb39") + Dungeon + Leave + "click UI_Go\nwait 1200\nscreen\n" + Leave + "screen\n"
			+ "touch Transfer\nwait 600\nclick DuplicateItem1/saodang\nclick Button_KSSD\nwait 300\nscreen\ntype MopupNum 7\nclick Button_KSSD\nwait 600\nscreen").Split("MainCamera");
		Assert.Contains("name label=\"灵草 x1\"", s[1]);
		Assert.Contains("Label label=\"长安城\"", s[2]);
		Assert.Contains("第3次扫荡...", s[3]);
		// Each mop-up costs 10 stamina, so three from 90 leave 60. The 60 left pay for six more,
		// and the seventh of the requested seven is refused.
		Assert.Contains("tili label=\"剩余体力值: 60\"", s[3]);
		Assert.Contains("第6次扫荡...", s[4]);
		Assert.Contains("体力值不够!", s[4]);
	}

	//精英副本: 组队进入, 和好友组队开战(用掉好友一次助战); 今天打过就不能扫荡, 花200元宝刷新后组队进入里单人挑战
	[Fact]
	public void J40_J42_Elite()
	{
		string login = Cleared("cb40");
		Harness.Login("cb40f", 30);
		World w = Harness.Server.mWorld;
		// The Friend object is kept so its mHelpNum can be checked after the team entry, which
		// takes one help from it.
		Friend f = w.FindRole("cb40").mFriends[w.FindRole("cb40f").mId] = new Friend { mType = 1 };
		string[] s = Harness.Play(login + "click OpenElitCopyEvent\nwait 10\nclick Button_JRFB\nwait 10\nscreen\nclick Button_QD\nwait 20\nclick AdItem_BZ/Button_KSZD\nwait 150\n"
			+ "click UI_Go\nwait 1200\nscreen\n" + Leave + "click OpenElitCopyEvent\nwait 10\nclick Button_SD\nscreen\nclick Button_Update\nclick SureButton\nwait 30\n"
			+ "click Button_JRFB\nwait 10\nclick Button_DR\nwait 150\nscreen").Split("MainCamera");
		Assert.Contains("name label=\"精英·狐王巢穴\"", s[1]);
		Assert.Contains("name label=\"cb40f\"", s[1]);
		Assert.Contains("Label label=\"单人挑战\"", s[1]);
		Assert.Contains("name label=\"妖狐皮 x1\"", s[2]);
		Assert.Equal(2, f.mHelpNum);
		Assert.Contains("没有副本可以扫荡!", s[3]);
		// The refresh spends 200 yuanbao, clears today's elite record and lets the elite dungeon
		// be entered again.
		Assert.Contains("YuanBao label=\"800\"", s[4]);
		Assert.Contains("Label label=\"精英·狐...\"", s[4]);
	}

	//竞技场: 胜第五名升到第五; 败给第一名后冷却中不能再挑战
	[Fact]
	public void J43_Arena()
	{
		// The wait lets the fight play out before the result dialog is confirmed.
		string challenge = "wait 1200\nclick SureButton\nwait 30\n";
		string s = Harness.Play(Harness.EnterWorld("cb43") + "click OpenJJCEvent\nwait 30\nclick Player1/IconBack\n" + challenge
			+ "click Player5/IconBack\n" + challenge + "click Player5/IconBack\nwait 5\nscreen");
		// The new role joins at rank 6 behind the five defenders. Beating the grade-1 defender
		// swaps their places and puts the role at rank 5. The later loss to the grade-5 defender
		// starts the 600-second cooldown, so the third attempt is refused.
		Assert.Contains("paiming label=\"5\"", s);
		Assert.Contains("你挑战[9999AA]守擂人戊[-],你胜利了,排名升至[AA00BB]5", s);
		Assert.Contains("你挑战[9999AA]守擂人甲[-],你失败了,排名不变", s);
		Assert.Contains("竞技场冷却中...", s);
	}

	//世界BOSS: 参与, 元宝鼓舞, 走近BOSS开战, 伤害上榜, 花5元宝结束冷却; 魅力不够不能鼓舞
	[Fact]
	public void J44_WorldBoss()
	{
		string s = Harness.Play(Harness.EnterWorld("cb44") + "click OpenHDEvent\nwait 10\nclick Button_Join\nwait 200\nclick Button_Ybgw\nwait 10\n"
			+ new System.Text.StringBuilder().Insert(0, "touch monster_1004(Clone)\nwait 40\n", 8) + "wait 600\nscreen\nclick SureButton\nwait 30\nclick Button_LQJS\nclick SureButton\nwait 60\nclick Button_Mlgw\nwait 5\nscreen");
		Assert.Contains("shuzi label=\"攻击力+20%\"", s);
		Assert.Contains("WarnFrameText label=\"获得奖励 铜钱:", s);
		Assert.Contains("1 label=\"1.cb44 ", s);
		Assert.Contains("time label=\"冷却:0:00\"", s);
		// Inspire costs 20 and the first cooldown refresh costs (0 + 1) * 5 = 5, for 25 spent in
		// all. One inspire scales attack by (5 + 1) / 5, which is the 20% shown.
		Assert.Contains("YuanBao label=\"975\"", s);
		Assert.Contains("魅力值不足", s);
	}

	//神魔试炼: 勾选仙缘好友助战, 没有仙缘好友不能挑战; 有了就选他布阵, 和他一起打铜装BOSS过第一关, 再开是第二关; 排行里有自己
	[Fact]
	public void J45_DevilTrial()
	{
		string helper = "click Openshenmoshilian\nwait 10\nclick Box_all\nclick Button_LZ\nwait 10\n";
		string alone = Harness.Play(Harness.EnterWorld("cb45") + helper + "screen");
		Harness.Login("cb45f", 30);
		World w = Harness.Server.mWorld;
		// A nonzero mXyType is what lets the trial use the team lineup with this friend.
		w.FindRole("cb45").mFriends[w.FindRole("cb45f").mId] = new Friend { mType = 1, mXyType = 1 };
		string[] s = Harness.Play(Harness.Login("cb45") + helper + "click AdUI_Trail_Hyzz/ClipWnd/HyGrid/AdItem_XzHy\nwait 10\nclick AdItem_BZ/Button_KSZD\nwait 90\nscreen\nwait 810\n"
			+ Leave + "click Openshenmoshilian\nwait 10\nscreen\nclick Button_SmslBoard\nwait 30\nscreen").Split("MainCamera");
		Assert.Contains("您没有仙缘好友，可先缔结仙缘或者不开启此项，不然无法挑战!", alone);
		//自己、仙缘好友和三个怪
		Assert.Equal(5, s[1].Split("Ad_LifeStrip").Length - 1);
		Assert.Contains("CurrChuangguan_1 label=\"第2关\"", s[2]);
		Assert.Contains("currentStarsNum_1 label=\"1\"", s[2]);
		Assert.Contains("试练者姓名：cb45  等级：2  闯关数：1  总得星：1  排行：1", s[3]);
	}

	//神魔试炼第三关: 三种BUFF按服务器给的类型显示图标, 选第一种加血量
	[Fact]
	public void J45_TrialBuffIcons()
	{
		string login = Harness.Login("cb45b", 30);
		Role me = Harness.Server.mWorld.FindRole("cb45b");
		// Five stars cover buff 1, which costs 3. Buff 1 adds 1 * 10 = 10% life, and SendTrial
		// sends the buff types in the order 1, 3, 2.
		me.mTrialRound = 3;
		me.mTrialCurStars = 5;
		string s = Harness.Play(login + "click Openshenmoshilian\nwait 10\nscreen\nclick AdUI_Trail_Buff/Buff1\nwait 10\nscreen");
		Assert.Matches("Buff1\n +Icon sprite=I_smsltitle_health\n +Buff2\n +Icon sprite=I_smsltitle_power\n +Buff3\n +Icon sprite=I_smsltitle_defend\n", s);
		Assert.Contains("Text_xl label=\"10%\"", s);
	}

	//助战好友翻页: 六个有助战次数、五个没有; 第二页第一格是第六个, 后面没有下一页
	[Fact]
	public void J42_FriendPages()
	{
		Harness.Login("cb42", 30);
		World w = Harness.Server.mWorld;
		w.FindRole("cb42").mDupDone.Add(1);
		for (int i = 0; i < 11; i++)
		{
			Harness.Login("cb42f" + i, 20 + i);
			// Only the first six friends have helps left (mHelpNum 3). The other five have 0.
			w.FindRole("cb42").mFriends[w.FindRole("cb42f" + i).mId] = new Friend { mType = 1, mHelpNum = i < 6 ? 3 : 0 };
		}
		string[] s = Harness.Play(Harness.Login("cb42") + "click OpenElitCopyEvent\nwait 10\nclick Button_JRFB\nwait 10\nclick AdUI_Zudui/Button_Right\nwait 5\nscreen").Split("AdUI_Zudui");
		Assert.Matches("Duiyou1\n(.*\n){2} +name label=\"cb42f0\"", s[1]);
		Assert.DoesNotContain("Button_Right", s[1]);
	}

	//行魇长廊: 闯第一关, 长廊界面上第二关可闯了, 仙缘令少了5个
	[Fact]
	public void J46_Corridor()
	{
		string open = "click BottomRightwnd/Button_XY\nwait 10\nclick AdUI_HY/Buttons/Button_XY\nwait 10\nclick AdItem_XyCg\nwait 10\n";
		string[] s = Harness.Play(Harness.EnterWorld("cb46") + open + "click ChackPoint1/Into\nwait 10\nclick UI_New_XYCG/Button_Fight\nwait 1200\nscreen\n"
			+ Leave + "screen").Split("MainCamera");
		Assert.Contains("Title label=\"战斗胜利\"", s[1]);
		Assert.Contains("Name label=\"行魇第二关\"", s[2]);
		// The role starts with 10 fate tokens, and stage 1 costs 5, which are taken only on a win.
		Assert.Contains("PointOut label=\"剩余仙缘令: 5\"", s[2]);
	}
}
