/*
 * Covers the daily activities reached from the main scene. Each test enters the world with a fresh
 * role via Harness.EnterWorld, clicks through a window, and checks labels in the returned dumps.
 * Expected balances assume the new role starts with 1000 yuanbao and 100 stamina, as the
 * arithmetic in the tests shows. Some tests also read Harness.Server.mWorld directly, either to
 * compute an expected label or to look up a role id.
 */
using System.Linq;
using System.Threading.Tasks;
using Xunit;

public class ActivityTests
{
	//J53 每日签到: 签第1天得奖励, 再签提示今天已签过
	[Fact]
	public void SignInOncePerDay()
	{
		// Sign is clicked twice within one game day. The first click rewards day 1 and the second
		// must be refused.
		string output = Harness.Play(Harness.EnterWorld("j53sign") + "click OpenMRQD\nwait 3\nclick AdUI_MRQD/Button_Sign\nwait 60\nclick AdUI_MRQD/Button_Sign\nwait 3\nscreen");
		Assert.Contains("lianxu label=\"1天\"", output);
		Assert.Contains("ylq label=\"已领取\"", output);
		Assert.Contains("第1天签到奖励已领取", output);
		Assert.Contains("今天已签过", output);
	}

	//J54 新手礼包、在线礼包(第1个上线即领, 第2个要等)、温馨礼包
	[Fact]
	public void NoviceOnlineAndClientGifts()
	{
		// 17000 copper is checked after the novice gift's +10000. The second online-gift click
		// comes before its five minutes are up, which produces the wait notice.
		string output = Harness.Play(Harness.EnterWorld("j54gift") + "click getXSLB\nwait 60\nscreen\nclick AdUI_Zxlb\nwait 60\nclick AdUI_Zxlb\nwait 3\nclick AdUI_Wxlb\nwait 60\nscreen");
		Assert.Contains("新手礼包已领取, 铜钱+10000", output);
		Assert.Contains("TongQian label=\"17000\"", output);
		Assert.Contains("WarnFrameText label=\"在线5分钟后可领取：铜钱3000\"", output);
		Assert.Contains("温馨礼包已领取", output);
	}

	//J55 点金: 第1次2元宝得1000铜钱, 下次要4元宝
	[Fact]
	public void MintTurnsYuanbaoIntoCopper()
	{
		// 998 is 1000 minus the first mint's 2 yuanbao. The price label already shows the next
		// mint at 4, with 4 mints left.
		string output = Harness.Play(Harness.EnterWorld("j55mint") + "click OpenDianjin\nwait 3\nclick AdUI_dianjin/Button_shitou\nwait 60\nscreen");
		Assert.Contains("money label=\"使用4元宝可获得1000铜钱\"", output);
		Assert.Contains("time label=\"剩余点金次数:4\"", output);
		Assert.Contains("YuanBao label=\"998\"", output);
		Assert.Contains("TongQian label=\"6000\"", output);
	}

	//J56 挖宝: 伙伴挖铜矿得铜钱, 矿进入冷却; 花元宝结束冷却
	[Fact]
	public void DigThenPayToEndCooldown()
	{
		// Split on MainView: screens[1] follows the dig, screens[2] the cooldown question, and
		// screens[3] the paid cooldown end, 1000 - 40 = 960.
		string output = Harness.Play(Harness.EnterWorld("j56dig") + "click OpenWabao\nwait 3\nclick AdUI_Wabao/Buttons/Button_KD1\nwait 60\nscreen\nclick AdUI_Wabao/Buttons/Button_KD1\nwait 3\nscreen\nclick UI_WarnFrame5/SureButton\nwait 60\nscreen");
		string[] screens = output.Split("MainView");
		Assert.Contains("挖宝获得铜钱600", screens[1]);
		// The cooldown timer must read 3:59 with any seconds, meaning a four-hour cooldown has
		// just begun.
		Assert.Matches("ChatLabel label=\"3:59:\\d\\d\"", screens[1]);
		Assert.Contains("WarnFrameText label=\"是否花费40元宝结束冷却?\"", screens[2]);
		// Once the cooldown is bought off, no timer label starting with a digit may remain.
		Assert.DoesNotMatch("ChatLabel label=\"\\d", screens[3]);
		Assert.Contains("YuanBao label=\"960\"", screens[3]);
	}

	//J57 买体力: 20元宝买100体力
	[Fact]
	public void BuyStamina()
	{
		// Stamina goes from 100 to 200 and yuanbao from 1000 to 980.
		string output = Harness.Play(Harness.EnterWorld("j57tili") + "click Button_AddTl\nwait 3\nscreen\nclick UI_WarnFrame5/SureButton\nwait 60\nscreen");
		Assert.Contains("WarnFrameText label=\"是否花费20元宝购买体力？\"", output);
		Assert.Contains("Tilizhi label=\"200/500\"", output);
		Assert.Contains("YuanBao label=\"980\"", output);
	}

	//J58 VIP: 未充值为VIP0, 显示升VIP1所需与特权; 充值按钮不付钱; 冲级赛页显示达到等级的人数
	[Fact]
	public void VipWindowAndLevelRace()
	{
		// The yuanbao count is not asserted here. The recharge click is expected to leave the role
		// at VIP0.
		string output = Harness.Play(Harness.EnterWorld("j58vip") + "click Button_vip\nwait 3\nclick AdUI_VIP/Button_AddMoney\nwait 60\nscreen\nclick AdUI_VIP/Button_Close\nclick Openchongjisai\nwait 3\nclick AdUI_Activity/LeftMuliButton/Button_XFchongjisai\nwait 60\nscreen");
		Assert.Contains("Vip_lev2 label=\"VIP0\"", output);
		Assert.Contains("Vip_Money label=\"只需要再充值10元宝，您将可以享受VIP1的尊贵特权。\"", output);
		Assert.Contains("AdItem_vip label=\"1.每日可点金10次\"", output);
		// The level-26 label depends on every account the shared server holds, including those
		// from other tests. The expected text is therefore computed at run time instead of fixed.
		int n26 = Harness.Server.mWorld.mAccounts.Values.Count(a => a.mRole != null && a.mRole.mGrade >= 26);
		Assert.Contains(n26 == 0 ? "level26 label=\"26级奖励：尚未有友友达到条件，大家加油。\"" : "level26 label=\"26级奖励：目前已有 [aaff00]" + n26 + "[-] 名友友领取。\"", output);
	}

	//J59 聚宝盆: 扔58元宝得116礼金; 元宝不够扔第三次(888)时问是否充值
	[Fact]
	public void TreasureBowlAndTooLittleYuanbao()
	{
		// Three throws: the first costs 58 and yields 116 gift money. The second brings yuanbao to
		// 754, so it cost 1000 - 58 - 754 = 188. The third needs 888, more than 754, and asks
		// about recharging.
		string output = Harness.Play(Harness.EnterWorld("j59jbp") + "click AdUI_JBP\nwait 3\nclick AdUI_jubao/Buttons/Button_jubao\nwait 120\nscreen\nclick AdUI_jubao/Buttons/Button_jubao\nwait 120\nclick AdUI_jubao/Buttons/Button_jubao\nwait 3\nscreen");
		Assert.Contains("聚宝成功, 获得礼金116", output);
		Assert.Contains("YuanBao label=\"754\"", output);
		Assert.Contains("WarnFrameText label=\"元宝不足,是否充值？\"", output);
	}

	//J60 蟠桃园: 甲进自己的房间, 乙也进来, 乙的队伍里甲只一个; 甲开始后乙走过桃下摘到奖励(第5个是体力), 退出后体力和声望都留着
	[Fact]
	public void PeachGardenPicking()
	{
		// The first Play only creates j60pty so its role id exists. That id then forms the name of
		// the room item that both clients click.
		Harness.Play(Harness.EnterWorld("j60pty"));
		int id = Harness.Server.mWorld.FindRole("j60pty").mId;
		string list = "click BottomRightwnd/Button_XY\nwait 3\nclick AdUI_HY/Buttons/Button_XY\nwait 3\nclick XyHdGrid/AdItem_XyHd\nwait 3\n", join = "click ActiveTeamGrid/AdUI_PTY_Item" + id + "\n";
		// Player a runs on another task while player b runs here, so both clients share the server
		// at once. b waits 500 frames first so that a's room exists when b joins.
		Task<string> a = Task.Run(() => Harness.Play(Harness.Login("j60pty") + list + "screen\n" + join + "wait 1500\nclick AdUI_PtyTeam/Button_Start\nwait 2500"));
		// b logs in at grade 10, picks two peaches, exits, then opens the lineup to read stamina
		// and prestige.
		string b = Harness.Play(Harness.Login("j60ptyb", 10) + "wait 500\n" + list + join + "wait 400\nscreen\nwait 1200\ntouch FightF_1\nwait 300\ntouch 102\nwait 300\nscreen\n"
			+ "click Button_Exit\nwait 3\nclick UI_WarnFrame5/SureButton\nwait 60\nclick Button_Mediation\nwait 600\nclick Button_OpenFun\nwait 60\nclick BottomRightwnd/Button_Lineup\nwait 5\nscreen");
		// a.Result blocks until a's script has finished.
		Assert.Contains("TeamName label=\"j60pty的小队     0/6\"", a.Result);
		// Splitting into exactly two parts means a's name appears once in everything b dumped.
		Assert.Equal(2, b.Split("name label=\"j60pty\"").Length);
		Assert.Contains("activetime label=\"本次活动时间: 00:02:30\"", b);
		Assert.Contains("money label=\"铜钱:500\"", b);
		Assert.Contains("tili label=\"体力:5\"", b);
		// 105 is b's 100 stamina plus the 5 picked.
		Assert.Contains("Tilizhi label=\"105/500\"", b);
		Assert.Contains("sw label=\"当前声望值:60\"", b);
	}

	//J61 公告: 公告窗口列出各条, 显示第一条的内容
	[Fact]
	public void Announcements()
	{
		string output = Harness.Play(Harness.EnterWorld("j61gg") + "click OpenGonggao\nwait 3\nscreen");
		Assert.Contains("Background sprite=B_title_mrdl_", output);
		Assert.Contains("Vip_Title label=\"新手礼包\"", output);
	}

	//J62 设置: 隐藏全部玩家, 关掉音乐(长安城的音乐静音), 再打开
	[Fact]
	public void HidePlayersAndMusic()
	{
		// Split on MainView with its newline: screens[1] is before the changes, [2] after hiding
		// players and muting, and [3] after unmuting.
		string[] screens = Harness.Play(Harness.EnterWorld("j62set") + "screen\nclick AdHideBtn\nwait 3\nclick AdUI_Hide/Button_All\nwait 3\nclick Button_OpenFun\nwait 60\nclick Button_Music\nwait 3\nscreen\nclick Button_Music\nwait 3\nscreen").Split("MainView\n");
		Assert.Contains("UI_MainSceneWeb audio=audio_11 playing\n", screens[1]);
		Assert.Contains("dagou1 sprite=dagou", screens[2]);
		Assert.Contains("icon sprite=D_icon_hide2", screens[2]);
		Assert.Contains("LabelUp sprite=I_main_musicoff", screens[2]);
		Assert.Contains("UI_MainSceneWeb audio=audio_11 playing muted\n", screens[2]);
		Assert.Contains("UI_MainSceneWeb audio=audio_11 playing\n", screens[3]);
	}

	//J63 激活码: 礼官处输入激活码得元宝, 用过的激活码被拒绝
	[Fact]
	public void ActivationCodeOnlyOnce()
	{
		string code = "touch 105\nwait 150\nclick NpcTasklistGrid/1/weixuanzhong\nwait 3\ntype AdUI_TJHY/InputField xyjnewbie\nclick AdUI_TJHY/Button_Sure\nwait 60\nscreen\n";
		// The same code script runs twice. The first grants 50 yuanbao (1000 to 1050) and the
		// second is rejected.
		string output = Harness.Play(Harness.EnterWorld("j63code") + code + code);
		Assert.Contains("激活成功, 获得元宝50", output);
		Assert.Contains("YuanBao label=\"1050\"", output);
		Assert.Contains("激活码无效或已被使用", output);
	}

	//J64 帧率显示: 加到任意物体上, 每秒显示帧时间和帧率
	[Fact]
	public void FpsDisplay()
	{
		// The add step attaches FpsDisplay to the login root at run time.
		string output = Harness.Play("wait 5\nadd UI_Login_Andsrc FpsDisplay\nwait 40\nscreen");
		// The pattern only accepts 30.0–39.9 ms and 30.00–39.99 FPS, so it holds only while the
		// harness runs frames of about 33 ms.
		Assert.Matches("FPS Display text=\"3\\d\\.\\dms 3\\d\\.\\d\\dFPS\"", output);
	}
}
