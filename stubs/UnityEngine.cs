// Stand-in for the Unity engine: not Unity's code, only the members that src/ calls, plus the
// engine's own part (EngineLoop: the scene, frames, taps, contacts) that the start drives.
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

		/// <summary>Clones a prefab with its components and children, named "name(Clone)", into the scene.</summary>
		public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation)
		{
			GameObject copy = original.Clone(original.name + "(Clone)");
			copy.transform.position = position;
			return copy;
		}

		/// <summary>Removes the object and its children at the end of the frame; null is ignored.</summary>
		public static void Destroy(GameObject obj)
		{
			if (obj != null) EngineLoop.destroyed.Add(obj);
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf = true;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();
		internal readonly List<GameObject> children = new List<GameObject>();

		/// <summary>A new object stands in the scene; EngineLoop.Prefab takes it out.</summary>
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			EngineLoop.scene.Add(this);
		}

		public GameObject gameObject => this;
		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value) => activeSelf = value;
		public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

		public T AddComponent<T>() where T : Component, new()
		{
			T component = new T { gameObject = this };
			components.Add(component);
			return component;
		}

		/// <summary>Calls the method, private or not, on every script of the object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList()) EngineLoop.Call(script, methodName, value);
		}

		public static GameObject Find(string name) => EngineLoop.Active().FirstOrDefault(g => g.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => EngineLoop.Active().Where(g => g.tag == tag).ToArray();

		internal GameObject Clone(string cloneName)
		{
			GameObject copy = new GameObject(cloneName) { tag = tag, activeSelf = activeSelf };
			copy.transform.position = transform.position;
			foreach (Component component in components.Where(c => !(c is Transform))) copy.components.Add(component.CloneFor(copy));
			foreach (GameObject child in children) child.Clone(child.name).transform.SetParent(copy.transform);
			return copy;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

		internal Component CloneFor(GameObject owner)
		{
			Component copy = (Component)MemberwiseClone();
			copy.gameObject = owner;
			return copy;
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
		public Transform parent { get; private set; }

		public void SetParent(Transform newParent)
		{
			parent = newParent;
			newParent.gameObject.children.Add(gameObject);
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		public bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;

		public void StartCoroutine(IEnumerator routine) => EngineLoop.Step(this, routine);
	}

	public class WaitForSeconds
	{
		public readonly float seconds;
		public WaitForSeconds(float seconds) => this.seconds = seconds;
	}

	/// <summary>The engine's part, driven by the start: the scene, its frames, taps and contacts.</summary>
	public static class EngineLoop
	{
		public const float FrameTime = 1f / 30;
		internal static readonly List<GameObject> scene = new List<GameObject>();
		internal static readonly List<GameObject> destroyed = new List<GameObject>();
		static readonly List<(MonoBehaviour owner, IEnumerator routine, float until)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
		static float time;

		internal static List<GameObject> Active() => scene.Where(g => g.activeInHierarchy).ToList();
		public static bool InScene(GameObject obj) => scene.Contains(obj);

		/// <summary>Takes the object and its children out of the scene: never found, never updated.</summary>
		public static GameObject Prefab(GameObject obj)
		{
			scene.Remove(obj);
			obj.children.ForEach(child => Prefab(child));
			return obj;
		}

		internal static void Clear()
		{
			scene.Clear();
			destroyed.Clear();
			routines.Clear();
		}

		/// <summary>A press at screen pixel (x, y), then one frame.</summary>
		public static void Tap(float x, float y)
		{
			Input.mousePosition = new Vector3(x, y, 0);
			Input.pressed = true;
			Frame();
			Input.pressed = false;
		}

		/// <summary>Start once on each enabled script before its first Update, Update, coroutines,
		/// bodies moved by their velocity, then the destroys of the frame.</summary>
		public static void Frame()
		{
			List<MonoBehaviour> scripts = scene.SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
			foreach (MonoBehaviour script in scripts.Where(s => !s.started))
			{
				if (!script.isActiveAndEnabled) continue;
				script.started = true;
				Call(script, "Start");
			}
			foreach (MonoBehaviour script in scripts.Where(s => s.started && s.isActiveAndEnabled)) Call(script, "Update");
			time += FrameTime;
			foreach (var waiting in routines.ToList().Where(r => r.until <= time))
			{
				routines.Remove(waiting);
				Step(waiting.owner, waiting.routine);
			}
			foreach (Rigidbody body in Active().Select(g => g.GetComponent<Rigidbody>()).Where(b => b != null && !b.isKinematic))
			{
				body.transform.position += body.velocity * FrameTime;
			}
			foreach (GameObject obj in destroyed.ToList())
			{
				obj.transform.parent?.gameObject.children.Remove(obj);
				Prefab(obj);
			}
			destroyed.Clear();
			routines.RemoveAll(r => !InScene(r.owner.gameObject));
		}

		/// <summary>Delivers OnCollisionEnter, or OnTriggerEnter when either collider is a trigger, to the scripts of both objects.</summary>
		public static void Contact(GameObject a, GameObject b)
		{
			bool trigger = new[] { a, b }.Any(g => g.GetComponent<Collider>()?.isTrigger == true);
			foreach (var (self, other) in new[] { (a, b), (b, a) })
			{
				self.SendMessage(trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? other.GetComponent<Collider>() : new Collision { gameObject = other });
			}
		}

		/// <summary>The app goes to the background and back.</summary>
		public static void Pause()
		{
			foreach (bool paused in new[] { true, false })
			{
				scene.ToList().ForEach(g => g.SendMessage("OnApplicationPause", paused));
			}
		}

		internal static void Step(MonoBehaviour owner, IEnumerator routine)
		{
			try
			{
				if (!routine.MoveNext()) return;
			}
			catch (Exception e)
			{
				Console.WriteLine(e);
				return;
			}
			routines.Add((owner, routine, time + (routine.Current is WaitForSeconds wait ? wait.seconds : 0)));
		}

		/// <summary>An exception thrown by a script is printed, and the frame goes on.</summary>
		internal static void Call(MonoBehaviour script, string method, object value = null)
		{
			MethodInfo found = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			try
			{
				found?.Invoke(script, found.GetParameters().Length == 0 ? null : new[] { value });
			}
			catch (TargetInvocationException e)
			{
				Console.WriteLine(e.InnerException);
			}
		}
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator *(Vector3 a, float d) => new Vector3(a.x * d, a.y * d, a.z * d);
	}

	/// <summary>Rotations are not simulated.</summary>
	public struct Quaternion
	{
		public static Quaternion identity => new Quaternion();
		public static Quaternion Euler(float x, float y, float z) => new Quaternion();
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
	}

	public struct Color32
	{
		public byte r, g, b, a;
		public Color32(byte r, byte g, byte b, byte a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static implicit operator Color(Color32 c) => new Color(c.r / 255f, c.g / 255f, c.b / 255f, c.a / 255f);
	}

	public class Material : Object
	{
		public readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public void SetColor(string property, Color color) => colors[property] = color;
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public bool mute;

		public void PlayOneShot(AudioClip clip)
		{
			if (!mute) Console.WriteLine("[sound] " + clip.name);
		}
	}

	public class Animator : Behaviour
	{
		public float speed = 1;
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public bool isKinematic;
	}

	/// <summary>A box of the given size around its object's position.</summary>
	public class Collider : Component
	{
		public bool isTrigger;
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Collision
	{
		public GameObject gameObject;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Collider collider;
	}

	public static class Physics
	{
		/// <summary>The nearest active collider that the ray passes through; the camera casts rays along +z.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit();
			float nearest = float.MaxValue;
			foreach (Collider box in EngineLoop.Active().Select(g => g.GetComponent<Collider>()).Where(c => c != null))
			{
				Vector3 centre = box.transform.position, half = box.size * 0.5f;
				float distance = centre.z - half.z - ray.origin.z;
				if (Math.Abs(ray.origin.x - centre.x) <= half.x && Math.Abs(ray.origin.y - centre.y) <= half.y
					&& centre.z + half.z >= ray.origin.z && distance < nearest)
				{
					nearest = distance;
					hit.collider = box;
				}
			}
			return hit.collider != null;
		}
	}

	/// <summary>One fixed screen: 480 × 800 pixels, 80 pixels to a unit.</summary>
	public static class Screen
	{
		public const int width = 480, height = 800;
		public const float pixelsPerUnit = 80;
	}

	public class Camera : Behaviour
	{
		public Color backgroundColor;

		public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null);

		/// <summary>The screen is centred on the camera's position and looks along +z.</summary>
		public Ray ScreenPointToRay(Vector3 pixel)
		{
			Vector3 offset = new Vector3(pixel.x - Screen.width / 2f, pixel.y - Screen.height / 2f, 0) * (1 / Screen.pixelsPerUnit);
			return new Ray(transform.position + offset, new Vector3(0, 0, 1));
		}

		public Vector3 ScreenToViewportPoint(Vector3 pixel) => new Vector3(pixel.x / Screen.width, pixel.y / Screen.height, 0);
	}

	public static class RenderSettings
	{
		public static Color fogColor;
	}

	public static class Time
	{
		public static float deltaTime => EngineLoop.FrameTime;
	}

	public static class Input
	{
		public static Vector3 mousePosition;
		internal static bool pressed;

		public static bool GetMouseButtonDown(int button) => button == 0 && pressed;
	}

	public static class Random
	{
		static readonly System.Random source = new System.Random();

		/// <summary>From min up to, but not including, max.</summary>
		public static int Range(int min, int max) => source.Next(min, max);
	}

	public static class Application
	{
		public static void OpenURL(string url) => Console.WriteLine("[browser] opens " + url);
	}

	/// <summary>Kept in PlayerPrefs.txt in the folder the program starts from, one key=value a line.</summary>
	public static class PlayerPrefs
	{
		const string file = "PlayerPrefs.txt";
		static Dictionary<string, string> values;

		static Dictionary<string, string> Values => values ??= File.Exists(file)
			? File.ReadAllLines(file).Select(line => line.Split('=', 2)).ToDictionary(pair => pair[0], pair => pair[1])
			: new Dictionary<string, string>();

		public static int GetInt(string key) => int.TryParse(GetString(key), out int value) ? value : 0;
		public static void SetInt(string key, int value) => Values[key] = value.ToString();
		public static string GetString(string key) => Values.TryGetValue(key, out string value) ? value : "";
		public static void SetString(string key, string value) => Values[key] = value;
		public static void Save() => File.WriteAllLines(file, Values.Select(pair => pair.Key + "=" + pair.Value));

		public static void DeleteAll()
		{
			Values.Clear();
			Save();
		}
	}

	/// <summary>Goes to the active platform; with none active, each call answers false.</summary>
	public static class Social
	{
		public static SocialPlatforms.ISocialPlatform Active { get; set; }
		public static SocialPlatforms.ILocalUser localUser => Active?.localUser ?? new NoUser();

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (Active == null) callback(false);
			else Active.ReportScore(score, board, callback);
		}

		public static void ShowLeaderboardUI() => Active?.ShowLeaderboardUI();

		class NoUser : SocialPlatforms.ILocalUser
		{
			public void Authenticate(Action<bool> callback) => callback(false);
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowLeaderboardUI();
	}

	public interface ILocalUser
	{
		void Authenticate(Action<bool> callback);
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();

		/// <summary>The start says how a scene is built: there are no scene files.</summary>
		public static void Register(string name, Action build) => builders[name] = build;

		public static void LoadScene(string name)
		{
			EngineLoop.Clear();
			builders[name]();
		}
	}
}

namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text;
		public Color color;
	}

	public class Image : Component
	{
		public Sprite sprite;
	}

	public class Button : Component { }
}

namespace UnityEngine.EventSystems
{
	public class EventSystem
	{
		public static EventSystem current = new EventSystem();

		/// <summary>The start presses buttons by name, so a tap is never over a UI element.</summary>
		public bool IsPointerOverGameObject() => false;
	}
}
