// Stand-in for the Unity player: applies the settings, loads LoginScene, runs the frame loop,
// and takes the player's input as typed commands (stdin or a file).
using System;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Player
{
	public static void Main(string[] args)
	{
		string server = "127.0.0.1:4011", data = "001_Assets", host = null, platform = "WindowsPlayer", script = null;
		for (int i = 0; i < args.Length; i++)
		{
			switch (args[i])
			{
			case "--server": server = args[++i]; break;
			case "--data": data = args[++i]; break;
			case "--host": host = args[++i]; break;
			case "--platform": platform = args[++i]; break;
			default: script = args[i]; break;
			}
		}
		Console.OutputEncoding = Encoding.UTF8;
		TextReader input = script == null ? Console.In : new StreamReader(script);
		//工作目录：本次运行的临时目录，像 PC 版的安装目录一样有 client.txt（设置），还有开发机的 F 盘（代码把日志写到 F:/asset.log）
		string scratch = Path.Combine(Path.GetTempPath(), "player-" + Environment.ProcessId);
		Directory.CreateDirectory(Path.Combine(scratch, "F:"));
		data = Path.GetFullPath(data);
		File.Copy(Path.Combine(data, "update", "client.txt"), Path.Combine(scratch, "client.txt"));
		Directory.SetCurrentDirectory(scratch);
		Setup(server, data, host, platform);
		string line;
		// Frames run only when a command asks for them: two after an action, the given count for
		// wait, and none for screen, blank, comment, unknown or failed lines. The Unity player
		// keeps its frame loop running by itself.
		while ((line = input.ReadLine()) != null && Run(line) && !Engine.QuitRequested) { }
		Directory.SetCurrentDirectory(Path.GetTempPath());
		Directory.Delete(scratch, true);
	}

	//设置：服务器地址、数据目录、资源主机、平台
	public static void Setup(string server, string data, string host, string platform)
	{
		Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
		Application.dataPath = Path.GetFullPath(data);
		Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), platform);
		ControlPlatform.Plat_Android = Application.platform == RuntimePlatform.Android;
		ControlPlatform.Plat_AndroidAndSdk = ControlPlatform.Plat_Android;
		string[] ipPort = server.Split(':');
		GlobalObject.gLoginIp = ipPort[0];
		GlobalObject.gLoginPort = int.Parse(ipPort[1]);
		GlobalObject.gHostUrl = host ?? "file://" + Path.Combine(Application.dataPath, "host");
		Engine.Reset();
		Engine.LoadScene("LoginScene");
		Frames(3);
	}

	//执行一条命令；quit 时返回 false
	public static bool Run(string line)
	{
		string[] w = line.Trim().Split(new[] { ' ' }, 3);
		try
		{
		switch (w[0])
		{
		case "click": UICamera.Click(Find(w[1])); break;
		case "touch": Engine.Touch(Find(w[1])); break;
		case "drag": UICamera.Press(Find(w[1])); Frames(45); UICamera.Drop(Find(w[1]), Find(w[2])); break;
		case "type": UICamera.Type(Find(w[1]), w.Length > 2 ? w[2] : string.Empty); break;
		case "key": Engine.KeyPress((KeyCode)Enum.Parse(typeof(KeyCode), w[1])); break;
		case "send": Engine.SendMessageTo(w[1], w[2].Split(' ')[0], w[2].Contains(" ") ? w[2].Substring(w[2].IndexOf(' ') + 1) : null); break;
		case "add": Find(w[1]).AddComponent(w[2]); break;
		case "wait": Frames(int.Parse(w[1])); return true;
		case "screen": Console.Write(Screen()); return true;
		case "quit": return false;
		case "": case "#": return true;
		default: Console.WriteLine("unknown command: " + w[0]); return true;
		}
		}
		catch (Exception e) when (e is ArgumentException || e is IndexOutOfRangeException)
		{
			Console.WriteLine(e.Message);
			return true;
		}
		Frames(2);
		return true;
	}

	public static void Frames(int n)
	{
		for (int i = 0; i < n; i++)
		{
			Engine.Frame();
			Thread.Sleep(2);
		}
	}

	//按路径找物体，找不到再按名字；路径中任一段 "父/名字#n" 是父物体下第 n 个(从 0 数)叫这个名字的子物体
	private static GameObject Find(string path)
	{
		int mark = path.LastIndexOf('#'), slash = path.LastIndexOf('/', Math.Max(mark, 0)), end = (path + "/").IndexOf('/', mark + 1);
		if (mark > slash && slash > 0)
		{
			Transform parent = Find(path.Substring(0, slash)).transform;
			string name = path.Substring(slash + 1, mark - slash - 1);
			int n = int.Parse(path.Substring(mark + 1, end - mark - 1));
			for (int i = 0; i < parent.childCount; i++)
				if (parent.GetChild(i).name == name && n-- == 0)
				{
					Transform t = end < path.Length ? parent.GetChild(i).Find(path.Substring(end + 1)) : parent.GetChild(i);
					if (t != null) return t.gameObject;
				}
		}
		GameObject go = Engine.Find(path) ?? GameObject.Find(path);
		if (go == null) throw new ArgumentException("no object " + path);
		return go;
	}

	//打印当前显示的物体，带文字、输入框内容、图名和声音
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject root in Engine.Roots) Print(root.transform, 0, sb);
		return sb.ToString();
	}

	private static void Print(Transform t, int depth, StringBuilder sb)
	{
		if (!t.gameObject.activeSelf) return;
		sb.Append(' ', depth * 2).Append(t.name);
		UIInput input = t.GetComponent<UIInput>();
		UILabel label = t.GetComponent<UILabel>();
		UISprite sprite = t.GetComponent<UISprite>();
		if (input != null) sb.Append(" input=\"").Append(input.text).Append('"');
		else if (label != null) sb.Append(" label=\"").Append(label.text).Append('"');
		if (sprite != null) sb.Append(" sprite=").Append(sprite.spriteName);
		GUIText text = t.GetComponent<GUIText>();
		if (text != null) sb.Append(" text=\"").Append(text.text).Append('"');
		foreach (AudioSource audio in t.gameObject.GetComponents<AudioSource>())
			sb.Append(" audio=").Append(audio.clip == null ? "none" : audio.clip.name).Append(audio.isPlaying ? " playing" : " stopped").Append(audio.mute ? " muted" : "");
		sb.Append('\n');
		for (int i = 0; i < t.childCount; i++) Print(t.GetChild(i), depth + 1, sb);
	}
}
