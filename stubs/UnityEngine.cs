// Stand-in for the Unity engine (namespaces UnityEngine and UnityEngine.UI): Unity is not on these machines and
// is not rebuilt. It holds only the members that the game's scripts, the example and the tests call: objects and
// behaviours with Unity's life cycle and messages by name, frames, coroutines, input, raycasts on screen
// rectangles, PlayerPrefs in memory and WWW reading a local folder. Nothing is rendered: what a device would show
// or do outside the game (browser, store, sound, Java side) is printed.
using System;
using System.Buffers.Binary;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class Object
	{
		public string name;

		public static void DontDestroyOnLoad(Object target)
		{
			((GameObject)target).kept = true;
		}

		public static T FindObjectOfType<T>()
		{
			return GameObject.Active<T>().FirstOrDefault();
		}

		// Called on textures and sprites made at run time: nothing native is held here, so there is nothing to free.
		public static void Destroy(Object obj)
		{
		}
	}

	public class GameObject : Object
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal List<Component> components = new List<Component>();
		internal bool kept;

		public Transform transform { get; private set; }
		public bool activeSelf { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform { gameObject = this };
			scene.Add(this);
		}

		// fields: what the scene file sets on the component before its Awake.
		public T AddComponent<T>(Action<T> fields = null) where T : Component
		{
			T component = Activator.CreateInstance<T>();
			component.gameObject = this;
			if (fields != null)
				fields(component);
			component.Send("Awake");
			// Listed after Awake, so an Awake that deactivates the object sends no OnDisable to it.
			components.Add(component);
			if (activeSelf)
				component.Send("OnEnable");
			return component;
		}

		public T GetComponent<T>()
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value)
				return;
			activeSelf = value;
			SendMessage(value ? "OnEnable" : "OnDisable");
		}

		public void SendMessage(string methodName)
		{
			foreach (Component component in components.ToArray())
				component.Send(methodName);
		}

		public static GameObject Find(string name)
		{
			return scene.FirstOrDefault(o => o.activeSelf && o.name == name);
		}

		internal static IEnumerable<T> Active<T>()
		{
			return scene.Where(o => o.activeSelf).SelectMany(o => o.components).OfType<T>();
		}

		internal void End()
		{
			SetActive(false);
			scene.Remove(this);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>()
		{
			return gameObject.GetComponent<T>();
		}

		// Unity finds a message by its name, private methods too.
		internal void Send(string methodName)
		{
			MethodInfo method = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (method != null)
				method.Invoke(this, null);
		}
	}

	public class Behaviour : Component
	{
		internal bool started;
	}

	public class MonoBehaviour : Behaviour
	{
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				Engine.coroutines.Add(Tuple.Create(this, routine));
		}
	}

	public class Transform : Component
	{
		public Vector3 position;
	}

	/// <summary>
	/// The host's side of the engine: one call runs one frame, another ends the whole scene.
	/// </summary>
	public static class Engine
	{
		internal static List<Tuple<MonoBehaviour, IEnumerator>> coroutines = new List<Tuple<MonoBehaviour, IEnumerator>>();

		public static void Frame(float step)
		{
			Time.deltaTime = step * Time.timeScale;
			// Coroutines started in this frame wait for the next one.
			Tuple<MonoBehaviour, IEnumerator>[] running = coroutines.ToArray();
			Behaviour[] behaviours = GameObject.Active<Behaviour>().ToArray();
			foreach (Behaviour behaviour in behaviours)
			{
				if (behaviour.gameObject.activeSelf && !behaviour.started)
				{
					behaviour.started = true;
					behaviour.Send("Start");
				}
			}
			foreach (Behaviour behaviour in behaviours)
			{
				if (behaviour.gameObject.activeSelf && behaviour.started)
					behaviour.Send("Update");
			}
			// A coroutine stops with its object, as in Unity.
			foreach (Tuple<MonoBehaviour, IEnumerator> coroutine in running)
			{
				if (!coroutine.Item1.gameObject.activeSelf || !coroutine.Item2.MoveNext())
					coroutines.Remove(coroutine);
			}
			Input.released.Clear();
		}

		public static void Clear()
		{
			foreach (GameObject o in GameObject.scene.ToArray())
				o.End();
			coroutines.Clear();
			Input.held.Clear();
			Input.keys.Clear();
			Time.timeScale = 1;
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Input
	{
		internal static HashSet<int> held = new HashSet<int>();
		internal static HashSet<int> released = new HashSet<int>();
		internal static HashSet<KeyCode> keys = new HashSet<KeyCode>();

		public static Vector3 mousePosition { get; set; }

		public static bool GetMouseButton(int button)
		{
			return held.Contains(button);
		}

		public static bool GetMouseButtonUp(int button)
		{
			return released.Contains(button);
		}

		public static bool GetKey(KeyCode key)
		{
			return keys.Contains(key);
		}

		// The host presses or releases between frames; a release shows in the next frame only.
		public static void SetMouseButton(int button, bool down)
		{
			if (down)
				held.Add(button);
			else if (held.Remove(button))
				released.Add(button);
		}

		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
				keys.Add(key);
			else
				keys.Remove(key);
		}
	}

	public enum KeyCode { Escape }

	public enum RuntimePlatform { Android }

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static string loadedLevelName { get; private set; }

		public static void LoadLevel(string name)
		{
			foreach (GameObject o in GameObject.scene.ToArray())
			{
				if (!o.kept)
					o.End();
			}
			loadedLevelName = name;
			Console.WriteLine("Level loaded: " + name);
		}

		public static void OpenURL(string url)
		{
			Console.WriteLine("Open URL: " + url);
		}

		public static void Quit()
		{
			Console.WriteLine("Application quit");
		}
	}

	public static class Screen
	{
		public static int width = 800;
		public static int height = 480;
		public static int sleepTimeout;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Mathf
	{
		public static float Max(float a, float b)
		{
			return Math.Max(a, b);
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Console.WriteLine(message);
		}

		public static void LogWarning(object message)
		{
			Console.WriteLine("Warning: " + message);
		}
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();

		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}

		public static int GetInt(string key)
		{
			object value;
			return values.TryGetValue(key, out value) && value is int ? (int)value : 0;
		}

		public static void SetString(string key, string value)
		{
			values[key] = value;
		}

		public static string GetString(string key)
		{
			object value;
			return values.TryGetValue(key, out value) && value is string ? (string)value : "";
		}

		public static void Save()
		{
		}

		public static void DeleteAll()
		{
			values.Clear();
		}
	}

	public struct Vector2
	{
		public float x, y;

		public Vector2(float x, float y)
		{
			this.x = x;
			this.y = y;
		}
	}

	public struct Vector3
	{
		public float x, y, z;

		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
	}

	public struct Rect
	{
		public float x, y, width, height;

		public Rect(float x, float y, float width, float height)
		{
			this.x = x;
			this.y = y;
			this.width = width;
			this.height = height;
		}

		internal bool Holds(Vector3 point)
		{
			return point.x >= x && point.x < x + width && point.y >= y && point.y < y + height;
		}
	}

	public class Camera : Behaviour
	{
		public Rect rect;

		// Unity's main camera is the one tagged MainCamera; here, the one named as Unity names it.
		public static Camera main
		{
			get
			{
				GameObject o = GameObject.Find("Main Camera");
				return o == null ? null : o.GetComponent<Camera>();
			}
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray { origin = position };
		}
	}

	public struct Ray
	{
		public Vector3 origin;
	}

	public struct RaycastHit
	{
		public Collider collider { get; internal set; }
	}

	public class Collider : Component
	{
		// Where the collider shows on the screen, set by the scene.
		public Rect screenRect;
	}

	public static class Physics
	{
		public static bool Raycast(Ray ray, out RaycastHit hit)
		{
			hit = new RaycastHit { collider = GameObject.Active<Collider>().FirstOrDefault(c => c.screenRect.Holds(ray.origin)) };
			return hit.collider != null;
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource : Behaviour
	{
		public void PlayOneShot(AudioClip clip)
		{
			Console.WriteLine("Sound: " + clip.name);
		}
	}

	public class Texture2D : Object
	{
		public int width, height;

		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
		}
	}

	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture };
		}
	}

	/// <summary>
	/// Reads the file that the URL names, &lt;root&gt;/&lt;host&gt;/&lt;path&gt;, where root is the folder that WWW_ROOT
	/// names, else the www folder beside the program. It is done when constructed.
	/// </summary>
	public class WWW
	{
		readonly string url;
		readonly byte[] bytes;

		public string text { get; private set; }
		public string error { get; private set; }

		public WWW(string url)
		{
			this.url = url;
			text = "";
			string root = Environment.GetEnvironmentVariable("WWW_ROOT") ?? Path.Combine(AppContext.BaseDirectory, "www");
			Uri uri;
			if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || uri.Host == "")
			{
				error = "unusable URL: " + url;
				return;
			}
			string path = Path.Combine(root, uri.Host, uri.AbsolutePath.TrimStart('/'));
			if (!File.Exists(path))
			{
				error = "404 Not Found: " + url;
				return;
			}
			bytes = File.ReadAllBytes(path);
			text = Encoding.UTF8.GetString(bytes);
		}

		// The texture takes the PNG's width and height (from its header) and the URL as its name.
		public void LoadImageIntoTexture(Texture2D texture)
		{
			if (bytes == null || bytes.Length < 24 || Encoding.ASCII.GetString(bytes, 1, 3) != "PNG")
				return;
			texture.width = BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(16));
			texture.height = BinaryPrimitives.ReadInt32BigEndian(bytes.AsSpan(20));
			texture.name = url;
		}
	}

	/// <summary>
	/// The device's Java side is not here: each call prints its class, method and arguments.
	/// </summary>
	public class AndroidJavaObject
	{
		protected readonly string className;

		public AndroidJavaObject(string className)
		{
			this.className = className;
		}

		public void Call(string methodName, params object[] args)
		{
			Console.WriteLine("Java call: " + className + "." + methodName + "(" + string.Join(", ", args.Select(a => "\"" + a + "\"")) + ")");
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className)
		{
		}

		public T CallStatic<T>(string methodName, params object[] args)
		{
			Call(methodName, args);
			return (T)(object)new AndroidJavaObject(className);
		}
	}
}

namespace UnityEngine.UI
{
	public class Image : Behaviour
	{
		public Sprite overrideSprite;
	}

	public class Text : Behaviour
	{
		public string text;
	}
}
