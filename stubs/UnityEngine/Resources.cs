// Stand-in for Unity 4's UnityEngine: Resources (prefab and text files under <dataPath>/Resources), TextAsset, and the layout text parser.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Resources
	{
		internal static Dictionary<string, Object> sCache = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type)
		{
			Object o;
			if (sCache.TryGetValue(path, out o) && o != null && type.IsInstanceOfType(o)) return o;
			string f = Path.Combine(Application.dataPath, "Resources", path);
			// A path with no matching file gives null only for Object, GameObject, TextAsset and
			// component types. Any other type gets a new blank instance, which is then cached and
			// named, where Unity returns null for every missing asset.
			if (File.Exists(f + ".prefab")) o = Engine.ParseLayout(File.ReadAllText(f + ".prefab"))[0];
			else if (File.Exists(f + ".txt")) o = new TextAsset(File.ReadAllBytes(f + ".txt"));
			else if (File.Exists(f + ".bytes")) o = new TextAsset(File.ReadAllBytes(f + ".bytes"));
			else if (type == typeof(Object) || type == typeof(GameObject) || type == typeof(TextAsset) || typeof(Component).IsAssignableFrom(type)) return null;
			else o = (Object)Activator.CreateInstance(type, true);   // art, sound: a blank placeholder
			o.name = Path.GetFileName(path);
			return sCache[path] = o;
		}
		/// <summary>
		/// Completes at once and frees nothing here; Unity unloads unreferenced assets
		/// asynchronously.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
		/// <summary>
		/// Does nothing in this stub; Unity frees the asset from memory.
		/// </summary>
		public static void UnloadAsset(Object assetToUnload) { }
	}

	public class TextAsset : Object
	{
		byte[] mBytes;
		public TextAsset() : this(new byte[0]) { }
		internal TextAsset(byte[] bytes) { mBytes = bytes; }
		public string text { get { return Decode(mBytes); } }
		public byte[] bytes { get { return mBytes; } }
		public override string ToString() { return text; }
		internal static string Decode(byte[] b) { return new StreamReader(new MemoryStream(b)).ReadToEnd(); }
	}

	// "Name : CompA CompB(field=value, text=\"a, b\")", two spaces of indent per level, "~Name" inactive, '#' comments
	static class Layout
	{
		const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		public static List<GameObject> Parse(string text)
		{
			List<GameObject> roots = new List<GameObject>(), stack = new List<GameObject>();
			List<Action> links = new List<Action>();
			Engine.sBuilding++;
			try
			{
				foreach (string raw in text.Split('\n'))
				{
					string line = raw.TrimEnd('\r', ' ', '\t'), body = line.TrimStart(' ');
					if (body.Length == 0 || body[0] == '#') continue;
					int depth = (line.Length - body.Length) / 2, colon = body.IndexOf(':');
					GameObject go = new GameObject((colon < 0 ? body : body.Substring(0, colon)).Trim().TrimStart('~'));
					go.mActive = body[0] != '~';
					if (depth == 0) roots.Add(go); else go.transform.SetParent(stack[depth - 1].transform, false);
					stack.RemoveRange(depth, stack.Count - depth);
					stack.Add(go);
					if (colon >= 0) foreach (string spec in Split(body.Substring(colon + 1), ' ')) AddComponent(go, spec, stack[0], roots, links);
				}
				foreach (Action link in links) link();
			}
			finally { Engine.sBuilding--; }
			return roots;
		}

		static void AddComponent(GameObject go, string spec, GameObject root, List<GameObject> roots, List<Action> links)
		{
			int p = spec.IndexOf('(');
			Type t = Engine.FindType(p < 0 ? spec : spec.Substring(0, p));
			if (t == null) { Debug.LogError("layout: no component type " + spec); return; }
			Component c = go.AddComponent(t);
			if (p < 0) return;
			foreach (string arg in Split(spec.Substring(p + 1, spec.Length - p - 2), ','))
			{
				int eq = arg.IndexOf('=');
				string key = arg.Substring(0, eq).Trim(), val = arg.Substring(eq + 1).Trim();
				if (val.StartsWith("\"")) val = val.Substring(1, val.Length - 2).Replace("\\n", "\n");
				MemberInfo m = Member(t, key);
				Type mt = m is FieldInfo ? ((FieldInfo)m).FieldType : ((PropertyInfo)m).PropertyType;
				if (typeof(Object).IsAssignableFrom(mt)) links.Add(() => Set(c, m, Resolve(val, mt, root, roots)));
				else Set(c, m, Value(val, mt));
			}
		}

		static MemberInfo Member(Type t, string name)
		{
			for (Type b = t; b != null; b = b.BaseType)
			{
				MemberInfo[] m = b.GetMember(name, MemberTypes.Field | MemberTypes.Property, All);
				if (m.Length > 0) return m[0];
			}
			throw new Exception("layout: " + t.Name + " has no field " + name);
		}
		static void Set(object target, MemberInfo m, object value)
		{
			if (m is FieldInfo) ((FieldInfo)m).SetValue(target, value); else ((PropertyInfo)m).SetValue(target, value);
		}

		static object Value(string s, Type t)
		{
			if (t == typeof(string)) return s;
			if (t.IsEnum) return Enum.Parse(t, s);
			if (!s.StartsWith("(")) return Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
			float[] f = Array.ConvertAll(s.Trim('(', ')').Split(','), x => float.Parse(x, CultureInfo.InvariantCulture));
			if (t == typeof(Vector2)) return new Vector2(f[0], f[1]);
			if (t == typeof(Vector4)) return new Vector4(f[0], f[1], f[2], f[3]);
			if (t == typeof(Color)) return new Color(f[0], f[1], f[2], f.Length > 3 ? f[3] : 1);
			if (t == typeof(Quaternion)) return Quaternion.Euler(f[0], f[1], f[2]);
			if (t == typeof(Rect)) return new Rect(f[0], f[1], f[2], f[3]);
			return new Vector3(f[0], f[1], f.Length > 2 ? f[2] : 0);
		}

		// a path relative to the file's root, or naming one of the file's roots, else anywhere in the scene, else a prefab
		static object Resolve(string path, Type t, GameObject root, List<GameObject> roots)
		{
			Transform tr = root.transform.Find(path);
			foreach (GameObject r in roots)
				if (tr == null && (path == r.name || path.StartsWith(r.name + "/"))) tr = path == r.name ? r.transform : r.transform.Find(path.Substring(r.name.Length + 1));
			GameObject go = tr != null ? tr.gameObject : Engine.Find(path);
			bool comp = typeof(Component).IsAssignableFrom(t);
			if (go == null)
			{
				Object o = Resources.Load(path, comp ? typeof(GameObject) : t);
				if (!(o is GameObject)) return o;
				go = (GameObject)o;
			}
			return comp ? go.GetComponent(t) : go;
		}

		// splits at sep outside quotes and parentheses
		static List<string> Split(string s, char sep)
		{
			List<string> parts = new List<string>();
			int depth = 0, start = 0;
			bool quoted = false;
			for (int i = 0; i <= s.Length; i++)
			{
				if (i == s.Length || (s[i] == sep && depth == 0 && !quoted))
				{
					string part = s.Substring(start, i - start).Trim();
					if (part.Length > 0) parts.Add(part);
					start = i + 1;
				}
				else if (s[i] == '"') quoted = !quoted;
				else if (!quoted && s[i] == '(') depth++;
				else if (!quoted && s[i] == ')') depth--;
			}
			return parts;
		}
	}
}
