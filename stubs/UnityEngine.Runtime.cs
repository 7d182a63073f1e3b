// Stand-in for the Unity engine's services (UnityEngine): Debug, Time, Input, Screen, Application,
// PlayerPrefs (kept in a file), Resources (read from the game's Resources folder), and the camera,
// physics, rendering and audio components, which keep the values the code sets (no renderer, no sound).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogException(Exception e) { Console.WriteLine("Exception: " + e); }
	}

	public static class Time
	{
		public static float deltaTime { get; private set; }
		public static float time { get; private set; }
		/// <summary>
		/// This stub returns the scaled game time built by Advance, unlike Unity, where
		/// realtimeSinceStartup is wall-clock time and ignores timeScale.
		/// </summary>
		public static float realtimeSinceStartup { get { return time; } }
		public static float timeScale { get; set; } = 1f;
		internal static void Advance(float dt) { deltaTime = dt * timeScale; time += deltaTime; }
		internal static void Reset() { deltaTime = 0; time = 0; timeScale = 1f; }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Escape = 27, Space = 32, Return = 13 }

	public struct Touch
	{
		public int fingerId { get; set; }
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	public static class Input
	{
		static readonly List<Touch> queued = new List<Touch>();
		static readonly HashSet<KeyCode> queuedKeys = new HashSet<KeyCode>();
		static Touch[] current = new Touch[0];
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static bool mouseDown, mouseUp, mouseHeld;

		public static Touch[] touches { get { return current.ToArray(); } }
		public static int touchCount { get { return current.Length; } }
		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// Only button 0 ever reports a press, and only from a tap that began this frame; Unity
		/// reports any mouse button.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// This stub always gives 0 for any axis name, unlike Unity, which reads the configured
		/// input axis.
		/// </summary>
		public static float GetAxis(string axisName) { return 0f; }

		/// <summary>Not a Unity API: a finger taps the screen at p during the next frame (it also presses mouse button 0, as on a phone).</summary>
		public static void Tap(Vector2 p) { queued.Add(new Touch { fingerId = 0, position = p, phase = TouchPhase.Began }); }
		/// <summary>Not a Unity API: a key is down during the next frame.</summary>

		internal static void BeginFrame()
		{
			current = queued.ToArray();
			queued.Clear();
			keys = new HashSet<KeyCode>(queuedKeys);
			queuedKeys.Clear();
			mouseDown = current.Any(t => t.phase == TouchPhase.Began);
			mouseHeld = current.Length > 0;
			mouseUp = false;
			if (current.Length > 0) mousePosition = current[0].position;
		}
		internal static void EndFrame()
		{
			// a tap lifts its finger in the frame after it began
			foreach (Touch t in current.Where(t => t.phase == TouchPhase.Began))
				queued.Add(new Touch { fingerId = t.fingerId, position = t.position, phase = TouchPhase.Ended });
		}
		internal static void Reset() { queued.Clear(); queuedKeys.Clear(); current = new Touch[0]; keys.Clear(); }
	}


	public static class Screen
	{
		/// <summary>
		/// The screen size is fixed at 750x1334 in this stub, unlike Unity, which reports the
		/// actual display.
		/// </summary>
		public static int width { get { return 750; } }
		public static int height { get { return 1334; } }
		public static bool autorotateToLandscapeLeft { get; set; }
		public static bool autorotateToLandscapeRight { get; set; }
	}


	public static class Application
	{
		static string dataFolder;

		/// <summary>Not a Unity API: the one folder that holds PlayerPrefs and the data paths (the setting GAME_DATA_DIR, else ./gamedata).</summary>
		public static string DataFolder
		{
			get { return dataFolder ?? (dataFolder = Path.GetFullPath(Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? "gamedata")); }
			set { dataFolder = value; PlayerPrefs.Reload(); }
		}
		static string Folder(string name) { string p = Path.Combine(DataFolder, name); Directory.CreateDirectory(p); return p; }

		public static string persistentDataPath { get { return Folder("persistent"); } }
		public static string temporaryCachePath { get { return Folder("cache"); } }
		public static string loadedLevelName { get { return EngineLoop.CurrentScene; } }
		/// <summary>Not a Unity API: set by Quit, read by the example to stop.</summary>
		public static bool QuitRequested { get; set; }

		public static void LoadLevel(string name) { EngineLoop.RequestLoad(name, false); }
		public static AsyncOperation LoadLevelAsync(string name) { return EngineLoop.RequestLoad(name, true); }
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); }
		/// <summary>
		/// This stub only logs and sets QuitRequested, so the process keeps running; Unity's Quit
		/// closes the player.
		/// </summary>
		public static void Quit()
		{
			Debug.Log("Application.Quit");
			QuitRequested = true;
		}
	}

	public sealed class PlayerPrefsException : Exception { public PlayerPrefsException(string error) : base(error) { } }

	/// <summary>PlayerPrefs kept as JSON in the data folder's prefs.json.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> values;
		static string FilePath { get { return Path.Combine(Application.DataFolder, "prefs.json"); } }
		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values == null)
				{
					values = File.Exists(FilePath)
						? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(FilePath))
						: new Dictionary<string, JsonElement>();
				}
				return values;
			}
		}
		internal static void Reload() { values = null; }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		/// <summary>
		/// Values reach prefs.json only through Save or DeleteAll here, unlike Unity, which also
		/// writes its prefs to disk when the application quits.
		/// </summary>
		public static void SetInt(string key, int value) { Values[key] = JsonSerializer.SerializeToElement(value); }
		public static void SetString(string key, string value) { Values[key] = JsonSerializer.SerializeToElement(value); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.Number ? e.GetInt32() : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			return Values.TryGetValue(key, out JsonElement e) && e.ValueKind == JsonValueKind.String ? e.GetString() : defaultValue;
		}
		public static void Save()
		{
			Directory.CreateDirectory(Application.DataFolder);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
		}
	}

	/// <summary>Resources: master data (JSON holding its "type") and placeholder images from the game's Resources folder, prefabs the game registers.</summary>
	public static class Resources
	{
		static readonly Dictionary<string, Func<Object>> registered = new Dictionary<string, Func<Object>>();
		static readonly Dictionary<string, Object> loaded = new Dictionary<string, Object>();
		static string root;

		/// <summary>Not a Unity API: the Resources folder (the setting GAME_RESOURCES_DIR, else the Resources folder beside the game's assembly).</summary>
		public static string Root
		{
			get { return root ?? (root = Environment.GetEnvironmentVariable("GAME_RESOURCES_DIR") ?? Path.Combine(AppContext.BaseDirectory, "Resources")); }
			set { root = value; }
		}

		/// <summary>Not a Unity API: the game's setup registers a prefab made by its code under its Resources path.</summary>
		public static void Register(string path, Func<Object> make) { registered[path] = make; loaded.Remove(path); }

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type type)
		{
			string key = registered.ContainsKey(path) ? path : path + "|" + type.Name;
			if (loaded.TryGetValue(key, out Object cached)) return type.IsInstanceOfType(cached) ? cached : null;
			Object result = null;
			if (registered.TryGetValue(path, out Func<Object> make)) result = make();
			else if (File.Exists(Path.Combine(Root, path + ".json"))) result = LoadData(Path.Combine(Root, path + ".json"));
			else if (File.Exists(Path.Combine(Root, path + ".png")))
			{
				if (type == typeof(Texture2D) || type == typeof(Texture)) result = new Texture2D(1, 1) { name = Path.GetFileName(path) };
				else if (type == typeof(Sprite) || type == typeof(Object)) result = Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero, Path.GetFileName(path));
			}
			loaded[key] = result;
			return type.IsInstanceOfType(result) ? result : null;
		}

		public static T[] LoadAll<T>(string path) where T : Object
		{
			string dir = Path.Combine(Root, path);
			if (!Directory.Exists(dir)) return new T[0];
			return Directory.GetFiles(dir).Select(f => Load<T>(Path.Combine(path, Path.GetFileNameWithoutExtension(f)))).Where(o => o != null).ToArray();
		}


		static Object LoadData(string file)
		{
			using JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file));
			string typeName = doc.RootElement.GetProperty("type").GetString();
			Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
			if (type == null) { Debug.LogError("no type " + typeName + " for " + file); return null; }
			var result = (Object)doc.RootElement.Deserialize(type, new JsonSerializerOptions { IncludeFields = true });
			result.name = Path.GetFileNameWithoutExtension(file);
			return result;
		}
	}

	// ------------------------------------------------------------------ assets
	public class Texture : Object
	{
		public int width { get; protected set; }
		public int height { get; protected set; }
	}
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		/// <summary>
		/// ReadPixels, Apply and EncodeToPNG do nothing in this stub, and LoadImage leaves the size
		/// unchanged and returns true for any non-null data; Unity copies, uploads, encodes and
		/// decodes pixels.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		public byte[] EncodeToPNG() { return new byte[0]; }
		public bool LoadImage(byte[] data) { return data != null; }
	}
	public class RenderTexture : Texture
	{
		public static RenderTexture active { get; set; }
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
	}
	public class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Bounds bounds { get { return new Bounds(Vector3.zero, new Vector3(rect.width / 100f, rect.height / 100f, 0)); } }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, texture?.name ?? ""); }
		internal static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, string name) { return new Sprite { texture = texture, rect = rect, name = name }; }
	}
	public class Shader : Object { public static Shader Find(string name) { return new Shader { name = name }; } }
	public class Material : Object
	{
		public Material(Shader shader) { this.shader = shader; }
		/// <summary>
		/// Only the shader and colour are copied in this stub, unlike Unity, which copies all of
		/// the source material's properties.
		/// </summary>
		public Material(Material source) { shader = source.shader; color = source.color; }
		public Shader shader { get; set; }
		public Color color { get; set; } = Color.white;
		public Vector2 mainTextureOffset { get; set; }
		public void SetTextureOffset(string propertyName, Vector2 offset) { mainTextureOffset = offset; }
	}
	public class Font : Object { }
	public class AudioClip : Object { public float length { get; set; } }

	// ------------------------------------------------------------------ components
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		[SerializeField] Material m_Material;
		public Material material { get { return m_Material ?? (m_Material = new Material((Shader)null)); } set { m_Material = value; } }
		/// <summary>
		/// In this stub material and sharedMaterial are the same object, unlike Unity, where
		/// reading material makes a per-renderer copy.
		/// </summary>
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return new[] { material }; } set { if (value.Length > 0) material = value[0]; } }
		public int sortingOrder { get; set; }
		public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class SpriteRenderer : Renderer
	{
		[SerializeField] Sprite m_Sprite;
		[SerializeField] Color m_Color = Color.white;
		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }
		public Color color { get { return m_Color; } set { m_Color = value; } }
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class Skybox : Behaviour { public Material material { get; set; } }

	public class Collider : Component
	{
		[SerializeField] bool m_Enabled = true;
		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
		public virtual Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
	}
	public class BoxCollider : Collider
	{
		[SerializeField] Vector3 m_Size = Vector3.one;
		[SerializeField] Vector3 m_Center;
		public Vector3 size { get { return m_Size; } set { m_Size = value; } }
		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public override Bounds bounds { get { return new Bounds(transform.TransformPoint(m_Center), Vector3.Scale(transform.lossyScale, m_Size)); } }
	}
	public class Rigidbody : Component
	{
		public bool isKinematic { get; set; }
		public bool useGravity { get; set; } = true;
		public Vector3 velocity { get; set; }
		public void AddExplosionForce(float force, Vector3 position, float radius) { AddExplosionForce(force, position, radius, 0f); }
		/// <summary>
		/// This stub sets the velocity directly from the direction, ignoring radius, upwards,
		/// distance and mass, unlike Unity, which applies a force that falls off with distance.
		/// </summary>
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwards) { velocity += (transform.position - position).normalized * force; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Vector3 point { get; set; }
		public float distance { get; set; }
	}

	public static class Physics
	{
		static IEnumerable<Collider> Colliders()
		{
			return Object.FindObjectsOfType<Collider>().Where(c => c.enabled);
		}
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance) { return Raycast(new Ray(origin, direction), out hit, maxDistance); }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = default(RaycastHit);
			float best = float.PositiveInfinity;
			foreach (Collider c in Colliders())
			{
				// Hits are tested against axis-aligned bounds from position and scale, which
				// ignore rotation, unlike Unity, which tests each collider's real shape.
				if (c.bounds.IntersectRay(ray, out float d) && d < best && d <= maxDistance)
				{
					best = d;
					hit = new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) };
				}
			}
			return hit.collider != null;
		}
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Colliders().Where(c => Vector3.Distance(c.bounds.center, position) <= radius + c.bounds.extents.magnitude).ToArray();
		}
	}


	/// <summary>A camera looking along its forward axis; orthographic or perspective, over the 750x1334 screen.</summary>
	public class Camera : Behaviour
	{
		[SerializeField] bool m_Orthographic = true;
		[SerializeField] float m_OrthographicSize = 6.67f;
		[SerializeField] float m_FieldOfView = 60f;
		public bool orthographic { get { return m_Orthographic; } set { m_Orthographic = value; } }
		public float orthographicSize { get { return m_OrthographicSize; } set { m_OrthographicSize = value; } }
		public float fieldOfView { get { return m_FieldOfView; } set { m_FieldOfView = value; } }
		public RenderTexture targetTexture { get; set; }
		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public static Camera main
		{
			get
			{
				Camera[] all = FindObjectsOfType<Camera>().Where(c => c.enabled).ToArray();
				// When no enabled camera is tagged MainCamera, this stub falls back to any enabled
				// camera, unlike Unity, which returns null.
				return all.FirstOrDefault(c => c.CompareTag("MainCamera")) ?? all.FirstOrDefault();
			}
		}

		float HalfHeightAt(float depthAlong) { return orthographic ? orthographicSize : depthAlong * (float)Math.Tan(fieldOfView * Math.PI / 360); }

		public Ray ScreenPointToRay(Vector3 p)
		{
			float nx = p.x / Screen.width * 2 - 1, ny = p.y / Screen.height * 2 - 1;
			Quaternion r = transform.rotation;
			if (orthographic)
			{
				Vector3 origin = transform.position + r * new Vector3(nx * orthographicSize * aspect, ny * orthographicSize, 0);
				return new Ray(origin, r * Vector3.forward);
			}
			float h = HalfHeightAt(1f);
			return new Ray(transform.position, r * new Vector3(nx * h * aspect, ny * h, 1f));
		}

		public Vector3 WorldToScreenPoint(Vector3 world)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (world - transform.position);
			float h = HalfHeightAt(local.z);
			if (h <= 0) h = 1e-5f;
			return new Vector3((local.x / (h * aspect) + 1) / 2 * Screen.width, (local.y / h + 1) / 2 * Screen.height, local.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Ray ray = ScreenPointToRay(p);
			float along = p.z / Vector3.Dot(ray.direction, transform.rotation * Vector3.forward);
			return ray.GetPoint(orthographic ? p.z : along);
		}
		public void Render() { }
	}


	public class ParticleSystem : Component
	{
		public float startSize { get; set; } = 1f;
		public float startSpeed { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public float gravityModifier { get; set; }
		public void Play() { }
		public void Stop() { }
	}
	public class Animator : Behaviour
	{
		public void Play(string stateName) { }
		public float speed { get; set; } = 1f;
	}
	public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }
	public class NavMeshObstacle : Behaviour { public Vector3 size { get; set; } = Vector3.one; }
	public class NavMeshAgent : Behaviour
	{
		public NavMeshPathStatus pathStatus { get { return NavMeshPathStatus.PathComplete; } }
		public float speed { get; set; }
		public Vector3 destination { get; set; }
		/// <summary>
		/// This stub only stores the target and reports success, and pathStatus is always
		/// PathComplete; Unity plans a path and moves the agent.
		/// </summary>
		public bool SetDestination(Vector3 target) { destination = target; return true; }
		public void Stop() { }
		public void Resume() { }
	}

	public class MissingReferenceException : Exception { public MissingReferenceException(string message) : base(message) { } }

	/// <summary>Android's Java bridge: there is no Java here; calls log and answer nothing.</summary>
	public class AndroidJavaObject
	{
		public AndroidJavaObject(string className, params object[] args) { Debug.Log("AndroidJavaObject " + className + ": no Java here"); }
		public void Call(string methodName, params object[] args) { }
		public T Call<T>(string methodName, params object[] args) { return default(T); }
		public T GetStatic<T>(string fieldName) { return default(T); }
		public T CallStatic<T>(string methodName, params object[] args) { return default(T); }
		public void Dispose() { }
	}
	public class AndroidJavaClass : AndroidJavaObject { public AndroidJavaClass(string className) : base(className) { } }

	public class WWW : IDisposable
	{
		/// <summary>
		/// Every request fails at once in this stub: isDone is true, error is "no network", text is
		/// empty and texture is null.
		/// </summary>
		public WWW(string url) { this.url = url; error = "no network"; }
		public string url { get; private set; }
		public string error { get; private set; }
		public string text { get { return ""; } }
		public bool isDone { get { return true; } }
		public Texture2D texture { get { return null; } }
		public void Dispose() { }
	}
}
