// Stand-in for the game engine (UnityEngine): the host's frame loop, scenes, messages and coroutines,
// plus the small static services (Time, Input, Screen, Resources, LayerMask, Debug, Application).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FixedStep = 0.02f;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Object> toDestroy = new List<Object>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<float, Action>> timers = new List<KeyValuePair<float, Action>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static readonly Dictionary<string, int> layers = new Dictionary<string, int>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static int deferred = 1;
		static string pendingScene;
		static AsyncOperation pendingOperation;
		internal static string activeScene = "";
		internal static int frame;

		public static bool Quitting { get; private set; }
		public static IEnumerable<GameObject> All { get { return objects.Where(g => !g.destroyed && !g.transform.root.gameObject.isAsset).ToList(); } }

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterResource(string path, Object asset) { resources[path] = asset; }
		public static void RegisterLayer(string name, int layer) { layers[name] = layer; }
		public static GameObject Asset(string name) { var go = new GameObject(name); go.isAsset = true; return go; }

		public static void Reset()
		{
			objects.Clear(); toDestroy.Clear(); coroutines.Clear(); timers.Clear();
			deferred = 1; pendingScene = null; activeScene = ""; Quitting = false;
			Time.timeScale = 1; Time.time = 0; PlayerPrefs.cache = null;
		}

		internal static void Register(GameObject go) { objects.Add(go); }

		internal sealed class Scope : IDisposable { public void Dispose() { deferred--; } }
		internal static IDisposable Deferred() { deferred++; return new Scope(); }

		public static void Load(string scene) { LoadNow(scene, true); }
		internal static AsyncOperation LoadLater(string scene)
		{
			pendingScene = scene;
			return pendingOperation = new AsyncOperation();
		}

		static void LoadNow(string scene, bool first)
		{
			foreach (GameObject go in All)
				if (!go.transform.root.gameObject.keep) DestroyNow(go);
			activeScene = scene;
			deferred = 1;
			scenes[scene]();
			deferred = 0;
			foreach (GameObject go in All) if (go.transform.parent == null) Sync(go);
			if (!first) Broadcast("OnLevelWasLoaded", false);
		}

		/// <summary>Brings every behaviour under go in line with its activity: Awake, OnEnable, OnDisable.</summary>
		internal static void Sync(GameObject go)
		{
			if (deferred > 0 || go.destroyed || go.transform.root.gameObject.isAsset) return;
			bool active = go.activeInHierarchy;
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (active && !mb.awoken) { mb.awoken = true; Call(mb, "Awake", null, false); }
				bool on = active && mb.enabled && mb.awoken && !mb.destroyed;
				if (on && !mb.enabledCalled) { mb.enabledCalled = true; Call(mb, "OnEnable", null, false); }
				else if (!on && mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable", null, false); }
			}
			if (!active) coroutines.RemoveAll(c => c.owner.go == go);
			foreach (Transform child in go.transform.children.ToList()) Sync(child.gameObject);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + "." + name;
			if (methods.TryGetValue(key, out MethodInfo m)) return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[key] = m;
		}

		/// <summary>Calls a message on a behaviour if it has it; an exception is printed and the frame goes on.</summary>
		internal static bool Call(MonoBehaviour mb, string name, object arg, bool always)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			try
			{
				object r = m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg });
				if (r is IEnumerator e) StartCoroutine(mb, e, null);
			}
			catch (TargetInvocationException ex) { Console.WriteLine("[error] " + mb.GetType().Name + "." + name + ": " + ex.InnerException); }
			return true;
		}

		static void Broadcast(string message, bool startedOnly, object arg = null)
		{
			foreach (GameObject go in All)
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
					if (mb.enabledCalled && !mb.destroyed && go.activeInHierarchy && (mb.started || !startedOnly))
						Call(mb, message, arg, false);
		}

		public static void Step()
		{
			frame++;
			// Every frame lasts exactly FixedStep of unscaled time, so deltaTime is 0.02 ×
			// timeScale, while Unity measures the real frame length.
			Time.deltaTime = FixedStep * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.unscaledTime += FixedStep;
			Input.BeginFrame();
			foreach (GameObject go in All)
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
					if (mb.enabledCalled && !mb.started && go.activeInHierarchy) { mb.started = true; Call(mb, "Start", null, false); }
			if (Time.timeScale > 0)
			{
				// FixedUpdate runs once per frame with that same deltaTime, and not at all while
				// timeScale is 0. Unity runs as many fixed steps as the scaled time since the last
				// one requires.
				Broadcast("FixedUpdate", true);
				Physics.Step(Time.deltaTime);
				Resume(true);
			}
			Broadcast("Update", true);
			Resume(false);
			foreach (var t in timers.Where(t => t.Key <= Time.time).ToList()) { timers.Remove(t); t.Value(); }
			Broadcast("LateUpdate", true);
			foreach (Object o in toDestroy.ToList()) DestroyNow(o);
			toDestroy.Clear();
			if (pendingScene != null)
			{
				string s = pendingScene; pendingScene = null;
				LoadNow(s, false);
				pendingOperation.isDone = true;
			}
		}

		public static void Run(float seconds)
		{
			for (int i = (int)Math.Round(seconds / FixedStep); i > 0 && !Quitting; i--) Step();
		}

		public static void Quit()
		{
			if (Quitting) return;
			Broadcast("OnApplicationQuit", false);
			Quitting = true;
		}

		internal static void After(float seconds, Action action) { timers.Add(new KeyValuePair<float, Action>(Time.time + seconds, action)); }

		internal static void Destroy(Object o) { if (o != null) toDestroy.Add(o); }

		static void DestroyNow(Object o)
		{
			if (o == null) return;
			if (o is Component c && !(c is Transform))
			{
				if (c is MonoBehaviour mb && mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable", null, false); }
				c.gameObject.components.Remove(c);
				c.destroyed = true;
				coroutines.RemoveAll(x => x.owner == c);
				return;
			}
			GameObject go = o as GameObject ?? ((Component)o).gameObject;
			foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
			{
				if (mb.enabledCalled) { mb.enabledCalled = false; Call(mb, "OnDisable", null, false); }
				Call(mb, "OnDestroy", null, false);
				mb.destroyed = true;
			}
			foreach (Component comp in go.components) comp.destroyed = true;
			go.destroyed = true;
			coroutines.RemoveAll(x => x.owner.go == go);
			go.transform.parent?.children.Remove(go.transform);
			objects.Remove(go);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Console.WriteLine("[error] coroutine " + method + " not started: " + owner.name + " is inactive");
				return null;
			}
			var co = new Coroutine { owner = owner, method = method };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string method)
		{
			foreach (Coroutine c in coroutines.Where(c => c.owner == owner && (method == null || c.method == method)).ToList())
			{
				c.done = true;
				coroutines.Remove(c);
			}
		}

		static void Advance(Coroutine co)
		{
			while (co.stack.Count > 0)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { Console.WriteLine("[error] coroutine of " + co.owner.GetType().Name + ": " + ex); break; }
				if (!moved) { co.stack.Pop(); continue; }
				if (top.Current is IEnumerator inner) { co.stack.Push(inner); continue; }
				co.wait = top.Current;
				co.frame = frame;
				if (co.wait is WaitForSeconds w) co.until = Time.time + w.seconds;
				return;
			}
			co.done = true;
			coroutines.Remove(co);
		}

		static void Resume(bool fixedPhase)
		{
			foreach (Coroutine co in coroutines.ToList())
			{
				if (co.done || !coroutines.Contains(co)) continue;
				object w = co.wait;
				bool ready;
				if (w is WaitForFixedUpdate) ready = fixedPhase && frame > co.frame;
				else if (fixedPhase) ready = false;
				else if (w is WaitForSeconds) ready = Time.time >= co.until - 1e-5f;
				else if (w is WWW www) ready = www.request.Wait(10000);
				else if (w is AsyncOperation op) ready = op.isDone;
				else if (w is Coroutine c) ready = c.done;
				else ready = frame > co.frame;
				if (ready) Advance(co);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static float unscaledTime { get; internal set; }
		/// <summary>
		/// Setting this has no effect here, since Step always uses FixedStep. In Unity it sets the
		/// fixed step length.
		/// </summary>
		public static float fixedDeltaTime = Engine.FixedStep;
		public static float timeScale = 1f;
	}

	public enum KeyCode { None, Escape, Space, Return, Backspace, LeftArrow, RightArrow, UpArrow, DownArrow }

	public static class Input
	{
		static readonly HashSet<KeyCode> pending = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static bool touching;
		public static Vector3 mousePosition { get; private set; }
		public static void SetTouch(bool held, Vector3 position) { touching = held; mousePosition = position; }
		public static void PressKey(KeyCode key) { pending.Add(key); }
		internal static void BeginFrame() { down.Clear(); down.UnionWith(pending); pending.Clear(); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		/// <summary>
		/// Only button 0 exists, and it is held just while the host's SetTouch says so. Every other
		/// button reads false.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && touching; }
	}

	public static class Screen
	{
		/// <summary>
		/// These are fixed values and never follow a window or device as Unity's Screen does.
		/// </summary>
		public static int width = 1080, height = 1920;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine("[log] " + message); }
	}

	public static class Resources
	{
		public static Object Load(string path) { return Engine.resources.TryGetValue(path, out Object o) ? o : null; }
		/// <summary>
		/// Frees nothing and is done at once, while Unity unloads unused assets over later frames.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }
	}

	public static class LayerMask
	{
		public static int NameToLayer(string name) { return Engine.layers.TryGetValue(name, out int l) ? l : -1; }
	}

	public static class QualitySettings { public static int vSyncCount; }
	public static class RenderSettings { public static Material skybox; }

	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer, OSXPlayer }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static int targetFrameRate;
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		/// <summary>The data folder: the GAME_DATA_DIR setting, by default a folder under the user's home.</summary>
		public static string persistentDataPath
		{
			get
			{
				string dir = Environment.GetEnvironmentVariable("GAME_DATA_DIR");
				if (string.IsNullOrEmpty(dir))
					dir = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "drive-game");
				Directory.CreateDirectory(dir);
				return dir;
			}
		}
		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }
		/// <summary>
		/// Only prints the link, while Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("[url] " + url); }
		/// <summary>
		/// Broadcasts OnApplicationQuit and stops Engine.Run, but the process keeps running, while
		/// Unity's Quit ends the player.
		/// </summary>
		public static void Quit() { Engine.Quit(); }
	}

	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> cache;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, string> Prefs
		{
			get
			{
				if (cache != null) return cache;
				cache = new Dictionary<string, string>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						int i = line.IndexOf('=');
						if (i > 0) cache[line.Substring(0, i)] = line.Substring(i + 1);
					}
				return cache;
			}
		}
		static void Set(string key, string value)
		{
			Prefs[key] = value;
			// Every set rewrites the whole file, so Save does nothing. Unity keeps changes in
			// memory until Save or quit.
			File.WriteAllLines(FilePath, Prefs.Select(p => p.Key + "=" + p.Value));
		}
		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }
		/// <summary>
		/// Ints and strings share one table, so GetInt on a key stored by SetString throws when the
		/// text is not a number. Unity keeps the types apart and returns the fallback.
		/// </summary>
		public static int GetInt(string key, int fallback = 0) { return Prefs.TryGetValue(key, out string v) ? int.Parse(v) : fallback; }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static string GetString(string key, string fallback = "") { return Prefs.TryGetValue(key, out string v) ? v : fallback; }
		public static void SetString(string key, string value) { Set(key, value); }
		public static void Save() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1f : 0.9f; } }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		/// <summary>
		/// The load always happens at the end of the current Step, after LateUpdate, and there is
		/// no allowSceneActivation as in Unity.
		/// </summary>
		public static AsyncOperation LoadSceneAsync(string name) { return Engine.LoadLater(name); }
		public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
	}
}
