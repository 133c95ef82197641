/*
 * Provides what every test class shares. A single static GameServer is started with port 0 inside
 * the test process. Play launches Player.dll as a separate dotnet process pointed at that server's
 * Port and at the repository's 001_Assets folder, feeds it a newline-separated command script, and
 * returns everything it printed. EnterWorld and Login only build scripts, but Login with a grade
 * also writes the account and role straight into the server's World first. Because Server is one
 * static instance, accounts and roles made by one test stay visible to later tests.
 */
using System.Diagnostics;
using System.IO;
using System.Text;

//各测试的播放器进程依次跑：同时跑时帧与服务器回复的先后会乱
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

//测试用：进程内起服务器替身，另起一个播放器进程跑玩家输入的命令，返回它的输出
public static class Harness
{
	public static readonly string Root = FindRoot();
	public static readonly GameServer Server = StartServer();

	private static GameServer StartServer()
	{
		GameServer server = new GameServer();
		server.Start(0);
		return server;
	}

	/// <summary>
	/// CallerFilePath gives this file's compile-time path, so the search starts in the source tree
	/// rather than the build output. If no ancestor holds Game.sln, GetDirectoryName eventually
	/// returns null and Path.Combine throws.
	/// </summary>
	private static string FindRoot([System.Runtime.CompilerServices.CallerFilePath] string src = "")
	{
		string dir = Path.GetDirectoryName(src);
		while (!File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}

	//注册 account(密码 123456)、登录、看完开场剧情、以帐号名创建角色, 一直到进入 MainScene 的命令
	public static string EnterWorld(string account)
	{
		// StringBuilder.Insert with a count of 6 repeats the click-and-wait pair six times,
		// advancing the opening story one click at a time.
		return "wait 5\nclick Button_Zc\ntype AdUI_ZhuCe/InputName " + account + "\ntype AdUI_ZhuCe/InputPass 123456\ntype AdUI_ZhuCe/InputPass2 123456\n"
			+ "click AdUI_ZhuCe/Button_Sure\nwait 100\ntype InputPassword 123456\nclick ButtonStartGame\nwait 100\n"
			+ new StringBuilder().Insert(0, "key Mouse0\nwait 5\n", 6)
			+ "wait 100\ntype createrole/InputName " + account + "\nclick ButtonCreate\nwait 300\n";
	}

	//已有角色的帐号登录进主场景的命令；grade 大于 0 时先在服务器上放好这个帐号和角色(等级、铜钱由测试定)
	public static string Login(string account, int grade = 0, int silver = 5000)
	{
		// The lock on w makes Register and the role assignment one step. The role id is 80000 plus
		// the account count taken after registering.
		World w = Server.mWorld;
		if (grade > 0)
			lock (w)
				if (w.Register(account, "123456"))
					w.mAccounts[account].mRole = new Role { mId = 80000 + w.mAccounts.Count, mName = account, mSchool = 1, mGrade = grade, mSilver = silver };
		return "wait 5\ntype InputUsername " + account + "\ntype InputPassword 123456\nclick ButtonStartGame\nwait 300\n";
	}

	public static string Play(string commands, string platform = "WindowsPlayer", string host = null)
	{
		string player = Path.Combine(Path.GetDirectoryName(typeof(Harness).Assembly.Location), "Player.dll");
		// --host is added only when a host is given, and the platform defaults to WindowsPlayer.
		ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + player + "\" --server 127.0.0.1:" + Server.Port
			+ " --data \"" + Path.Combine(Root, "001_Assets") + "\" --platform " + platform + (host == null ? "" : " --host \"" + host + "\""));
		psi.RedirectStandardInput = psi.RedirectStandardOutput = psi.RedirectStandardError = true;
		psi.StandardOutputEncoding = Encoding.UTF8;
		using (Process p = Process.Start(psi))
		{
			// Standard error is read in the background so a full error pipe cannot stall the
			// player; that text is thrown away.
			p.StandardError.ReadToEndAsync();
			// Carriage returns are removed and a final quit is added so the player exits by
			// itself. Closing stdin then marks the end of input.
			p.StandardInput.Write(commands.Replace("\r", "") + "\nquit\n");
			p.StandardInput.Close();
			System.Threading.Tasks.Task<string> output = p.StandardOutput.ReadToEndAsync();
			// Waits at most 300000 ms; on timeout the player is killed, and the output read until
			// the pipe closes is still returned.
			if (!p.WaitForExit(300000)) p.Kill();
			return output.Result;
		}
	}
}
