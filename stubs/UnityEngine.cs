// Stand-in for the Unity engine (UnityEngine), which cannot run here: objects, components, the
// frame loop, messages, scenes, camera, raycasts and triggers, with only the members the game and
// its host call. It renders nothing, plays no sound and applies no physics forces. Engine at the
// bottom is the host's side: scene builders, prefabs, frames, pause and quit, keys and reset.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum KeyCode { Escape }
	public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }

	public class HideInInspector : Attribute { }

	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	public class Object
	{
		internal bool destroyed;
		private string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		/// <summary>A destroyed object compares equal to null.</summary>
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			return (aNull || bNull) ? aNull && bNull : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0); }
		public static void Destroy(Object obj, float t)
		{
			if(!ReferenceEquals(obj, null))
				Engine.doomed.Add(new KeyValuePair<Object, double>(obj, Engine.now + t));
		}

		public static void DontDestroyOnLoad(Object obj)
		{
			(obj as GameObject ?? ((Component)obj).gameObject).kept = true;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// This copies each public non-readonly field by reference, except that references into
			// the copied hierarchy point to the copies. Unity instead copies serialized fields,
			// including private ones marked SerializeField, and gives the copy its own arrays and
			// lists.
			return Engine.Instantiate(original, position, rotation);
		}

		public static Object FindObjectOfType(Type type)
		{
			return Engine.Objects.SelectMany(go => go.components).FirstOrDefault(c => type.IsInstanceOfType(c));
		}
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelf = true, isPrefab, kept;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = (Transform)AddComponent(typeof(Transform));
		}

		/// <summary>An inactive object takes its children out of updates, Find, raycasts and triggers.</summary>
		public bool active { get { return activeSelf; } set { Engine.SetActive(this, value); } }

		internal bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal bool live { get { return !destroyed && !isPrefab && activeInHierarchy; } }

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }

		public T GetComponent<T>() where T : class
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public Component GetComponent(Type type)
		{
			return components.FirstOrDefault(c => type.IsInstanceOfType(c));
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if(c is MonoBehaviour)
				Engine.Added((MonoBehaviour)c);
			return c;
		}

		public void SendMessage(string methodName, SendMessageOptions options)
		{
			Engine.Deliver(new[] { this }, methodName, null, false, options);
		}

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			Engine.Deliver(new[] { this }, methodName, value, true, options);
		}

		public void SendMessageUpwards(string methodName, SendMessageOptions options)
		{
			Engine.Deliver(Ancestry(), methodName, null, false, options);
		}

		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			Engine.Deliver(Ancestry(), methodName, value, true, options);
		}

		private IEnumerable<GameObject> Ancestry()
		{
			for(Transform t = transform; t != null; t = t.parent)
				yield return t.gameObject;
		}

		public static GameObject Find(string name)
		{
			return Engine.Objects.FirstOrDefault(go => go.name == name);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObject.GetComponent(type); }
	}

	public class Behaviour : Component { }

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public void StartCoroutine(IEnumerator routine)
		{
			Engine.StartCoroutine(this, routine);
		}
	}

	/// <summary>World position is the parent's position plus the local one; parent rotation and
	/// scale are not applied.</summary>
	public class Transform : Component, IEnumerable
	{
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion rotation { get; set; }
		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				Vector3 world = position;
				if(parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if(value != null)
					value.children.Add(this);
				position = world;
			}
		}

		/// <summary>
		/// Only direct children match, by exact name; Unity's Transform.Find also follows paths
		/// such as a/b.
		/// </summary>
		public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }
		public Transform FindChild(string name) { return Find(name); }
		public void Rotate(Vector3 eulers) { rotation = Quaternion.Euler(rotation.eulerAngles + eulers); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}

	/// <summary>Orthographic camera over a 960×640 px screen, origin at the bottom left.</summary>
	public class Camera : Behaviour
	{
		public const float pixelWidth = 960, pixelHeight = 640;
		public float orthographicSize = 10;

		public static Camera main
		{
			get { return Engine.Objects.Where(go => go.tag == "MainCamera").Select(go => go.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}

		private float PixelsPerUnit { get { return pixelHeight / (2 * orthographicSize); } }

		/// <summary>z is the distance from the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (p.x - pixelWidth / 2) / PixelsPerUnit, c.y + (p.y - pixelHeight / 2) / PixelsPerUnit, c.z + p.z);
		}

		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			return ScreenToWorldPoint(new Vector3(p.x * pixelWidth, p.y * pixelHeight, p.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) * PixelsPerUnit + pixelWidth / 2, (p.y - c.y) * PixelsPerUnit + pixelHeight / 2, p.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(p.x, p.y, 0)));
		}
	}

	/// <summary>A box of size around the object's position.</summary>
	public class Collider : Component
	{
		public Vector3 size = new Vector3(1, 1, 1);
		public bool isTrigger;

		/// <summary>
		/// Unity's Collider base class has no size. Here every collider is an axis-aligned box in x
		/// and y, with z, rotation and scale ignored.
		/// </summary>
		internal bool Holds(float x, float y)
		{
			Vector3 p = transform.position;
			return Math.Abs(x - p.x) <= size.x / 2 && Math.Abs(y - p.y) <= size.y / 2;
		}

		internal bool Overlaps(Collider o)
		{
			Vector3 p = transform.position, q = o.transform.position;
			return Math.Abs(p.x - q.x) < (size.x + o.size.x) / 2 && Math.Abs(p.y - q.y) < (size.y + o.size.y) / 2;
		}
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
	}

	public class HingeJoint : Component
	{
		public Rigidbody connectedBody;
		public Vector3 anchor;
		public Vector3 axis;
	}

	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		public Material material;
	}

	public class MeshRenderer : Renderer { }

	public class LineRenderer : Renderer
	{
		/// <summary>
		/// Holds exactly two positions, unlike Unity's LineRenderer, whose point count is set
		/// separately.
		/// </summary>
		private readonly Vector3[] points = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { points[index] = position; }
		public Vector3 GetPosition(int index) { return points[index]; }
	}

	public class TextMesh : Component
	{
		public string text;
	}

	public class AudioClip : Object
	{
		public float length;
	}

	public class AudioSource : Component
	{
		public AudioClip clip;
		public float volume = 1, pitch = 1;
		public bool loop;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true once set and nothing stops it, unlike Unity, where a clip that is
		/// not looping stops at its end.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	public class ParticleEmitter : Component
	{
		public float simulatedTime { get; private set; }
		/// <summary>
		/// Only adds to simulatedTime; no particles exist.
		/// </summary>
		public void Simulate(float seconds) { simulatedTime += seconds; }
	}

	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>Reads Resources/&lt;path&gt;.* beside the program.</summary>
		public static Object Load(string path, Type type)
		{
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
			// Always builds a TextAsset from the first matching file, whatever type is asked for,
			// unlike Unity, which returns an asset of the requested type. No match gives null, as
			// in Unity.
			return file == null ? null : new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
		}
	}

	public static class Application
	{
		private static string dataPath;

		/// <summary>Set by the host; created on demand.</summary>
		public static string persistentDataPath
		{
			// Unity's property is read-only and fixed by the platform; here the host sets it and
			// each read creates the folder.
			get { Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; }
		}

		/// <summary>
		/// Always LinuxPlayer, whatever machine runs it.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static string loadedLevelName { get; internal set; }
		/// <summary>
		/// Only logs the URL; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

		/// <summary>Takes effect at the end of the frame.</summary>
		public static void LoadLevel(string name) { Engine.levelToLoad = name; }
	}

	/// <summary>Kept in a file in persistentDataPath, written on every change.</summary>
	public static class PlayerPrefs
	{
		internal static Dictionary<string, string> values;

		private static string FilePath { get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); } }

		private static Dictionary<string, string> Values
		{
			get
			{
				if(values == null)
					values = File.Exists(FilePath) ? File.ReadAllLines(FilePath).Select(l => l.Split(new[] { '=' }, 2)).ToDictionary(p => p[0], p => p[1]) : new Dictionary<string, string>();
				return values;
			}
		}

		public static int GetInt(string key, int defaultValue) { return Values.ContainsKey(key) ? int.Parse(Values[key]) : defaultValue; }
		public static string GetString(string key, string defaultValue) { return Values.ContainsKey(key) ? Values[key] : defaultValue; }
		public static void SetInt(string key, int value) { SetString(key, value.ToString()); }

		/// <summary>
		/// Only Save writes the file. Unity also writes prefs when the application quits, which
		/// Engine.Quit does not do.
		/// </summary>
		public static void SetString(string key, string value) { Values[key] = value; }

		/// <summary>Writes the prefs to the file.</summary>
		public static void Save() { File.WriteAllLines(FilePath, Values.Select(p => p.Key + "=" + p.Value)); }
	}

	public static class Input
	{
		/// <summary>True for one frame after the host releases the key.</summary>
		public static bool GetKeyUp(KeyCode key) { return Engine.keysUp.Contains(key); }
	}

	public static class Time
	{
		/// <summary>
		/// A fixed 1/30 s, whereas Unity reports each frame's real duration.
		/// </summary>
		public static float deltaTime { get { return Engine.deltaTime; } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public Vector3 point;
	}

	public static class Physics
	{
		/// <summary>Hits the live colliders on the mask's layers whose box holds the ray's x,y.</summary>
		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			// Only the ray's origin counts: the distance and direction are ignored, unlike Unity,
			// which casts along the ray.
			return Engine.Colliders()
				.Where(c => (layerMask & (1 << c.gameObject.layer)) != 0 && c.Holds(ray.origin.x, ray.origin.y))
				.Select(c => new RaycastHit { collider = c, point = new Vector3(ray.origin.x, ray.origin.y, c.transform.position.z) })
				.ToArray();
		}
	}

	public static class Gizmos
	{
		public static Color color { get; set; }
		/// <summary>
		/// Draws nothing, unlike Unity, which draws these in the editor.
		/// </summary>
		public static void DrawLine(Vector3 from, Vector3 to) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawSphere(Vector3 center, float radius) { }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		/// <summary>
		/// Warnings and errors print exactly like Log.
		/// </summary>
		public static void LogWarning(object message) { Console.WriteLine(message); }
		public static void LogError(object message) { Console.WriteLine(message); }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	/// <summary>The host's side of the engine: scene builders, prefabs, frames, application events,
	/// keys and reset.</summary>
	public static class Engine
	{
		internal const float deltaTime = 1f / 30;

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
		internal static string levelToLoad;
		internal static double now;

		private class Routine
		{
			public MonoBehaviour owner;
			public IEnumerator steps;
			public double resumeAt;
			public int resumeFrame;
		}

		private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		private static readonly List<MonoBehaviour> toWake = new List<MonoBehaviour>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static HashSet<KeyCode> keysReleased = new HashSet<KeyCode>();
		private static HashSet<Tuple<Collider, Collider>> touching = new HashSet<Tuple<Collider, Collider>>();
		private static int frame, suspended;

		/// <summary>The live objects: not destroyed, not prefabs, active with their parents.</summary>
		public static IEnumerable<GameObject> Objects { get { return objects.Where(go => go.live).ToList(); } }

		/// <summary>The builder creates the scene's objects when Application.LoadLevel(name) takes effect.</summary>
		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }

		/// <summary>A prefab and its children are never live.</summary>
		public static void MarkPrefab(GameObject prefab)
		{
			prefab.isPrefab = true;
			foreach(Transform child in prefab.transform)
				MarkPrefab(child.gameObject);
		}

		public static void ReleaseKey(KeyCode key) { keysReleased.Add(key); }

		public static void Run(float seconds)
		{
			for(int i = 0; i < Math.Round(seconds / deltaTime); i++)
				Step();
		}

		public static void Pause(bool paused) { Broadcast("OnApplicationPause", paused, true); }
		public static void Quit() { Broadcast("OnApplicationQuit", null, false); }

		public static void Step()
		{
			frame++;
			now += deltaTime;
			keysUp = keysReleased;
			keysReleased = new HashSet<KeyCode>();

			foreach(MonoBehaviour mb in behaviours.ToList())
			{
				if(!mb.started && mb.awoken && IsLive(mb))
				{
					mb.started = true;
					Call(mb, "Start", null, false);
				}
			}
			Broadcast("Update", null, false);
			RunRoutines();
			Triggers();
			Broadcast("LateUpdate", null, false);
			EndOfFrame();
			keysUp.Clear();
		}

		/// <summary>Destroys every object and forgets time, keys and prefs; scene builders stay.</summary>
		public static void Reset()
		{
			foreach(GameObject go in objects.Where(go => go.transform.parent == null).ToList())
				DoDestroy(go);
			objects.Clear();
			behaviours.Clear();
			toWake.Clear();
			routines.Clear();
			doomed.Clear();
			touching.Clear();
			keysReleased.Clear();
			levelToLoad = null;
			PlayerPrefs.values = null;
			now = frame = suspended = 0;
		}

		internal static bool IsLive(MonoBehaviour mb) { return !mb.destroyed && mb.gameObject.live; }

		internal static void Added(MonoBehaviour mb)
		{
			behaviours.Add(mb);
			if(suspended > 0)
				toWake.Add(mb);
			else
				Enable(mb);
		}

		private static void Enable(MonoBehaviour mb)
		{
			if(!IsLive(mb))
				return;
			if(!mb.awoken)
			{
				mb.awoken = true;
				Call(mb, "Awake", null, false);
			}
			Call(mb, "OnEnable", null, false);
		}

		private static void WakeAll()
		{
			List<MonoBehaviour> list = toWake.ToList();
			toWake.Clear();
			foreach(MonoBehaviour mb in list)
				Enable(mb);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			List<GameObject> tree = new List<GameObject>();
			Collect(go, tree);
			List<bool> wasLive = tree.Select(o => o.live).ToList();
			go.activeSelf = value;
			if(suspended > 0)
				return;
			for(int i = 0; i < tree.Count; i++)
			{
				if(tree[i].live == wasLive[i])
					continue;
				foreach(MonoBehaviour mb in tree[i].components.OfType<MonoBehaviour>().ToList())
				{
					if(tree[i].live)
						Enable(mb);
					else if(mb.awoken)
						Call(mb, "OnDisable", null, false);
				}
			}
		}

		private static void Collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach(Transform child in go.transform)
				Collect(child.gameObject, list);
		}

		/// <summary>Copies the hierarchy: new components with their public serialized fields, references
		/// inside the copied hierarchy pointing to the copies; Awake and OnEnable at once.</summary>
		internal static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> copies = new Dictionary<Object, Object>();
			suspended++;
			GameObject copy = Copy(source, null, copies);
			copy.name = source.name + "(Clone)";
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			foreach(KeyValuePair<Object, Object> pair in copies.Where(p => p.Key is Component && !(p.Key is Transform)))
			{
				foreach(FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
				{
					if(f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
						continue;
					object value = f.GetValue(pair.Key);
					Object copied;
					if(value is Object && copies.TryGetValue((Object)value, out copied))
						value = copied;
					f.SetValue(pair.Value, value);
				}
			}
			suspended--;
			WakeAll();
			return copies[original];
		}

		private static GameObject Copy(GameObject source, Transform parent, Dictionary<Object, Object> copies)
		{
			GameObject go = new GameObject(source.name) { tag = source.tag, layer = source.layer, activeSelf = source.activeSelf };
			copies[source] = go;
			copies[source.transform] = go.transform;
			go.transform.parent = parent;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.rotation = source.transform.rotation;
			go.transform.localScale = source.transform.localScale;
			foreach(Component c in source.components.Where(c => !(c is Transform)))
				copies[c] = go.AddComponent(c.GetType());
			foreach(Transform child in source.transform)
				Copy(child.gameObject, go.transform, copies);
			return go;
		}

		internal static IEnumerable<Collider> Colliders()
		{
			return Objects.SelectMany(go => go.components.OfType<Collider>()).ToList();
		}

		/// <summary>Calls every MonoBehaviour of the objects that has the method, with one matching
		/// parameter or none; a method returning IEnumerator runs as a coroutine.</summary>
		internal static void Deliver(IEnumerable<GameObject> targets, string methodName, object value, bool hasValue, SendMessageOptions options)
		{
			bool received = false;
			foreach(GameObject go in targets.ToList())
				foreach(MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToList())
					received |= Call(mb, methodName, value, hasValue);
			if(!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		private static void Broadcast(string methodName, object value, bool hasValue)
		{
			foreach(MonoBehaviour mb in behaviours.ToList())
				if(IsLive(mb) && (mb.started || methodName.StartsWith("OnApplication")))
					Call(mb, methodName, value, hasValue);
		}

		private static bool Call(MonoBehaviour mb, string methodName, object value, bool hasValue)
		{
			if(mb.destroyed)
				return false;
			MethodInfo method = null;
			for(Type t = mb.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				method = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.FirstOrDefault(m => m.Name == methodName && (m.GetParameters().Length == 0
						|| (hasValue && m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.IsInstanceOfType(value))));
			}
			if(method == null)
				return false;
			try
			{
				object result = method.Invoke(mb, method.GetParameters().Length == 0 ? null : new[] { value });
				if(result is IEnumerator)
					StartCoroutine(mb, (IEnumerator)result);
			}
			catch(TargetInvocationException ex)
			{
				Debug.LogError(ex.InnerException);
			}
			return true;
		}

		internal static void StartCoroutine(MonoBehaviour owner, IEnumerator steps)
		{
			Routine r = new Routine { owner = owner, steps = steps };
			if(Advance(r))
				routines.Add(r);
		}

		private static bool Advance(Routine r)
		{
			if(!r.steps.MoveNext())
				return false;
			WaitForSeconds wait = r.steps.Current as WaitForSeconds;
			r.resumeAt = now + (wait == null ? 0 : wait.seconds);
			r.resumeFrame = frame + 1;
			return true;
		}

		private static void RunRoutines()
		{
			foreach(Routine r in routines.ToList())
			{
				if(r.owner.destroyed)
					routines.Remove(r);
				else if(IsLive(r.owner) && frame >= r.resumeFrame && now >= r.resumeAt - 1e-4 && !Advance(r))
					routines.Remove(r);
			}
		}

		/// <summary>Overlapping live colliders where one is a trigger and one has a Rigidbody.</summary>
		private static void Triggers()
		{
			List<Collider> all = Colliders().ToList();
			HashSet<Tuple<Collider, Collider>> current = new HashSet<Tuple<Collider, Collider>>();
			for(int i = 0; i < all.Count; i++)
				for(int j = i + 1; j < all.Count; j++)
					if((all[i].isTrigger || all[j].isTrigger) && (all[i].rigidbody != null || all[j].rigidbody != null) && all[i].Overlaps(all[j]))
						current.Add(Tuple.Create(all[i], all[j]));
			foreach(Tuple<Collider, Collider> pair in current)
			{
				if(!touching.Contains(pair))
					TriggerMessage(pair, "OnTriggerEnter");
				TriggerMessage(pair, "OnTriggerStay");
			}
			foreach(Tuple<Collider, Collider> pair in touching.Where(p => !current.Contains(p) && p.Item1 && p.Item2))
				TriggerMessage(pair, "OnTriggerExit");
			touching = current;
		}

		private static void TriggerMessage(Tuple<Collider, Collider> pair, string methodName)
		{
			pair.Item1.gameObject.SendMessage(methodName, pair.Item2, SendMessageOptions.DontRequireReceiver);
			pair.Item2.gameObject.SendMessage(methodName, pair.Item1, SendMessageOptions.DontRequireReceiver);
		}

		/// <summary>Due destroys, then the level load: every object not kept goes, then the scene's
		/// builder runs and its objects get Awake and OnEnable.</summary>
		private static void EndOfFrame()
		{
			DestroyDue();
			if(levelToLoad == null)
				return;
			string name = levelToLoad;
			levelToLoad = null;
			foreach(GameObject go in objects.Where(go => go.transform.parent == null && !go.kept).ToList())
				DoDestroy(go);
			if(!scenes.ContainsKey(name))
			{
				Debug.LogError("Level '" + name + "' could not be loaded");
				return;
			}
			Application.loadedLevelName = name;
			suspended++;
			scenes[name]();
			suspended--;
			WakeAll();
			DestroyDue();
		}

		private static void DestroyDue()
		{
			KeyValuePair<Object, double> due;
			while((due = doomed.FirstOrDefault(d => d.Value <= now + 1e-4)).Key is Object)
			{
				doomed.Remove(due);
				DoDestroy(due.Key);
			}
		}

		/// <summary>OnDisable then OnDestroy; a GameObject goes with its children.</summary>
		private static void DoDestroy(Object o)
		{
			if(o.destroyed)
				return;
			GameObject go = o as GameObject;
			Component c = o as Component;
			MonoBehaviour mb = o as MonoBehaviour;
			if(go != null)
			{
				foreach(Transform child in go.transform)
					DoDestroy(child.gameObject);
				foreach(Component each in go.components.ToList())
					DoDestroy(each);
				go.transform.parent = null;
				objects.Remove(go);
			}
			else if(mb != null)
			{
				if(IsLive(mb) && mb.awoken)
					Call(mb, "OnDisable", null, false);
				if(mb.awoken)
					Call(mb, "OnDestroy", null, false);
				behaviours.Remove(mb);
			}
			if(c != null)
				c.gameObject.components.Remove(c);
			o.destroyed = true;
		}
	}
}
