// Stand-in for the Unity 4 engine (UnityEngine.dll), which can't be had here. It is a plain,
// single-process simulation of what the game's scripts rely on: objects and components with
// Unity's lifecycle messages, frames at a fixed step, coroutines, scene loading through builders
// that the host registers, a flat camera projection with box ray casts, input fed by the host,
// PlayerPrefs kept in a file, and an Android activity that only prints the calls it gets.
// It renders nothing and plays no sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer }
	public enum KeyCode { None, Escape, Menu }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Object
	{
		internal bool destroyed;
		string objectName = "";

		public virtual string name { get { return objectName; } set { objectName = value; } }

		// Unity's overload: a destroyed Object equals null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed;
			bool bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) {
				return aNull && bNull;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object o)
		{
			Object other = o as Object;
			return (o == null || !ReferenceEquals(other, null)) && this == other;
		}

		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (obj != null) {
				Engine.destroyQueue.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
			}
		}

		public static void DestroyImmediate(Object obj)
		{
			if (obj == null) {
				return;
			}
			if (obj is GameObject) {
				((GameObject)obj).DestroyNow();
			} else if (obj is Component) {
				((Component)obj).DestroyNow();
			} else {
				obj.destroyed = true;
			}
		}

		public static Object Instantiate(Object original)
		{
			// Only a GameObject can be cloned here: any other Object, such as a component, fails
			// the cast and throws, where Unity's Instantiate also copies a component and returns
			// the copy's component.
			return Engine.Clone((GameObject)original);
		}

		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		public int layer;

		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			components.Add(new Transform());
			components[0].owner = this;
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelfFlag; } }

		public bool activeInHierarchy {
			get {
				if (destroyed || !activeSelfFlag) {
					return false;
				}
				Transform p = transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }

		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SetActive(bool value)
		{
			if (destroyed || value == activeSelfFlag) {
				return;
			}
			bool wasActive = activeInHierarchy;
			if (!value) {
				if (wasActive) {
					Engine.SendDisable(this);
				}
				activeSelfFlag = false;
			} else {
				activeSelfFlag = true;
				if (activeInHierarchy && !Engine.building) {
					Engine.Activate(this);
				}
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(string className)
		{
			Type t = Engine.FindType(className);
			return t == null ? null : AddComponent(t);
		}

		public Component AddComponent(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t);
			c.owner = this;
			components.Add(c);
			if (activeInHierarchy && !Engine.building) {
				Engine.Wake(c);
			}
			return c;
		}

		public T GetComponent<T>() where T : class
		{
			foreach (Component c in components) {
				if (!c.destroyed && c is T) {
					return c as T;
				}
			}
			return null;
		}

		public Component GetComponent(Type t)
		{
			foreach (Component c in components) {
				if (!c.destroyed && t.IsInstanceOfType(c)) {
					return c;
				}
			}
			return null;
		}

		public Component GetComponent(string className)
		{
			Type t = Engine.FindType(className);
			return t == null ? null : GetComponent(t);
		}

		public T[] GetComponents<T>() where T : class
		{
			return components.Where(c => !c.destroyed && c is T).Select(c => c as T).ToArray();
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }

		// Calls the public or private method of that name on each component, with no parameter or
		// with one that takes the value. As in Unity, inactive objects get no messages.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) {
				return;
			}
			bool received = false;
			foreach (Component c in components.ToArray()) {
				if (c.destroyed) {
					continue;
				}
				MethodInfo m = Engine.FindMessage(c.GetType(), methodName, value);
				if (m == null) {
					continue;
				}
				received = true;
				object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
				try {
					m.Invoke(c, args);
				} catch (TargetInvocationException e) {
					Engine.LogException(e.InnerException);
				}
			}
			if (!received && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
			}
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects.ToArray()) {
				// Compares the whole name only, so a path such as "Panel/Label" finds nothing;
				// Unity's GameObject.Find follows '/' as a path through the hierarchy.
				if (go.name == name && go.activeInHierarchy) {
					return go;
				}
			}
			return null;
		}

		internal void DestroyNow(bool sendDisable = true)
		{
			if (destroyed) {
				return;
			}
			if (sendDisable && activeInHierarchy) {
				Engine.SendDisable(this);
			}
			foreach (Transform child in transform.children.ToArray()) {
				child.gameObject.DestroyNow(false);
			}
			if (transform.parent != null) {
				transform.parent.children.RemoveAll(t => ReferenceEquals(t, transform));
			}
			Engine.objects.RemoveAll(o => ReferenceEquals(o, this));
			foreach (Component c in components) {
				c.destroyed = true;
			}
			destroyed = true;
		}
	}

	public class Component : Object
	{
		internal GameObject owner;
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public bool active { get { return owner.active; } set { owner.active = value; } }

		public AudioSource audio { get { return owner.audio; } }
		public Collider collider { get { return owner.collider; } }
		public Renderer renderer { get { return owner.renderer; } }

		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
		public Component GetComponent(string className) { return owner.GetComponent(className); }
		public T[] GetComponents<T>() where T : class { return owner.GetComponents<T>(); }
		public void SendMessage(string methodName) { owner.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { owner.SendMessage(methodName, value, options); }

		internal void DestroyNow()
		{
			if (destroyed) {
				return;
			}
			if (this is Transform) {
				owner.DestroyNow();
				return;
			}
			Behaviour b = this as Behaviour;
			if (b != null && b.awoken && b.enabled && owner.activeInHierarchy) {
				Engine.Call(b, "OnDisable");
			}
			owner.components.RemoveAll(x => ReferenceEquals(x, this));
			destroyed = true;
		}
	}

	public class Behaviour : Component
	{
		internal bool awoken;
		internal bool started;
		bool enabledFlag = true;

		public bool enabled {
			get { return enabledFlag; }
			set {
				if (value == enabledFlag) {
					return;
				}
				enabledFlag = value;
				if (awoken && owner != null && owner.activeInHierarchy) {
					Engine.Call(this, value ? "OnEnable" : "OnDisable");
				}
			}
		}
	}

	public class Coroutine { }

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Engine.CoroutineState state = new Engine.CoroutineState { owner = this, routine = routine };
			Engine.Advance(state);
			return new Coroutine();
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			Engine.invokes.Add(new Engine.InvokeState { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });
		}
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Vector3 lossyScale {
			get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
		}

		public Vector3 position {
			// Rotation plays no part here: a child's world position is the parent's position plus
			// its scaled local position, whereas Unity also turns it by the parent's rotation.
			get { return parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition); }
			set { localPosition = parentT == null ? value : Divide(value - parentT.position, parentT.lossyScale); }
		}

		// Setting the parent keeps the world position and scale, as Unity does.
		public Transform parent {
			get { return parentT; }
			set {
				Vector3 worldPos = position;
				Vector3 worldScale = lossyScale;
				if (parentT != null) {
					parentT.children.RemoveAll(t => ReferenceEquals(t, this));
				}
				bool wasActive = gameObject.activeInHierarchy;
				parentT = value;
				if (value != null) {
					value.children.Add(this);
				}
				localPosition = parentT == null ? worldPos : Divide(worldPos - parentT.position, parentT.lossyScale);
				localScale = parentT == null ? worldScale : Divide(worldScale, parentT.lossyScale);
				bool isActive = gameObject.activeInHierarchy;
				if (wasActive && !isActive) {
					Engine.SendDisable(gameObject);
				} else if (!wasActive && isActive && !Engine.building) {
					Engine.Activate(gameObject);
				}
			}
		}

		static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public Transform Find(string name)
		{
			// Looks at direct children by exact name only; Unity's Transform.Find also follows a
			// path with '/' down several levels.
			foreach (Transform t in children) {
				if (t.name == name) {
					return t;
				}
			}
			return null;
		}

		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public Vector3(float x, float y) { this.x = x; this.y = y; z = 0; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
		public static Vector3 operator *(float d, Vector3 a) { return a * d; }
		public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
		public static bool operator ==(Vector3 a, Vector3 b) { return (a - b).magnitude < 1e-5f; }
		public static bool operator !=(Vector3 a, Vector3 b) { return !(a == b); }
		public override bool Equals(object o) { return o is Vector3 && this == (Vector3)o; }
		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() ^ z.GetHashCode(); }
		public static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		public static float Distance(Vector3 a, Vector3 b) { return (a - b).magnitude; }
		public override string ToString() { return "(" + x.ToString("F1") + ", " + y.ToString("F1") + ", " + z.ToString("F1") + ")"; }
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		public static Quaternion identity { get { return new Quaternion(0, 0, 0, 1); } }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
		public static bool operator ==(Color x, Color y) { return x.r == y.r && x.g == y.g && x.b == y.b && x.a == y.a; }
		public static bool operator !=(Color x, Color y) { return !(x == y); }
		public override bool Equals(object o) { return o is Color && this == (Color)o; }
		public override int GetHashCode() { return r.GetHashCode() ^ g.GetHashCode() ^ b.GetHashCode() ^ a.GetHashCode(); }
		public override string ToString() { return "RGBA(" + r.ToString("F3") + ", " + g.ToString("F3") + ", " + b.ToString("F3") + ", " + a.ToString("F3") + ")"; }
	}

	public struct Plane
	{
		public Vector3 normal;
		public float distance;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public struct RaycastHit
	{
		public Transform transform { get; internal set; }
	}

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Mathf
	{
		public const float PI = (float)Math.PI;
		public const float Infinity = float.PositiveInfinity;
		public static float Abs(float f) { return Math.Abs(f); }
		public static int Abs(int i) { return Math.Abs(i); }
		public static float Clamp(float v, float min, float max) { return v < min ? min : (v > max ? max : v); }
		public static float Clamp01(float v) { return Clamp(v, 0f, 1f); }
		public static float Sin(float f) { return (float)Math.Sin(f); }
		public static float Cos(float f) { return (float)Math.Cos(f); }
		public static float Sqrt(float f) { return (float)Math.Sqrt(f); }
		public static float Pow(float f, float p) { return (float)Math.Pow(f, p); }
	}

	public static class Random
	{
		internal static System.Random rng = new System.Random();
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	// Simulated time: each frame adds a fixed deltaTime of 1/60 s.
	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get { return 1f / 60f; } }
		/// <summary>
		/// Stored only: Frame advances Time.time by the fixed deltaTime whatever this holds, so 0
		/// pauses nothing, unlike Unity, where timeScale scales deltaTime and time.
		/// </summary>
		public static float timeScale = 1f;
		public static int frameCount { get; internal set; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed at 640 by 960, unlike Unity's real window size; the camera projection centres on
		/// (320, 480).
		/// </summary>
		public static int width { get { return 640; } }
		public static int height { get { return 960; } }
	}

	public static class Debug
	{
		/// <summary>
		/// Always true here, and platform is always LinuxPlayer, so a check for Android is always
		/// false.
		/// </summary>
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
	}

	public static class Application
	{
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static int targetFrameRate = -1;
		public static string persistentDataPath { get; internal set; }

		public static void LoadLevel(string name) { Engine.pendingLoad = name; Engine.pendingAsync = null; }

		public static AsyncOperation LoadLevelAsync(string name)
		{
			Engine.pendingLoad = name;
			Engine.pendingAsync = new AsyncOperation();
			return Engine.pendingAsync;
		}
	}

	public static class Input
	{
		internal static HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
		internal static bool fire1Down;
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }
		/// <summary>
		/// Only "Fire1" is known, set by EngineHost.Click for one frame; any other name gives
		/// false, where Unity reads buttons from its input settings and throws for one that is not
		/// set up.
		/// </summary>
		public static bool GetButtonDown(string buttonName) { return buttonName == "Fire1" && fire1Down; }
		// The host feeds the mouse, as on a desktop player: no touches.
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
	}

	// Kept in a file under persistentDataPath, so the values last from run to run.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;

		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		static Dictionary<string, string> Values {
			get {
				if (values == null) {
					values = new Dictionary<string, string>();
					if (File.Exists(FilePath)) {
						foreach (string line in File.ReadAllLines(FilePath)) {
							int tab = line.IndexOf('\t');
							if (tab > 0) {
								values[Uri.UnescapeDataString(line.Substring(0, tab))] = Uri.UnescapeDataString(line.Substring(tab + 1));
							}
						}
					}
				}
				return values;
			}
		}

		internal static void Forget() { values = null; }

		static void Set(string key, string value)
		{
			// Each set rewrites the whole file at once, where Unity keeps changes in memory until
			// Save or quit; a key read as the other type gives the default, because of the i/s
			// prefix.
			Values[key] = value;
			Save();
		}

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllLines(FilePath, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "\t" + Uri.EscapeDataString(kv.Value)));
		}

		public static void SetInt(string key, int value) { Set(key, "i" + value); }
		public static void SetString(string key, string value) { Set(key, "s" + value); }

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.StartsWith("i") ? int.Parse(v.Substring(1)) : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) && v.StartsWith("s") ? v.Substring(1) : defaultValue;
		}
	}

	// The game's effect prefabs are missing art: each load gives a blank, inactive placeholder
	// object of that name, as a prefab would be.
	public static class Resources
	{
		public static Object Load(string path)
		{
			GameObject go = new GameObject(path);
			go.SetActive(false);
			return go;
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public int cullingMask = -1;
		public float farClipPlane = 1000f;

		public static Camera[] allCameras {
			get {
				return Engine.objects.Where(go => go.activeInHierarchy).SelectMany(go => go.GetComponents<Camera>()).Where(c => c.enabled).ToArray();
			}
		}

		// A plain projection: one screen pixel is one world unit, the screen's centre is the
		// camera's x and y, and z is kept.
		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + p.x - Screen.width / 2f, c.y + p.y - Screen.height / 2f, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3(p.x - c.x + Screen.width / 2f, p.y - c.y + Screen.height / 2f, p.z);
		}

		// A ray from that point straight into the screen.
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 w = ScreenToWorldPoint(new Vector3(p.x, p.y, transform.position.z));
			return new Ray(w, new Vector3(0, 0, 1));
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 extents = new Vector3(0.5f, 0.5f, 0.5f);
	}

	public static class Physics
	{
		// Hits the nearest active BoxCollider whose box, scaled with its object, holds the ray.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool found = false;
			float best = float.MaxValue;
			foreach (GameObject go in Engine.objects.ToArray()) {
				if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) {
					continue;
				}
				foreach (BoxCollider box in go.GetComponents<BoxCollider>()) {
					if (!box.enabled) {
						continue;
					}
					Vector3 s = go.transform.lossyScale;
					Vector3 c = go.transform.position;
					Vector3 e = new Vector3(Math.Abs(box.extents.x * s.x), Math.Abs(box.extents.y * s.y), Math.Abs(box.extents.z * s.z));
					// Only the ray's origin is used and the direction is taken as +z, as
					// ScreenPointToRay gives: a box is hit when the origin's x and y lie inside it
					// and it is not wholly behind the origin, whereas Unity casts along any
					// direction.
					if (Math.Abs(ray.origin.x - c.x) > e.x || Math.Abs(ray.origin.y - c.y) > e.y || c.z + e.z < ray.origin.z) {
						continue;
					}
					float d = Math.Max(0f, c.z - e.z - ray.origin.z);
					if (d <= distance && d < best) {
						best = d;
						found = true;
						hitInfo = new RaycastHit { transform = go.transform };
					}
				}
			}
			return found;
		}
	}

	public class AudioClip : Object { }

	// Plain: it keeps what it is told and plays nothing.
	public class AudioSource : Behaviour
	{
		public float maxDistance = 500f;
		public bool isPlaying { get; private set; }
		public float lastOneShotVolume { get; private set; }
		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void PlayOneShot(AudioClip clip, float volumeScale) { lastOneShotVolume = volumeScale; }
	}

	// Plain: it keeps the name of the clip it was last told to play.
	public class Animation : Behaviour
	{
		public string lastPlayed { get; private set; }
		/// <summary>
		/// Always returns true, even for a clip the object doesn't have, where Unity returns false
		/// when it can't play the named clip.
		/// </summary>
		public bool Play(string animation) { lastPlayed = animation; return true; }
	}

	public class Light : Behaviour
	{
		public Color color = Color.white;
	}

	public class Material : Object
	{
		readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public void SetColor(string propertyName, Color value) { colors[propertyName] = value; }
	}

	public class Renderer : Component
	{
		Material mat;
		public bool enabled = true;
		public Material material { get { if (mat == null) mat = new Material(); return mat; } set { mat = value; } }
	}

	public class MeshRenderer : Renderer { }

	// Stands in for the Android activity: every call is printed on standard output and does
	// nothing else. Billing's calls (payMode...) therefore never pay: nothing calls the game back.
	public class AndroidJavaObject
	{
		readonly string className;

		public AndroidJavaObject(string className, params object[] args) { this.className = className; }

		public void Call(string methodName, params object[] args)
		{
			string joined = string.Join(", ", (args ?? new object[0]).Select(a => "\"" + a + "\""));
			Console.Out.WriteLine("[activity] " + methodName + "(" + joined + ")");
		}

		public T GetStatic<T>(string fieldName)
		{
			if (typeof(T) == typeof(AndroidJavaObject)) {
				return (T)(object)new AndroidJavaObject(className + "." + fieldName);
			}
			// Only an AndroidJavaObject field gets a value, a new object named
			// className.fieldName; any other type gives its default, unlike Unity, which reads the
			// Java field.
			return default(T);
		}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}

	// The host's side of the stand-in: the player and the tests use it to register scene
	// builders, load a scene, run frames, feed input and start afresh.
	public static class EngineHost
	{
		public static string SceneName { get { return Engine.sceneName; } }

		// Every object of the scene, in the order they were made.
		public static GameObject[] Objects { get { return Engine.objects.ToArray(); } }

		public static void RegisterScene(string name, Action builder) { Engine.builders[name] = builder; }

		// Starts afresh: no objects, time 0, no scenes registered, prefs read from dataPath (a new
		// folder for no prefs).
		public static void Reset(string dataPath)
		{
			Engine.Unload();
			Engine.builders.Clear();
			Engine.coroutines.Clear();
			Engine.invokes.Clear();
			Engine.pendingLoad = null;
			Engine.sceneName = null;
			Time.time = 0;
			Time.frameCount = 0;
			Application.persistentDataPath = dataPath;
			Directory.CreateDirectory(dataPath);
			PlayerPrefs.Forget();
			ClearInput();
		}

		// Loads a scene at once, as the engine does at start.
		public static void LoadScene(string name) { Engine.Load(name); }

		public static void PressKey(KeyCode key) { Input.keysDown.Add(key); }

		// The mouse at that screen point and Fire1 down, for the next frame.
		public static void Click(Vector2 screenPoint)
		{
			Input.mousePosition = new Vector3(screenPoint.x, screenPoint.y, 0);
			Input.fire1Down = true;
		}

		public static void Step()
		{
			Engine.Frame();
			ClearInput();
		}

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds / Time.deltaTime);
			for (int i = 0; i < frames; i++) {
				Step();
			}
		}

		static void ClearInput()
		{
			Input.keysDown.Clear();
			Input.fire1Down = false;
		}
	}

	internal static class Engine
	{
		internal class CoroutineState
		{
			public MonoBehaviour owner;
			public IEnumerator routine;
			public float resumeAt;
			public int readyFrame;
			public AsyncOperation waitFor;
		}

		internal class InvokeState
		{
			public MonoBehaviour owner;
			public string method;
			public float next, rate;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<string, Action> builders = new Dictionary<string, Action>();
		internal static readonly List<CoroutineState> coroutines = new List<CoroutineState>();
		internal static readonly List<InvokeState> invokes = new List<InvokeState>();
		internal static readonly List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		internal static string pendingLoad;
		internal static AsyncOperation pendingAsync;
		internal static string sceneName;
		internal static bool building;

		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();

		internal static Type FindType(string name)
		{
			Type t;
			if (typeCache.TryGetValue(name, out t)) {
				return t;
			}
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type[] types;
				try {
					types = a.GetTypes();
				} catch (ReflectionTypeLoadException e) {
					types = e.Types.Where(x => x != null).ToArray();
				}
				t = types.FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
				if (t != null) {
					break;
				}
			}
			if (t != null) {
				typeCache[name] = t;
			}
			return t;
		}

		internal static MethodInfo FindMessage(Type type, string name, object value)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			for (Type t = type; t != null && t != typeof(object); t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(flags | BindingFlags.DeclaredOnly)) {
					if (m.Name != name) {
						continue;
					}
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0) {
						return m;
					}
					if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) {
						return m;
					}
				}
			}
			return null;
		}

		internal static void LogException(Exception e)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		static readonly Dictionary<KeyValuePair<Type, string>, MethodInfo> lifecycle = new Dictionary<KeyValuePair<Type, string>, MethodInfo>();

		// Calls a lifecycle message; as in Unity, an exception is logged and the frame goes on.
		// The method each type has for a message is looked up once, since Update runs every frame.
		internal static void Call(Component c, string message)
		{
			KeyValuePair<Type, string> key = new KeyValuePair<Type, string>(c.GetType(), message);
			MethodInfo m;
			if (!lifecycle.TryGetValue(key, out m)) {
				m = FindMessage(c.GetType(), message, null);
				lifecycle[key] = m = m != null && m.GetParameters().Length == 0 ? m : null;
			}
			if (m == null) {
				return;
			}
			try {
				m.Invoke(c, null);
			} catch (TargetInvocationException e) {
				LogException(e.InnerException);
			}
		}

		internal static void Wake(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.awoken) {
				return;
			}
			b.awoken = true;
			Call(b, "Awake");
			if (!b.destroyed && b.enabled && b.gameObject.activeInHierarchy) {
				Call(b, "OnEnable");
			}
		}

		// An object that became active: its components, and its active children's, get Awake (the
		// first time) and OnEnable.
		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) {
				if (!go.activeInHierarchy) {
					return;
				}
				Behaviour b = c as Behaviour;
				if (b == null || b.destroyed) {
					continue;
				}
				if (!b.awoken) {
					Wake(b);
				} else if (b.enabled) {
					Call(b, "OnEnable");
				}
			}
			foreach (Transform child in go.transform.children.ToArray()) {
				if (child.gameObject.activeSelf) {
					Activate(child.gameObject);
				}
			}
		}

		internal static void SendDisable(GameObject go)
		{
			foreach (Transform child in go.transform.children.ToArray()) {
				if (child.gameObject.activeSelf) {
					SendDisable(child.gameObject);
				}
			}
			foreach (Component c in go.components.ToArray()) {
				Behaviour b = c as Behaviour;
				if (b != null && !b.destroyed && b.awoken && b.enabled) {
					Call(b, "OnDisable");
				}
			}
		}

		internal static GameObject Clone(GameObject original)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			bool wasBuilding = building;
			building = true;
			GameObject copy;
			try {
				copy = CloneTree(original, null, map);
				copy.name = original.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map.ToArray()) {
					if (pair.Key is Component && !(pair.Key is Transform)) {
						CopyFields(pair.Key, pair.Value, map);
					}
				}
			} finally {
				building = wasBuilding;
			}
			copy.transform.localPosition = original.transform.position;
			copy.transform.localScale = original.transform.lossyScale;
			if (copy.activeInHierarchy && !building) {
				Activate(copy);
			}
			return copy;
		}

		static GameObject CloneTree(GameObject original, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(original.name);
			map[original] = copy;
			map[original.transform] = copy.transform;
			copy.layer = original.layer;
			copy.activeSelfFlag = original.activeSelfFlag;
			copy.transform.localPosition = original.transform.localPosition;
			copy.transform.localScale = original.transform.localScale;
			copy.transform.localRotation = original.transform.localRotation;
			if (parent != null) {
				copy.transform.parentT = parent;
				parent.children.Add(copy.transform);
			}
			foreach (Component c in original.components) {
				if (c is Transform || c.destroyed) {
					continue;
				}
				Component nc = (Component)Activator.CreateInstance(c.GetType());
				nc.owner = copy;
				copy.components.Add(nc);
				if (c is Behaviour) {
					((Behaviour)nc).enabled = ((Behaviour)c).enabled;
				}
				map[c] = nc;
			}
			foreach (Transform child in original.transform.children) {
				CloneTree(child.gameObject, copy.transform, map);
			}
			return copy;
		}

		// Copies the fields Unity would serialize; other fields keep their initialisers.
		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(Object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsLiteral || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) || !Serializable(f.FieldType)) {
						continue;
					}
					object v = f.GetValue(from);
					Object uo = v as Object;
					Object mapped;
					if (!ReferenceEquals(uo, null) && map.TryGetValue(uo, out mapped)) {
						v = mapped;
					}
					f.SetValue(to, v);
				}
			}
		}

		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t == typeof(string) || t.IsEnum || typeof(Object).IsAssignableFrom(t)) {
				return true;
			}
			if (t == typeof(Vector2) || t == typeof(Vector3) || t == typeof(Quaternion) || t == typeof(Color)) {
				return true;
			}
			if (t.IsArray) {
				return Serializable(t.GetElementType());
			}
			// List and other System.Collections fields are not copied, so a clone's lists keep
			// their initialisers, whereas Unity serializes a List<T> of serializable elements.
			return t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace != "System.Collections" && t.Namespace != "System.Collections.Generic";
		}

		internal static void Load(string name)
		{
			Action builder;
			if (!builders.TryGetValue(name, out builder)) {
				Debug.LogError("Level '" + name + "' couldn't be loaded: no builder registered");
				return;
			}
			Unload();
			sceneName = name;
			building = true;
			try {
				builder();
			} finally {
				building = false;
			}
			foreach (GameObject go in objects.ToArray()) {
				if (go.transform.parent == null && go.activeInHierarchy) {
					Activate(go);
				}
			}
		}

		// Destroys every object of the scene; what was waiting to be destroyed goes with it.
		internal static void Unload()
		{
			foreach (GameObject go in objects.ToArray()) {
				go.DestroyNow();
			}
			destroyQueue.Clear();
		}

		internal static void Advance(CoroutineState state)
		{
			bool more;
			try {
				more = state.routine.MoveNext();
			} catch (Exception e) {
				LogException(e);
				more = false;
			}
			coroutines.Remove(state);
			if (!more) {
				return;
			}
			object y = state.routine.Current;
			state.readyFrame = Time.frameCount + 1;
			state.resumeAt = 0;
			state.waitFor = null;
			// Only WaitForSeconds and AsyncOperation wait longer; anything else, a Coroutine from
			// a nested StartCoroutine included, resumes the next frame, where Unity waits for the
			// nested coroutine to finish.
			if (y is WaitForSeconds) {
				state.resumeAt = Time.time + ((WaitForSeconds)y).seconds;
			} else if (y is AsyncOperation) {
				state.waitFor = (AsyncOperation)y;
			}
			coroutines.Add(state);
		}

		/// <summary>
		/// A frame calls only Start and Update on behaviours; FixedUpdate, LateUpdate and OnGUI are
		/// never called here, unlike in Unity.
		/// </summary>
		internal static void Frame()
		{
			Time.frameCount++;
			Time.time += Time.deltaTime;

			List<Behaviour> live = new List<Behaviour>();
			foreach (GameObject go in objects.ToArray()) {
				if (!go.activeInHierarchy) {
					continue;
				}
				foreach (Component c in go.components.ToArray()) {
					Behaviour b = c as Behaviour;
					if (b != null && b.awoken && b.enabled && !b.destroyed) {
						live.Add(b);
					}
				}
			}
			foreach (Behaviour b in live) {
				if (!b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) {
					b.started = true;
					Call(b, "Start");
				}
			}
			foreach (Behaviour b in live) {
				if (b.started && !b.destroyed && b.enabled && b.gameObject.activeInHierarchy) {
					Call(b, "Update");
				}
			}

			foreach (CoroutineState state in coroutines.ToArray()) {
				if (state.owner.destroyed) {
					coroutines.Remove(state);
					continue;
				}
				if (Time.frameCount < state.readyFrame) {
					continue;
				}
				if (state.waitFor != null ? state.waitFor.isDone : Time.time + 1e-4f >= state.resumeAt) {
					Advance(state);
				}
			}

			foreach (InvokeState inv in invokes.ToArray()) {
				if (inv.owner.destroyed) {
					invokes.Remove(inv);
				} else if (Time.time + 1e-4f >= inv.next) {
					inv.next += inv.rate;
					if (inv.owner.enabled && inv.owner.gameObject.activeInHierarchy) {
						// The method goes by SendMessage to every component of the object that has
						// it, not only to the behaviour that called InvokeRepeating as in Unity.
						inv.owner.SendMessage(inv.method, null, SendMessageOptions.DontRequireReceiver);
					}
				}
			}

			foreach (KeyValuePair<Object, float> pair in destroyQueue.ToArray()) {
				if (Time.time + 1e-4f >= pair.Value) {
					destroyQueue.Remove(pair);
					Object.DestroyImmediate(pair.Key);
				}
			}

			if (pendingLoad != null) {
				string name = pendingLoad;
				AsyncOperation op = pendingAsync;
				pendingLoad = null;
				pendingAsync = null;
				Load(name);
				if (op != null) {
					op.isDone = true;
				}
			}
		}
	}
}
