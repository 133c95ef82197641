/*
 * Drives the login flow end to end. Each test hands Harness.Play a newline-separated script of
 * wait, click, type, send, key and screen steps, then asserts on the text it returns, which holds
 * a UI dump for each screen step. Some tests split that text on the login root's name, so index 1
 * is the first dump and later indices follow in order. Accounts are created inside the scripts
 * through the Register script, so every test uses its own account name to keep server state apart.
 */
using System.IO;
using Xunit;

public class AccountTests
{
	/// <summary>
	/// Registration script: {0} is the account name, filled in with string.Format, and both
	/// password boxes get 123456. After confirming, it waits and dumps the screen twice so the
	/// success notice is captured. Any literal brace added here would break string.Format.
	/// </summary>
	const string Register = "wait 5\nclick Button_Zc\ntype AdUI_ZhuCe/InputName {0}\ntype AdUI_ZhuCe/InputPass 123456\ntype AdUI_ZhuCe/InputPass2 123456\nclick AdUI_ZhuCe/Button_Sure\nwait 30\nscreen\nwait 30\nscreen\nwait 40\n";

	//J1 主机上版本更新: 显示更新公告, 下载后(PC 上存回主机目录)显示登录界面
	[Fact]
	public void NewerVersionShowsNoticeThenDownloads()
	{
		// A Guid-named temp folder gives each run its own host copy. It is deleted only after
		// every assertion passes, so a failing run leaves the folder behind.
		string host = Path.Combine(Path.GetTempPath(), "j1host" + System.Guid.NewGuid().ToString("N"));
		string dir = Path.Combine(host, "shenqi", "update", "android");
		Directory.CreateDirectory(dir);
		// The update fixtures are copied first and the two version files overwritten next, so the
		// host advertises 1.0.1 with a single asset, room.unity3d.
		foreach (string f in Directory.GetFiles(Path.Combine(Harness.Root, "001_Assets", "host", "shenqi", "update", "android")))
			File.Copy(f, Path.Combine(dir, Path.GetFileName(f)));
		File.WriteAllText(Path.Combine(dir, "upfilever.bytes"), "{\"Ver\":\"1.0.1\"}");
		File.WriteAllText(Path.Combine(dir, "updatefile.bytes"), "{\"Ver\":\"1.0.1\",\"AssetList\":[{\"Name\":\"room.unity3d\",\"Date\":\"20140701\"}]}");
		// Splitting on the login root leaves screens[1] as the dump taken before Download and
		// screens[2] as the one after, provided each dump names that root once.
		string[] screens = Harness.Play("wait 10\nscreen\nclick Button_Download\nwait 10\nscreen", host: host).Split("UI_Login_Andsrc");
		Assert.Contains("D_Title label=\"版本v1.0.1更新公告\"", screens[1]);
		Assert.DoesNotContain("开始游戏", screens[1]);
		Assert.Contains("AdUI_UpdateRes", screens[2]);
		Assert.Contains("开始游戏", screens[2]);
		// The temporary update list must be gone once the download finishes.
		Assert.False(File.Exists(Path.Combine(dir, "tempupdatefile.bytes")));
		Directory.Delete(host, true);
	}

	//J2 SDK 登录: 初始化 SDK, SDK 回传 uid/token 后以 257 登录, 新帐号进开场剧情
	[Fact]
	public void SdkLoginWithTokenAndUid()
	{
		// The send steps hand LoginPanel the uid, then the token, then the SDK result. The second
		// argument runs the game as Android, which makes the SDK init call show up as an [android]
		// line.
		string output = Harness.Play("wait 5\nsend LoginPanel setLoginGUID sdk2001\nsend LoginPanel setLoginGToken tk2001\nsend LoginPanel onLoginGameSDK ok\nwait 100\nscreen", "Android");
		Assert.Contains("[android] currentActivity.startLanvatraInit(960)", output);
		Assert.Contains("Ad_OpenAni", output);
	}

	//J3 帐号密码登录: 已有角色的帐号直接进入主场景
	[Fact]
	public void LoginWithRoleEntersWorld()
	{
		// The first Play creates the account and its role. The second logs in again, so this
		// relies on the server keeping accounts between Play calls.
		Harness.Play(Harness.EnterWorld("j3hero"));
		string output = Harness.Play(Harness.Login("j3hero") + "screen");
		Assert.Contains("RoleName label=\"j3hero\"", output);
	}

	//空密码是代码自己的提示框; 错密码登录失败, 清空输入并回到登录界面
	[Fact]
	public void EmptyOrWrongPasswordIsRefused()
	{
		// After registering, the first start click has no password typed and triggers the warning.
		// The second uses 654321, which differs from the registered 123456.
		string output = Harness.Play(string.Format(Register, "j3bad") + "click ButtonStartGame\nscreen\ntype InputPassword 654321\nclick ButtonStartGame\nwait 30\nscreen\nwait 30\nscreen\nwait 40\nscreen");
		// Only the part from the last dump onward is checked, so the cleared box and the restored
		// start button must hold at the end.
		string last = output.Substring(output.LastIndexOf("UI_Login_Andsrc"));
		Assert.Contains("WarnFrameText label=\"请输入密码!\"", output);
		Assert.Contains("帐号或密码错误", output);
		Assert.Contains("InputUsername input=\"\"", last);
		Assert.Contains("开始游戏", last);
	}

	//J4 注册: 成功提示, 新帐号填进登录框; 名字含过滤字符(乄)的帐号注册与登录都发过滤后的名字, 能登录进开场剧情
	[Fact]
	public void RegisterFillsLoginBox()
	{
		// The assertion expects the unfiltered name in the login box even though the name sent to
		// the server is filtered.
		string output = Harness.Play(string.Format(Register, "j4乄new") + "screen\ntype InputPassword 123456\nclick ButtonStartGame\nwait 100\nscreen");
		Assert.Contains("创建账号成功!", output);
		Assert.Contains("InputUsername input=\"j4乄new\"", output);
		Assert.Contains("Ad_OpenAni", output);
	}

	//J5 新帐号: 开场剧情一页页点过, 随机名字通过检查后创建角色进入世界
	[Fact]
	public void StoryThenCreateRoleWithRandomName()
	{
		// Four Mouse0 presses, five frames apart, page through the opening story before the role
		// screen is dumped.
		string output = Harness.Play(string.Format(Register, "j5new") + "type InputPassword 123456\nclick ButtonStartGame\nwait 100\nscreen\n"
			+ "key Mouse0\nwait 5\nkey Mouse0\nwait 5\nkey Mouse0\nwait 5\nkey Mouse0\nwait 100\nscreen\nclick ButtonCreate\nwait 300\nscreen");
		// screens[^2] is the dump taken during the story and screens[^1] the one after the role is
		// created.
		string[] screens = output.Split("UI_Login_Andsrc");
		Assert.Contains("Label_Midd label=\"三界动荡，妖魔横行。\"", screens[^2]);
		Assert.Matches("InputName input=\"[^\"]+\"", screens[^1]);
		Assert.Contains("UI_MainScene", screens[^1]);
	}

	//J7 安卓上按返回键: 退出确认框, 确定后交给 SDK 退出
	[Fact]
	public void EscapeAsksThenQuitsThroughSdk()
	{
		// The quit call is only logged once SureButton in the confirm dialog is clicked.
		string output = Harness.Play("wait 5\nkey Escape\nwait 2\nscreen\nclick UI_WarnFrame5/SureButton", "Android");
		Assert.Contains("WarnFrameText label=\"确定退出应用程序\"", output);
		Assert.Contains("[android] currentActivity.startLanvatraExit()", output);
	}

	//J8 F9 打开 IP/端口窗口, 其中的端口覆盖设置的服务器地址
	[Fact]
	public void F9WindowOverridesServerAddress()
	{
		string output = Harness.Play("wait 5\nsend LoginPanel setServerGameUrl 127.0.0.1:1\ntype InputUsername j8new\ntype InputPassword 123456\nclick ButtonStartGame\nwait 620\nkey F9\nwait 2\ntype InputPort " + Harness.Server.Port + "\n" + string.Format(Register, "j8new") + "screen");
		Assert.Contains("AdUI_WarnInfo label=\"连接超时\"", output);
		Assert.Contains("创建账号成功!", output);
	}
}
