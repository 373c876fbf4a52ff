// Stand-in for the Unity engine: only the members that the scripts, the other stand-ins and the example call,
// with plain behaviour (no renderer, no real physics). Engine.Frame is the engine's loop; the host sets the scene builder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Quaternion = System.Numerics.Quaternion;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }

		public static Object FindObjectOfType(Type type) => GameObject.all.Where(g => g.activeSelf).SelectMany(g => g.components).FirstOrDefault(type.IsInstanceOfType);
	}

	public class GameObject : Object
	{
		public static List<GameObject> all = new List<GameObject>();
		public List<Component> components = new List<Component>();
		public string tag = "Untagged";
		public bool activeSelf { get; private set; } = true;
		public Transform transform;

		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			all.Add(this);
		}

		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component, new()
		{
			var component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

		/// <summary>
		/// A tag that was never defined gives null here, unlike Unity, which throws.
		/// </summary>
		public static GameObject FindWithTag(string tag) => all.Find(g => g.activeSelf && g.tag == tag);
	}

	public class Component : Object
	{
		public GameObject gameObject;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public Transform transform => gameObject.transform;
		public string tag => gameObject.tag;
		public Collider collider => GetComponent<Collider>();
		public Animation animation => GetComponent<Animation>();
		public T GetComponent<T>() => gameObject.GetComponent<T>();
	}

	public class MonoBehaviour : Component
	{
		/// <summary>
		/// Unity returns a Coroutine here, while this stub returns nothing; the routine runs up to
		/// its first yield at once, and later it only honours WaitForSeconds, resuming on a later
		/// frame once that time has passed.
		/// </summary>
		public void StartCoroutine(IEnumerator routine) => Engine.Step(routine);

		public void StartCoroutine(string methodName) => StartCoroutine((IEnumerator)GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(this, null));
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Quaternion rotation = Quaternion.Identity;
		public Vector3 up => TransformDirection(Vector3.up);

		public Vector3 TransformDirection(Vector3 direction)
		{
			var v = System.Numerics.Vector3.Transform(new System.Numerics.Vector3(direction.x, direction.y, direction.z), rotation);
			return new Vector3(v.X, v.Y, v.Z);
		}

		// Degrees about the local axes: z first, then x, then y.
		public void Rotate(float x, float y, float z)
		{
			const float radians = MathF.PI / 180;
			rotation *= Quaternion.CreateFromYawPitchRoll(y * radians, x * radians, z * radians);
		}

		public void Rotate(Vector3 eulers) => Rotate(eulers.x, eulers.y, eulers.z);
	}

	public struct Vector2 { public float x, y; public Vector2(float x, float y) { this.x = x; this.y = y; } }

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z = 0) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 up => new Vector3(0, 1, 0);
		public static Vector3 zero => new Vector3(0, 0, 0);
		public float this[int i] => i == 0 ? x : i == 1 ? y : z;
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);

		public static Vector3 MoveTowards(Vector3 current, Vector3 target, float maxDistanceDelta)
		{
			var step = target - current;
			float distance = MathF.Sqrt(step.x * step.x + step.y * step.y + step.z * step.z);
			return distance <= maxDistanceDelta ? target : current + step * (maxDistanceDelta / distance);
		}
	}

	public struct Rect
	{
		public float x, y, width, height;
		public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
		public bool Contains(Vector3 point) => point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
	}

	public class Texture : Object { public int width, height; }

	public class Texture2D : Texture { public Texture2D(int width, int height) { this.width = width; this.height = height; } }

	public class RenderTexture : Texture { }

	public class Material : Object
	{
		public Dictionary<string, object> values = new Dictionary<string, object>();
		public void SetFloat(string name, float value) => values[name] = value;
		public void SetVector(string name, Vector2 value) => values[name] = value;
	}

	/// <summary>
	/// Nothing is drawn: the destination only gets the name "source &gt; material", which is how
	/// Engine.shown records the effect chain.
	/// </summary>
	public static class Graphics { public static void Blit(RenderTexture source, RenderTexture dest, Material mat) => dest.name = source.name + " > " + mat.name; }

	public static class GUI
	{
		public static List<(Rect, Texture)> drawn = new List<(Rect, Texture)>();
		public static void DrawTexture(Rect position, Texture image) => drawn.Add((position, image));
	}

	public enum KeyCode { Escape, LeftArrow, RightArrow }

	public enum TouchPhase { Began, Ended }

	public struct Touch { public Vector2 position; public TouchPhase phase; }

	public static class Input
	{
		public static List<Touch> touches = new List<Touch>();
		public static List<KeyCode> keys = new List<KeyCode>();
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
	}

	/// <summary>
	/// A fixed 800 × 480 screen, so Utils scales by exactly 1.
	/// </summary>
	public static class Screen { public static int width = 800, height = 480; }

	public static class Time { public static float deltaTime, time, timeScale = 1; }

	public class WaitForSeconds { public float seconds; public WaitForSeconds(float seconds) => this.seconds = seconds; }

	public static class Debug { public static void Log(object message) => Console.WriteLine(message); }

	public static class PlayerPrefs
	{
		public static Dictionary<string, int> ints = new Dictionary<string, int>();
		public static int GetInt(string key) => ints.GetValueOrDefault(key);
		/// <summary>
		/// Values live only in memory and are lost when the process ends, unlike Unity's
		/// PlayerPrefs, which are stored between runs.
		/// </summary>
		public static void SetInt(string key, int value) => ints[key] = value;
	}

	public static class Application
	{
		public static int loadedLevel;
		public static bool hasQuit;
		internal static int requested = -1;
		public static void LoadLevel(int index) => requested = index;
		public static void Quit() => hasQuit = true;
	}

	public class Rigidbody : Component { public bool isKinematic; public Vector3 velocity; }

	public class Collider : Component
	{
		public float size;

		/// <summary>
		/// Both colliders are axis-aligned cubes of side size and rotation is ignored; boxes that
		/// only touch faces do not count as overlapping.
		/// </summary>
		public bool Overlaps(Collider other)
		{
			for (int i = 0; i < 3; i++)
				if (MathF.Abs(transform.position[i] - other.transform.position[i]) >= (size + other.size) / 2) return false;
			return true;
		}
	}

	/// <summary>
	/// Only records the clip name; nothing is animated.
	/// </summary>
	public class Animation : Component { public string clip; public void Play(string animation) => clip = animation; }

	public struct RaycastHit { public Collider collider; }

	public static class Physics
	{
		// The nearest box that the ray enters within maxDistance; a box that the ray starts inside is not hit.
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = default;
			foreach (var box in GameObject.all.Where(g => g.activeSelf).Select(g => g.GetComponent<Collider>()).Where(c => c != null))
			{
				float near = float.NegativeInfinity, far = float.PositiveInfinity;
				for (int i = 0; i < 3; i++)
				{
					float min = box.transform.position[i] - box.size / 2, max = min + box.size;
					if (MathF.Abs(direction[i]) < 1e-6f)
					{
						if (origin[i] <= min || origin[i] >= max) far = float.NegativeInfinity;
						continue;
					}
					float t1 = (min - origin[i]) / direction[i], t2 = (max - origin[i]) / direction[i];
					near = MathF.Max(near, MathF.Min(t1, t2));
					far = MathF.Min(far, MathF.Max(t1, t2));
				}
				if (near >= 0 && near <= far && near <= maxDistance)
				{
					maxDistance = near;
					hitInfo.collider = box;
				}
			}
			return hitInfo.collider != null;
		}
	}

	public class ExecuteInEditMode : Attribute { }

	public class AddComponentMenu : Attribute { public AddComponentMenu(string menuName) { } }

	public static class Engine
	{
		public static Action<int> SceneBuilder;
		public static string shown;
		static int frame;
		static HashSet<MonoBehaviour> started = new HashSet<MonoBehaviour>();
		static List<(IEnumerator routine, float until, int frame)> routines = new List<(IEnumerator, float, int)>();
		static HashSet<(Collider, Collider)> overlapping = new HashSet<(Collider, Collider)>();

		internal static void Step(IEnumerator routine)
		{
			if (routine.MoveNext())
				routines.Add((routine, Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0), frame));
		}

		static bool Call(MonoBehaviour script, string message, params object[] args)
		{
			var method = script.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			method?.Invoke(script, BindingFlags.DoNotWrapExceptions, null, args, null);
			return method != null;
		}

		static MonoBehaviour[] Scripts(IEnumerable<GameObject> objects) => objects.Where(g => g.activeSelf).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToArray();

		static void Send(string message, params object[] args)
		{
			foreach (var script in Scripts(GameObject.all))
				if (script.gameObject.activeSelf && started.Contains(script)) Call(script, message, args);
		}

		// Plays one frame; returns true when a scene was loaded at its end.
		public static bool Frame(float seconds = 1f / 30)
		{
			frame++;
			Time.deltaTime = seconds * Time.timeScale;
			Time.time += Time.deltaTime;
			var fresh = Scripts(GameObject.all).Where(started.Add).ToList();
			fresh.ForEach(script => Call(script, "Awake"));
			fresh.ForEach(script => Call(script, "Start"));
			Send("Update");
			foreach (var body in GameObject.all.ToArray())
			{
				var rigidbody = body.GetComponent<Rigidbody>();
				if (rigidbody == null || !body.activeSelf) continue;
				if (!rigidbody.isKinematic) body.transform.position += rigidbody.velocity * Time.deltaTime;
				var box = body.GetComponent<Collider>();
				// Unlike Unity, which sends OnTriggerEnter to both objects, only the scripts on
				// the object with the Rigidbody receive it, and only on the first frame of an
				// overlap.
				foreach (var other in GameObject.all.Where(g => g != body).Select(g => g.GetComponent<Collider>()).Where(c => c != null).ToArray())
				{
					if (!other.gameObject.activeSelf || !box.Overlaps(other)) overlapping.Remove((box, other));
					else if (overlapping.Add((box, other)))
						foreach (var script in Scripts(new[] { body })) Call(script, "OnTriggerEnter", other);
				}
			}
			foreach (var entry in routines.ToArray())
				if (entry.frame < frame && entry.until <= Time.time)
				{
					routines.Remove(entry);
					Step(entry.routine);
				}
			Send("LateUpdate");
			GUI.drawn.Clear();
			Send("OnGUI");
			shown = null;
			var camera = GameObject.FindWithTag("MainCamera");
			if (camera != null)
			{
				var image = new RenderTexture { name = "camera" };
				foreach (var script in Scripts(new[] { camera }).Where(started.Contains))
				{
					var destination = new RenderTexture();
					if (Call(script, "OnRenderImage", image, destination)) image = destination;
				}
				shown = image.name;
			}
			Input.touches.Clear();
			Input.keys.Clear();
			if (Application.requested < 0) return false;
			GameObject.all.Clear();
			started.Clear();
			routines.Clear();
			overlapping.Clear();
			Application.loadedLevel = Application.requested;
			Application.requested = -1;
			SceneBuilder(Application.loadedLevel);
			return true;
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component { public string text; }
}

namespace UnityEngine.Advertisements
{
	public static class Advertisement
	{
		public static void Initialize(string appId, bool testMode) { }
		/// <summary>
		/// Always reports an ad as ready.
		/// </summary>
		public static bool isReady() => true;
		public static void Show() => Debug.Log("Advertisement.Show");
	}
}
