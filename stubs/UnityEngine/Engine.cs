// Stand-in for Unity 4's player loop and its static services (UnityEngine): frames, coroutines, levels, time,
// touches, screen, PlayerPrefs, Resources and Debug. Engine is the host's side: it registers the level builders
// (what a Unity scene holds), starts the game and runs the frames.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>
		/// Time advances exactly 0.02 s a frame whatever the wall clock, unlike Unity, where
		/// Time.time follows real elapsed time.
		/// </summary>
		public const float frameTime = 0.02f;
		public static readonly Dictionary<int, Action> levels = new Dictionary<int, Action>();
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> waiting = new List<Coroutine>(), endOfFrame = new List<Coroutine>();
		static List<Action> later = new List<Action>();
		static int nextLevel = -1, frames;

		public static IEnumerable<GameObject> objects { get { return scene.ToArray(); } }

		public static IEnumerable<T> Live<T>() where T : Component
		{
			return objects.SelectMany(g => g.components.OfType<T>());
		}

		// a prefab: a GameObject outside the scene, only there to be instantiated
		public static GameObject Prefab(string name) { return new GameObject(name, false); }

		// a new start of the app: everything goes, PlayerPrefs are read back, the level is built
		public static void Start(int level)
		{
			foreach(GameObject g in scene) {
				g.destroyed = true;
				g.components.ForEach(c => c.destroyed = true);
			}
			scene.Clear();
			behaviours.Clear();
			waiting.Clear();
			endOfFrame.Clear();
			later.Clear();
			Time.time = frames = 0;
			PlayerPrefs.Load();
			Build(level);
		}

		static void Build(int level)
		{
			Application.loadedLevel = level;
			levels[level]();
		}

		internal static void LoadLevel(int level) { nextLevel = level; }

		// runs at the start of the next frame (a plug-in's answer arriving)
		internal static void Later(Action a) { later.Add(a); }

		public static void Frame()
		{
			List<Action> now = later;
			later = new List<Action>();
			foreach(Action a in now)
				a();
			for(int i = 0; i < behaviours.Count; i++) {
				MonoBehaviour m = behaviours[i];
				if(!m.started && m != null) {
					m.started = true;
					IEnumerator routine = m.Send("Start") as IEnumerator;
					if(routine != null)
						m.StartCoroutine(routine);
				}
			}
			// FixedUpdate runs exactly once per frame here; Unity runs it zero or more times per
			// frame to keep a fixed timestep.
			Broadcast("FixedUpdate");
			Broadcast("Update");
			foreach(Coroutine c in waiting.ToArray())
				if(c.wakeAt <= Time.time + frameTime / 4) {
					waiting.Remove(c);
					c.Step();
				}
			Broadcast("LateUpdate");
			List<Coroutine> ending = endOfFrame;
			endOfFrame = new List<Coroutine>();
			foreach(Coroutine c in ending)
				c.Step();
			if(nextLevel >= 0) {
				foreach(GameObject g in objects)
					if(!g.keep)
						Object.Destroy(g);
				behaviours.RemoveAll(b => b == null);
				int level = nextLevel;
				nextLevel = -1;
				Build(level);
			}
			Time.time = ++frames * frameTime;
		}

		// sends a message (Update, OnApplicationFocus, ...) to every enabled live behaviour
		public static void Broadcast(string message, params object[] args)
		{
			foreach(MonoBehaviour m in behaviours.ToArray())
				if(m != null && m.started && m.enabled)
					m.Send(message, args);
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame : YieldInstruction { }

	public class Coroutine : YieldInstruction
	{
		readonly MonoBehaviour owner;
		readonly IEnumerator routine;
		internal float wakeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
		}

		// runs to the next yield; a destroyed behaviour's coroutines stop
		internal void Step()
		{
			if(owner == null || !routine.MoveNext())
				return;
			if(routine.Current is WaitForEndOfFrame) {
				Engine.endOfFrame.Add(this);
				return;
			}
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			wakeAt = Time.time + (wait == null ? Engine.frameTime / 2 : wait.seconds);
			Engine.waiting.Add(this);
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		public static string persistentDataPath {
			get { return Directory.CreateDirectory(Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH") ?? "persistent").FullName; }
		}

		public static void LoadLevel(int level) { Engine.LoadLevel(level); }

		public static void OpenURL(string url) { Debug.Log("open URL: " + url); }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 720 x 1280 that code can set, unlike Unity, where width and height are read-only
		/// and report the real screen.
		/// </summary>
		public static int width = 720, height = 1280;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1, SystemSetting = -2;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static int touchCount { get { return touches.Length; } }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine("error: " + message); }
	}

	// int and string keys, kept in a file under persistentDataPath by Save()
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string file { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		public static int GetInt(string key, int defaultValue = 0)
		{
			object v;
			return values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue;
		}

		public static string GetString(string key, string defaultValue = "")
		{
			object v;
			return values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue;
		}

		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteKey(string key) { values.Remove(key); }

		public static void Save()
		{
			File.WriteAllLines(file, values.Select(p => (p.Value is int ? "i\t" : "s\t") + p.Key + "\t" + p.Value));
		}

		internal static void Load()
		{
			values.Clear();
			if(File.Exists(file))
				foreach(string[] f in File.ReadAllLines(file).Select(l => l.Split('\t', 3)))
					values[f[1]] = f[0] == "i" ? (object)int.Parse(f[2]) : f[2];
		}
	}

	// reads Resources/NAME.png beside the build output
	public static class Resources
	{
		/// <summary>
		/// Only PNG files are found and the type argument is ignored, so a hit always comes back as
		/// a Texture2D; Unity loads any kind of asset from a Resources folder.
		/// </summary>
		public static Object Load(string path, Type type = null)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
			if(!File.Exists(file))
				return null;
			Texture2D tex = new Texture2D(1, 1);
			tex.LoadImage(File.ReadAllBytes(file));
			tex.name = path;
			return tex;
		}

		/// <summary>
		/// Does nothing here; Unity frees the assets nothing refers to any more.
		/// </summary>
		public static void UnloadUnusedAssets() { }
	}
}
