// Stand-in for UnityEngine's runtime services (Time, Input, PlayerPrefs, Application, Screen, Debug,
// Gizmos, RangeAttribute) and for the engine's own frame loop (PlayerLoop), which a host calls: the
// members the game's scripts call, written from their callers. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now, levelStart, realNow;
		public static int frameCount { get; internal set; }
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float time { get { return (float)now; } }
		public static float timeSinceLevelLoad { get { return (float)(now - levelStart); } }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum KeyCode { None, Escape, W }

	public struct Touch
	{
		public TouchPhase phase;
		public Vector2 position;
	}

	/// <summary>Input state that the host sets for one frame; PlayerLoop clears it at the frame's end.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		public static bool mouseButtonDown, mouseButtonUp;
		public static KeyCode keyDown;

		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseButtonDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseButtonUp; }
		public static bool GetKeyDown(KeyCode key) { return key == keyDown; }
	}

	/// <summary>Kept in a plain text file, one "key, type, value" line each, at <see cref="path"/>.</summary>
	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, object> values;

		/// <summary>The file's place: PLAYERPREFS_FILE, else player.prefs in the working folder.</summary>
		public static string path
		{
			get { return file ?? (file = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "player.prefs"); }
			set { file = value; values = null; }
		}

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (!File.Exists(path)) return values;
				foreach (string line in File.ReadAllLines(path))
				{
					string[] part = line.Split('\t');
					if (part.Length != 3) continue;
					if (part[1] == "int") values[part[0]] = int.Parse(part[2], CultureInfo.InvariantCulture);
					else if (part[1] == "float") values[part[0]] = float.Parse(part[2], CultureInfo.InvariantCulture);
					else values[part[0]] = part[2];
				}
				return values;
			}
		}

		static void Set(string key, object value)
		{
			Values[key] = value;
			Save();
		}

		static void Save()
		{
			var lines = new List<string>();
			foreach (var kv in values)
			{
				string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
				lines.Add(kv.Key + "\t" + type + "\t" + Convert.ToString(kv.Value, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(path, lines);
		}

		static T Get<T>(string key, T fallback)
		{
			object v;
			return Values.TryGetValue(key, out v) && v is T ? (T)v : fallback;
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key) { return Get(key, 0); }
		public static int GetInt(string key, int defaultValue) { return Get(key, defaultValue); }
		public static float GetFloat(string key) { return Get(key, 0f); }
		public static string GetString(string key) { return Get(key, ""); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }

		public static void DeleteKey(string key)
		{
			if (Values.Remove(key)) Save();
		}
	}

	public static class Application
	{
		public static string loadedLevelName { get; internal set; } = "";

		/// <summary>The level loads at the end of the frame.</summary>
		public static void LoadLevel(string name) { PlayerLoop.pendingLevel = name; }
	}

	public static class Screen
	{
		public static int width = 1920, height = 1080;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawLine(Vector3 from, Vector3 to) { Debug.Log("[gizmo] line " + from + " to " + to + " in " + color); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	/// <summary>
	/// The engine's loop, for a host to call. A frame is a fixed 0.02 s times Time.timeScale: Awake for the
	/// scripts not yet woken, Start once, FixedUpdate, Update, coroutines, LateUpdate, on active objects and
	/// enabled scripts; then the frame's destroys and a pending level load. A script's exception is printed
	/// and counted, and the frame goes on.
	/// </summary>
	public static class PlayerLoop
	{
		public const float frameTime = 0.02f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<Type, MethodInfo[]> messages = new Dictionary<Type, MethodInfo[]>();
		static readonly string[] messageNames = { "Awake", "Start", "FixedUpdate", "Update", "LateUpdate" };
		internal static string pendingLevel;

		/// <summary>How many exceptions the scripts have thrown.</summary>
		public static int exceptions;

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }

		/// <summary>Destroys every object, kept ones too, and starts time, input and the counters afresh.</summary>
		public static void Reset()
		{
			foreach (GameObject go in objects) go.destroyed = true;
			objects.Clear();
			coroutines.Clear();
			destroys.Clear();
			pendingLevel = null;
			exceptions = 0;
			Time.now = Time.levelStart = Time.realNow = 0;
			Time.frameCount = 0;
			Time.timeScale = 1;
			AudioListener.volume = 1;
			AudioListener.pause = false;
			ClearInput();
		}

		/// <summary>Loads a level now: every object not kept goes, the level time restarts, the scene is built.</summary>
		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				Debug.Log("Level '" + name + "' couldn't be loaded: it is not a registered scene");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (!RootOf(go).keptOnLoad) Remove(go);
			Time.levelStart = Time.now;
			Application.loadedLevelName = name;
			Debug.Log("[load] " + name);
			build();
		}

		public static void Frame()
		{
			Time.frameCount++;
			Time.deltaTime = frameTime * Time.timeScale;
			Time.now += Time.deltaTime;
			Time.realNow += frameTime;
			foreach (GameObject go in objects.ToArray()) AwakeObject(go);
			ForEachScript(1, b => !b.started && b.awoken, b => b.started = true);
			ForEachScript(2, b => b.started, null);
			ForEachScript(3, b => b.started, null);
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
				if (c.Ready && !c.Step()) coroutines.Remove(c);
			}
			ForEachScript(4, b => b.started, null);
			foreach (var d in destroys.ToArray())
			{
				if (d.Value > Time.now) continue;
				destroys.Remove(d);
				var go = d.Key as GameObject;
				if (go != null) Remove(go);
				else if (d.Key is Component && d.Key) { ((Component)d.Key).gameObject.components.Remove((Component)d.Key); d.Key.destroyed = true; }
			}
			ClearInput();
			if (pendingLevel != null)
			{
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
		}

		/// <summary>Runs frames for that many seconds of frame time (0.02 s a frame, whatever the time scale).</summary>
		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / frameTime); n > 0; n--) Frame();
		}

		static void ClearInput()
		{
			Input.touches = new Touch[0];
			Input.mouseButtonDown = Input.mouseButtonUp = false;
			Input.keyDown = KeyCode.None;
		}

		internal static void AwakeTree(GameObject root)
		{
			AwakeObject(root);
			foreach (Transform child in root.transform) AwakeTree(child.gameObject);
		}

		static void AwakeObject(GameObject go)
		{
			if (!go || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
			{
				var a = c as AudioSource;
				if (a != null && !a.awoken) a.Wake();
				var b = c as MonoBehaviour;
				if (b == null || b.awoken) continue;
				b.awoken = true;
				Call(b, 0);
			}
		}

		static void ForEachScript(int message, Func<MonoBehaviour, bool> when, Action<MonoBehaviour> before)
		{
			foreach (GameObject go in objects.ToArray())
			{
				foreach (Component c in go.components.ToArray())
				{
					var b = c as MonoBehaviour;
					if (b == null || !b || !b.enabled || !go.activeInHierarchy || !when(b)) continue;
					if (before != null) before(b);
					Call(b, message);
				}
			}
		}

		static void Call(MonoBehaviour b, int message)
		{
			MethodInfo[] found;
			Type type = b.GetType();
			if (!messages.TryGetValue(type, out found))
			{
				found = new MethodInfo[messageNames.Length];
				for (int i = 0; i < found.Length; i++)
					found[i] = type.GetMethod(messageNames[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				messages[type] = found;
			}
			if (found[message] == null) return;
			try
			{
				object result = found[message].Invoke(b, null);
				var routine = result as System.Collections.IEnumerator;
				if (routine != null) b.StartCoroutine(routine);
			}
			catch (TargetInvocationException e) { Report(e.InnerException); }
		}

		internal static void Report(Exception e)
		{
			exceptions++;
			string[] trace = (e.StackTrace ?? "").Split('\n');
			Debug.Log(e.GetType().Name + ": " + e.Message + "\n" + trace[0].Trim());
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if (obj) destroys.Add(new KeyValuePair<Object, double>(obj, Time.now + delay));
		}

		static GameObject RootOf(GameObject go)
		{
			while (go.transform.parent != null) go = go.transform.parent.gameObject;
			return go;
		}

		static void Remove(GameObject go)
		{
			if (go.destroyed) return;
			foreach (Transform child in go.transform) Remove(child.gameObject);
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			if (go.transform.parent != null && !go.transform.parent.gameObject.destroyed) go.transform.parent = null;
			objects.Remove(go);
		}
	}
}
