// Plain stand-in for the Unity engine (4.x API): objects and components, messages found by name,
// a small box physics, the GUI calls, input, prefs and WWW. Engine.Step is the player loop the host
// runs; only the members that the project, the example and the tests call are here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public virtual string name { get; set; }
		internal bool destroyed;
		public static implicit operator bool(Object o)
		{
			return o != null && !o.destroyed;
		}
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			// Only GameObjects can be copied here, and the copy is always activated; Unity also
			// instantiates components and keeps the original's active state. Fields are copied
			// shallowly, so a WeaponScript copy shares its ammo objects with the prefab, while
			// Unity deep-copies serializable fields.
			GameObject copy = Engine.Copy((GameObject)original, null);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.SetActive(true);
			return copy;
		}
		public static void Destroy(Object obj, float t = 0f)
		{
			// Step casts every target to GameObject, so only whole objects can be destroyed here,
			// while Unity's Destroy also removes a single component.
			Engine.destroys.Add((obj, Engine.time + t));
		}
		public static void DestroyImmediate(Object obj)
		{
			Engine.Kill((GameObject)obj);
		}
		public static T[] FindObjectsOfType<T>() where T : Component
		{
			return Engine.Live<T>().ToArray();
		}
	}

	public class GameObject : Object
	{
		public Transform transform;
		/// <summary>
		/// Any string is taken as a tag here, while Unity throws for a tag not defined in the
		/// project.
		/// </summary>
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; }
		internal List<Component> components = new List<Component>();
		public GameObject(string name)
		{
			this.name = name;
			activeSelf = true;
			transform = new Transform();
			Add(transform);
			Engine.objects.Add(this);
		}
		public bool activeInHierarchy
		{
			get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}
		public Renderer renderer
		{
			get { return GetComponent<Renderer>(); }
		}
		internal void Add(Component c)
		{
			c.gameObject = this;
			components.Add(c);
		}
		public void SetActive(bool value)
		{
			// Only Awake is sent on activation here; Unity also sends OnEnable, and OnDisable on
			// deactivation.
			activeSelf = value;
			Engine.Wake(this);
		}
		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			Add(c);
			Engine.Wake(this);
			return c;
		}
		public static GameObject FindWithTag(string tag)
		{
			return Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}
	}

	public class Component : Object
	{
		public GameObject gameObject;
		internal bool awoken, started;
		public override string name
		{
			get { return gameObject.name; }
		}
		public Transform transform
		{
			get { return gameObject.transform; }
		}
		public Rigidbody rigidbody
		{
			get { return GetComponent<Rigidbody>(); }
		}
		public ParticleEmitter particleEmitter
		{
			get { return GetComponent<ParticleEmitter>(); }
		}
		public T GetComponent<T>() where T : Component
		{
			return gameObject.GetComponent<T>();
		}
		public T GetComponentInChildren<T>() where T : Component
		{
			return GetComponentsInChildren<T>().FirstOrDefault();
		}
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			// Inactive children are included here, while Unity's GetComponentsInChildren leaves
			// them out unless includeInactive is true.
			return gameObject.components.OfType<T>().Concat(transform.children.SelectMany(c => c.GetComponentsInChildren<T>())).ToArray();
		}
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			for (Transform t = transform; t != null; t = t.parent)
				Engine.SendAll(t.gameObject, methodName, value);
		}
		internal Component Clone()
		{
			Component c = (Component)MemberwiseClone();
			c.awoken = c.started = false;
			return c;
		}
	}

	public class MonoBehaviour : Component
	{
		public void Invoke(string methodName, float time)
		{
			Engine.invokes.Add((this, methodName, Engine.time + time));
		}
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Engine.Run(this, routine);
			return new Coroutine();
		}
	}

	public class Transform : Component
	{
		/// <summary>
		/// A plain field: setting it neither turns nor moves the children, unlike Unity.
		/// </summary>
		public Quaternion rotation = Quaternion.identity;
		internal List<Transform> children = new List<Transform>();
		Vector3 worldPosition;
		Transform parentTransform;
		/// <summary>
		/// World position; children move with it.
		/// </summary>
		public Vector3 position
		{
			get { return worldPosition; }
			set
			{
				foreach (Transform child in children)
					child.position += value - worldPosition;
				worldPosition = value;
			}
		}
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				if (parentTransform != null)
					parentTransform.children.Remove(this);
				parentTransform = value;
				if (value != null)
					value.children.Add(this);
			}
		}
		public Transform root
		{
			get { return parentTransform == null ? this : parentTransform.root; }
		}
		public void DetachChildren()
		{
			foreach (Transform child in children.ToArray())
				child.parent = null;
		}
	}

	public class Rigidbody : Component
	{
		/// <summary>
		/// No gravity or drag acts here, unlike Unity, where rigidbodies fall by default.
		/// </summary>
		public Vector3 velocity;
		/// <summary>
		/// Mass 1: the push away from the explosion point, lowered by upwardsModifier, is added to
		/// the velocity and falls off linearly to nothing at the radius.
		/// </summary>
		public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius, float upwardsModifier)
		{
			float falloff = 1f - Mathf.Clamp01(Vector3.Distance(transform.position, explosionPosition) / explosionRadius);
			// The whole force is added to the velocity at once, while Unity's default
			// ForceMode.Force scales it by the physics step and the mass.
			velocity += (transform.position - explosionPosition + Vector3.up * upwardsModifier).normalized * explosionForce * falloff;
		}
	}

	public class Collider : Component
	{
		internal virtual Vector3 Extents()
		{
			return Vector3.zero;
		}
		public Vector3 ClosestPointOnBounds(Vector3 position)
		{
			Vector3 centre = transform.position, extents = Extents();
			for (int i = 0; i < 3; i++)
				position[i] = Mathf.Clamp(position[i], centre[i] - extents[i], centre[i] + extents[i]);
			return position;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
		internal override Vector3 Extents()
		{
			return size * 0.5f;
		}
	}

	public class Physics
	{
		static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
		public static Collider[] OverlapSphere(Vector3 position, float radius)
		{
			return Engine.Live<Collider>().Where(c => Vector3.Distance(c.ClosestPointOnBounds(position), position) <= radius).ToArray();
		}
		/// <summary>
		/// Moves each rigidbody by its velocity; a body whose box starts touching another box gets
		/// OnCollisionEnter with the face normal of the box it hit.
		/// </summary>
		internal static void Step(float deltaTime)
		{
			foreach (Rigidbody body in Engine.Live<Rigidbody>())
			{
				body.transform.position += body.velocity * deltaTime;
				Collider own = body.GetComponent<Collider>();
				if (!own)
					continue;
				foreach (Collider other in Engine.Live<Collider>().Where(c => c != own))
				{
					Vector3 normal = Contact(own, other);
					if (normal.sqrMagnitude == 0)
						touching.Remove((own, other));
					else if (touching.Add((own, other)))
						Engine.SendAll(body.gameObject, "OnCollisionEnter", new Collision { contacts = new[] { new ContactPoint { normal = normal } } });
				}
			}
		}
		static Vector3 Contact(Collider a, Collider b)
		{
			Vector3 offset = a.transform.position - b.transform.position, reach = a.Extents() + b.Extents(), normal = Vector3.zero;
			float least = float.MaxValue;
			for (int i = 0; i < 3; i++)
			{
				float depth = reach[i] - Math.Abs(offset[i]);
				if (depth < 0)
					return Vector3.zero;
				if (depth < least)
				{
					least = depth;
					normal = Vector3.zero;
					normal[i] = offset[i] < 0 ? -1 : 1;
				}
			}
			return normal;
		}
	}

	public class Collision
	{
		public ContactPoint[] contacts;
	}

	public struct ContactPoint
	{
		public Vector3 normal;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class ParticleEmitter : Component
	{
		public bool emit = true;
	}

	public struct Vector3
	{
		public float x, y, z;
		public static Vector3 zero = new Vector3(0, 0, 0);
		public static Vector3 up = new Vector3(0, 1, 0);
		public Vector3(float x, float y, float z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}
		public float this[int i]
		{
			get { return i == 0 ? x : i == 1 ? y : z; }
			set
			{
				if (i == 0) x = value;
				else if (i == 1) y = value;
				else z = value;
			}
		}
		public float sqrMagnitude
		{
			get { return x * x + y * y + z * z; }
		}
		public Vector3 normalized
		{
			get { return sqrMagnitude > 0 ? this * (1f / (float)Math.Sqrt(sqrMagnitude)) : zero; }
		}
		public static float Distance(Vector3 a, Vector3 b)
		{
			return (float)Math.Sqrt((a - b).sqrMagnitude);
		}
		public static Vector3 Cross(Vector3 a, Vector3 b)
		{
			return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		}
		public static Vector3 operator +(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}
		public static Vector3 operator -(Vector3 a, Vector3 b)
		{
			return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
		}
		public static Vector3 operator *(Vector3 a, float d)
		{
			return new Vector3(a.x * d, a.y * d, a.z * d);
		}
		public override string ToString()
		{
			return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z);
		}
	}

	public struct Quaternion
	{
		public float x, y, z, w;
		public static Quaternion identity = new Quaternion(0, 0, 0, 1);
		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}
		/// <summary>
		/// Yaw about up, then pitch about the right axis, so that forward (z) points along forward.
		/// </summary>
		public static Quaternion LookRotation(Vector3 forward)
		{
			double yaw = Math.Atan2(forward.x, forward.z) / 2, pitch = Math.Atan2(-forward.y, Math.Sqrt(forward.x * forward.x + forward.z * forward.z)) / 2;
			return new Quaternion((float)(Math.Cos(yaw) * Math.Sin(pitch)), (float)(Math.Sin(yaw) * Math.Cos(pitch)), (float)(-Math.Sin(yaw) * Math.Sin(pitch)), (float)(Math.Cos(yaw) * Math.Cos(pitch)));
		}
		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			Vector3 from = fromDirection.normalized, to = toDirection.normalized, axis = Vector3.Cross(from, to);
			float w = 1 + from.x * to.x + from.y * to.y + from.z * to.z;
			float length = (float)Math.Sqrt(axis.sqrMagnitude + w * w);
			return new Quaternion(axis.x / length, axis.y / length, axis.z / length, w / length);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v)
		{
			Vector3 u = new Vector3(q.x, q.y, q.z), t = Vector3.Cross(u, v) * 2;
			return v + t * q.w + Vector3.Cross(u, t);
		}
	}

	public class Mathf
	{
		public static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * Clamp01(t);
		}
		public static float Clamp(float value, float min, float max)
		{
			return Math.Max(min, Math.Min(max, value));
		}
		public static int Clamp(int value, int min, int max)
		{
			return Math.Max(min, Math.Min(max, value));
		}
		public static float Clamp01(float value)
		{
			return Clamp(value, 0f, 1f);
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
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a)
		{
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public class Random
	{
		static System.Random random = new System.Random();
		public static int Range(int min, int max)
		{
			return random.Next(min, max);
		}
	}

	public class GUISkin
	{
	}

	public class GUILayoutOption
	{
	}

	public class GUI
	{
		public static GUISkin skin;
		public static Color color;
		public static void Box(Rect position, string text)
		{
			Engine.drawn.Add((position, text));
		}
	}

	public class GUILayout
	{
		public static void BeginArea(Rect screenRect)
		{
		}
		public static void EndArea()
		{
		}
		public static void BeginHorizontal()
		{
		}
		public static void EndHorizontal()
		{
		}
		/// <summary>
		/// Draws and records nothing, so only GUI.Box calls reach Engine.drawn; Unity lays out and
		/// draws the box.
		/// </summary>
		public static void Box(string text, params GUILayoutOption[] options)
		{
		}
		public static GUILayoutOption Height(float height)
		{
			return new GUILayoutOption();
		}
	}

	public class Screen
	{
		/// <summary>
		/// A fixed size here; in Unity these report the real screen and cannot be set.
		/// </summary>
		public static int width = 1920;
		public static int height = 1080;
	}

	public class Time
	{
		public static float deltaTime;
	}

	/// <summary>
	/// Kept in memory for the run.
	/// </summary>
	public class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		public static int GetInt(string key, int defaultValue = 0)
		{
			object value;
			return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
		}
		public static void SetInt(string key, int value)
		{
			values[key] = value;
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			object value;
			return values.TryGetValue(key, out value) && value is float ? (float)value : defaultValue;
		}
		public static void SetFloat(string key, float value)
		{
			values[key] = value;
		}
		public static bool HasKey(string key)
		{
			return values.ContainsKey(key);
		}
		public static void DeleteAll()
		{
			values.Clear();
		}
	}

	public class AudioClip : Object
	{
	}

	public class AudioSource
	{
		/// <summary>
		/// There is no sound device here.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position)
		{
		}
	}

	public class AudioListener
	{
		public static float volume = 1f;
	}

	public class QualitySettings
	{
		public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		static int level = 3;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges)
		{
			level = index;
		}
		public static int GetQualityLevel()
		{
			return level;
		}
	}

	public class Texture : Object
	{
	}

	public enum KeyCode
	{
		Escape = 27,
		Alpha1 = 49, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9
	}

	public class Input
	{
		internal static List<KeyCode> pressed = new List<KeyCode>(), down = new List<KeyCode>();
		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}
		/// <summary>
		/// Host: the key is down in the next frame.
		/// </summary>
		public static void Press(KeyCode key)
		{
			pressed.Add(key);
		}
	}

	public class Resources
	{
		/// <summary>
		/// Prefabs are the inactive GameObjects.
		/// </summary>
		public static Object Load(string path)
		{
			return Engine.objects.FirstOrDefault(g => g.name == path && !g.activeSelf);
		}
	}

	public class AsyncOperation
	{
		int startFrame = Engine.frame;
		public float progress
		{
			// Rises from 0 to 1 over 50 frames, 0.5 after 25, while Unity's progress follows the
			// real load.
			get { return Mathf.Clamp01((Engine.frame - startFrame) / 50f); }
		}
	}

	public class Application
	{
		/// <summary>
		/// No other level exists here: the operation only counts the frames up to done.
		/// </summary>
		public static AsyncOperation LoadLevelAsync(string name)
		{
			return new AsyncOperation();
		}
	}

	public class WWWForm
	{
		internal Dictionary<string, string> fields = new Dictionary<string, string>();
		public void AddField(string fieldName, string value)
		{
			fields[fieldName] = value;
		}
	}

	/// <summary>
	/// Posts the form when it is made and waits for the answer.
	/// </summary>
	public class WWW
	{
		public string text;
		public string error;
		public WWW(string url, WWWForm form)
		{
			try
			{
				// The post blocks here until the answer comes, while Unity's WWW returns at once
				// and finishes in the background, so a yield on it here only waits a frame.
				using (HttpClient client = new HttpClient())
				{
					HttpResponseMessage response = client.PostAsync(url, new FormUrlEncodedContent(form.fields)).Result;
					text = response.EnsureSuccessStatusCode().Content.ReadAsStringAsync().Result;
				}
			}
			catch (Exception e)
			{
				error = e.GetBaseException().Message;
			}
		}
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}

	public class Coroutine
	{
	}

	public enum SendMessageOptions
	{
		DontRequireReceiver
	}

	public class HideInInspector : Attribute
	{
	}

	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The required type is ignored, so AddComponent adds nothing more; Unity adds the required
		/// component too.
		/// </summary>
		public RequireComponent(Type requiredComponent)
		{
		}
	}

	/// <summary>
	/// Host: the player loop. Step runs one frame; drawn holds the boxes of the last OnGUI pass.
	/// </summary>
	public class Engine
	{
		public static List<(Rect rect, string text)> drawn = new List<(Rect rect, string text)>();
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<(MonoBehaviour target, string method, float due)> invokes = new List<(MonoBehaviour, string, float)>();
		internal static List<(MonoBehaviour owner, IEnumerator routine, float due)> routines = new List<(MonoBehaviour, IEnumerator, float)>();
		internal static List<(Object target, float due)> destroys = new List<(Object, float)>();
		internal static float time;
		internal static int frame;

		public static void Step(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			time += deltaTime;
			frame++;
			Input.down = Input.pressed;
			Input.pressed = new List<KeyCode>();
			foreach (MonoBehaviour b in Live<MonoBehaviour>().Where(b => !b.started))
			{
				b.started = true;
				IEnumerator routine = Send(b, "Start") as IEnumerator;
				if (routine != null)
					b.StartCoroutine(routine);
			}
			Broadcast("FixedUpdate");
			Physics.Step(deltaTime);
			// No LateUpdate is sent in this loop, unlike Unity's, and FixedUpdate and physics run
			// once per frame rather than on their own fixed step.
			Broadcast("Update");
			foreach (var i in invokes.Where(i => i.due <= time).ToList())
			{
				invokes.Remove(i);
				if (i.target)
					Send(i.target, i.method);
			}
			foreach (var r in routines.Where(r => r.due < time).ToList())
			{
				routines.Remove(r);
				if (r.owner)
					Run(r.owner, r.routine);
			}
			drawn.Clear();
			Broadcast("OnGUI");
			foreach (var d in destroys.Where(d => d.due <= time).ToList())
			{
				destroys.Remove(d);
				Kill((GameObject)d.target);
			}
		}
		/// <summary>
		/// Host: forgets every object, for a new scene.
		/// </summary>
		public static void Reset()
		{
			objects.Clear();
			invokes.Clear();
			routines.Clear();
			destroys.Clear();
		}
		internal static List<T> Live<T>()
		{
			return objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToList();
		}
		static void Broadcast(string message)
		{
			foreach (MonoBehaviour b in Live<MonoBehaviour>())
				if (b && b.gameObject.activeInHierarchy)
					Send(b, message);
		}
		internal static object Send(Component c, string message, params object[] args)
		{
			MethodInfo method = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (method == null)
				return null;
			return method.Invoke(c, method.GetParameters().Length == 0 ? null : args);
		}
		internal static void SendAll(GameObject g, string message, params object[] args)
		{
			foreach (Component c in g.components.ToArray())
				Send(c, message, args);
		}
		/// <summary>
		/// Awake for the components of an active object and its children that are not awake yet.
		/// </summary>
		internal static void Wake(GameObject g)
		{
			if (!g.activeInHierarchy)
				return;
			foreach (Component c in g.components.Where(c => !c.awoken).ToList())
			{
				c.awoken = true;
				Send(c, "Awake");
			}
			foreach (Transform child in g.transform.children.ToList())
				Wake(child.gameObject);
		}
		internal static GameObject Copy(GameObject original, Transform parent)
		{
			GameObject copy = new GameObject(original.name);
			copy.activeSelf = parent != null && original.activeSelf;
			copy.tag = original.tag;
			copy.transform.parent = parent;
			copy.transform.position = original.transform.position;
			copy.transform.rotation = original.transform.rotation;
			foreach (Component c in original.components.Where(c => !(c is Transform)))
				copy.Add(c.Clone());
			foreach (Transform child in original.transform.children)
				Copy(child.gameObject, copy.transform);
			return copy;
		}
		internal static void Run(MonoBehaviour owner, IEnumerator routine)
		{
			if (!routine.MoveNext())
				return;
			WaitForSeconds wait = routine.Current as WaitForSeconds;
			routines.Add((owner, routine, time + (wait != null ? wait.seconds : 0f)));
		}
		internal static void Kill(GameObject g)
		{
			if (!g)
				return;
			foreach (Transform child in g.transform.children.ToList())
				Kill(child.gameObject);
			foreach (Component c in g.components)
			{
				Send(c, "OnDestroy");
				c.destroyed = true;
			}
			g.transform.parent = null;
			objects.Remove(g);
			g.destroyed = true;
		}
	}
}
