/*
 * Exercises chat, friends, gifts, inspecting, xianyuan and reward mail, mostly with two accounts.
 * One session creates a character with EnterWorld and quits, so the role exists on the shared
 * server. Later sessions then address it by name or by the role id read from
 * Harness.Server.mWorld. When the other player must be online, Stay keeps a player process logged
 * in while the main session runs with Harness.Play, and Finish then sends that player's remaining
 * commands and collects its output. Some tests set grade, friendship or mail directly on the World
 * objects instead of playing through the steps.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Xunit;

//社交: 聊天、好友、送礼与祝福、查看、仙缘、奖励邮件 (J17–J22)
public class SocialTests
{
	/// <summary>
	/// Reward opens the reward event window, and TakeReward presses the claim button on its first
	/// row.
	/// </summary>
	const string Reward = "click GetRewardEvent\nwait 3\n";
	const string TakeReward = "click AdUI_LXJL/LxjlWnd/Item/LxjlGrid/AdItem_JLP/JL1/Button_LQ\nwait 20\n";

	static string Whisper(string name, string text)
	{
		return "click Chat_Info\nclick AdUI_Chat/Buttons/Button_SL\ntype AdUI_Chat/Item_Chat/sl/SlNameInput " + name
			+ "\ntype AdUI_Chat/Item_Chat/sl/SlInput " + text + "\nclick AdUI_Chat/Item_Chat/sl/Button_Send\nwait 10\n";
	}

	/// <summary>
	/// Friend rows are named Hy_ plus the role id, so the path is built from the server's record.
	/// The named character must already exist for FindRole to find it.
	/// </summary>
	static string Hy(string name)
	{
		return "AdUI_HY/HyList/HyGrid/Hy_" + Harness.Server.mWorld.FindRole(name).mId + "/";
	}

	//私聊过的人在好友界面的陌生人页, 从那里加为好友
	static string AddFriend(string name)
	{
		// Whispering first puts the target on the strangers tab, and the add button is pressed
		// there.
		return Whisper(name, "hi") + "click Button_XY\nclick AdUI_HY/Buttons/Button_MSR\nclick " + Hy(name) + "Button_ADD\nwait 20\n";
	}

	[Fact]
	public void J17_Chat()
	{
		// j17b is created so the whisper to it has a target, while j17x is never created and
		// should give the does-not-exist message.
		Harness.Play(Harness.EnterWorld("j17b"));
		string sl = "AdUI_Chat/Item_Chat/sl/";
		string a = Harness.Play(Harness.EnterWorld("j17a") + "click Chat_Info\ntype AdUI_Chat/Item_Chat/chat/ChatInput 大家好\n"
			+ "click AdUI_Chat/Item_Chat/chat/Button_Send\nwait 5\nclick AdUI_Chat/Buttons/Button_BH\nclick AdUI_Chat/Buttons/Button_SL\n"
			+ "type " + sl + "SlNameInput j17x\ntype " + sl + "SlInput 在吗\nclick " + sl + "Button_Send\nwait 5\n"
			+ "type " + sl + "SlNameInput j17b\ntype " + sl + "SlInput 你好\nclick " + sl + "Button_Send\nwait 5\n"
			+ "click AdUI_Chat/Buttons/Button_GM\nwait 30\nclick AdUI_Chat/Buttons/Button_XT\nscreen");
		Assert.Contains("[世界][-][00A9AA]j17a:[-]大家好", a);
		Assert.Contains("你对[00A9AA]j17b[-]说:你好", a);
		Assert.Contains("[系统][-][00A9AA]GM:[-]已收到您的呼叫", a);
		Assert.Contains("请先加入帮派", a);
		Assert.Contains("玩家[j17x]不存在", a);
		// j17b logs in after j17a's session has ended and is still expected to see the whisper on
		// its private tab.
		string b = Harness.Play(Harness.Login("j17b") + "click Chat_Info\nclick AdUI_Chat/Buttons/Button_SL\nscreen");
		Assert.Contains("[00A9AA]j17a[-]对你说:你好", b);
	}

	[Fact]
	public void J18_Friends()
	{
		Harness.Play(Harness.EnterWorld("j18b"));
		// The second add press on the friends tab should give the already-a-friend message, and
		// the last dump must still list j18b.
		string a = Harness.Play(Harness.EnterWorld("j18a") + AddFriend("j18b") + "click AdUI_HY/Buttons/Button_HY\nscreen\nclick "
			+ Hy("j18b") + "Button_ADD\nscreen");
		Assert.Contains("已添加好友j18b", a);
		Assert.Contains("name label=\"[aaaaaa]j18b\"", a);
		Assert.Contains("[AA00BB]j18b[-]已是你的好友!", a);
		Assert.Contains("name label=\"[aaaaaa]j18b\"", a.Substring(a.LastIndexOf("MainCamera")));
		string hy = Hy("j18a");
		// Split on MainCamera, the pieces are: [1] the friend request prompt, [2] after
		// blacklisting, [3] after a cancelled delete, and [4] after a confirmed delete.
		string[] b = Harness.Play(Harness.Login("j18b") + "click UI_Msg0/Icon\nscreen\nclick UI_WarnFrame5/SureButton\nwait 20\nclick Button_XY\n"
			+ "click " + hy + "Button_HMD\nwait 20\nclick AdUI_HY/Buttons/Button_HMD\nscreen\nclick " + hy + "Button_DEL\nclick UI_WarnFrame5/CancelButton\nscreen\n"
			+ "click " + hy + "Button_DEL\nclick UI_WarnFrame5/SureButton\nwait 30\nscreen").Split("MainCamera");
		Assert.Contains("j18a添加你为好友, 确定添加?", b[1]);
		Assert.Contains("已加入黑名单j18a", b[2]);
		// hy.Split('/')[3] is the row name Hy_ plus the id. The row must still be present after
		// blacklisting and after the cancelled delete, and no Hy_ row may be left at the end.
		Assert.Contains(hy.Split('/')[3], b[2]);
		Assert.Contains(hy.Split('/')[3], b[3]);
		Assert.DoesNotContain("Hy_", b[4]);
	}

	[Fact]
	public void J19_GiftAndWish()
	{
		Harness.Play(Harness.EnterWorld("j19b"));
		Harness.Play(Harness.EnterWorld("j19a") + Reward + TakeReward);
		// The gift's slot is found in the role's bag array on the server: the index of item 500001
		// after the reward was claimed in the previous session.
		string gift = "click AdUI_Bag/BagItem/Item" + Array.IndexOf(Harness.Server.mWorld.FindRole("j19a").mBagId, 500001)
			+ "\nwait 3\nclick AdTips_Item/Button_ZB\nwait 3\n";
		// The gift is used twice: once before any friend exists, giving the no-friend message, and
		// once after AddFriend, where menu Item1 picks j19b.
		string a = Harness.Play(Harness.Login("j19a") + "click Button_OpenFun\nwait 20\nclick Button_Bag\n" + gift + "screen\n" + AddFriend("j19b") + gift
			+ "click AdUI_DynMenu/MenuList/Item1\nwait 30\nscreen");
		Assert.Contains("没有可以选择的好友!", a);
		Assert.Contains("赠送成功, 与j19b的亲密度+10", a);
		string b = Harness.Play(Harness.Login("j19b") + "click UI_Msg1/Icon\nscreen\nclick UI_GetWish_1/Button_TQ\nwait 30\nscreen");
		Assert.Contains("j19a送你一份祝福礼包, 亲密度+10, 是否回赠祝福?", b);
		Assert.Contains("祝福已送出, 与j19a的亲密度+20", b);
		Assert.Contains("TongQian label=\"0\"", b);
	}

	//点地图上的另一个玩家: 详情, 再切磋一场; 对方收到战报
	[Fact]
	public void J20_InspectAndDuel()
	{
		Harness.Play(Harness.EnterWorld("j20b"));
		// j20b is kept online by Stay so a can touch it on the map and it can receive the duel
		// result.
		Process b = Stay("j20b");
		// touch takes j20b's role id, read from the server.
		string a = Harness.Play(Harness.EnterWorld("j20a") + "touch " + Harness.Server.mWorld.FindRole("j20b").mId + "\nwait 30\n"
			+ "click Ad_Ckrole/AdItem_Function#0\nwait 20\nscreen\nclick Ad_Ckrole/AdItem_Function#4\nwait 1000\nscreen");
		string output = Finish(b, "wait 30\nclick UI_Msg0/Icon\nscreen");
		Assert.Contains("AdUI_Role", a);
		Assert.Contains("name label=\"j20b\"", a);
		// Both team names are checked together with the line break between them, as they appear in
		// the duel screen.
		Assert.Contains("NameLeft label=\"j20a的小队\"\n        NameRight label=\"j20b的小队\"", a);
		Assert.Contains("WarnFrameText label=\"战斗失败!\"", a);
		Assert.Contains("WarnFrameText label=\"j20a与你切磋, 你胜了\"", output);
	}

	[Fact]
	public void J21_Xianyuan()
	{
		Harness.Play(Harness.EnterWorld("j21a"));
		Harness.Play(Harness.EnterWorld("j21b"));
		Role ra = Harness.Server.mWorld.FindRole("j21a"), rb = Harness.Server.mWorld.FindRole("j21b");
		// Grade 15 and friendship 100 are set directly on both roles, with a type-1 Friend entry
		// in each direction.
		ra.mGrade = rb.mGrade = 15;
		ra.mFriends[rb.mId] = new Friend { mType = 1, mLike = 100 };
		rb.mFriends[ra.mId] = new Friend { mType = 1, mLike = 100 };
		//对方在线才能缔结
		Process b = Stay("j21b");
		// a picks j21b from the friend chooser while j21b waits in the Stay process.
		Harness.Play(Harness.Login("j21a") + "click Button_XY\nclick AdUI_HY/Buttons/Button_XY\nclick AdUI_HY/AdUI_XY/Friendlist/TeamBack1\n"
			+ "click AdUI_XzHy/HyGrid/AdItem_XzHy\nwait 10");
		// j21b accepts, opens its xianyuan tab and tries to dissolve the bond, which is refused
		// because less than a day has passed.
		string output = Finish(b, "wait 20\nscreen\nclick UI_WarnFrame5/SureButton\nwait 20\nclick Button_XY\nclick AdUI_HY/Buttons/Button_XY\n"
			+ "screen\nclick AdUI_HY/AdUI_XY/Buttons/Button_Jcxy\nclick UI_WarnFrame5/SureButton\nscreen");
		Assert.Contains("j21a欲与您结为仙缘。\n是否接受?", output);
		Assert.Contains("j21a与您成功缔结仙缘。", output);
		Assert.Contains("desctext label=\"j21a\n15级\n亲密度 100\"", output);
		Assert.Contains("缔结仙缘时间未满一天，不能解除仙缘。", output);
		//亲密度 5000: 仙缘7级可结义(仙友), 不到8级不能结为仙侣
		ra.mFriends[rb.mId].mLike = 5000;
		// A new Stay process is needed because Finish closed the previous one.
		b = Stay("j21b");
		string a = Harness.Play(Harness.Login("j21a") + "click Button_XY\nclick AdUI_HY/Buttons/Button_XY\nclick AdUI_HY/AdUI_XY/MainWnd/Button_Jwxl\nwait 10\n"
			+ "click AdUI_HY/AdUI_XY/MainWnd/Button_Jy\nwait 30\nscreen");
		output = Finish(b, "wait 20\nclick UI_Msg0/Icon\nscreen");
		Assert.Contains("仙缘8级时可与异性玩家结为仙侣", a);
		Assert.Contains("与j21b成功缔结仙友。", a);
		Assert.Contains("WarnFrameText label=\"j21a与您成功缔结仙友。\"", output);
	}

	[Fact]
	public void J22_RewardMail()
	{
		// Claim-all fails first, then the claim on the single row succeeds, giving 5000 + 2000 =
		// 7000 silver.
		string a = Harness.Play(Harness.EnterWorld("j22a") + Reward + "screen\nclick AdUI_LXJL/LxjlWnd/Button_YJLQ\nwait 3\nscreen\n" + TakeReward + "screen");
		Assert.Contains("jiangli label=\"每日登录奖励: 铜钱2000, 祝福礼包1个\"", a);
		Assert.Contains("WarnFrameText label=\"领取失败\"", a);
		Assert.Contains("WarnFrameText label=\"每日登录奖励: 铜钱2000, 祝福礼包1个\"", a);
		Assert.Contains("wupin label=\"祝福礼包 x1\"", a);
		Assert.Contains("TongQian label=\"7000\"", a);
		//离线时收到的消息多于 5 条: 进了地图后是 5 个图标和一个忽略框
		for (int i = 0; i < 6; i++)
			Harness.Server.mWorld.FindRole("j22a").mMails.Add(new Mail { mRewardId = 54, mType = 1, mText = "战报" + i });
		string b = Harness.Play(Harness.Login("j22a") + "screen");
		Assert.Contains("UI_Msg4", b);
		Assert.Contains("AdUI_IgnoreMsg", b);
	}

	//留在世界里的另一个玩家: 登录后等着, 之后的命令由 Finish 写入
	static Process Stay(string account)
	{
		// Builds the same command line as Harness.Play but leaves out --platform and --host.
		ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + Path.Combine(Path.GetDirectoryName(typeof(Harness).Assembly.Location), "Player.dll")
			+ "\" --server 127.0.0.1:" + Harness.Server.Port + " --data \"" + Path.Combine(Harness.Root, "001_Assets") + "\"");
		psi.RedirectStandardInput = psi.RedirectStandardOutput = psi.RedirectStandardError = true;
		psi.StandardOutputEncoding = Encoding.UTF8;
		Process p = Process.Start(psi);
		p.StandardError.ReadToEndAsync();
		// Flush rather than Close keeps stdin open for Finish.
		p.StandardInput.Write(Harness.Login(account) + "screen\n");
		p.StandardInput.Flush();
		string line;
		// Blocks until a line with RoleName appears, which the main-screen dump prints. If the
		// player exits first, ReadLine returns null and the loop ends.
		while ((line = p.StandardOutput.ReadLine()) != null && !line.Contains("RoleName")) { }
		return p;
	}

	static string Finish(Process p, string commands)
	{
		// Adds quit and closes stdin so the player ends, then reads all output printed since
		// RoleName before waiting for exit.
		p.StandardInput.Write(commands + "\nquit\n");
		p.StandardInput.Close();
		string output = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		return output;
	}
}
