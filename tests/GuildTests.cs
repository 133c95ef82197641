/*
 * Drives the guild screens end to end. Each test seeds level-20 characters on the shared
 * in-process server through Harness.Login, builds a command script from Open, Create and
 * TwoMembers plus raw click, type, wait and screen lines, runs it with Harness.Play, and searches
 * the printed dumps for labels. When a test needs two players, it runs separate Play calls in a
 * fixed order, one session each, and relies on the guild state left on Harness.Server by the
 * earlier call. Each test uses its own account and guild names, so state left by other tests on
 * the same server does not meet it.
 */
using Xunit;

public class GuildTests
{
	//20 级的角色(建帮的等级门槛), 登录后打开帮派界面
	static string Open(string account, int silver = 200000)
	{
		// Login sets the grade-20 role and the given silver only when Register returns true, so a
		// second Open for the same account reuses that role. The default of 200000 silver pays for
		// creating a guild, while j47b passes 5000 to get the shortage message.
		return Harness.Login(account, 20, silver) + "click Button_OpenFun\nwait 30\nclick OpenBp\nwait 20\n";
	}

	static string Create(string name)
	{
		// Expects the guild list window that Open leaves showing. The name is typed exactly as
		// given, and the 30-tick wait lets the server answer before the next command runs.
		return "click AdUI_BpList/Buttons/Button_Cjbp\ntype AdUI_BpCreate/InputField " + name + "\nclick AdUI_BpCreate/Button_Create\nwait 30\n";
	}

	//a 建帮, b 申请, a 在审核里批准
	static void TwoMembers(string a, string b, string name)
	{
		// Three sessions run in order: a founds the guild, b finds it by search and applies from
		// the first result row, and a logs back in to handle the application.
		Harness.Play(Open(a) + Create(name));
		Harness.Play(Open(b) + "type AdUI_BpList/SearchInput " + name + "\nclick AdUI_BpList/Button_Search\nwait 20\nclick AdUI_BpList/Grid/AdUI_BpListItem/info/Button_SQ\nwait 20");
		// Ticks the application's check box and presses Agree, which leaves the guild with two
		// members for the tests that call this helper.
		Harness.Play(Open(a) + "click AdUI_Bp/Buttons/Button_Shh\nwait 20\nclick AdUI_Bp/AdUI_BpShenhe/Check_box\nclick AdUI_Bp/AdUI_BpShenhe/Button_Agree\nwait 20");
	}

	//J47 建帮(名字为空先被拦下), 另一个人搜到、查看并申请, 旧帮派列表里显示申请中; 铜钱不够、名字已被用都建不了
	[Fact]
	public void CreateSearchAndApply()
	{
		// Create is pressed once with the name field empty, which should give the empty-name
		// prompt, and then Create types the real name. Both assertions search the whole output,
		// not one dump.
		string a = Harness.Play(Open("j47a") + "click AdUI_BpList/Buttons/Button_Cjbp\nclick AdUI_BpCreate/Button_Create\n" + Create("j47帮") + "screen");
		Assert.Contains("label=\"名字不能为空\"", a);
		Assert.Contains("bpname label=\"帮派名称 j47帮\"", a);
		// j47b has only 5000 silver, so its creation attempt is refused. It then searches, views
		// (Button_CK) and applies to j47帮, opens the other guild window (Button_Banghui), and
		// tries to create a guild there under the same name.
		string b = Harness.Play(Open("j47b", 5000) + "click AdUI_BpList/Buttons/Button_Cjbp\nclick AdUI_BpCreate/Button_Create\nscreen\n"
			+ "type AdUI_BpList/SearchInput j47帮\nclick AdUI_BpList/Button_Search\nwait 20\nclick AdUI_BpList/Grid/AdUI_BpListItem/info/Button_CK\nwait 20\n"
			+ "click AdUI_BpList/AdUI_Bp/Buttons/Button_SQ\nwait 20\nclick Button_Banghui\nwait 20\n"
			+ "click UI_NewBhSq/Button_Create\ntype New_BhChuangjian/InputField j47帮\nclick New_BhChuangjian/Button_Sure\nwait 20\nscreen");
		Assert.Contains("label=\"铜钱不足\"", b);
		// The founder shown in the view panel is j47a because Login names each role after its
		// account.
		Assert.Contains("bzname label=\"帮主名称 j47a\"", b);
		Assert.Contains("label=\"已向j47帮发出申请\"", b);
		Assert.Contains("BhBangpai label=\"j47帮\"", b);
		Assert.Contains("Label label=\"申请中\"", b);
		Assert.Contains("label=\"该帮派名称已被使用!\"", b);
	}

	//J48 帮主在成员菜单里任命副帮主, 旧帮派界面的成员列表; 帮众退出, 帮主解散
	[Fact]
	public void MembersQuitAndDissolve()
	{
		TwoMembers("j48a", "j48b", "j48帮");
		// The leader picks a member row and appoints from the member menu. The script then closes
		// the panel and opens the other guild window, whose member list is dumped.
		string a = Harness.Play(Open("j48a") + "click AdUI_Bp/grid/AdUI_BpItem#1\nkey Mouse0\nclick AdUI_Bp/AdMenu_BpBz/Button_RMZW\n"
			+ "click AdUI_Bp/AdUI_BpRMZW/Button_Fbz\nwait 20\nclick AdUI_Bp/Button_Close\nclick Button_Banghui\nwait 20\nscreen");
		// The three labels must follow one another with exactly this indentation, so the check
		// also fixes the row layout in the dump.
		Assert.Contains("Membername label=\"j48b\"\n              Membergrade label=\"20\"\n              MemberPro label=\"副帮主\"", a);
		Assert.Contains("MyMembersum label=\"帮会人数:  2/20\"", a);
		string b = Harness.Play(Open("j48b") + "screen\nclick AdUI_Bp/Buttons/Button_Quit\nclick UI_WarnFrame5/SureButton\nwait 20\nscreen");
		// The last MainCamera starts the dump taken after quitting. The text before it holds the
		// first dump, where both ranks are listed, and the text after it holds the quit notice.
		int quit = b.LastIndexOf("MainCamera");
		Assert.Contains("zw label=\"帮主\"", b.Substring(0, quit));
		Assert.Contains("zw label=\"副帮主\"", b.Substring(0, quit));
		Assert.Contains("label=\"你已退出帮派!\"", b.Substring(quit));
		// Dissolving is confirmed through UI_WarnFrame5 twice before the result is dumped.
		a = Harness.Play(Open("j48a") + "click AdUI_Bp/Buttons/Button_Jsbp\nclick UI_WarnFrame5/SureButton\nclick UI_WarnFrame5/SureButton\nwait 20\nscreen");
		Assert.Contains("label=\"j48帮帮派已被帮主j48a解散。\"", a);
	}

	//J49 帮主看到申请并批准, 帮派人数变为 2
	[Fact]
	public void ReviewApplication()
	{
		TwoMembers("j49a", "j49b", "j49帮");
		// Runs after TwoMembers has approved j49b, so the review panel is expected to show the
		// count 2/20 and list j49b.
		string a = Harness.Play(Open("j49a") + "click AdUI_Bp/Buttons/Button_Shh\nwait 20\nscreen");
		Assert.Contains("num label=\"帮派人数 2/20\"", a);
		Assert.Contains("name label=\"j49b\"", a);
	}

	//J50 修改宣言, 帮派动态
	[Fact]
	public void DeclarationAndLog()
	{
		// Edits the declaration and then opens the activity log in the same session. The log
		// should hold the creation entry written under the founder's name.
		string a = Harness.Play(Open("j50a") + Create("j50帮") + "click AdUI_Bp/Buttons/Button_Xgxy\ntype AdUI_Bp/AdUI_BpXGXY/xyInput 同心协力\n"
			+ "click AdUI_Bp/AdUI_BpXGXY/Button_Commit\nwait 20\nclick AdUI_Bp/Buttons/Button_Dt\nwait 20\nscreen");
		Assert.Contains("bpxy label=\"同心协力\"", a);
		Assert.Contains("info label=\"j50a创建帮派\"", a);
	}

	//J51 上香: 铜钱香成功, 当天再上被拦下, 大香要 VIP
	[Fact]
	public void Incense()
	{
		// The order matters. Sx2 is tried first and refused for the VIP level, Sx1 succeeds for
		// 10000 silver, and the second Sx1 in the same session hits the once-a-day message.
		string a = Harness.Play(Open("j51a") + Create("j51帮") + "click AdUI_Bp/Buttons/Button_Sx\nwait 20\nclick AdUI_Bp/AdUI_BpSx/Sx2\n"
			+ "click AdUI_Bp/AdUI_BpSx/Sx1\nwait 20\nclick AdUI_Bp/AdUI_BpSx/Sx1\nscreen");
		Assert.Contains("label=\"VIP等级未达到1级，无法上大香！\"", a);
		Assert.Contains("log0 label=\"当前[ffffff][j51a][-]消耗10000铜钱,上了[00ff00][香][-],获得声望+10,祝福60次。\"", a);
		Assert.Contains("label=\"今天已经上过香了\"", a);
		// After the single successful offering, the guild experience reads 10.
		Assert.Contains("exp label=\"帮派经验 10\"", a);
	}

	//J52 帮派任务: 抢跑环, 在我的跑环里交任务, 跑完第 1 环
	[Fact]
	public void GuildTaskRound()
	{
		// Takes a round (Button_Qsh), opens the task list for the first dump, and then presses
		// Button_LJQW so the first round is finished before the second dump.
		string a = Harness.Play(Open("j52a") + Create("j52帮") + "click AdUI_Bp/Buttons/Button_Rw\nwait 20\nclick AdUI_BpRw/Buttons/Button_Qsh\nwait 20\n"
			+ "click AdUI_BpRw/Buttons/Button_Wdrw\nwait 20\nscreen\nclick AdUI_BpRwMine/Buttons/Button_LJQW\nwait 30\nscreen");
		// The text before the last MainCamera is the task-list dump, and the text after it is the
		// dump taken once the round is done.
		int done = a.LastIndexOf("MainCamera");
		Assert.Contains("name label=\"摸人挖墙\"", a.Substring(0, done));
		Assert.Contains("huan label=\"1环\"", a.Substring(done));
		Assert.Contains("huan label=\"第1环:j52a进行摸人挖墙任务\"", a.Substring(done));
	}
}
