// Stand-in for Unity 4's UnityEngine: Engine, the player loop the host drives (scene, frames, life cycle, input, destroy, Instantiate).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Invocation { public MonoBehaviour owner; public string method; public double time; public float rate; }

		internal static List<GameObject> sRoots = new List<GameObject>();
		internal static HashSet<Object> sKeep = new HashSet<Object>();
		internal static List<Coroutine> sCoroutines = new List<Coroutine>();
		internal static List<Invocation> sInvokes = new List<Invocation>();
		static List<KeyValuePair<Object, double>> sDestroy = new List<KeyValuePair<Object, double>>();
		internal static int sBuilding;
		internal static string sPendingScene;
		internal static AsyncOperation sPendingOp;
		internal static Application.LogCallback sLogCallback;
		static bool sInLog, sLoadedBeside;
		static Collider sTouch;
		static Dictionary<string, Type> sTypes = new Dictionary<string, Type>();
		static Dictionary<Type, Dictionary<string, MethodInfo>> sMethods = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		public static bool QuitRequested;
		public static List<GameObject> Roots { get { return new List<GameObject>(sRoots); } }

		public static void Reset()
		{
			foreach (GameObject go in sRoots.ToArray()) DestroyNow(go);
			sRoots.Clear(); sKeep.Clear(); sCoroutines.Clear(); sInvokes.Clear(); sDestroy.Clear(); Resources.sCache.Clear();
			sPendingScene = null; sPendingOp = null; sLogCallback = null; sTouch = null; QuitRequested = false;
			Time.sTime = Time.sReal = 0; Time.frameCount = 0; Time.timeScale = 1;
			Input.sHeld.Clear(); Input.sDown.Clear(); Input.sUp.Clear(); Input.sQueued.Clear(); Input.sRelease.Clear();
			Input.mousePosition = Vector3.zero;
			Physics.sHit = null;
			Application.loadedLevelName = "";
			Seed(0);
		}

		public static void Frame()
		{
			Input.Begin();
			if (sTouch != null) { Physics.sHit = sTouch; Physics.sHitUntil = Time.frameCount + 1; sTouch = null; }
			List<MonoBehaviour> live = new List<MonoBehaviour>();
			foreach (GameObject go in Scene())
				foreach (Component c in go.mComps) if (c is MonoBehaviour && ((MonoBehaviour)c).mOnEnabled) live.Add((MonoBehaviour)c);
			foreach (MonoBehaviour b in live) if (b.mOnEnabled && !b.mStarted) Start(b);
			foreach (MonoBehaviour b in live) if (b.mOnEnabled) { if (!b.mStarted) Start(b); Call(b, "Update", null); }
			foreach (Invocation i in sInvokes.ToArray())
			{
				if (!sInvokes.Contains(i) || Time.sTime < i.time - 1e-5) continue;
				if (i.rate < 0) sInvokes.Remove(i); else i.time += Math.Max(i.rate, Time.Step);
				Call(i.owner, i.method, null);
			}
			RunCoroutines(false);
			foreach (MonoBehaviour b in live) if (b.mOnEnabled && b.mStarted) Call(b, "LateUpdate", null);
			RunCoroutines(true);
			// Destruction comes after the end-of-frame coroutine steps, so those still run for
			// objects destroyed this frame; Unity destroys such objects before rendering, ahead of
			// end-of-frame waits.
			foreach (KeyValuePair<Object, double> d in sDestroy.ToArray())
				if (Time.sTime >= d.Value - 1e-5) { sDestroy.Remove(d); DestroyNow(d.Key); }
			if (sPendingScene != null) SwitchScene();
			Time.sTime += Time.deltaTime;
			// The unscaled clock adds a fixed Time.Step each frame, not the wall-clock time that
			// Unity measures.
			Time.sReal += Time.Step;
			Time.frameCount++;
		}

		public static void LoadScene(string name)
		{
			Application.LoadLevel(name);
			SwitchScene();
		}

		public static GameObject Find(string path)
		{
			string[] parts = path.Split(new[] { '/' }, 2);
			foreach (GameObject r in sRoots)
			{
				if (r.name != parts[0]) continue;
				Transform t = parts.Length == 1 ? r.transform : r.transform.FindChild(parts[1]);
				if (t != null) return t.gameObject;
			}
			return null;
		}

		public static void KeyPress(KeyCode k) { Input.sQueued.Add(k); }
		public static void Touch(GameObject go)
		{
			sTouch = go.GetComponent<Collider>() ?? go.AddComponent<BoxCollider>();
			if (Camera.main != null) Input.mousePosition = Camera.main.WorldToScreenPoint(go.transform.position);
			Input.sQueued.Add(KeyCode.Mouse0);
		}
		public static void SendMessageTo(string objectName, string method, string arg)
		{
			GameObject go = GameObject.Find(objectName);
			if (go == null) Debug.LogWarning("SendMessage: no object " + objectName); else go.SendMessage(method, arg);
		}
		public static void Seed(int seed) { Random.sRandom = new System.Random(seed); }
		public static List<GameObject> ParseLayout(string text) { return Layout.Parse(text); }

		// ---- scene ----

		static void SwitchScene()
		{
			string name = sPendingScene, file = Path.Combine(Application.dataPath, "Scenes", name + ".scene");
			sPendingScene = null;
			if (!File.Exists(file)) { Debug.LogError("Level '" + name + "' couldn't be loaded: no " + file); return; }
			foreach (GameObject go in sRoots.ToArray()) if (!sKeep.Contains(go)) DestroyNow(go);
			List<GameObject> roots = ParseLayout(File.ReadAllText(file));
			Application.loadedLevelName = name;
			foreach (GameObject r in roots) Enter(r, false);
			foreach (GameObject r in roots) RefreshTree(r);
			// The awaited asynchronous load is marked done the moment this one switch runs, where
			// Unity's may take several frames with rising progress.
			if (sPendingOp != null) sPendingOp.isDone = true;
			sPendingOp = null;
		}
		static void Enter(GameObject root, bool refresh)
		{
			foreach (GameObject g in Tree(root)) g.mInScene = true;
			sRoots.Add(root);
			if (refresh) RefreshTree(root);
		}

		internal static List<GameObject> Scene()
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject r in sRoots.ToArray()) list.AddRange(Tree(r, false));
			return list;
		}
		internal static List<GameObject> Tree(GameObject go, bool includeInactive = true)
		{
			List<GameObject> list = new List<GameObject>();
			if (includeInactive || go.activeInHierarchy) AddTree(go, includeInactive, list);
			return list;
		}
		static void AddTree(GameObject go, bool all, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform c in go.transform.mChildren) if (all || c.gameObject.mActive) AddTree(c.gameObject, all, list);
		}

		// ---- life cycle ----

		static bool Live(GameObject go) { return !ReferenceEquals(go, null) && !go.mDestroyed && go.mInScene && go.activeInHierarchy; }
		internal static void RefreshTree(GameObject go)
		{
			foreach (GameObject g in Tree(go)) foreach (Component c in g.mComps.ToArray()) Refresh(c);
		}
		// Awake once the object is live, then OnEnable/OnDisable whenever "live and enabled" changes
		internal static void Refresh(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			if (Live(b.mGo) && !b.mAwoken) { b.mAwoken = true; Call(b, "Awake", null); }
			if (!Live(b.mGo)) StopCoroutines(b, x => true);
			bool on = Live(b.mGo) && b.enabled && !b.mDestroyed;
			if (on != b.mOnEnabled) { b.mOnEnabled = on; Call(b, on ? "OnEnable" : "OnDisable", null); }
		}
		static void Start(MonoBehaviour b)
		{
			b.mStarted = true;
			Call(b, "Start", null);
		}

		internal static MethodInfo Method(Type t, string name)
		{
			Dictionary<string, MethodInfo> d;
			if (!sMethods.TryGetValue(t, out d)) sMethods[t] = d = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (d.TryGetValue(name, out m)) return m;
			for (Type b = t; m == null && b != null && b != typeof(MonoBehaviour); b = b.BaseType)
				foreach (MethodInfo x in b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (x.Name == name && x.GetParameters().Length <= 1 && !x.IsGenericMethodDefinition) { m = x; break; }
			return d[name] = m;
		}
		// calls a message method by name (0 or 1 parameter); an IEnumerator result runs as a coroutine; exceptions are logged as Unity does
		internal static bool Call(object target, string name, object arg)
		{
			MethodInfo m = Method(target.GetType(), name);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(target, m.GetParameters().Length == 0 ? null : new[] { arg });
				// Any message method returning IEnumerator runs as a coroutine, Update and
				// LateUpdate included; Unity refuses those two as coroutines.
				if (r is IEnumerator && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, (IEnumerator)r, name);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
			catch (ArgumentException e) { Report(e); }
			return true;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			Coroutine c = new Coroutine { mOwner = owner, mRoutine = routine, mMethod = method };
			if (!ReferenceEquals(owner.mGo, null) && !Live(owner.mGo))
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				c.mDone = true;
				return c;
			}
			sCoroutines.Add(c);
			c.Step();
			return c;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine c in sCoroutines) if (ReferenceEquals(c.mOwner, owner) && which(c)) c.mDone = true;
		}
		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in sCoroutines.ToArray())
			{
				if (c.mOwner.mDestroyed) c.mDone = true;
				if (!c.mDone && c.Ready(endOfFrame)) c.Step();
			}
			sCoroutines.RemoveAll(c => c.mDone);
		}

		// ---- destroy ----

		internal static void Destroy(Object obj, float t)
		{
			if (obj != null) sDestroy.Add(new KeyValuePair<Object, double>(obj, Time.sTime + t));
		}
		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			GameObject go = o is Transform ? ((Transform)o).gameObject : o as GameObject;
			if (go != null)
			{
				foreach (Component c in go.mComps.ToArray()) Kill(c);
				foreach (Transform t in go.transform.mChildren.ToArray()) DestroyNow(t.gameObject);
				if (!ReferenceEquals(go.transform.mParent, null)) go.transform.mParent.mChildren.Remove(go.transform); else sRoots.Remove(go);
				go.mDestroyed = true;
			}
			else if (o is Component)
			{
				Kill((Component)o);
				if (((Component)o).mGo != null) ((Component)o).mGo.mComps.Remove((Component)o);
			}
			else o.mDestroyed = true;
		}
		static void Kill(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b != null)
			{
				if (b.mOnEnabled) { b.mOnEnabled = false; Call(b, "OnDisable", null); }
				if (b.mAwoken) Call(b, "OnDestroy", null);
				StopCoroutines(b, x => true);
				sInvokes.RemoveAll(i => ReferenceEquals(i.owner, b));
			}
			c.mDestroyed = true;
		}

		// ---- Instantiate: a deep copy; serialized fields are copied and references inside the copied tree point into the copy ----

		internal static GameObject Instantiate(GameObject src, Vector3? pos, Quaternion rot)
		{
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> comps = new List<Component>();
			GameObject copy;
			sBuilding++;
			try { copy = Clone(src, null, map, comps); }
			finally { sBuilding--; }
			foreach (Component c in comps) CopyFields(c, (Component)map[c], map);
			copy.name = src.name + "(Clone)";
			copy.transform.localPosition = pos ?? src.transform.position;
			copy.transform.localRotation = pos != null ? rot : src.transform.rotation;
			Enter(copy, true);
			return copy;
		}
		static GameObject Clone(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> comps)
		{
			GameObject go = new GameObject(src.name);
			Transform t = go.transform, st = src.transform;
			go.mActive = src.mActive; go.tag = src.tag; go.layer = src.layer; go.hideFlags = src.hideFlags;
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			map[src] = go;
			map[st] = t;
			if (parent != null) t.SetParent(parent, false);
			foreach (Component c in src.mComps)
				if (!(c is Transform)) { map[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true)); comps.Add(c); }
			foreach (Transform ch in st.mChildren) Clone(ch.gameObject, t, map, comps);
			return go;
		}
		// Unity copies public and [SerializeField] fields; of a never-awoken source (a prefab) the layout set private ones too, so those count
		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			bool pristine = !(from is MonoBehaviour) || !((MonoBehaviour)from).mAwoken;
			for (Type t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					// Fields whose type is a [Serializable] class fail this test and keep what the
					// copy's constructor set, while Unity copies such fields into the clone.
					bool serialized = ft.IsValueType || ft == typeof(string) || typeof(Object).IsAssignableFrom(ft) || ft.IsArray || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>));
					if ((f.IsPublic || pristine || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly && serialized)
						f.SetValue(to, Remap(f.GetValue(from), map));
				}
			if (from is Behaviour) ((Behaviour)to).mEnabled = ((Behaviour)from).mEnabled;
		}
		static object Remap(object v, Dictionary<object, object> map)
		{
			object r;
			if (v == null) return null;
			if (map.TryGetValue(v, out r)) return r;
			Array a = v as Array;
			if (a != null && a.Rank == 1)
			{
				Array c = (Array)a.Clone();
				for (int i = 0; i < c.Length; i++) c.SetValue(Remap(a.GetValue(i), map), i);
				return c;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				IList l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in (IList)v) l.Add(Remap(x, map));
				return l;
			}
			return v;
		}

		// ---- types, log ----

		// a component type by name, in every loaded assembly (and the game's, NGUI's and the plugins' beside this one)
		internal static Type FindType(string name)
		{
			Type t;
			if (sTypes.TryGetValue(name, out t)) return t;
			if (!sLoadedBeside)
			{
				sLoadedBeside = true;
				string dir = Path.GetDirectoryName(typeof(Engine).Assembly.Location);
				foreach (string n in new[] { "Assembly-CSharp", "NGUI", "Plugins" })
					try { Assembly.Load(n); }
					catch (IOException) { if (File.Exists(Path.Combine(dir, n + ".dll"))) Assembly.LoadFrom(Path.Combine(dir, n + ".dll")); }
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
				if ((t = a.GetType(name) ?? a.GetType("UnityEngine." + name)) != null) return sTypes[name] = t;
			return null;
		}

		internal static void Report(Exception e) { Log(e.GetType().Name + ": " + e.Message, LogType.Exception, e.StackTrace); }
		internal static void Log(object message, LogType type, string stackTrace)
		{
			string s = message == null ? "Null" : message.ToString();
			Console.Error.WriteLine("[log] " + s + (type == LogType.Exception ? "\n" + stackTrace : ""));
			if (sLogCallback == null || sInLog) return;
			sInLog = true;
			try { sLogCallback(s, stackTrace, type); }
			catch (Exception) { }   // Unity ignores what a log handler throws
			finally { sInLog = false; }
		}
	}
}
