// Stand-in for the Unity engine (UnityEngine, UnityEngine.SceneManagement): plain objects with
// Unity's lifecycle (Awake, OnEnable, Start, Update, OnGUI, OnDisable, Invoke, prefabs, scene loads).
// Nothing is rendered; the host runs the frames with Engine.Frame and builds scenes in SceneManager.build.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;
		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>
		/// Only this conversion treats a destroyed object as missing. Here == null is a plain
		/// reference test, unlike Unity, where a destroyed object also equals null.
		/// </summary>
		public static implicit operator bool (Object o) { return o != null && !o.destroyed; }

		public static Object Instantiate (Object original) { return Instantiate (original, null); }

		public static Object Instantiate (Object original, Transform parent)
		{
			Dictionary<object, object> map = new Dictionary<object, object> ();
			GameObject copy = Engine.Clone ((GameObject)original, parent, map);
			foreach (object o in map.Values)
				if (o is Component)
					Engine.Remap (o, map);
			Engine.Refresh (copy);
			return copy;
		}

		/// <summary>
		/// Both destroy at once here, while Unity's Destroy waits until the end of the frame.
		/// Passing a component rather than a GameObject throws on the cast, where Unity removes
		/// just that component.
		/// </summary>
		public static void Destroy (Object o) { Engine.Destroy ((GameObject)o); }
		public static void DestroyImmediate (Object o) { Engine.Destroy ((GameObject)o); }

		public static void DontDestroyOnLoad (Object o)
		{
			(o is Component ? ((Component)o).gameObject : (GameObject)o).dontDestroy = true;
		}

		public static Object FindObjectOfType (Type type)
		{
			foreach (Component c in Engine.Active ())
				if (type.IsInstanceOfType (c))
					return c;
			return null;
		}

		public static T FindObjectOfType<T> () where T : Object { return (T)FindObjectOfType (typeof (T)); }
	}

	public class GameObject : Object
	{
		public Transform transform;
		public bool activeSelf = true;
		internal bool dontDestroy;
		internal List<Component> components = new List<Component> ();

		public GameObject (string name)
		{
			this.name = name;
			transform = new RectTransform ();
			transform.gameObject = this;
			components.Add (transform);
			Engine.roots.Add (this);
		}

		public bool activeInHierarchy {
			get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive (bool value)
		{
			if (activeSelf == value)
				return;
			activeSelf = value;
			Engine.Refresh (this);
		}

		public T AddComponent<T> () where T : Component, new()
		{
			T c = new T ();
			c.gameObject = this;
			components.Add (c);
			Engine.Refresh (this);
			return c;
		}

		public T GetComponent<T> ()
		{
			foreach (Component c in components)
				if (c is T)
					return (T)(object)c;
			return default (T);
		}

		public T GetComponentInChildren<T> ()
		{
			T[] all = GetComponentsInChildren<T> ();
			return all.Length > 0 ? all [0] : default (T);
		}

		public T[] GetComponentsInChildren<T> ()
		{
			List<T> found = new List<T> ();
			if (activeInHierarchy)
				Engine.Collect (this, found);
			return found.ToArray ();
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

		public T GetComponent<T> () { return gameObject.GetComponent<T> (); }
		public T GetComponentInChildren<T> () { return gameObject.GetComponentInChildren<T> (); }
		public T[] GetComponentsInChildren<T> () { return gameObject.GetComponentsInChildren<T> (); }

		public T GetComponentInParent<T> ()
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (t.GetComponent<T> () != null)
					return t.GetComponent<T> ();
			return default (T);
		}
	}

	public class Transform : Component
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform> ();
		public Vector3 localScale = Vector3.one;

		public Transform GetChild (int index) { return children [index]; }

		public Transform parent {
			get { return parentTransform; }
			set {
				if (parentTransform == null)
					Engine.roots.Remove (gameObject);
				else
					parentTransform.children.Remove (this);
				parentTransform = value;
				if (value == null)
					Engine.roots.Add (gameObject);
				else
					value.children.Add (this);
				Engine.Refresh (gameObject);
			}
		}
	}

	public class RectTransform : Transform { }

	public class MonoBehaviour : Component
	{
		internal bool awoken, enabledSent, started;

		public void Invoke (string methodName, float time) { Engine.invokes.Add (new Engine.Call { target = this, method = methodName, due = Engine.now + time }); }
		public void CancelInvoke (string methodName) { Engine.invokes.RemoveAll (c => c.target == this && c.method == methodName); }
	}

	/// <summary>The player loop, run by the host: messages by name, frames, invokes and destruction.</summary>
	public static class Engine
	{
		internal class Call { public MonoBehaviour target; public string method; public double due; }

		public static List<GameObject> roots = new List<GameObject> ();
		internal static List<Call> invokes = new List<Call> ();
		internal static double now;

		internal static void Send (MonoBehaviour b, string message)
		{
			MethodInfo m = b.GetType ().GetMethod (message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m == null)
				return;
			try {
				m.Invoke (b, null);
			} catch (TargetInvocationException e) {
				Debug.LogError (e.InnerException.ToString ());
			}
		}

		/// <summary>Brings a GameObject's and its children's messages in line with activeInHierarchy.</summary>
		internal static void Refresh (GameObject go)
		{
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray ()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.destroyed || b.enabledSent == active)
					continue;
				if (active && !b.awoken) {
					b.awoken = true;
					Send (b, "Awake");
					if (!go.activeInHierarchy)
						return;
				}
				b.enabledSent = active;
				Send (b, active ? "OnEnable" : "OnDisable");
				if (go.activeInHierarchy != active)
					return;
			}
			foreach (Transform child in go.transform.children.ToArray ())
				Refresh (child.gameObject);
		}

		internal static void Collect<T> (GameObject go, List<T> found)
		{
			foreach (Component c in go.components)
				if (c is T)
					found.Add ((T)(object)c);
			foreach (Transform child in go.transform.children)
				if (child.gameObject.activeSelf)
					Collect (child.gameObject, found);
		}

		/// <summary>Every component on an object active in the hierarchy, roots in order, depth first.</summary>
		public static List<Component> Active ()
		{
			List<Component> found = new List<Component> ();
			foreach (GameObject root in roots.ToArray ())
				if (root.activeInHierarchy)
					Collect (root, found);
			return found;
		}

		internal static void Destroy (GameObject go)
		{
			if (go.destroyed)
				return;
			go.activeSelf = false;
			Refresh (go);
			if (go.transform.parent == null)
				roots.Remove (go);
			else
				go.transform.parent.children.Remove (go.transform);
			MarkDestroyed (go);
		}

		static void MarkDestroyed (GameObject go)
		{
			go.destroyed = true;
			foreach (Component c in go.components)
				c.destroyed = true;
			foreach (Transform child in go.transform.children)
				MarkDestroyed (child.gameObject);
		}

		/// <summary>Destroys every root not kept by DontDestroyOnLoad, then has the host build the scene.</summary>
		internal static void Load (int index)
		{
			foreach (GameObject root in roots.ToArray ())
				if (!root.dontDestroy)
					Destroy (root);
			SceneManagement.SceneManager.build (index);
		}

		/// <summary>Runs one frame of the given length: due invokes, then Start, Update and OnGUI.</summary>
		public static void Frame (float seconds)
		{
			Time.deltaTime = seconds * Time.timeScale;
			now += Time.deltaTime;
			Time.time = (float)now;
			foreach (Call call in invokes.ToArray ()) {
				if (call.due > now + 1e-6)
					continue;
				invokes.Remove (call);
				if (!call.target.destroyed)
					Send (call.target, call.method);
			}
			List<MonoBehaviour> live = new List<MonoBehaviour> ();
			foreach (Component c in Active ())
				if (c is MonoBehaviour)
					live.Add ((MonoBehaviour)c);
			foreach (MonoBehaviour b in live)
				if (!b.started && b.enabledSent) {
					b.started = true;
					Send (b, "Start");
				}
			foreach (string message in new string[] { "Update", "OnGUI" })
				foreach (MonoBehaviour b in live)
					if (b.started && b.enabledSent)
						Send (b, message);
		}

		internal static GameObject Clone (GameObject original, Transform parent, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject (original.name);
			copy.activeSelf = original.activeSelf;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.parent = parent;
			map [original] = copy;
			map [original.transform] = copy.transform;
			foreach (Component c in original.components) {
				if (c is Transform)
					continue;
				// Fields are copied shallowly, so a list or other reference that Remap does not
				// rewrite stays shared with the original. Unity's Instantiate copies the
				// serialized data instead.
				Component clone = (Component)typeof (object).GetMethod ("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke (c, null);
				MonoBehaviour b = clone as MonoBehaviour;
				if (b != null)
					b.awoken = b.enabledSent = b.started = false;
				copy.components.Add (clone);
				map [c] = clone;
			}
			foreach (Transform child in original.transform.children)
				Clone (child.gameObject, copy.transform, map);
			return copy;
		}

		/// <summary>Points a copy's references into the copied hierarchy, and gives it listener lists of its own.</summary>
		internal static void Remap (object clone, Dictionary<object, object> map)
		{
			for (Type t = clone.GetType (); t != typeof (Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					object value = f.GetValue (clone);
					if (value != null && map.ContainsKey (value))
						f.SetValue (clone, map [value]);
					else if (value is Events.UnityEventBase)
						f.SetValue (clone, Activator.CreateInstance (value.GetType ()));
					else if (value is Object[]) {
						Array array = (Array)((Array)value).Clone ();
						for (int i = 0; i < array.Length; i++) {
							object element = array.GetValue (i);
							if (element != null && map.ContainsKey (element))
								array.SetValue (map [element], i);
						}
						f.SetValue (clone, array);
					}
				}
		}
	}
}

namespace UnityEngine
{
	public struct Vector3
	{
		public float x, y, z;
		public static Vector3 one = new Vector3 { x = 1, y = 1, z = 1 };
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color (float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }
	public class HeaderAttribute : Attribute { public HeaderAttribute (string header) { } }

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object> ();

		public static int GetInt (string key, int defaultValue = 0) { return values.ContainsKey (key) ? (int)values [key] : defaultValue; }
		public static float GetFloat (string key, float defaultValue = 0) { return values.ContainsKey (key) ? (float)values [key] : defaultValue; }
		public static void SetInt (string key, int value) { values [key] = value; }
		public static void SetFloat (string key, float value) { values [key] = value; }
		public static void Save () { }
		public static void DeleteAll () { values.Clear (); }
	}

	public class TextAsset : Object { public string text; }
	public class Sprite : Object { }
	public class Texture2D : Object { }
	public class GUISkin : Object { }
	public static class GUI { public static GUISkin skin; }

	public static class Resources
	{
		/// <summary>Reads Resources/&lt;path&gt;.txt beside the program; null when there is none.</summary>
		public static T Load<T> (string path) where T : Object
		{
			string file = Path.Combine (AppContext.BaseDirectory, "Resources", path + ".txt");
			// Only text files are read, and any T other than TextAsset gives null, while Unity
			// also loads sprites, textures and other assets.
			return File.Exists (file) ? new TextAsset { name = path, text = File.ReadAllText (file) } as T : null;
		}
	}

	public static class Debug
	{
		public static void Log (object message) { Console.WriteLine (message); }
		public static void LogWarning (object message) { Console.WriteLine ("Warning: " + message); }
		public static void LogError (object message) { Console.WriteLine ("Error: " + message); }
	}

	public enum RuntimePlatform { Android, IPhonePlayer }

	public static class Application
	{
		/// <summary>
		/// The platform is fixed at Android here, whereas Unity reports the platform the player
		/// runs on.
		/// </summary>
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isEditor = false;
		public static void OpenURL (string url) { Console.WriteLine ("Open URL: " + url); }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }
	public static class Screen { public static int sleepTimeout; }

	public static class Time
	{
		public static float time, deltaTime, timeScale = 1;
	}

	public static class Random
	{
		static System.Random random = new System.Random ();
		public static int Range (int min, int max) { return random.Next (min, max); }
	}

	public static class Mathf
	{
		public static float Floor (float f) { return (float)Math.Floor (f); }
	}

	public class Camera : Component
	{
		/// <summary>
		/// This returns the first active Camera in hierarchy order, whereas Unity returns the first
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main { get { return Object.FindObjectOfType<Camera> (); } }
	}

	public class AudioSource : Component { public float volume = 1; }
}

namespace UnityEngine.Events
{
	public class UnityEventBase { }

	public class UnityEvent : UnityEventBase
	{
		List<Action> listeners = new List<Action> ();
		public void AddListener (Action call) { listeners.Add (call); }
		public void RemoveAllListeners () { listeners.Clear (); }
		public void Invoke () { foreach (Action call in listeners.ToArray ()) call (); }
	}

	public class UnityEvent<T> : UnityEventBase
	{
		List<Action<T>> listeners = new List<Action<T>> ();
		public void AddListener (Action<T> call) { listeners.Add (call); }
		public void Invoke (T value) { foreach (Action<T> call in listeners.ToArray ()) call (value); }
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Set by the host: creates the objects of the scene with this build index.</summary>
		public static Action<int> build;

		/// <summary>
		/// Both load at once and return nothing here. Unity's LoadScene finishes in the next frame,
		/// and LoadSceneAsync returns an AsyncOperation that loads in the background.
		/// </summary>
		public static void LoadScene (int sceneBuildIndex) { Engine.Load (sceneBuildIndex); }
		public static void LoadSceneAsync (int sceneBuildIndex) { Engine.Load (sceneBuildIndex); }
	}
}
