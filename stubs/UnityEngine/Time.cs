// Stand-in for Unity 4's UnityEngine: Time and Input, both driven by Engine.Frame and the host's queued input.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Time
	{
		internal const float Step = 1f / 30f;
		internal static double sTime, sReal;
		public static float time { get { return (float)sTime; } }
		/// <summary>
		/// deltaTime is a fixed 1/30 s scaled by timeScale here, while Unity reports the measured
		/// length of the last frame.
		/// </summary>
		public static float deltaTime { get { return Step * timeScale; } }
		public static float timeScale { get; set; } = 1;
		public static float realtimeSinceStartup { get { return (float)sReal; } }
		public static int frameCount { get; internal set; }
	}

	public static class Input
	{
		internal static HashSet<KeyCode> sHeld = new HashSet<KeyCode>(), sDown = new HashSet<KeyCode>(), sUp = new HashSet<KeyCode>();
		internal static List<KeyCode> sQueued = new List<KeyCode>(), sRelease = new List<KeyCode>();
		public static Vector3 mousePosition { get; internal set; }
		/// <summary>
		/// A queued key is held for exactly one frame before Begin releases it, while Unity keeps
		/// it held as long as the real key stays down.
		/// </summary>
		public static bool GetKey(KeyCode key) { return sHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return sDown.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return sUp.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		// start of a frame: last frame's presses are released, the queued ones go down
		internal static void Begin()
		{
			sDown.Clear();
			sUp.Clear();
			foreach (KeyCode k in sRelease) { sHeld.Remove(k); sUp.Add(k); }
			sRelease = new List<KeyCode>(sQueued);
			foreach (KeyCode k in sQueued) { sDown.Add(k); sHeld.Add(k); }
			sQueued.Clear();
		}
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Exclaim = 33, DoubleQuote = 34, Hash = 35, Dollar = 36, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
		Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		Colon = 58, Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64,
		LeftBracket = 91, Backslash = 92, RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Delete = 127,
		Keypad0 = 256, Keypad1, Keypad2, Keypad3, Keypad4, Keypad5, Keypad6, Keypad7, Keypad8, Keypad9,
		KeypadPeriod = 266, KeypadDivide, KeypadMultiply, KeypadMinus, KeypadPlus, KeypadEnter, KeypadEquals,
		UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12, F13, F14, F15,
		Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306,
		RightAlt = 307, LeftAlt = 308, LeftCommand = 310, LeftWindows = 311, RightWindows = 312, AltGr = 313, Help = 315, Print = 316, SysReq = 317, Break = 318, Menu = 319,
		Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
	}
}
