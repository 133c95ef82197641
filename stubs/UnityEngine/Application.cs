// Stand-in for Unity 4's UnityEngine: Application, Debug, Screen (settings the host sets, log, level loading).
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5,
		WindowsEditor = 7, IPhonePlayer = 8, PS3 = 9, XBOX360 = 10, Android = 11, NaCl = 12, LinuxPlayer = 13, FlashPlayer = 15,
		MetroPlayerX86 = 18, MetroPlayerX64 = 19, MetroPlayerARM = 20, WP8Player = 21, BB10Player = 22
	}
	public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		static string mPersistent = Path.Combine(Path.GetTempPath(), "unity-persistent");

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.WindowsPlayer;
		public static string dataPath { get; set; } = "001_Assets";
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(mPersistent); return mPersistent; }
			set { mPersistent = value; }
		}
		/// <summary>
		/// isEditor is always false in this stub; Unity gives true inside the Editor.
		/// </summary>
		public static bool isEditor { get { return false; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";

		public static void Quit() { Engine.QuitRequested = true; }
		public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
		/// <summary>
		/// Saves no file in this stub; Unity writes the screenshot as a PNG.
		/// </summary>
		public static void CaptureScreenshot(string filename) { }
		public static void RegisterLogCallback(LogCallback handler) { Engine.sLogCallback = handler; }
		public static void LoadLevel(string name) { Engine.sPendingScene = name; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.sPendingScene = name;
			return Engine.sPendingOp = new AsyncOperation();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message, LogType.Log, ""); }
		public static void LogWarning(object message) { Engine.Log(message, LogType.Warning, ""); }
		public static void LogError(object message) { Engine.Log(message, LogType.Error, ""); }
	}

	public struct Resolution
	{
		public int width, height, refreshRate;
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 960 by 640 here; Unity reports the real screen size.
		/// </summary>
		public static int width { get { return 960; } }
		public static int height { get { return 640; } }
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
		public static Resolution currentResolution { get { return new Resolution { width = width, height = height, refreshRate = 60 }; } }
	}

	public sealed class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}
}
