// Plain stand-in for the Unity engine, with no renderer: objects, the player loop, coroutines,
// input, PlayerPrefs and the device calls that the scripts in src/ make.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using StbImageWriteSharp;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;

		/// <summary>
		/// Acts at once and calls only OnDisable; Unity defers destruction until after the current
		/// Update loop and also calls OnDestroy.
		/// </summary>
		public static void Destroy(Object obj)
		{
			var tree = (obj as GameObject)?.Tree().ToList() ?? new List<GameObject>();
			foreach (var c in obj is Component one ? new List<Component> { one } : tree.SelectMany(g => g.components).ToList())
			{
				if (c is MonoBehaviour b && b.awake && !b.destroyed && b.gameObject.activeInHierarchy)
					b.Call("OnDisable");
				c.destroyed = true;
				if (obj == c)
					c.gameObject.components.Remove(c);
			}
			PlayerLoop.objects.RemoveAll(tree.Contains);
		}

		/// <summary>
		/// A component argument fails the cast here, while Unity keeps that component's object.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { ((GameObject)target).kept = true; }
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool kept, active = true;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			PlayerLoop.objects.Add(this);
			components.Add(transform = new Transform { gameObject = this });
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		internal IEnumerable<GameObject> Tree() => PlayerLoop.objects.Where(g => g.IsUnder(this));
		bool IsUnder(GameObject root) => this == root || transform.parent != null && transform.parent.gameObject.IsUnder(root);

		public void SetActive(bool value)
		{
			var before = GetComponentsInChildren<MonoBehaviour>();
			active = value;
			var after = GetComponentsInChildren<MonoBehaviour>();
			foreach (var b in before.Except(after))
				b.Call("OnDisable");
			foreach (var b in after.Except(before))
				b.Enable();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			if (!PlayerLoop.loading && activeInHierarchy && component is MonoBehaviour b)
				b.Enable();
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => Tree().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();

		/// <summary>
		/// Methods no component has are skipped silently; by default Unity logs an error when no
		/// receiver exists.
		/// </summary>
		public void SendMessage(string methodName)
		{
			foreach (var b in gameObject.components.OfType<MonoBehaviour>().ToList())
				b.Call(methodName);
		}
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awake, started;

		internal void Call(string method) =>
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)?.Invoke(this, null);

		internal void Enable()
		{
			if (!awake)
			{
				awake = true;
				Call("Awake");
			}
			if (!destroyed)
				Call("OnEnable");
		}

		public void StartCoroutine(IEnumerator routine) { PlayerLoop.Run(this, routine); }
	}

	// The host's side: it registers scenes in SceneManager.scenes and runs frames.
	public static class PlayerLoop
	{
		class Routine { public Component owner; public IEnumerator body; public float until; public int frame; }

		public static List<GameObject> objects = new List<GameObject>();
		internal static bool loading;
		internal static int frame;
		internal static int? pendingScene;
		static readonly List<Routine> routines = new List<Routine>();

		static List<MonoBehaviour> Behaviours() =>
			objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Round(seconds / Time.deltaTime); n > 0; n--)
				Frame();
		}

		public static void Frame()
		{
			frame++;
			if (pendingScene is int scene)
			{
				pendingScene = null;
				foreach (var g in objects.Where(g => g.transform.parent == null && !g.kept).ToList())
					Object.Destroy(g);
				loading = true;
				SceneManagement.SceneManager.scenes[scene]();
				loading = false;
				foreach (var b in Behaviours().Where(b => !b.awake && !b.destroyed))
					b.Enable();
			}
			// Each behaviour's Start runs right before its own Update, whereas Unity runs all
			// pending Start calls before the frame's Updates.
			foreach (var b in Behaviours())
			{
				if (b.destroyed || !b.gameObject.activeInHierarchy)
					continue;
				if (!b.started)
				{
					b.started = true;
					b.Call("Start");
				}
				b.Call("Update");
			}
			foreach (var r in routines.ToList())
				if (r.owner.destroyed || !r.owner.gameObject.activeInHierarchy || r.frame < frame && Time.time >= r.until && !Step(r))
					routines.Remove(r);
			Input.touches = new Touch[0];
			Input.keyDown = KeyCode.None;
		}

		internal static void Run(Component owner, IEnumerator body)
		{
			var routine = new Routine { owner = owner, body = body };
			if (Step(routine))
				routines.Add(routine);
		}

		static bool Step(Routine routine)
		{
			routine.frame = frame;
			if (!routine.body.MoveNext())
				return false;
			// Only WaitForSeconds delays; other yields, WaitForEndOfFrame included, resume next
			// frame, not at the end of this frame as in Unity.
			routine.until = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
			return true;
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition, localScale = new Vector3(1, 1, 1);
		public Transform parent { get; private set; }

		/// <summary>
		/// Adds parent offsets only; Unity also applies parent rotation and scale.
		/// </summary>
		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			var world = position;
			this.parent = parent;
			if (worldPositionStays)
				position = world;
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1f; }
		public static Color white => new Color(1f, 1f, 1f);
	}

	public static class Mathf { public static float Abs(float f) => Math.Abs(f); }

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		public static int Range(int minInclusive, int maxExclusive) => random.Next(minInclusive, maxExclusive);
	}

	public static class Time
	{
		/// <summary>
		/// Fixed and writable, so time is frames × 1/30 s (45 frames give 1.5 s); Unity's is
		/// read-only and varies per frame.
		/// </summary>
		public static float deltaTime = 1f / 30f;
		public static float time => PlayerLoop.frame * deltaTime;
	}

	public class WaitForSeconds { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public class WaitForEndOfFrame { }
	public static class Debug { public static void Log(object message) { Console.WriteLine(message); } }

	public enum TouchPhase { Began }
	public enum KeyCode { None, Space }
	public struct Touch { public TouchPhase phase; }

	// The host sets touches and keyDown for one frame.
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static KeyCode keyDown;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKeyDown(KeyCode key) => key == keyDown;
	}

	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, string> prefs;

		static Dictionary<string, string> Prefs()
		{
			string path = Path.Combine(Application.persistentDataPath, "prefs.txt");
			if (path != file)
			{
				file = path;
				prefs = File.Exists(path) ? File.ReadAllLines(path).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
			}
			return prefs;
		}

		public static string GetString(string key) => Prefs().TryGetValue(key, out var value) ? value : "";
		public static int GetInt(string key) => int.TryParse(GetString(key), out var value) ? value : 0;
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

		public static void SetString(string key, string value)
		{
			Prefs()[key] = value;
			// Rewrites the file on every set; Unity holds changes until Save or quit.
			File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + p.Value));
		}
	}

	public static class Application
	{
		public static string persistentDataPath => Directory.CreateDirectory(Environment.GetEnvironmentVariable("HEROGAME_DATA")
			?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "HeroGame")).FullName;

		/// <summary>
		/// Prints instead of opening the link as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("open url: " + url); }
	}

	/// <summary>
	/// Fixed numbers, while Unity reports the real screen.
	/// </summary>
	public static class Screen { public static int width = 1080, height = 1920; }
	public enum TextureFormat { RGB24 }
	public struct Rect { public Rect(float x, float y, float width, float height) { } }

	public class Texture2D : Object
	{
		public int width, height;

		public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
		{
			this.width = width;
			this.height = height;
		}

		public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps) { }
		public void Apply() { }

		public byte[] EncodeToPNG()
		{
			var png = new MemoryStream();
			// ReadPixels and Apply do nothing, so this encodes a black image of the texture's
			// size, unlike Unity.
			new ImageWriter().WritePng(new byte[width * height * 3], width, height, ColorComponents.RedGreenBlue, png);
			return png.ToArray();
		}
	}

	public class SpriteRenderer : Component { public Color color = Color.white; }

	// clips holds each trigger's animation events as (time, message), set by the scene.
	public class Animator : Component
	{
		public Dictionary<string, (float time, string message)[]> clips = new Dictionary<string, (float, string)[]>();
		public string trigger;
		int plays;

		public void SetTrigger(string name)
		{
			trigger = name;
			plays++;
			if (clips.TryGetValue(name, out var events))
				PlayerLoop.Run(this, Play(events, plays));
		}

		IEnumerator Play((float time, string message)[] events, int play)
		{
			float start = Time.time;
			foreach (var e in events)
			{
				if (Time.time < start + e.time)
					yield return new WaitForSeconds(start + e.time - Time.time);
				if (play != plays)
					yield break;
				SendMessage(e.message);
			}
		}
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public AudioClip clip;
		/// <summary>
		/// Only Stop clears this; Unity clears it when a non-looping clip ends.
		/// </summary>
		public bool isPlaying;

		public void PlayOneShot(AudioClip clip) { Console.WriteLine("sound: " + clip.name); }

		public void Play() { Console.WriteLine("music on: " + clip.name); isPlaying = true; }
		public void Stop() { Console.WriteLine("music off: " + clip.name); isPlaying = false; }
	}

	// The Android device: calls are recorded on the object they return; void calls are printed.
	public class AndroidJavaObject
	{
		readonly string name;
		readonly List<string> calls = new List<string>();

		public AndroidJavaObject(string className) { name = className; }

		public T Call<T>(string methodName, params object[] args)
		{
			calls.Add(methodName + Arguments(args));
			return (T)(object)this;
		}

		public void Call(string methodName, params object[] args) { Console.WriteLine("android: " + this + "." + methodName + Arguments(args)); }
		public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) => (T)(object)new AndroidJavaObject(name + "." + methodName + Arguments(args));
		/// <summary>
		/// A string field returns its own name, not the Java field's value as in Unity.
		/// </summary>
		public T GetStatic<T>(string fieldName) => (T)(typeof(T) == typeof(string) ? fieldName : (object)new AndroidJavaObject(name + "." + fieldName));

		public override string ToString() => name + string.Concat(calls.Select(c => "." + c));
		static string Arguments(object[] args) => "(" + string.Join(", ", args) + ")";
	}

	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }

	// The Play Games leaderboards: each board keeps the best score it got.
	public static class Social
	{
		static readonly Dictionary<string, long> boards = new Dictionary<string, long>();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			boards[board] = Math.Max(score, boards.GetValueOrDefault(board));
			callback(true);
		}

		public static void ShowLeaderboardUI()
		{
			foreach (var board in boards)
				Console.WriteLine("leaderboard " + board.Key + ": " + board.Value);
		}
	}

	public class HideInInspector : Attribute { }
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		public static void LoadScene(int sceneBuildIndex) { PlayerLoop.pendingScene = sceneBuildIndex; }
	}
}

namespace UnityEngine.UI { }
