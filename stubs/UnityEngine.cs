// Stand-in for the Unity engine (UnityEngine.dll): only the members that the game's scripts, the
// example host and the tests call. The host builds a scene from GameObjects and calls
// PlayerLoop.Frame() for each frame of 0.02 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		bool destroyed;

		internal virtual bool alive => !destroyed;
		static bool Dead(Object o) => o is null || !o.alive;
		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => ReferenceEquals(this, o);
		public override int GetHashCode() => base.GetHashCode();

		public static void Destroy(Object obj)
		{
			if (obj is null) return;
			// Destruction is immediate here, removing the object from the scene list; Unity delays
			// Destroy until the end of the current frame.
			obj.destroyed = true;
			GameObject.all.Remove(obj as GameObject);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			var source = (GameObject)original;
			// The clone copies only name, tag, active state and position; Unity's Instantiate also
			// copies components and children.
			var clone = new GameObject(source.name + "(Clone)") { tag = source.tag };
			clone.SetActive(source.activeSelf);
			clone.transform.position = position;
			return clone;
		}
	}

	public class GameObject : Object
	{
		// The loaded scene's objects, in the order the scene made them.
		public static List<GameObject> all = new List<GameObject>();
		List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public T AddComponent<T>() where T : Component, new()
		{
			var c = new T { gameObject = this };
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public void SetActive(bool value) => activeSelf = value;
		public static GameObject Find(string name) => all.FirstOrDefault(o => o.activeSelf && o.name == name);

		public void SendMessage(string methodName, object value)
		{
			// A message no behaviour handles is dropped silently here, where Unity by default logs
			// an error.
			foreach (var b in GetComponents<MonoBehaviour>()) b.Call(methodName, value);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal override bool alive => base.alive && gameObject.alive;
		public Transform transform => gameObject.transform;
	}

	public class Transform : Component
	{
		public Vector3 position;
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal class Routine { public MonoBehaviour owner; public IEnumerator body; public float wait; }
		internal static List<Routine> routines = new List<Routine>();
		internal bool awoken, started;

		internal object Call(string method, params object[] args) =>
			GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(this, args);

		public void StartCoroutine(string methodName)
		{
			var r = new Routine { owner = this, body = (IEnumerator)Call(methodName) };
			if (Step(r)) routines.Add(r);
		}

		// Runs the coroutine to its next yield; false when it has ended.
		internal static bool Step(Routine r)
		{
			if (!r.body.MoveNext()) return false;
			r.wait = (r.body.Current as WaitForSeconds)?.seconds ?? 0;
			return true;
		}

		public static void print(object message) => Console.WriteLine(message);
	}

	// The host's side of the engine: one frame runs Awake, then Start, then Update of the active,
	// enabled behaviours, then the coroutines.
	public static class PlayerLoop
	{
		static void Each(Func<MonoBehaviour, bool> when, string message)
		{
			foreach (var b in GameObject.all.ToList().SelectMany(o => o.GetComponents<MonoBehaviour>()))
				if (b != null && b.gameObject.activeSelf && when(b)) b.Call(message);
		}

		public static void Frame()
		{
			Each(b => !b.awoken && (b.awoken = true), "Awake");
			Each(b => b.enabled && !b.started && (b.started = true), "Start");
			Each(b => b.enabled, "Update");
			// A coroutine stops only when its owner is destroyed; Unity also stops it when the
			// owner's GameObject is deactivated.
			foreach (var r in MonoBehaviour.routines.ToList())
				if (r.owner == null || (r.wait -= Time.deltaTime) <= 0 && !MonoBehaviour.Step(r))
					MonoBehaviour.routines.Remove(r);
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public static class Time
	{
		public static float timeScale = 1;
		/// <summary>
		/// A fixed 0.02 s per frame times timeScale; Unity measures the real frame time.
		/// </summary>
		public static float deltaTime => 0.02f * timeScale;
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
	}

	public static class Mathf
	{
		public static int FloorToInt(float f) => (int)Math.Floor(f);
	}

	public static class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max) => random.Next(min, max);
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key) => prefs.TryGetValue(key, out var v) ? (int)v : 0;
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static string GetString(string key) => prefs.TryGetValue(key, out var v) ? (string)v : "";
		public static void SetString(string key, string value) => prefs[key] = value;
	}

	public enum RuntimePlatform { Android }

	public static class Application
	{
		// Scene builders by scene name, given by the host; a scene without one loads empty.
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static List<string> loaded = new List<string>();
		public static string loadedLevelName;
		/// <summary>
		/// The index follows the order scenes were first loaded, not Unity's build index.
		/// </summary>
		public static int loadedLevel => loaded.IndexOf(loadedLevelName);
		public static RuntimePlatform platform => RuntimePlatform.Android;

		public static void LoadLevel(int index) => LoadLevel(loaded[index]);

		public static void LoadLevel(string name)
		{
			foreach (var o in GameObject.all.ToList()) Object.Destroy(o);
			if (!loaded.Contains(name)) loaded.Add(name);
			loadedLevelName = name;
			if (scenes.TryGetValue(name, out var build)) build();
		}

		public static void OpenURL(string url) => Console.WriteLine("open " + url);
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) => Console.WriteLine("sound " + clip.name);
	}

	public class Camera : Behaviour
	{
		public static Camera main => GameObject.all.FirstOrDefault(o => o.activeSelf && o.tag == "MainCamera")?.GetComponent<Camera>();
	}

	public class Collider : Component { }

	public class Collision
	{
		public GameObject gameObject;
		public Collision(GameObject other) { gameObject = other; }
	}

	public enum RigidbodyConstraints { None = 0, FreezeAll = 126 }

	public class Rigidbody : Component
	{
		public RigidbodyConstraints constraints;
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void LogError(object message) => Console.WriteLine("error: " + message);
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute { }
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		float fill = 1;
		public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
	}

	public class Text : Behaviour
	{
		public string text = "";
	}

	public class Button : Behaviour
	{
		public bool interactable = true;
	}
}

// GameController names this namespace and uses none of its types.
namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform { }
}
