// Stand-in for the Unity engine (UnityEngine): game objects, components, transforms, the player loop,
// coroutines, input, time, audio and a few value types, with only the members the game's scripts call.
// Nothing is rendered. EngineLoop.Tick runs one frame in place of the engine; Input.SetMouse plays the
// player's finger.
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
		private string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object other) { return ReferenceEquals(this, other); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original) where T : Object
		{
			var map = new Dictionary<Object, Object>();
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			GameObject copy = source.CloneInto(null, map);
			copy.Remap(map);
			copy.SetActive(source.activeSelf);
			return (T)map[original];
		}

		/// <summary>
		/// The rotation argument is ignored here, so the copy keeps the original's orientation;
		/// Unity applies the given rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object copy = Instantiate(original);
			GameObject go = copy as GameObject ?? ((Component)copy).gameObject;
			go.transform.position = position;
			return copy;
		}

		/// <summary>Takes effect at the end of the frame, as in the engine.</summary>
		public static void Destroy(Object obj) { EngineLoop.pendingDestroy.Add(obj); }

		/// <summary>
		/// Empty in this stub; in Unity it keeps the object alive when another scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }

		/// <summary>The live behaviours of the type, in the order they were added.</summary>
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			// Only MonoBehaviours are searched here, so asking for other component types such as
			// Transform gives an empty array; Unity finds any loaded object of the type.
			return EngineLoop.behaviours.Where(mb => !mb.destroyed && mb.gameObject.activeInHierarchy).OfType<T>().ToArray();
		}
	}

	public class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		private bool active = true;

		public GameObject(string name)
		{
			this.name = name;
			AddComponent<Transform>();
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		/// <summary>Awake runs when the object first becomes active, as in the engine.</summary>
		public void SetActive(bool value)
		{
			active = value;
			if (activeInHierarchy)
			{
				foreach (MonoBehaviour mb in GetComponentsInChildren<MonoBehaviour>().ToList()) mb.Wake();
			}
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var component = (Component)Activator.CreateInstance(type, true);
			Attach(component);
			(component as MonoBehaviour)?.Wake();
			return component;
		}

		private void Attach(Component component)
		{
			component.gameObject = this;
			components.Add(component);
			if (component is MonoBehaviour mb) EngineLoop.behaviours.Add(mb);
		}

		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

		/// <summary>Calls the named method with the value on every behaviour of the object, as native plugins do.</summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToList())
			{
				// A behaviour without the named method is skipped silently here; Unity's
				// SendMessage, by default, logs an error when no component on the object has the
				// method.
				mb.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(mb, new[] { value });
			}
		}

		internal IEnumerable<T> GetComponentsInChildren<T>()
		{
			return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>()));
		}

		internal GameObject CloneInto(Transform parent, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(name) { active = false };
			map[this] = copy;
			copy.transform.localPosition = transform.localPosition;
			copy.transform.localScale = transform.localScale;
			copy.transform.parent = parent;
			map[transform] = copy.transform;
			foreach (Component c in components.Skip(1))
			{
				var clone = (Component)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, null);
				if (clone is MonoBehaviour mb) mb.ResetLifecycle();
				copy.Attach(clone);
				map[c] = clone;
			}
			foreach (Transform child in transform.children.ToList())
			{
				child.gameObject.CloneInto(copy.transform, map).active = child.gameObject.active;
			}
			return copy;
		}

		/// <summary>Points references into the copied hierarchy at their copies, as the engine does.</summary>
		internal void Remap(Dictionary<Object, Object> map)
		{
			foreach (Component c in GetComponentsInChildren<Component>())
			{
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (f.GetValue(c) is Object o && map.TryGetValue(o, out Object mapped)) f.SetValue(c, mapped);
					}
				}
			}
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public T GetComponent<T>() where T : class { return gameObject.GetComponent<T>(); }
	}

	public class Transform : Component
	{
		private Transform parentTransform;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				parentTransform?.children.Remove(this);
				parentTransform = value;
				value?.children.Add(this);
			}
		}

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			Vector3 world = position;
			parent = newParent;
			if (worldPositionStays) position = world;
		}

		/// <summary>
		/// Only parent positions are added up here, so the world position ignores the parents'
		/// rotation and scale, which Unity applies.
		/// </summary>
		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}

		public int childCount { get { return children.Count; } }

		/// <summary>
		/// Only the names of direct children are matched here; Unity also accepts a path such as
		/// "a/b" and walks down the hierarchy.
		/// </summary>
		public Transform FindChild(string childName) { return children.FirstOrDefault(c => c.name == childName); }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		private bool awoken;
		internal bool started;

		internal void ResetLifecycle() { awoken = started = false; }

		internal void Wake()
		{
			if (awoken || !gameObject.activeInHierarchy) return;
			awoken = true;
			EngineLoop.Call(this, "Awake");
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			var coroutine = new Coroutine(this, routine);
			if (coroutine.Step()) EngineLoop.coroutines.Add(coroutine);
			return coroutine;
		}
	}

	/// <summary>The engine's frame loop: Start before the first Update, then Update, then coroutines.</summary>
	public static class EngineLoop
	{
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();

		public static void Tick(float deltaTime = 1f / 60f)
		{
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			Time.frameCount++;
			foreach (MonoBehaviour mb in Live())
			{
				if (!mb.started && Live().Contains(mb)) { mb.started = true; Call(mb, "Start"); }
			}
			foreach (MonoBehaviour mb in Live())
			{
				if (Live().Contains(mb)) Call(mb, "Update");
			}
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.owner.destroyed || !c.Step()) coroutines.Remove(c);
			}
			foreach (Object o in pendingDestroy.ToList()) DestroyNow(o);
			pendingDestroy.Clear();
			Input.EndFrame();
		}

		/// <summary>Drops every object and coroutine, as quitting the player does.</summary>
		public static void Clear()
		{
			behaviours.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
		}

		private static List<MonoBehaviour> Live()
		{
			return behaviours.Where(mb => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy).ToList();
		}

		private static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			IEnumerable<Component> removed = go != null ? go.GetComponentsInChildren<Component>().ToList() : new[] { (Component)obj };
			Transform root = go?.transform;
			foreach (Component c in removed)
			{
				if (c.destroyed) continue;
				if (c is MonoBehaviour mb) { Call(mb, "OnDestroy"); behaviours.Remove(mb); }
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
			if (go != null)
			{
				root.parent = null;
				foreach (GameObject child in removed.Select(c => c.gameObject).Distinct()) child.destroyed = true;
			}
		}

		internal static void Call(MonoBehaviour target, string method)
		{
			for (Type t = target.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null)
				{
					object result = m.Invoke(target, null);
					if (result is IEnumerator routine) target.StartCoroutine(routine);
					return;
				}
			}
		}
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		private readonly IEnumerator routine;
		private float resumeAt;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine) { this.owner = owner; this.routine = routine; }

		/// <summary>Runs to the next yield; false once the routine has ended.</summary>
		internal bool Step()
		{
			if (Time.time < resumeAt) return true;
			if (!routine.MoveNext()) return false;
			// Only WaitForSeconds delays the routine here; yielding a nested Coroutine resumes on
			// the next frame, while Unity waits until the nested coroutine finishes.
			if (routine.Current is WaitForSeconds wait) resumeAt = Time.time + wait.seconds;
			return true;
		}
	}

	public class SerializeField : Attribute { }

	public abstract class PropertyAttribute : Attribute { }

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
		public override string ToString() { return "(" + x + ", " + y + ")"; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 forward { get { return new Vector3(0, 0, 1); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public override string ToString() { return "(" + x + ", " + y + ", " + z + ")"; }
	}

	public struct Quaternion
	{
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public class Camera : Behaviour
	{
		private static Camera mainCamera;

		/// <summary>The scene's camera, looking down z from the bottom-left corner of the screen.</summary>
		public static Camera main
		{
			get
			{
				if (mainCamera == null)
				{
					// With no camera, this stub creates one on first use; Unity returns null when
					// the scene has no camera tagged MainCamera.
					mainCamera = new GameObject("Main Camera").AddComponent<Camera>();
					mainCamera.transform.position = new Vector3(0, 0, -1000);
				}
				return mainCamera;
			}
		}

		public Ray ScreenPointToRay(Vector3 screenPosition)
		{
			// No projection is applied here: the screen point is offset from the camera and the
			// ray always points along z, unlike Unity, which uses the camera's projection and
			// rotation.
			return new Ray(transform.position + new Vector3(screenPosition.x, screenPosition.y, 0), Vector3.forward);
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed sizes in this stub, which scripts may overwrite; in Unity these are read-only and
		/// come from the display or window.
		/// </summary>
		public static int width = 1024;
		public static int height = 768;
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
	}

	public static class Mathf
	{
		public static float Clamp(float value, float min, float max) { return Math.Max(min, Math.Min(max, value)); }
		public static float Abs(float value) { return Math.Abs(value); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp(t, 0, 1); }
		public static bool Approximately(float a, float b) { return Math.Abs(a - b) < 1e-6f * Math.Max(1f, Math.Max(Math.Abs(a), Math.Abs(b))); }
	}

	public static class Random
	{
		private static readonly System.Random random = new System.Random();
		public static int Range(int min, int max) { return random.Next(min, max); }
	}

	/// <summary>The touch screen, played by whoever drives the frames.</summary>
	public static class Input
	{
		private static bool held, wasHeld;
		private static int resetFrame = -1;

		public static bool multiTouchEnabled { get; set; }
		public static Vector3 mousePosition { get; private set; }

		public static void SetMouse(Vector3 position, bool down) { mousePosition = position; held = down; }
		public static bool GetMouseButton(int button) { return held && resetFrame != Time.frameCount; }
		public static bool GetMouseButtonDown(int button) { return held && !wasHeld && resetFrame != Time.frameCount; }
		public static bool GetMouseButtonUp(int button) { return !held && wasHeld && resetFrame != Time.frameCount; }
		public static void ResetInputAxes() { resetFrame = Time.frameCount; }
		internal static void EndFrame() { wasHeld = held; }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("error: " + message); }
	}

	/// <summary>Kept in memory for the life of the process.</summary>
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, float> floats = new Dictionary<string, float>();
		public static bool HasKey(string key) { return floats.ContainsKey(key); }
		public static float GetFloat(string key) { return floats.TryGetValue(key, out float value) ? value : 0f; }
		public static void SetFloat(string key, float value) { floats[key] = value; }
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		/// <summary>Settings of this machine: where user files go and whether the network is up.</summary>
		public static string persistentDataPath = Path.Combine(AppContext.BaseDirectory, "persistent");
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static readonly List<string> openedURLs = new List<string>();

		public static string streamingAssetsPath { get { return Path.Combine(AppContext.BaseDirectory, "StreamingAssets"); } }

		/// <summary>There is no browser: the URL is recorded and printed.</summary>
		public static void OpenURL(string url)
		{
			openedURLs.Add(url);
			Console.WriteLine("[browser] open " + url);
		}
	}

	public class AudioClip : Object
	{
		public float length { get; private set; }

		/// <summary>A blank clip: silence of the given length.</summary>
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
		{
			return new AudioClip { name = name, length = (float)lengthSamples / frequency };
		}
	}

	/// <summary>Plays nothing aloud; it keeps the clip, volume and how long the clip has left.</summary>
	public class AudioSource : Behaviour
	{
		private float startTime = float.MaxValue;
		private bool playing;

		public AudioClip clip;
		public bool loop;
		public float volume = 1;
		public float maxDistance = 500;

		public bool isPlaying { get { return playing && clip != null && Time.time >= startTime && (loop || Time.time < startTime + clip.length); } }

		public void Play() { PlayDelayed(0); }
		public void PlayDelayed(float delay) { playing = true; startTime = Time.time + delay; }
		public void Stop() { playing = false; }
	}

	/// <summary>No clips are imported, so nothing plays and Play reports false, as the engine does for a missing clip.</summary>
	public class Animation : Behaviour
	{
		public bool Play(string animation) { return false; }
		public bool IsPlaying(string animation) { return false; }
	}

	public class TextMesh : Component
	{
		public string text;
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent<T0>
	{
		private UnityAction<T0> listeners;
		public void AddListener(UnityAction<T0> call) { listeners += call; }
		public void RemoveListener(UnityAction<T0> call) { listeners -= call; }
		public void Invoke(T0 arg0) { listeners?.Invoke(arg0); }
	}

	public class UnityEvent<T0, T1>
	{
		private UnityAction<T0, T1> listeners;
		public void AddListener(UnityAction<T0, T1> call) { listeners += call; }
		public void Invoke(T0 arg0, T1 arg1) { listeners?.Invoke(arg0, arg1); }
	}
}
