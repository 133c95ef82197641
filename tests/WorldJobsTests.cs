/*
 * Checks walking, world-map travel, tasks, story, the new-player guide, meditation and the peach.
 * Each test enters the world with its own account, runs one script, and splits the output on
 * MainView, so screens[1] is the first dump. The task strings chain: SubmitTask1 begins with
 * AcceptTask1, and OpenPeach begins with SubmitTask1, so a test that uses a later string also runs
 * the earlier steps. touch followed by a number or a name picks that object on the map.
 */
using System.Text.RegularExpressions;
using Xunit;

public class WorldJobsTests
{
	//向李掌柜接"初入长安城", 走到王捕头处交任务(得80经验, 200铜钱), 引导送来吃桃功能
	private const string AcceptTask1 = "touch 101\nwait 60\nclick MaskTexture\nclick AdUI_RWDH/AdItem_RWDH3/Button_AcTask\nwait 60\n";
	private const string SubmitTask1 = AcceptTask1 + "touch 102\nwait 60\nclick AdUI_RWDH/AdItem_RWDH3/Button_AcTask\nwait 80\n";
	private const string OpenPeach = SubmitTask1 + "click Button_Icon\nwait 100\nclick OpenToutao\n";

	//J9 点地面: 走动时脚下有点击特效, 走到后消失
	[Fact]
	public void WalkOnTheMap()
	{
		// The first dump is taken 3 ticks after the ground click, while walking, and the second
		// after 100 more ticks, once the walk is over.
		string[] screens = Harness.Play(Harness.EnterWorld("j9walker") + "touch MainMapA\nwait 3\nscreen\nwait 100\nscreen").Split("MainView\n");
		Assert.Contains("\nclickfloor\n", screens[1]);
		Assert.DoesNotContain("clickfloor", screens[2]);
	}

	//J10 世界地图: 没接任务6时没有城外; 点所在的长安城只是走回来; 接了任务6点城外则换图, 城外有云游道人
	[Fact]
	public void TravelByWorldMap()
	{
		// Uses WorldTests.AcceptTask6 partway through the session, so the first two dumps come
		// before task 6 is accepted.
		string[] screens = Harness.Play(Harness.EnterWorld("j10traveler") + "click WorldBtn\nscreen\nclick AdUI_WorldMap/11\nwait 60\nscreen\n"
			+ WorldTests.AcceptTask6 + "click WorldBtn\nclick AdUI_WorldMap/12\nwait 100\nscreen").Split("MainView\n");
		Assert.Contains("AdUI_WorldMap", screens[1]);
		Assert.DoesNotContain("城外", screens[1]);
		Assert.DoesNotContain("AdUI_WorldMap", screens[2]);
		// Clicking map 11, the city the player is already in, closes the map, and 王捕头 is then
		// visible.
		Assert.Contains("Label label=\"王捕头\"", screens[2]);
		Assert.Contains("Label label=\"城外\"", screens[3]);
		Assert.Contains("Label label=\"云游道人\"", screens[3]);
	}

	//J11 接任务后王捕头头上是问号, 任务窗口列出它; 放弃后列表空了; 可接任务里的主线要2级; 再接再交, 背包里有任务奖励的小还丹×2
	[Fact]
	public void AcceptAndGiveUpTask()
	{
		string[] screens = Harness.Play(Harness.EnterWorld("j11tasker") + AcceptTask1 + "click Control_Info/AdItem_Function\nscreen\n"
			+ "click AdUI_RW/Button_FQRW\nwait 60\nscreen\nclick AdUI_RW/ButObj/Button_KJRW\nscreen\n"
			+ "click AdUI_RW/Button_Close\n" + SubmitTask1 + "click Button_OpenFun\nwait 30\nclick Button_Bag\nwait 5\nscreen").Split("MainView\n");
		// After accepting, the task-giver's icon uses the question-mark sprite.
		Assert.Contains("Icon sprite=I_other_wh1", screens[1]);
		Assert.Contains("Name label=\"[2DF104]初入长安城[-]\"", screens[1]);
		Assert.DoesNotContain("初入长安城", screens[2]);
		Assert.Contains("NeedTasklabel label=\"2级开启\"", screens[3]);
		// After the task is accepted again and handed in, the bag shows 2 of the reward item.
		Assert.Matches("Icon sprite=I_Icon_300002\\s+Label\\s+Label label=\"2\"", screens[4]);
	}

	//J12 任务窗口"立即前往": 自己走到交任务的王捕头面前, 对话框出来; 交了再接他列表里的"清除妖兽", 立即前往: 走到传送点, 副本窗口里镇外小径上有提示
	[Fact]
	public void FindWayToNpc()
	{
		// wait 600 gives the automatic walk to the teleport point time to finish before the dump.
		string[] screens = Harness.Play(Harness.EnterWorld("j12finder") + AcceptTask1 + "click Control_Info/AdItem_Function\nclick AdUI_RW/Button_LJQW\nwait 80\nscreen\n"
			+ "click AdUI_RWDH/AdItem_RWDH3/Button_AcTask\nwait 80\nclick Button_Icon\nwait 100\ntouch 102\nwait 60\nclick AdUI_RWDH/AdItem_RWDH1/NpcTasklistGrid/AdItem_Tasklist#0/weixuanzhong\n"
			+ "click MaskTexture\nclick AdUI_RWDH/AdItem_RWDH3/Button_AcTask\nwait 60\nclick Control_Info/AdItem_Function\nclick AdUI_RW/Button_LJQW\nwait 600\nscreen").Split("MainView\n");
		Assert.Contains("NPCtalk label=\"[FFAA00]王捕头:[-]", screens[1]);
		Assert.Contains("wenzi label=\"完成任务\"", screens[1]);
		Assert.Contains("AdUI_Prompt", screens[2]);
		// The prompt should appear without DuplicateItem3 in the same dump.
		Assert.DoesNotContain("DuplicateItem3", screens[2]);
	}

	//J13 剧情窗口里点"初到长安": 主角说话, 山猪精说话, 黑屏字幕
	[Fact]
	public void PlayStory()
	{
		string[] screens = Harness.Play(Harness.EnterWorld("j13viewer") + "click GuideBtn\nclick AdUI_StoryWnd/CurrStoryGrid/AdItem_StoryMember/Itembutton1\nwait 30\nscreen\n"
			+ "key Mouse0\nwait 3\nkey Mouse0\nwait 3\nscreen\nkey Mouse0\nwait 3\nkey Mouse0\nwait 3\nscreen").Split("MainView\n");
		Assert.Contains("Itemtext1 label=\"初到长安\"", screens[1]);
		Assert.Contains("AdStory_Lefttalk", screens[1]);
		Assert.Contains("[FF0000]山猪精[-]: ", screens[2]);
		Assert.Contains("BlackScreentext label=\"数日之后……\"", screens[3]);
	}

	//J14 交了第一个任务, 引导黑屏送来吃桃图标, 点图标后它飞到右上角
	[Fact]
	public void NewbieGuideOpensPeach()
	{
		string[] screens = Harness.Play(Harness.EnterWorld("j14newbie") + SubmitTask1 + "screen\nclick Button_Icon\nwait 100\nscreen").Split("MainView\n");
		// After the first task, experience reads 80/100 and silver reads 5000 + 200 = 5200.
		Assert.Contains("exp label=\"80/100\"", screens[1]);
		Assert.Contains("TongQian label=\"5200\"", screens[1]);
		Assert.Contains("Showtext label=\"恭喜获得新功能: 吃蟠桃! 每天一个, 可回复体力\"", screens[1]);
		// The peach icon appears only after the guide's icon is clicked, not while the black
		// screen is up.
		Assert.DoesNotContain("OpenToutao", screens[1]);
		Assert.DoesNotContain("AdUI_XSBlackScreen", screens[2]);
		Assert.Contains("OpenToutao", screens[2]);
	}

	//J15 练功: 每秒得经验, 窗口里的累计经验和经验条都涨; 走开就停: 窗口滑走, 经验不再涨
	[Fact]
	public void Meditate()
	{
		string[] screens = Harness.Play(Harness.EnterWorld("j15monk") + "click Button_Mediation\nwait 1000\nscreen\ntouch MainMapA\nwait 30\nscreen\nwait 1000\nscreen").Split("MainView\n");
		// After 1000 ticks of meditation, the accumulated experience shown in the window must be
		// positive.
		Match m = Regex.Match(screens[1], "Meditationexp label=\"累计获得   (\\d+)经验\"");
		Assert.True(m.Success && int.Parse(m.Groups[1].Value) > 0);
		Assert.DoesNotContain("exp label=\"0/100\"", screens[1]);
		Assert.DoesNotContain("AdUI_NewMeditation", screens[2]);
		// Compares only the number before the slash in dumps 2 and 3, taken 1000 ticks apart after
		// walking away; equal values mean no further gain.
		Assert.Equal(Regex.Match(screens[2], " exp label=\"\\d+/").Value, Regex.Match(screens[3], " exp label=\"\\d+/").Value);
	}

	//J16 吃桃加60体力; 再吃一次: 桃子已吃完
	[Fact]
	public void EatPeach()
	{
		string output = Harness.Play(Harness.EnterWorld("j16eater") + OpenPeach + "click AdUI_TT/Button_TT\nwait 60\nclick AdUI_TT/Button_TT\nscreen");
		Assert.Contains("Icon_Eatable sprite=I_TT_eaten", output);
		// Stamina reads 160/500 after eating one peach, which adds 60.
		Assert.Contains("Tilizhi label=\"160/500\"", output);
		Assert.Contains("AdUI_WarnInfo label=\"桃子已吃完! 请下次再来!\"", output);
	}
}
