using System.Diagnostics;
using System.IO;
using System.Text;

//测试用：进程内起服务器替身，另起一个播放器进程跑玩家输入的命令，返回它的输出
public static class Harness
{
	public static readonly string Root = FindRoot();
	private static GameServer sServer;

	public static GameServer Server
	{
		get
		{
			if (sServer == null) { sServer = new GameServer(); sServer.Start(0); }
			return sServer;
		}
	}

	private static string FindRoot()
	{
		string dir = Directory.GetCurrentDirectory();
		while (!File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
		return dir;
	}

	public static string Play(string commands, string platform = "WindowsPlayer")
	{
		string player = Path.Combine(Path.GetDirectoryName(typeof(Harness).Assembly.Location), "Player.dll");
		ProcessStartInfo psi = new ProcessStartInfo("dotnet", "\"" + player + "\" --server 127.0.0.1:" + Server.Port
			+ " --data \"" + Path.Combine(Root, "001_Assets") + "\" --platform " + platform);
		psi.RedirectStandardInput = psi.RedirectStandardOutput = psi.RedirectStandardError = true;
		psi.StandardOutputEncoding = Encoding.UTF8;
		using (Process p = Process.Start(psi))
		{
			p.StandardError.ReadToEndAsync();
			p.StandardInput.Write(commands.Replace("\r", "") + "\nquit\n");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}
}
