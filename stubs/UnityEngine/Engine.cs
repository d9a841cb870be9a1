// Stand-in for the Unity engine (UnityEngine): the player loop that the start drives (scenes built in
// code, frames of 1/30 s, invokes, trigger overlaps), time, input, scenes, PlayerPrefs, Resources and
// the application. Not the engine's code; written from the game's calls.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Pending { public MonoBehaviour target; public string method; public float time; }
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Pending> invokes = new List<Pending>();
		internal static bool building, makingAssets;
		static HashSet<(Collider, Collider)> contacts = new HashSet<(Collider, Collider)>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static string pendingScene;

		// The scene builders by name, in build order; the start registers them.
		public static List<KeyValuePair<string, Action>> scenes = new List<KeyValuePair<string, Action>>();
		internal static int sceneIndex;
		public static bool quit;

		// Objects made inside make() are assets (prefabs): they never run and are not in the scene.
		public static T Asset<T>(Func<T> make)
		{
			makingAssets = true;
			try { return make(); } finally { makingAssets = false; }
		}

		public static IEnumerable<GameObject> Objects { get { return objects; } }

		internal static void RequestScene(string name) { pendingScene = name; }

		public static void LoadScene(string name)
		{
			pendingScene = null;
			int index = scenes.FindIndex(s => s.Key == name);
			if (index < 0)
			{
				Debug.Log("Scene '" + name + "' is not in the build");
				return;
			}
			foreach (GameObject go in objects.ToList()) DestroyObject(go);
			invokes.Clear();
			contacts.Clear();
			sceneIndex = index;
			Time.timeSinceLevelLoad = 0;
			building = true;
			try { scenes[sceneIndex].Value(); } finally { building = false; }
			List<MonoBehaviour> woken = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToList())
				foreach (MonoBehaviour b in Behaviours(go))
					if (!b.awoken && go.activeInHierarchy) { b.awoken = true; Call(b, "Awake", null); woken.Add(b); }
			foreach (MonoBehaviour b in woken)
				if (b.enabled && !b.IsGone && b.gameObject.activeInHierarchy) Call(b, "OnEnable", null);
		}

		public static void Frame()
		{
			Time.Advance();
			List<MonoBehaviour> list = objects.Where(o => o.activeInHierarchy).SelectMany(Behaviours).ToList();
			foreach (MonoBehaviour b in list)
				if (Runs(b) && !b.startRan) { b.startRan = true; Call(b, "Start", null); }
			foreach (MonoBehaviour b in list)
				if (Runs(b) && b.startRan) Call(b, "Update", null);
			foreach (Pending p in invokes.Where(p => p.time <= Time.time).ToList())
			{
				invokes.Remove(p);
				if (!p.target.IsGone) Call(p.target, p.method, null);
			}
			// Trigger messages go out here after Update and after the due invokes, whereas Unity
			// sends them in its physics step, before Update; no OnTriggerExit is ever sent when a
			// pair stops overlapping, unlike Unity.
			Triggers();
			foreach (MonoBehaviour b in list)
				if (Runs(b) && b.startRan) Call(b, "LateUpdate", null);
			// Preferences are written to the file at the end of every frame that changed them,
			// whereas Unity writes them on an explicit Save or when the application quits.
			PlayerPrefs.Save();
			if (pendingScene != null) LoadScene(pendingScene);
		}

		static bool Runs(MonoBehaviour b) { return !b.IsGone && b.enabled && b.gameObject.activeInHierarchy; }

		static IEnumerable<MonoBehaviour> Behaviours(GameObject go) { return go.comps.OfType<MonoBehaviour>().ToList(); }

		static void Triggers()
		{
			List<Collider> colliders = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.comps.OfType<Collider>()).Where(c => c.enabled).ToList();
			HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
			foreach (Collider a in colliders.Where(c => c.GetComponent<Rigidbody>() != null).ToList())
				foreach (Collider b in colliders)
				{
					if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger) || !Overlap(a.bounds, b.bounds)) continue;
					var key = a.id < b.id ? (a, b) : (b, a);
					if (!now.Add(key)) continue;
					string message = contacts.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter";
					Send(a.gameObject, message, b);
					Send(b.gameObject, message, a);
				}
			contacts = now;
		}

		static bool Overlap(Bounds a, Bounds b)
		{
			return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;
		}

		internal static void Activate(GameObject go, bool active)
		{
			if (go.isAsset || building) return;
			List<GameObject> tree = new List<GameObject>();
			Collect(go, tree);
			foreach (GameObject o in tree)
				foreach (MonoBehaviour b in Behaviours(o))
				{
					if (active) Wake(b, true);
					else if (b.awoken && b.enabled) Call(b, "OnDisable", null);
				}
		}

		static void Collect(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.transform)
				if (child.gameObject.activeSelf) Collect(child.gameObject, tree);
		}

		internal static void Wake(MonoBehaviour b, bool enable)
		{
			if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
			if (enable && b.enabled && !b.IsGone && b.gameObject.activeInHierarchy) Call(b, "OnEnable", null);
		}

		internal static void DestroyObject(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform child in go.transform) DestroyObject(child.gameObject);
			bool active = go.activeInHierarchy;
			foreach (MonoBehaviour b in Behaviours(go))
			{
				if (active && b.awoken && b.enabled) Call(b, "OnDisable", null);
				if (b.awoken) Call(b, "OnDestroy", null);
			}
			go.destroyed = true;
			objects.Remove(go);
			if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
		}

		// Sends a message to every MonoBehaviour of the object; true when one of them has the method.
		internal static bool Send(GameObject go, string name, object value)
		{
			bool found = false;
			foreach (MonoBehaviour b in Behaviours(go)) found |= Call(b, name, value);
			return found;
		}

		public static MethodInfo Method(Type type, string name)
		{
			MethodInfo m;
			if (methods.TryGetValue((type, name), out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
			return methods[(type, name)] = m;
		}

		internal static bool Call(Component target, string name, object value)
		{
			MethodInfo m = Method(target.GetType(), name);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			try
			{
				m.Invoke(target, ps.Length == 0 ? null : new object[] { value ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine("Exception in " + target.GetType().Name + "." + name + ": " + e.InnerException);
			}
			return true;
		}

		internal static Object Clone(Object original)
		{
			GameObject source = original is GameObject ? (GameObject)original : ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasMaking = makingAssets;
			makingAssets = false;
			GameObject copy = CloneTree(source, null, map);
			makingAssets = wasMaking;
			foreach (Component c in map.Values.OfType<Component>())
				for (Type t = c.GetType(); t != typeof(Component) && t != null; t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						f.SetValue(c, Remap(f.GetValue(c), map));
			copy.name = source.name + "(Clone)";
			if (!building && copy.activeSelf)
			{
				List<GameObject> tree = new List<GameObject>();
				Collect(copy, tree);
				foreach (GameObject o in tree)
					foreach (MonoBehaviour b in Behaviours(o)) Wake(b, true);
			}
			return map[original];
		}

		static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.SetActive(source.activeSelf);
			copy.comps.Clear();
			map[source] = copy;
			foreach (Component c in source.comps)
			{
				Component cc = c.CloneFor(copy);
				if (cc is Collider) ((Collider)cc).id = ++Collider.count;
				copy.comps.Add(cc);
				map[c] = cc;
			}
			if (parent != null) { copy.transform.SetParent(parent, false); }
			foreach (Transform child in source.transform) CloneTree(child.gameObject, copy.transform, map);
			return copy;
		}

		static object Remap(object value, Dictionary<Object, Object> map)
		{
			Object o = value as Object;
			if ((object)o != null) return map.ContainsKey(o) ? map[o] : o;
			System.Collections.IList list = value as System.Collections.IList;
			if (list == null || value is Array) return value;
			System.Collections.IList copy = (System.Collections.IList)Activator.CreateInstance(value.GetType());
			foreach (object item in list) copy.Add(Remap(item, map));
			return copy;
		}
	}

	public static class Time
	{
		/// <summary>
		/// Every frame lasts exactly this much game time, and realtimeSinceStartup advances by the
		/// same step, whereas Unity measures the real time that passed.
		/// </summary>
		public const float frame = 1f / 30f;
		public static float timeScale = 1f;
		public static float deltaTime { get; private set; }
		public static float unscaledDeltaTime { get; private set; }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static float timeSinceLevelLoad { get; internal set; }
		internal static void Advance()
		{
			unscaledDeltaTime = frame;
			deltaTime = frame * timeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
			realtimeSinceStartup += frame;
		}
	}

	public enum RuntimePlatform { OSXEditor, WindowsEditor, Android }
	public enum SystemLanguage { English, German, French, Italian, Spanish, Turkish, Portuguese }

	public static class Application
	{
		/// <summary>
		/// Always Android here, whatever the host is, unlike Unity, which reports the platform it
		/// runs on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate;
		public static SystemLanguage systemLanguage
		{
			get
			{
				// Only seven languages are told apart, and every other host culture reads as
				// English, whereas Unity's SystemLanguage has many more values.
				switch (CultureInfo.CurrentCulture.TwoLetterISOLanguageName)
				{
					case "de": return SystemLanguage.German;
					case "fr": return SystemLanguage.French;
					case "it": return SystemLanguage.Italian;
					case "es": return SystemLanguage.Spanish;
					case "tr": return SystemLanguage.Turkish;
					case "pt": return SystemLanguage.Portuguese;
					default: return SystemLanguage.English;
				}
			}
		}
		public static void Quit()
		{
			PlayerPrefs.Save();
			Engine.quit = true;
		}
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	public static class Screen
	{
		/// <summary>
		/// The screen is fixed at 1280 by 720 here, unlike Unity, which reports the real display
		/// size.
		/// </summary>
		public static int width { get { return 1280; } }
		public static int height { get { return 720; } }
		public static int sleepTimeout;
	}

	public enum KeyCode { Escape }
	public enum TouchPhase { Began, Moved, Ended }

	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position;
	}

	// The start sets the input for one frame at a time.
	public static class Input
	{
		public static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// The mouse never reports a button or a movement here, unlike Unity, which reads the real
		/// mouse.
		/// </summary>
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static Vector3 mousePosition { get { return Vector3.zero; } }
	}

	// Kept between runs in one plain text file (key, kind and value a line); a null file keeps them in memory.
	public static class PlayerPrefs
	{
		public static string file = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config", "game", "PlayerPrefs.txt");
		static Dictionary<string, string> values;
		static bool dirty;

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (file != null && File.Exists(file))
					foreach (string line in File.ReadAllLines(file))
					{
						int eq = line.IndexOf('=');
						if (eq > 0) values[line.Substring(0, eq)] = line.Substring(eq + 1);
					}
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.StartsWith("i:") ? int.Parse(v.Substring(2), CultureInfo.InvariantCulture) : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.StartsWith("f:") ? float.Parse(v.Substring(2), CultureInfo.InvariantCulture) : defaultValue;
		}
		public static void SetInt(string key, int value) { Values[key] = "i:" + value.ToString(CultureInfo.InvariantCulture); dirty = true; }
		public static void SetFloat(string key, float value) { Values[key] = "f:" + value.ToString("R", CultureInfo.InvariantCulture); dirty = true; }
		public static void DeleteAll() { Values.Clear(); dirty = true; }
		public static void Save()
		{
			if (!dirty || file == null) return;
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(file));
			File.WriteAllLines(file, Values.Select(kv => kv.Key + "=" + kv.Value));
			dirty = false;
		}
	}

	public class TextAsset : Object
	{
		public TextAsset(byte[] bytes) { this.bytes = bytes; }
		public byte[] bytes { get; private set; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(bytes); } }
	}

	public static class Resources
	{
		// Prefabs that the start registers by their Resources path.
		public static Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

		/// <summary>
		/// Registered prefabs come first; any other path is looked up as a file under Resources
		/// beside the program and comes back as a TextAsset of its raw bytes, whatever type is
		/// asked for, whereas Unity returns the asset as its own type.
		/// </summary>
		public static Object Load(string path, Type type = null)
		{
			Object found;
			if (prefabs.TryGetValue(path, out found)) return found;
			string dir = System.IO.Path.Combine(AppContext.BaseDirectory, "Resources", System.IO.Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, System.IO.Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			return file == null ? null : new TextAsset(File.ReadAllBytes(file));
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene { public int buildIndex; }
	/// <summary>
	/// An empty class in this stub, so a load request has no progress or isDone to poll, unlike
	/// Unity's AsyncOperation.
	/// </summary>
	public class AsyncOperation { }

	public static class SceneManager
	{
		public static void LoadScene(string name) { Engine.RequestScene(name); }
		public static void LoadScene(int buildIndex) { Engine.RequestScene(Engine.scenes[buildIndex].Key); }
		public static AsyncOperation LoadSceneAsync(string name) { Engine.RequestScene(name); return new AsyncOperation(); }
		public static Scene GetActiveScene() { return new Scene { buildIndex = Engine.sceneIndex }; }
	}
}
