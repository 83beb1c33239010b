// Stand-in for the Unity engine: the members that the game's scripts call, the scene's objects and
// the frame loop (Engine) that the host drives. No rendering, physics simulation or input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name;
		internal bool destroyed;

		/// <summary>
		/// Only this conversion treats a destroyed object as false. The == operator is not
		/// overloaded here, so a destroyed object still compares unequal to null, unlike Unity,
		/// where it compares equal.
		/// </summary>
		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }

		public static T Instantiate<T>(T original, Transform parent) where T : Component
		{
			return original.gameObject.Clone(original.name + "(Clone)", parent).GetComponent<T>();
		}

		/// <summary>
		/// The object and all its descendants leave Engine.Objects at once, and no OnDestroy is
		/// called. Unity, by contrast, delays destruction until after the current Update loop.
		/// </summary>
		public static void Destroy(GameObject gameObject)
		{
			gameObject.transform.parent = null;
			foreach (Transform t in gameObject.GetComponentsInChildren<Transform>(true))
			{
				t.gameObject.destroyed = true;
				Engine.Objects.Remove(t.gameObject);
			}
		}

		internal Object Copy() { return (Object)MemberwiseClone(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		bool active = true;
		public int layer;
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		/// <summary>A Transform subtype among the components (RectTransform) replaces the plain Transform.</summary>
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			Type transformType = types.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
			transform = (Transform)AddComponent(transformType);
			foreach (Type t in types.Where(t => t != transformType)) AddComponent(t);
			Engine.Objects.Add(this);
		}

		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { active = value; }

		public static GameObject Find(string name)
		{
			return Engine.Objects.FirstOrDefault(o => o.activeInHierarchy && (name.Contains("/") ? o.transform.Path == name : o.name == name));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type);
			Attach(c);
			return c;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		void Attach(Component c)
		{
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			if (c is MonoBehaviour) Engine.Behaviours.Add((MonoBehaviour)c);
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>(false).FirstOrDefault(); }

		public IEnumerable<T> GetComponentsInChildren<T>(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) return Enumerable.Empty<T>();
			return components.OfType<T>().Concat(transform.children.ToList().SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive)));
		}

		internal GameObject Clone(string cloneName, Transform parent)
		{
			GameObject copy = new GameObject(cloneName);
			copy.components.Clear();
			copy.active = active;
			copy.layer = layer;
			foreach (Component c in components)
			{
				Component cc = (Component)c.Copy();
				if (cc is Transform) { copy.transform = (Transform)cc; copy.transform.children = new List<Transform>(); copy.transform.parentTransform = null; }
				if (cc is MonoBehaviour) ((MonoBehaviour)cc).awoken = ((MonoBehaviour)cc).started = false;
				copy.Attach(cc);
			}
			copy.transform.parent = parent;
			foreach (Transform child in transform.children.ToList()) child.gameObject.Clone(child.name, copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void Invoke(string methodName, float time)
		{
			Engine.Invokes.Add(Tuple.Create(this, methodName, Time.time + time));
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		internal Transform parentTransform;
		/// <summary>
		/// The position is a plain field, so moving a parent does not move its children, and
		/// forward stays (0,0,1) unless it is set. In Unity, both follow the parent's transform and
		/// the object's own rotation.
		/// </summary>
		public Vector3 position;
		public Vector3 forward = new Vector3(0, 0, 1);

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null) value.children.Add(this);
			}
		}

		public int childCount { get { return children.Count; } }

		/// <summary>The names from the scene's root to this object, joined by '/'.</summary>
		public string Path { get { return parent == null ? gameObject.name : parent.Path + "/" + gameObject.name; } }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.gameObject.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public class RectTransform : Transform { }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static float Dot(Vector3 a, Vector3 b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
		public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
		/// <summary>
		/// A zero vector gives NaN components here, whereas Unity returns the zero vector when a
		/// vector is too small to normalize.
		/// </summary>
		public Vector3 normalized { get { return this * (1 / magnitude); } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color clear { get { return new Color(0, 0, 0, 0); } }
		public static Color black { get { return new Color(0, 0, 0, 1); } }

		public static Color Lerp(Color from, Color to, float t)
		{
			t = Mathf.Clamp(t, 0, 1);
			return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
		}
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
		public static int Clamp(int value, int min, int max) { return Math.Max(min, Math.Min(max, value)); }
	}

	public static class Random
	{
		static readonly System.Random random = new System.Random();
		/// <summary>max is excluded.</summary>
		public static int Range(int min, int max) { return max <= min ? min : random.Next(min, max); }
	}

	public static class Time
	{
		public static float timeScale = 1;
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		/// <summary>Scaled seconds since the start.</summary>
		public static float time { get; internal set; }
	}

	public static class Application
	{
		/// <summary>Ends the host's loop (Engine.QuitRequested), not the process.</summary>
		public static void Quit() { Engine.QuitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine(message); }
	}

	public static class LayerMask
	{
		/// <summary>The project's layers, as its tag manager settings name them.</summary>
		static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "Enemy" };
		public static int NameToLayer(string layerName) { return Array.IndexOf(layers, layerName); }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		/// <summary>Every enabled collider of an active object is a sphere around its position; one
		/// that the ray starts inside of is not hit.</summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit { distance = float.MaxValue };
			Vector3 d = direction.normalized;
			foreach (Collider c in Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<Collider>()))
			{
				Vector3 toCenter = c.transform.position - origin;
				float along = Vector3.Dot(toCenter, d), r2 = c.radius * c.radius, miss2 = Vector3.Dot(toCenter, toCenter) - along * along;
				if (!c.enabled || Vector3.Dot(toCenter, toCenter) < r2 || miss2 > r2) continue;
				float distance = along - (float)Math.Sqrt(r2 - miss2);
				if (distance >= 0 && distance <= maxDistance && distance < hitInfo.distance) hitInfo = new RaycastHit { collider = c, distance = distance };
			}
			return hitInfo.collider != null;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public float radius = 0.5f;
	}

	public class CapsuleCollider : Collider { }

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class Camera : Behaviour { }

	public class ParticleSystem : Component
	{
		public float emissionRate;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// Play and Stop only set isPlaying and log a line; unlike Unity, no particles are emitted.
		/// </summary>
		public void Play() { isPlaying = true; Debug.Log(name + " emits " + emissionRate + " a second"); }
		public void Stop() { isPlaying = false; Debug.Log(name + " stops"); }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		/// <summary>
		/// Play does nothing here, whereas Unity plays the clip.
		/// </summary>
		public void Play() { }
	}

	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

	public class Canvas : Behaviour
	{
		public RenderMode renderMode;
	}

	public class SerializeField : Attribute { }
	public class HideInInspector : Attribute { }
	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }

	/// <summary>Kept in the file at path, "key=value" a line; a key may hold '=', a value doesn't.</summary>
	public static class PlayerPrefs
	{
		public static string path = "PlayerPrefs.txt";

		static Dictionary<string, string> Read()
		{
			return File.Exists(path) ? File.ReadAllLines(path).ToDictionary(l => l.Substring(0, l.LastIndexOf('=')), l => l.Substring(l.LastIndexOf('=') + 1)) : new Dictionary<string, string>();
		}

		public static int GetInt(string key, int defaultValue)
		{
			string value;
			return Read().TryGetValue(key, out value) ? int.Parse(value) : defaultValue;
		}

		public static void SetInt(string key, int value)
		{
			Dictionary<string, string> prefs = Read();
			prefs[key] = value.ToString();
			File.WriteAllLines(path, prefs.Select(p => p.Key + "=" + p.Value));
		}
	}

	/// <summary>The host's side of the engine: the scene's objects, the scenes it can build and the frame loop.</summary>
	public static class Engine
	{
		public static readonly List<GameObject> Objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
		internal static readonly List<Tuple<MonoBehaviour, string, float>> Invokes = new List<Tuple<MonoBehaviour, string, float>>();
		public static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
		public static string Scene { get; private set; }
		public static bool QuitRequested;
		internal static string pendingScene;
		public const float FrameTime = 1 / 30f;

		/// <summary>Clears the scene and builds the named one.</summary>
		public static void Load(string scene)
		{
			Objects.Clear();
			Behaviours.Clear();
			Invokes.Clear();
			Scene = scene;
			Scenes[scene]();
		}

		/// <summary>Runs frames for the given seconds of unscaled time.</summary>
		public static void Run(float seconds)
		{
			for (int i = 0; i < Math.Max(1, (int)Math.Round(seconds / FrameTime)); i++) Frame();
		}

		/// <summary>Awake and Start every active behaviour not yet started, Update every active one,
		/// then run the Invokes that are due; a requested scene loads at the frame's end.</summary>
		public static void Frame()
		{
			Time.unscaledDeltaTime = FrameTime;
			Time.deltaTime = FrameTime * Time.timeScale;
			Func<MonoBehaviour, bool> live = b => !b.gameObject.destroyed && b.enabled && b.gameObject.activeInHierarchy;
			// Awake waits for the next frame and requires enabled. Unity calls Awake as soon as an
			// active object gets the script, even if the script is disabled.
			foreach (MonoBehaviour b in Behaviours.ToList().Where(b => live(b) && !b.awoken)) { b.awoken = true; Call(b, "Awake"); }
			foreach (MonoBehaviour b in Behaviours.ToList().Where(b => live(b) && !b.started)) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in Behaviours.ToList().Where(b => live(b) && b.started)) Call(b, "Update");
			Time.time += Time.deltaTime;
			foreach (var due in Invokes.Where(i => i.Item3 <= Time.time).ToList())
			{
				Invokes.Remove(due);
				if (!due.Item1.gameObject.destroyed) Call(due.Item1, due.Item2);
			}
			if (pendingScene != null) { Load(pendingScene); pendingScene = null; }
		}

		/// <summary>As in Unity, an exception in one script is logged and the frame goes on.</summary>
		static void Call(MonoBehaviour b, string method)
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			try { if (m != null) m.Invoke(b, null); }
			catch (TargetInvocationException e) { Debug.LogError(e.InnerException); }
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		/// <summary>Loads at the end of the frame the scene that the host registered under the name.</summary>
		public static void LoadScene(string sceneName) { Engine.pendingScene = sceneName; }
	}
}
