// Stand-in for the Unity engine: the members of its API that the scripts call, and the frame loop
// that the host in example/ drives as the Unity player would. Unity is not rebuilt here: nothing is
// rendered, simulated or played aloud.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static T[] FindObjectsOfType<T>() where T : Object =>
			Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		internal readonly GameObject parent;
		internal readonly List<GameObject> children = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name, GameObject parent = null)
		{
			this.name = name;
			this.parent = parent;
			parent?.children.Add(this);
			Engine.objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy => activeSelf && (parent == null || parent.activeInHierarchy);
		public GameObject gameObject => this;

		/// <summary>
		/// In a started scene, switching an object on wakes and enables its scripts at once, and
		/// switching it off stops their coroutines.
		/// </summary>
		public void SetActive(bool value)
		{
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && value) Engine.Enable(this);
			if (was && !value) Engine.Disable();
		}

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy) return default;
			T found = GetComponent<T>();
			foreach (GameObject child in children)
				if (found == null) found = child.GetComponentInChildren<T>();
			return found;
		}

		public static GameObject Find(string name) =>
			Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

		public static GameObject[] FindGameObjectsWithTag(string tag) =>
			Engine.objects.Where(o => o.tag == tag && o.activeInHierarchy).ToArray();
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
	}

	public class MonoBehaviour : Component
	{
		internal bool awoken, enabledNow, started;

		/// <summary>Runs the routine up to its first yield at once, as Unity does.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine coroutine = new Coroutine { owner = this, routine = routine };
			Engine.routines.Add(coroutine);
			Engine.Step(coroutine);
			return coroutine;
		}

		public void StopCoroutine(Coroutine routine) => Engine.routines.Remove(routine);

		/// <summary>Stops only a coroutine that was started from this very enumerator.</summary>
		public void StopCoroutine(IEnumerator routine) => Engine.routines.RemoveAll(c => c.routine == routine);

		public static void print(object message) => Debug.Log(message);
	}

	public sealed class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal int frame;
		internal double until;
		internal bool endOfFrame;
	}

	public sealed class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame { }

	/// <summary>
	/// The player loop. Frame() loads a pending scene, calls Start before a script's first Update,
	/// Update on every enabled script, then steps the coroutines: null or a number waits a frame,
	/// WaitForSeconds waits scaled time and WaitForEndOfFrame resumes at the end of the frame.
	/// </summary>
	public static class Engine
	{
		/// <summary>A frame's length in seconds (64 frames a second).</summary>
		public const float frameTime = 1f / 64;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static bool started;
		static int frame;
		static double time;

		public static void Frame()
		{
			if (SceneManagement.SceneManager.pending >= 0) SceneManagement.SceneManager.Load();
			frame++;
			time += frameTime * Time.timeScale;
			List<MonoBehaviour> live = objects.SelectMany(o => o.components.OfType<MonoBehaviour>()).Where(b => b.enabledNow).ToList();
			foreach (MonoBehaviour b in live.Where(b => !b.started && b.enabledNow)) {
				b.started = true;
				Send(b, "Start");
			}
			foreach (MonoBehaviour b in live.Where(b => b.enabledNow)) Send(b, "Update");
			foreach (Coroutine c in routines.Where(c => !c.endOfFrame && c.frame < frame && time >= c.until).ToList()) Step(c);
			foreach (Coroutine c in routines.Where(c => c.endOfFrame).ToList()) Step(c);
		}

		/// <summary>Wakes the scene's active objects once its builder has made them.</summary>
		internal static void Awaken()
		{
			started = true;
			foreach (GameObject o in objects.Where(o => o.parent == null).ToList()) Enable(o);
		}

		internal static void Enable(GameObject o)
		{
			if (!started || !o.activeInHierarchy) return;
			foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>().ToList()) {
				if (b.enabledNow) continue;
				if (!b.awoken) {
					b.awoken = true;
					Send(b, "Awake");
				}
				b.enabledNow = true;
				Send(b, "OnEnable");
			}
			foreach (GameObject child in o.children.ToList()) Enable(child);
		}

		internal static void Disable()
		{
			foreach (GameObject o in objects.Where(o => !o.activeInHierarchy))
				foreach (MonoBehaviour b in o.components.OfType<MonoBehaviour>()) b.enabledNow = false;
			routines.RemoveAll(c => !c.owner.gameObject.activeInHierarchy);
		}

		internal static void Step(Coroutine c)
		{
			if (!routines.Contains(c)) return;
			bool more = false;
			try {
				more = c.routine.MoveNext();
			} catch (Exception e) {
				Debug.LogError(e);
			}
			if (!more) {
				routines.Remove(c);
				return;
			}
			c.frame = frame;
			c.endOfFrame = c.routine.Current is WaitForEndOfFrame;
			c.until = c.routine.Current is WaitForSeconds wait ? time + wait.seconds : 0;
		}

		/// <summary>Calls a script's method by name, private or public, as Unity calls its messages.</summary>
		internal static void Send(object target, string method, params object[] args)
		{
			try {
				target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(target, args);
			} catch (TargetInvocationException e) {
				Debug.LogError(e.InnerException);
			}
		}
	}

	public static class Time
	{
		public static float timeScale = 1;
	}

	/// <summary>
	/// Values live in memory; Save writes them to PlayerPrefs.txt in the working folder, which the
	/// next start reads back.
	/// </summary>
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static readonly Dictionary<string, object> prefs = Load();

		static Dictionary<string, object> Load()
		{
			Dictionary<string, object> loaded = new Dictionary<string, object>();
			if (File.Exists(file))
				foreach (string[] p in File.ReadAllLines(file).Select(l => l.Split('\t', 3)))
					loaded[p[0]] = p[1] == "i" ? int.Parse(p[2], CultureInfo.InvariantCulture) : p[1] == "f" ? float.Parse(p[2], CultureInfo.InvariantCulture) : p[2];
			return loaded;
		}

		public static int GetInt(string key) => prefs.TryGetValue(key, out object v) && v is int i ? i : 0;
		public static float GetFloat(string key) => prefs.TryGetValue(key, out object v) && v is float f ? f : 0f;
		public static string GetString(string key) => prefs.TryGetValue(key, out object v) && v is string s ? s : "";
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void SetFloat(string key, float value) => prefs[key] = value;
		public static void SetString(string key, string value) => prefs[key] = value;
		public static void DeleteAll() => prefs.Clear();

		public static void Save() =>
			File.WriteAllLines(file, prefs.Select(p => p.Key + "\t" + (p.Value is int ? "i" : p.Value is float ? "f" : "s") + "\t" + Convert.ToString(p.Value, CultureInfo.InvariantCulture)));
	}

	public static class AudioListener
	{
		public static float volume = 1;
	}

	public class AudioClip : Object { }

	public class AudioSource : Component
	{
		public float volume = 1;
		public AudioClip clip;

		/// <summary>No sound is played here.</summary>
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Animator : Component
	{
		internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) => bools[name] = value;
		public bool GetBool(string name) => bools.TryGetValue(name, out bool value) && value;
	}

	public static class Application
	{
		/// <summary>Set by Quit; the host stops when it is.</summary>
		public static bool quitRequested;

		public static void OpenURL(string url) => Debug.Log("OpenURL " + url);

		public static void Quit()
		{
			PlayerPrefs.Save();
			quitRequested = true;
		}
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("Error: " + message);
	}

	public enum FullScreenMovieControlMode { CancelOnInput }

	public enum FullScreenMovieScalingMode { Fill }

	public static class Handheld
	{
		public static void PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode) =>
			Debug.Log("PlayFullScreenMovie " + path);
	}

	public record struct Color(float r, float g, float b, float a)
	{
		public static Color white => new Color(1, 1, 1, 1);
		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
	}

	public record struct Color32(byte r, byte g, byte b, byte a);

	public record struct Vector2(float x, float y);

	public class Material : Object { }

	public class Texture2D : Object { }

	public static class RenderSettings
	{
		public static Material skybox;
	}

	public class Terrain : Component { }

	public class TerrainData : Object
	{
		public SplatPrototype[] splatPrototypes;
	}

	public class SplatPrototype
	{
		public Texture2D texture;
		public Vector2 tileSize;
	}

	public class Collider : Component { }
}
