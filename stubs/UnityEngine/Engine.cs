// Stand-in for Unity's player loop (the host drives it), with Time, Application, Screen and Debug.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Engine {
		internal static List<GameObject> roots = new List<GameObject>();
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Object> doomed = new List<Object>();
		static int? pendingScene;
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		public static event Action OnReset;
		public static bool QuitRequested { get; internal set; }
		public static IEnumerable<GameObject> RootObjects => roots.ToArray();
		internal static void LoadLevel(int level) => pendingScene = level;
		public static int? TakePendingScene() { var s = pendingScene; pendingScene = null; return s; }

		public static void Reset(string persistentDataPath, string dataPath = null) {
			foreach(var g in roots.ToArray()) DestroyNow(g);
			roots.Clear(); behaviours.Clear(); routines.Clear(); doomed.Clear();
			pendingScene = null;
			QuitRequested = false;
			Time.frameCount = Time.levelFrame = 0;
			Application.persistentDataPath = persistentDataPath;
			Application.dataPath = dataPath ?? AppContext.BaseDirectory;
			Directory.CreateDirectory(persistentDataPath);
			PlayerPrefs.prefs = null;
			Resources.Clear();
			// Every reset seeds Random with 0, so each run produces the same numbers; Unity seeds
			// differently on each launch.
			Random.InitState(0);
			OnReset?.Invoke();
		}

		static void Flush() {
			while(doomed.Count > 0) {
				var d = doomed.ToArray();
				doomed.Clear();
				foreach(var o in d) DestroyNow(o);
			}
		}

		public static void Step() {
			// What the host's input destroyed between frames is gone before the next frame, as at the end of the input's frame.
			Flush();
			for(int i = 0; i < behaviours.Count; i++) {
				var m = behaviours[i];
				if(m.on && !m.started && !m.destroyed) { m.started = true; Call(m, "Start"); }
			}
			// No FixedUpdate or LateUpdate is sent, unlike in Unity's frame.
			Send("Update");
			Resume(false);
			GUI.BeginPass();
			Send("OnGUI");
			GUI.EndPass();
			Resume(true);
			Flush();
			behaviours.RemoveAll(m => m.destroyed);
			routines.RemoveAll(c => c.done);
			Input.EndFrame();
			Time.frameCount++;
		}

		public static void Pause(bool paused) { foreach(var m in behaviours.ToArray()) if(m.awoken && !m.destroyed) Call(m, "OnApplicationPause", paused); }
		// Newest first, so objects made at run time hear of the quit before the scene's own objects.
		public static void Quit() {
			foreach(var m in behaviours.ToArray().Reverse()) if(m.awoken && !m.destroyed) Call(m, "OnApplicationQuit");
			PlayerPrefs.Save();
		}
		public static void UnloadScene() {
			foreach(var g in roots.ToArray()) if(!g.keep) DestroyNow(g);
			Resources.ForgetTexts();
			Time.levelFrame = Time.frameCount;
		}

		static void Send(string message) {
			int n = behaviours.Count;
			for(int i = 0; i < n; i++) {
				var m = behaviours[i];
				if(m.started && m.on && !m.destroyed) Call(m, message);
			}
		}

		// Message methods are found by name at any access level, the most derived first, as Unity does.
		internal static bool Call(MonoBehaviour m, string name, params object[] args) {
			var key = (m.GetType(), name, args.Length);
			if(!methods.TryGetValue(key, out var f)) {
				for(var b = key.Item1; f == null && b != typeof(MonoBehaviour); b = b.BaseType)
					f = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= args.Length);
				methods[key] = f;
			}
			if(f == null) return false;
			Handle(() => f.Invoke(m, f.GetParameters().Length == 0 ? null : args));
			return true;
		}

		/// Runs a message or an event's handler: as in Unity, an exception is logged and the rest goes on.
		internal static void Handle(Action handler) {
			try { handler(); }
			catch(Exception e) { Debug.LogException(e is TargetInvocationException x ? x.InnerException : e); }
		}

		internal static IEnumerable<GameObject> SceneObjects() {
			var stack = new Stack<Transform>(roots.Select(g => g.transform).Reverse());
			while(stack.Count > 0) {
				var t = stack.Pop();
				yield return t.gameObject;
				for(int i = t.children.Count - 1; i >= 0; i--) stack.Push(t.children[i]);
			}
		}

		// Brings a behaviour's Awake/OnEnable/OnDisable up to date with its object's activity.
		internal static void Refresh(GameObject g) {
			foreach(var c in g.comps.ToArray()) Refresh(c);
			foreach(var t in g.transform.children.ToArray()) Refresh(t.gameObject);
		}
		internal static void Refresh(Component c) {
			if(c is Animator a) a.Activate(a.go.activeInHierarchy && a.enabled && !a.dying);
			if(!(c is MonoBehaviour m) || m.destroyed) return;
			if(!m.awoken && m.go.activeInHierarchy && !m.dying) { m.awoken = true; Call(m, "Awake"); }
			bool act = m.go.activeInHierarchy && !m.dying, want = act && m.awoken && m.enabled;
			if(want && !m.on) { m.on = true; Call(m, "OnEnable"); }
			else if(!want && m.on) { m.on = false; Call(m, "OnDisable"); }
			if(!act) foreach(var r in routines) if(r.owner == m && (r.invoke == null || m.dying)) r.done = true;
		}

		internal static void Enter(GameObject g) {
			g.limbo = false;
			foreach(var c in g.comps) if(c is MonoBehaviour m) behaviours.Add(m);
			foreach(var t in g.transform.children) Enter(t.gameObject);
		}

		internal static void DestroyNow(Object o) {
			if(!o || o.dying || o is Transform) return;
			o.dying = true;
			if(o is GameObject g) {
				var all = new List<GameObject>();
				Tree(g, all);
				foreach(var x in all) x.dying = true;
				foreach(var x in all) Refresh(x);
				foreach(var x in all) foreach(var c in x.comps.ToArray()) if(c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy");
				if(g.transform._parent != null) g.transform._parent.children.Remove(g.transform);
				else roots.Remove(g);
				foreach(var x in all) { x.destroyed = true; foreach(var c in x.comps) c.destroyed = true; }
			} else if(o is Component c && !(c is Transform)) {
				Refresh(c);
				if(c is MonoBehaviour m && m.awoken) Call(m, "OnDestroy");
				c.gameObject.comps.Remove(c);
				c.destroyed = true;
			} else o.destroyed = true;
		}
		static void Tree(GameObject g, List<GameObject> all) {
			all.Add(g);
			foreach(var t in g.transform.children) Tree(t.gameObject, all);
		}

		internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string invoke) {
			var c = new Coroutine { owner = owner, invoke = invoke };
			c.stack.Push(routine);
			routines.Add(c);
			Advance(c);
			return c;
		}
		// Resumes the waiting coroutines: after Update, or at the end of the frame.
		static void Resume(bool endOfFrame) {
			foreach(var c in routines.ToArray()) {
				if(c.done || c.owner.destroyed) { c.done = true; continue; }
				bool ready = c.wait switch {
					WaitForEndOfFrame => endOfFrame,
					Coroutine other => !endOfFrame && other.done,
					WaitForSeconds => !endOfFrame && Time.frameCount > c.frame && Time.time + 1e-4f >= c.due,
					_ => !endOfFrame && Time.frameCount > c.frame
				};
				if(ready) Advance(c);
			}
		}
		static void Advance(Coroutine c) {
			while(c.stack.Count > 0) {
				var top = c.stack.Peek();
				try {
					if(!top.MoveNext()) { c.stack.Pop(); continue; }
				} catch(Exception e) {
					Debug.LogException(e);
					break;
				}
				if(top.Current is IEnumerator inner) { c.stack.Push(inner); continue; }
				c.wait = top.Current;
				c.frame = Time.frameCount;
				if(c.wait is WaitForSeconds w) c.due = Time.time + w.seconds;
				return;
			}
			c.done = true;
		}
	}

	public static class Time {
		internal static int levelFrame;
		public static int frameCount { get; internal set; }
		/// <summary>
		/// Every frame lasts exactly 1/30 s of game time, whatever the host's real pace.
		/// realtimeSinceStartup follows the same frame count rather than Unity's wall clock. At
		/// frame 90, both time and realtimeSinceStartup are 3.
		/// </summary>
		public static float deltaTime => 1f / 30;
		public static float time => frameCount / 30f;
		public static float timeSinceLevelLoad => (frameCount - levelFrame) / 30f;
		public static float realtimeSinceStartup => time;
	}

	public static class Application {
		public static string persistentDataPath { get; internal set; } = Path.Combine(AppContext.BaseDirectory, "persistent");
		public static string dataPath { get; internal set; } = AppContext.BaseDirectory;
		/// <summary>
		/// The value is only stored; setting it does not change the pace here.
		/// </summary>
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Always English here, not the device's language.
		/// </summary>
		public static SystemLanguage systemLanguage => SystemLanguage.English;
		/// <summary>
		/// Only records the index; the host takes it with TakePendingScene and performs the load
		/// itself.
		/// </summary>
		public static void LoadLevel(int index) => Engine.LoadLevel(index);
		/// <summary>
		/// Only sets QuitRequested; the host decides when to stop, whereas Unity's player quits.
		/// </summary>
		public static void Quit() => Engine.QuitRequested = true;
		/// <summary>
		/// Prints the URL instead of opening it.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL: " + url);
	}

	public static class Screen {
		/// <summary>
		/// A fixed portrait size of 720 by 1280 pixels, not the device's screen.
		/// </summary>
		public static int width => 720;
		public static int height => 1280;
		public static bool autorotateToPortraitUpsideDown { get; set; }
	}

	public static class Debug {
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
		public static void LogException(Exception exception) => Console.WriteLine("Error: " + exception);
	}
}
