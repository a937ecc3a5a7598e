// Stand-in for the Unity engine, which can't be had here: only the members that the game's scripts
// call, behaving as Unity does where they rely on it. The host's side is the class Engine at the end.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	public class ExecuteInEditMode : Attribute { }
	public enum KeyCode { Escape }
	public enum FullScreenMovieControlMode { CancelOnInput }
	public struct Color { public static Color black; }
	public struct Vector2 { public float x, y; }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
		public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
		public static Vector3 operator -(Vector3 v) { return new Vector3(-v.x, -v.y, -v.z); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t); }
		public override string ToString() { return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z); }
	}

	public class Object
	{
		public string name;
		internal bool destroyed;
		// A destroyed object equals null, as in Unity.
		public static bool operator ==(Object a, Object b) { return a is null || a.destroyed ? b is null || b.destroyed : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		/// <summary>
		/// Marks the object destroyed at once; Unity defers destruction to the end of the frame.
		/// </summary>
		public static void Destroy(Object obj) { obj.Remove(); }
		internal virtual void Remove() { destroyed = true; }

		public static Object Instantiate(Object original)
		{
			// Only a Prefab from Resources.Load can be instantiated: it is rebuilt from its text
			// with a component of the type named like the file, whereas Unity clones any object.
			var prefab = (Prefab)original;
			var go = new GameObject(prefab.name);
			go.AddComponent(Type.GetType(prefab.name), prefab.text.Split('\n'));
			return go;
		}
	}

	class Prefab : Object { internal string text; }
	public class TextAsset : Object { public string text; }
	public class AudioClip : Object { }
	public class Material : Object { }

	public class GameObject : Object
	{
		public Transform transform { get; private set; }
		internal List<Component> ListComponents = new List<Component>();
		bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform { gameObject = this };
			Engine.ListRoots.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			// Only Awake is sent here; Unity would also send OnEnable and OnDisable.
			active = value;
			Wake();
		}

		// Awake runs once, when the object is first active in the hierarchy.
		void Wake()
		{
			if (!activeInHierarchy) return;
			foreach (Component component in ListComponents.ToArray())
			{
				if (component.awoken) continue;
				component.awoken = true;
				Engine.Send(component, "Awake");
			}
			foreach (Transform child in transform.ListChildren.ToArray()) child.gameObject.Wake();
		}

		public T GetComponent<T>() where T : Component
		{
			foreach (Component component in ListComponents) if (component is T found) return found;
			return null;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T), new string[0]); }

		// Stands in for the references that the scene and prefab files set before Awake: each public
		// Component or GameObject field gets a child named after it, each List field a list, and each
		// line Field=N of a prefab N entries in that list.
		internal Component AddComponent(Type type, string[] lines)
		{
			var component = (Component)Activator.CreateInstance(type);
			component.gameObject = this;
			ListComponents.Add(component);
			foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
			{
				if (typeof(Component).IsAssignableFrom(field.FieldType)) field.SetValue(component, Child(field.Name).AddComponent(field.FieldType, new string[0]));
				else if (field.FieldType == typeof(GameObject)) field.SetValue(component, Child(field.Name));
				else if (field.FieldType.IsGenericType && field.FieldType.GetGenericTypeDefinition() == typeof(List<>)) field.SetValue(component, Activator.CreateInstance(field.FieldType));
			}
			foreach (string line in lines)
			{
				string[] parts = line.Split('=');
				if (parts.Length == 2) Engine.Fill(component, parts[0].Trim(), int.Parse(parts[1]));
			}
			Wake();
			return component;
		}

		internal GameObject Child(string child_name)
		{
			var child = new GameObject(child_name);
			child.transform.parent = transform;
			return child;
		}

		internal override void Remove()
		{
			base.Remove();
			foreach (Component component in ListComponents.ToArray()) component.Remove();
			foreach (Transform child in transform.ListChildren.ToArray()) child.gameObject.Remove();
			if (transform.parent is null) Engine.ListRoots.Remove(this);
			else transform.parent.ListChildren.Remove(transform);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal bool awoken, started;
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		internal override void Remove()
		{
			base.Remove();
			gameObject.ListComponents.Remove(this);
		}
	}

	public class Transform : Component
	{
		internal List<Transform> ListChildren = new List<Transform>();
		Transform parent_transform;
		/// <summary>
		/// localEulerAngles keeps what was set, such as 360; Unity reads it back in the range 0 to
		/// 360, so 360 would come back as 0.
		/// </summary>
		public Vector3 localPosition, localEulerAngles;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parent_transform; }
			set
			{
				if (parent_transform is null) Engine.ListRoots.Remove(gameObject);
				else parent_transform.ListChildren.Remove(this);
				parent_transform = value;
				if (value is null) Engine.ListRoots.Add(gameObject);
				else value.ListChildren.Add(this);
			}
		}
	}

	public class Behaviour : Component { public bool enabled = true; }

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopCoroutine(Coroutine routine) { routine.stopped = true; }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float wake;
		internal bool stopped;
	}

	public class MeshRenderer : Component { public Material material; }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		/// <summary>
		/// Stays true until Stop; in Unity it turns false when a clip that does not loop ends.
		/// </summary>
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			// With no clip this prints the object's name, where Unity would play nothing.
			Console.WriteLine("sound: " + (clip is null ? gameObject.name : clip.name));
		}

		public void Stop() { isPlaying = false; }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
	}

	public static class Input
	{
		internal static KeyCode? key;
		public static bool GetKeyDown(KeyCode code) { return key == code; }
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	// Held in memory for the run.
	public static class PlayerPrefs
	{
		static Dictionary<string, int> values = new Dictionary<string, int>();
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static int GetInt(string key, int default_value = 0) { return values.TryGetValue(key, out int value) ? value : default_value; }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
	}

	// A device: the movie is only named.
	public static class Handheld
	{
		public static void PlayFullScreenMovie(string path, Color color, FullScreenMovieControlMode mode) { Console.WriteLine("movie: " + path); }
	}

	// Reads Resources/<path>.<ext> beside the program.
	public static class Resources
	{
		/// <summary>
		/// type is ignored and the first file found in extension order wins; Unity returns only an
		/// asset of the requested type.
		/// </summary>
		public static Object Load(string path, Type type = null)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string name = Path.GetFileName(path);
			if (File.Exists(file + ".prefab")) return new Prefab { name = name, text = File.ReadAllText(file + ".prefab") };
			if (File.Exists(file + ".wav")) return new AudioClip { name = name };
			if (File.Exists(file + ".mat")) return new Material { name = name };
			foreach (string ext in new[] { ".txt", ".csv" })
			{
				if (File.Exists(file + ext)) return new TextAsset { name = name, text = File.ReadAllText(file + ext) };
			}
			return null;
		}
	}

	/// <summary>
	/// The host's side, not Unity's API: frames of 1/30 s, key presses, the scene's roots.
	/// </summary>
	public static class Engine
	{
		public static List<GameObject> ListRoots = new List<GameObject>();
		static List<Coroutine> ListCoroutines = new List<Coroutine>();
		static int frames;

		// A message is found on the most derived class that declares it, whatever its visibility.
		internal static void Send(Component component, string message)
		{
			for (Type type = component.GetType(); type != typeof(Component); type = type.BaseType)
			{
				MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (method != null)
				{
					method.Invoke(component, BindingFlags.DoNotWrapExceptions, null, null, null);
					return;
				}
			}
		}

		// Gives the List field of that name count entries, children named after it and their index.
		public static void Fill(Component component, string field_name, int count)
		{
			FieldInfo field = component.GetType().GetField(field_name);
			var list = (IList)field.GetValue(component);
			Type type = field.FieldType.GetGenericArguments()[0];
			for (int i = 0; i < count; i ++)
			{
				GameObject child = component.gameObject.Child(field_name + i);
				list.Add(type == typeof(GameObject) ? child : child.AddComponent(type, new string[0]));
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var coroutine = new Coroutine { owner = owner, routine = routine };
			if (Step(coroutine)) ListCoroutines.Add(coroutine);
			return coroutine;
		}

		static bool Step(Coroutine coroutine)
		{
			if (!coroutine.routine.MoveNext()) return false;
			var wait = coroutine.routine.Current as WaitForSeconds;
			// Any yield but WaitForSeconds, WaitForEndOfFrame included, resumes in the next
			// frame's coroutine pass; Unity resumes WaitForEndOfFrame later in the same frame.
			coroutine.wake = Time.time + (wait is null ? 0.001f : wait.seconds);
			return true;
		}

		public static void Frame()
		{
			frames ++;
			Time.deltaTime = 1f / 30f;
			Time.time = frames / 30f;
			var list = new List<Behaviour>();
			foreach (GameObject root in ListRoots.ToArray()) Collect(root, list);
			foreach (Behaviour behaviour in list)
			{
				if (behaviour.started || !Live(behaviour)) continue;
				behaviour.started = true;
				Send(behaviour, "Start");
			}
			foreach (Behaviour behaviour in list) if (Live(behaviour)) Send(behaviour, "Update");
			foreach (Coroutine coroutine in ListCoroutines.ToArray())
			{
				if (coroutine.stopped || coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy) ListCoroutines.Remove(coroutine);
				else if (Time.time + 0.0001f >= coroutine.wake && !Step(coroutine)) ListCoroutines.Remove(coroutine);
			}
			Input.key = null;
		}

		static bool Live(Behaviour behaviour) { return !behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy; }

		static void Collect(GameObject go, List<Behaviour> list)
		{
			if (!go.activeSelf) return;
			foreach (Component component in go.ListComponents) if (component is Behaviour behaviour) list.Add(behaviour);
			foreach (Transform child in go.transform.ListChildren) Collect(child.gameObject, list);
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Round(seconds * 30f); i ++) Frame();
		}

		// The key is down during the one frame that follows.
		public static void Press(KeyCode key)
		{
			Input.key = key;
			Frame();
		}

		public static void Clear()
		{
			foreach (GameObject root in ListRoots.ToArray()) Object.Destroy(root);
			ListCoroutines.Clear();
			Input.key = null;
		}
	}
}

namespace UnityEngine.Analytics
{
	// A service: the event is only printed.
	public static class Analytics
	{
		public static void CustomEvent(string name, IDictionary<string, object> data)
		{
			foreach (KeyValuePair<string, object> pair in data) name += " " + pair.Key + "=" + pair.Value;
			Console.WriteLine("analytics: " + name);
		}
	}
}
