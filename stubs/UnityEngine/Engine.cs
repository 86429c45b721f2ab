// Stand-in for the Unity engine (UnityEngine and UnityEngine.UI): only the members that the game's
// scripts, the example and the tests call. Host plays the engine's own part: it loads a scene, runs
// frames, and calls the scripts' messages, coroutines and invokes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Threading.Tasks;

namespace UnityEngine {
	public static class Host {
		internal static List<GameObject> Objects = new List<GameObject> ();
		internal static List<MonoBehaviour> Behaviours = new List<MonoBehaviour> ();
		internal static List<BoxCollider> Colliders = new List<BoxCollider> ();
		internal static List<IEnumerator> Routines = new List<IEnumerator> ();
		internal static List<(MonoBehaviour b, string name, double at, float rate)> Invokes = new List<(MonoBehaviour, string, double, float)> ();
		internal static double time;
		static bool loading;
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo> ();

		/// <summary>Unloads the scene, builds the next one, then wakes its active scripts as a load does.</summary>
		public static void Load (Action build) {
			Objects.Clear (); Behaviours.Clear (); Colliders.Clear (); Routines.Clear (); Invokes.Clear ();
			loading = true;
			build ();
			loading = false;
			foreach (MonoBehaviour b in Behaviours.ToArray ())
				if (b.gameObject.activeSelf && !b.awoken) Wake (b);
		}
		public static GameObject Find (string name) => Objects.Find (o => o.name == name);
		public static void Run (float seconds) {
			for (int i = 0; i < Mathf.RoundToInt (seconds / Time.deltaTime); i++) Frame ();
		}
		public static void Frame () {
			// A frame takes a little real time while a request is out, so that the network can answer.
			if (Routines.Exists (r => r.Current is WWW w && !w.isDone)) System.Threading.Thread.Sleep (1);
			time += Time.deltaTime;
			MonoBehaviour[] behaviours = Behaviours.ToArray ();
			foreach (MonoBehaviour b in behaviours)
				if (Live (b) && !b.started) { b.started = true; Call (b, "Start"); }
			foreach (MonoBehaviour b in behaviours)
				if (Live (b) && b.started) Call (b, "Update");
			foreach (var i in Invokes.ToArray ()) {
				if (time < i.at) continue;
				Invokes.Remove (i);
				if (i.rate > 0) Invokes.Add ((i.b, i.name, i.at + i.rate, i.rate));
				Call (i.b, i.name);
			}
			foreach (IEnumerator r in Routines.ToArray ())
				if (!(r.Current is WWW w) || w.isDone)
					if (!r.MoveNext ()) Routines.Remove (r);
		}
		static bool Live (MonoBehaviour b) => b.awoken && b.enabled && b.gameObject.activeSelf;
		internal static void Added (Component c) {
			if (c is BoxCollider box) Colliders.Add (box);
			if (c is MonoBehaviour b) {
				Behaviours.Add (b);
				if (!loading && b.gameObject.activeSelf) Wake (b);
			}
		}
		internal static void Wake (MonoBehaviour b) {
			if (!b.awoken) { b.awoken = true; Call (b, "Awake"); }
			if (b.enabled) Call (b, "OnEnable");
		}
		internal static void Call (object target, string name) {
			Type t = target.GetType ();
			if (!methods.TryGetValue ((t, name), out MethodInfo m))
				methods [(t, name)] = m = t.GetMethod (name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes);
			m?.Invoke (target, BindingFlags.DoNotWrapExceptions, null, null, null);
		}
	}

	public class GameObject {
		public string name;
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		bool active = true;
		List<Component> components = new List<Component> ();
		public GameObject (string name) {
			this.name = name;
			Host.Objects.Add (this);
			transform = AddComponent<Transform> ();
		}
		public bool activeSelf => active;
		public void SetActive (bool value) {
			if (active == value) return;
			// Deactivating calls no OnDisable here, unlike Unity.
			active = value;
			if (value)
				foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToArray ()) Host.Wake (b);
		}
		public T AddComponent<T> () where T : Component, new () {
			T c = new T { gameObject = this };
			components.Add (c);
			Host.Added (c);
			return c;
		}
		public T GetComponent<T> () => components.OfType<T> ().FirstOrDefault ();
		public void SendMessage (string methodName) {
			// A method that no script on the object has is silently skipped here, where Unity by
			// default logs an error.
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour> ().ToArray ()) Host.Call (b, methodName);
		}
	}

	public class Component {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string name => gameObject.name;
		public string tag => gameObject.tag;
		public T GetComponent<T> () => gameObject.GetComponent<T> ();
	}
	public class Behaviour : Component {
		public bool enabled = true;
	}
	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		public static void print (object message) => Console.Error.WriteLine (message);
		public void StartCoroutine (IEnumerator routine) {
			if (routine.MoveNext ()) Host.Routines.Add (routine);
		}
		public void Invoke (string methodName, float time) => InvokeRepeating (methodName, time, 0);
		public void InvokeRepeating (string methodName, float time, float repeatRate) => Host.Invokes.Add ((this, methodName, Host.time + time, repeatRate));
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localEulerAngles;
		List<Transform> children = new List<Transform> ();
		public Transform parent { get; private set; }
		public void SetParent (Transform p) {
			parent?.children.Remove (this);
			parent = p;
			p?.children.Add (this);
		}
		public int childCount => children.Count;
		public Transform GetChild (int index) => children [index];
		public int GetSiblingIndex () => parent == null ? 0 : parent.children.IndexOf (this);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3 (float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public float this [int i] => i == 0 ? x : i == 1 ? y : z;
		public static Vector3 forward => new Vector3 (0, 0, 1);
		public static Vector3 back => new Vector3 (0, 0, -1);
		public static Vector3 right => new Vector3 (1, 0, 0);
		public static Vector3 left => new Vector3 (-1, 0, 0);
		public static float Distance (Vector3 a, Vector3 b) => MathF.Sqrt ((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y) + (a.z - b.z) * (a.z - b.z));
		public static Vector3 Lerp (Vector3 a, Vector3 b, float t) {
			t = Math.Clamp (t, 0f, 1f);
			return new Vector3 (a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
		}
	}
	public struct Color {
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color white => new Color (1, 1, 1, 1);
		public static Color green => new Color (0, 1, 0, 1);
	}
	public static class Mathf {
		public static int CeilToInt (float f) => (int)Math.Ceiling (f);
		public static int RoundToInt (float f) => (int)Math.Round (f);
	}
	public static class Random {
		static System.Random rnd = new System.Random ();
		public static void InitState (int seed) => rnd = new System.Random (seed);
		/// <summary>Both ends included.</summary>
		public static float Range (float min, float max) => min + (max - min) * (rnd.Next (0x1000001) / (float)0x1000000);
		/// <summary>max excluded.</summary>
		public static int Range (int min, int max) => max <= min ? min : rnd.Next (min, max);
	}
	public static class Time {
		/// <summary>
		/// Fixed at 1/60 s here; in Unity it is the measured time of the last frame.
		/// </summary>
		public static float deltaTime => 1f / 60f;
	}

	/// <summary>Kept in a file per user and per program, as Unity keeps them per product.</summary>
	public static class PlayerPrefs {
		static string file = Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "unity3d", Assembly.GetEntryAssembly ()?.GetName ().Name ?? "Maze", "prefs");
		static Dictionary<string, int> prefs = File.Exists (file) ? File.ReadAllLines (file).Select (l => l.Split ('=')).ToDictionary (p => p [0], p => int.Parse (p [1])) : new Dictionary<string, int> ();
		public static int GetInt (string key) => prefs.TryGetValue (key, out int v) ? v : 0;
		/// <summary>
		/// Each SetInt writes the file at once; Unity keeps changes in memory until
		/// PlayerPrefs.Save or quitting.
		/// </summary>
		public static void SetInt (string key, int value) { prefs [key] = value; Save (); }
		public static void DeleteAll () { prefs.Clear (); Save (); }
		static void Save () {
			Directory.CreateDirectory (Path.GetDirectoryName (file));
			File.WriteAllLines (file, prefs.Select (p => p.Key + "=" + p.Value));
		}
	}

	public struct RaycastHit {
		public Transform transform;
	}
	public static class Physics {
		/// <summary>The nearest box in the mask that the ray meets within maxDistance; a box that the ray starts inside is not hit.</summary>
		public static bool Raycast (Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			hitInfo = default;
			float best = maxDistance;
			foreach (BoxCollider c in Host.Colliders) {
				if (!c.enabled || !c.gameObject.activeSelf || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
				float tIn = float.NegativeInfinity, tOut = float.PositiveInfinity;
				for (int k = 0; k < 3; k++) {
					float lo = c.transform.position [k] - c.size [k] / 2, hi = lo + c.size [k];
					if (direction [k] == 0) {
						if (origin [k] < lo || origin [k] > hi) tIn = float.PositiveInfinity;
						continue;
					}
					float t1 = (lo - origin [k]) / direction [k], t2 = (hi - origin [k]) / direction [k];
					tIn = Math.Max (tIn, Math.Min (t1, t2));
					tOut = Math.Min (tOut, Math.Max (t1, t2));
				}
				if (tIn > 0 && tIn <= tOut && tIn <= best) {
					best = tIn;
					hitInfo.transform = c.transform;
				}
			}
			return hitInfo.transform != null;
		}
	}
	public class BoxCollider : Behaviour {
		public Vector3 size = new Vector3 (1, 1, 1);
	}
	public class BoxCollider2D : Behaviour { }
	public class Sprite {
		public string name;
	}
	public class SpriteRenderer : Behaviour {
		public Sprite sprite;
		public Color color = Color.white;
	}
	public class TextMesh : Component {
		public string text;
	}
	public class Camera : Behaviour {
		public float orthographicSize = 5, aspect = 1;
		/// <summary>
		/// Finds a tagged camera even when its object is inactive; Unity's Camera.main takes only
		/// an enabled camera.
		/// </summary>
		public static Camera main => Host.Objects.Find (o => o.tag == "MainCamera")?.GetComponent<Camera> ();
	}
	public class AudioListener : Behaviour {
		public static bool pause;
	}
	public class AudioSource : Behaviour {
		public bool isPlaying;
		/// <summary>
		/// Only sets a flag that nothing resets; no sound plays, whereas Unity's isPlaying turns
		/// false when the clip ends.
		/// </summary>
		public void Play () => isPlaying = true;
	}
	public class Animator : Behaviour {
		/// <summary>The state played last.</summary>
		public string state;
		/// <summary>
		/// Only records the name; no clip plays and no animation event fires, unlike Unity's
		/// Animator.
		/// </summary>
		public void Play (string stateName) => state = stateName;
	}

	/// <summary>A real HTTP GET; .NET's default proxy follows HTTP_PROXY.</summary>
	public class WWW : IDisposable {
		HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds (10) };
		Task<HttpResponseMessage> task;
		public WWW (string url) {
			task = client.GetAsync (url);
		}
		public bool isDone => task.IsCompleted;
		public string error => !task.IsCompletedSuccessfully ? task.Exception?.GetBaseException ().Message ?? "timed out"
			: task.Result.IsSuccessStatusCode ? null : (int)task.Result.StatusCode + " " + task.Result.ReasonPhrase;
		public void Dispose () => client.Dispose ();
	}

	public interface ILocalUser {
		bool authenticated { get; }
		void Authenticate (Action<bool> callback);
	}
	public interface ISocialPlatform {
		ILocalUser localUser { get; }
		void ReportScore (long score, string board, Action<bool> callback);
	}
	public static class Social {
		public static ISocialPlatform Active;
		public static ILocalUser localUser => Active.localUser;
		public static void ReportScore (long score, string board, Action<bool> callback) => Active.ReportScore (score, board, callback);
	}
}

namespace UnityEngine.UI {
	public class Image : Behaviour {
		public Sprite sprite;
		public Color color = Color.white;
		public float fillAmount = 1;
	}
	public class Text : Behaviour {
		public string text;
	}
	public class Slider : Behaviour {
		public float minValue, maxValue = 1;
		float val;
		/// <summary>
		/// Clamps as Unity does, but setting the value raises no onValueChanged here.
		/// </summary>
		public float value { get => val; set => val = Math.Clamp (value, minValue, maxValue); }
	}
}
