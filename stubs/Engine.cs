// Stand-in for the Unity engine core (UnityEngine): objects, components, transforms, coroutines, scenes,
// and Player, the frame loop that the host drives in place of the Unity player (Player is no Unity member).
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
		internal bool destroyed;

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }

		public static T Instantiate<T>(T original) where T : Object { return Player.Clone(original); }
		/// <summary>
		/// The object is destroyed at once in this stub; Unity delays actual destruction until
		/// after the current Update loop.
		/// </summary>
		public static void Destroy(Object obj) { Player.Destroy(obj); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { Player.Destroy(obj); }
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			// In this stub, the root of a child object is kept. Unity honours DontDestroyOnLoad
			// only for root objects and warns otherwise.
			go.transform.root.gameObject.kept = true;
		}
		public static T FindObjectOfType<T>() where T : Component
		{
			return Player.All<T>().FirstOrDefault();
		}
	}

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool kept;
		bool _activeSelf = true;
		/// <summary>
		/// Any string is accepted as a tag in this stub, whereas Unity throws for a tag that is not
		/// defined.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Add(typeof(Transform));
			Player.objects.Add(this);
		}

		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy
		{
			get { return _activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		internal Component Add(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			c.name = name;
			components.Add(c);
			return c;
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Add(typeof(T));
			Player.Wake(this);
			return c;
		}

		public T GetComponent<T>() where T : Component
		{
			return components.OfType<T>().FirstOrDefault();
		}

		public void SetActive(bool value)
		{
			_activeSelf = value;
			if (value)
				Player.Wake(this);
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
		public T GetComponentInParent<T>() where T : Component
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null)
					return c;
			}
			return null;
		}
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// Frame never reads enabled, so a disabled behaviour still gets Update in this stub,
		/// unlike in Unity.
		/// </summary>
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Player.Run(this, routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			return Player.Run(this, (IEnumerator)Player.Method(GetType(), methodName).Invoke(this, null), methodName);
		}
		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine r in Player.routines.Where(r => r.owner == this && r.name == methodName))
				r.done = true;
		}
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal string name;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal float wait;
		internal bool done, fresh = true;
	}

	public class YieldInstruction { }

	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component
	{
		Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return _parent; }
			// Local position, rotation and scale are kept, so the world placement changes. Unity's
			// parent setter keeps the world placement and adjusts the local values instead.
			set
			{
				if (_parent != null)
					_parent.children.Remove(this);
				_parent = value;
				if (value != null)
					value.children.Add(this);
			}
		}
		public Transform root { get { return _parent == null ? this : _parent.root; } }
		public Vector3 localEulerAngles
		{
			get { return localRotation.eulerAngles; }
			set { localRotation = Quaternion.Euler(value); }
		}
		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.TransformPoint(localPosition); }
			set { localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
			set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		}
		public Vector3 lossyScale { get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); } }

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return _parent == null ? q : _parent.TransformPoint(q);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (_parent != null)
				p = _parent.InverseTransformPoint(p);
			Vector3 q = Quaternion.Inverse(localRotation) * (p - localPosition);
			return new Vector3(q.x / localScale.x, q.y / localScale.y, q.z / localScale.z);
		}
		public void Rotate(Vector3 axis, float angle)
		{
			localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
		}
	}

	/// <summary>The Unity player's part, for the host and tests: scenes, frames, and clearing all between tests.</summary>
	public static class Player
	{
		public static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		static Dictionary<object, Action> scenes = new Dictionary<object, Action>();
		static Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
		internal static object pendingScene;
		static bool building;
		/// <summary>Exceptions that scripts threw; like Unity, the frame goes on after printing them.</summary>
		public static int errors;

		public static void RegisterScene(int index, string name, Action build)
		{
			scenes[index] = build;
			scenes[name] = build;
		}

		public static void Reset(string prefsFolder)
		{
			foreach (GameObject go in objects.ToList())
				Destroy(go);
			routines.Clear();
			touching.Clear();
			pendingScene = null;
			errors = 0;
			Input.keysDown.Clear();
			Application.quitRequested = false;
			Application.persistentDataPath = prefsFolder;
			PlayerPrefs.data = null;
		}

		public static IEnumerable<T> All<T>() where T : Component
		{
			return objects.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>().ToList());
		}

		public static void Frame()
		{
			// Every frame advances time by exactly 1/60 second, while Unity's deltaTime is the
			// measured frame time.
			float dt = Time.deltaTime = 1 / 60f;
			Time.time += dt;
			foreach (AudioSource a in All<AudioSource>())
				a.Advance(dt);
			foreach (MonoBehaviour b in All<MonoBehaviour>())
				if (b.awoken && !b.started && !b.destroyed && b.gameObject.activeInHierarchy)
				{
					b.started = true;
					Send(b, "Start");
				}
			Triggers();
			foreach (MonoBehaviour b in All<MonoBehaviour>())
				if (b.started && !b.destroyed && b.gameObject.activeInHierarchy)
					Send(b, "Update");
			foreach (Coroutine r in routines.ToList())
			{
				if (r.done || r.owner.destroyed || !r.owner.gameObject.activeInHierarchy)
					r.done = true;
				else if (r.fresh)
					r.fresh = false;
				else if (r.wait > 0 && (r.wait -= dt) > 0)
					continue;
				else
					Step(r);
			}
			routines.RemoveAll(r => r.done);
			Input.keysDown.Clear();
			if (pendingScene != null)
				LoadScene();
		}

		static void LoadScene()
		{
			Action build = scenes[pendingScene];
			pendingScene = null;
			foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.kept).ToList())
				Destroy(go);
			building = true;
			build();
			building = false;
			foreach (GameObject go in objects.ToList())
				Wake(go);
		}

		internal static void Wake(GameObject go)
		{
			if (building || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToList())
				if (!c.awoken && !c.destroyed && go.activeInHierarchy)
				{
					c.awoken = true;
					if (c is MonoBehaviour)
						Send(c, "Awake");
				}
			foreach (Transform child in go.transform.children.ToList())
				Wake(child.gameObject);
		}

		internal static MethodInfo Method(Type type, string name)
		{
			MethodInfo m;
			if (methods.TryGetValue((type, name), out m))
				return m;
			for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name);
			return methods[(type, name)] = m;
		}

		static void Send(Component c, string message, params object[] args)
		{
			MethodInfo m = Method(c.GetType(), message);
			if (m == null)
				return;
			try
			{
				m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				errors++;
				Console.WriteLine("Exception in " + c.GetType().Name + "." + message + ": " + e.InnerException);
			}
		}

		/// <summary>
		/// Only OnTriggerEnter2D is sent, once when a pair starts to overlap. Unity also sends Stay
		/// and Exit, and needs a Rigidbody2D on one of the two colliders.
		/// </summary>
		static void Triggers()
		{
			List<Collider2D> cols = All<Collider2D>().ToList();
			HashSet<(Collider2D, Collider2D)> now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < cols.Count; i++)
				for (int j = i + 1; j < cols.Count; j++)
				{
					Collider2D a = cols[i], b = cols[j];
					if (a.gameObject == b.gameObject || !a.Overlaps(b))
						continue;
					now.Add((a, b));
					if (touching.Contains((a, b)))
						continue;
					foreach (MonoBehaviour m in a.gameObject.components.OfType<MonoBehaviour>().ToList())
						Send(m, "OnTriggerEnter2D", b);
					foreach (MonoBehaviour m in b.gameObject.components.OfType<MonoBehaviour>().ToList())
						Send(m, "OnTriggerEnter2D", a);
				}
			touching = now;
		}

		internal static Coroutine Run(MonoBehaviour owner, IEnumerator routine, string name)
		{
			Coroutine r = new Coroutine { owner = owner, name = name };
			r.stack.Push(routine);
			routines.Add(r);
			Step(r);
			return r;
		}

		static void Step(Coroutine r)
		{
			while (r.stack.Count > 0)
			{
				IEnumerator e = r.stack.Peek();
				bool more;
				try
				{
					more = e.MoveNext();
				}
				catch (Exception ex)
				{
					errors++;
					Console.WriteLine("Exception in coroutine " + r.name + ": " + ex);
					break;
				}
				if (!more)
				{
					r.stack.Pop();
					continue;
				}
				if (e.Current is WaitForSeconds)
					r.wait = ((WaitForSeconds)e.Current).seconds;
				else if (e.Current is IEnumerator)
				{
					r.stack.Push((IEnumerator)e.Current);
					continue;
				}
				return;
			}
			r.done = true;
		}

		internal static void Destroy(Object obj)
		{
			if (obj == null)
				return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				obj.destroyed = true;
				if (obj is Component)
					((Component)obj).gameObject.components.Remove((Component)obj);
				return;
			}
			foreach (Transform child in go.transform.children.ToList())
				Destroy(child.gameObject);
			go.transform.parent = null;
			foreach (Component c in go.components)
				c.destroyed = true;
			go.destroyed = true;
			objects.Remove(go);
		}

		/// <summary>
		/// Only public fields are copied, and list or other reference values are left at their
		/// defaults. Unity copies every serialized field, including lists and [SerializeField]
		/// private fields.
		/// </summary>
		internal static T Clone<T>(T original) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasBuilding = building;
			building = true;
			GameObject copy = CopyTree(source.transform, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (!(pair.Key is Component) || pair.Key is Transform)
					continue;
				foreach (FieldInfo f in pair.Key.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
				{
					object value = f.GetValue(pair.Key);
					Object mapped;
					if (value is Object && map.TryGetValue((Object)value, out mapped))
						value = mapped;
					else if (value is Object[])
					{
						Array array = (Array)((Array)value).Clone();
						for (int i = 0; i < array.Length; i++)
							if (array.GetValue(i) is Object && map.TryGetValue((Object)array.GetValue(i), out mapped))
								array.SetValue(mapped, i);
						value = array;
					}
					else if (!(value == null || value is ValueType || value is string || value is Object))
						continue;
					f.SetValue(pair.Value, value);
				}
			}
			building = wasBuilding;
			Wake(copy);
			return (T)map[original];
		}

		static GameObject CopyTree(Transform source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = source.gameObject;
			GameObject copy = new GameObject(go.name) { tag = go.tag, layer = go.layer };
			copy.SetActive(go.activeSelf);
			copy.transform.parent = parent;
			copy.transform.localPosition = source.localPosition;
			copy.transform.localRotation = source.localRotation;
			copy.transform.localScale = source.localScale;
			map[go] = copy;
			map[source] = copy.transform;
			foreach (Component c in go.components)
				if (!(c is Transform))
					map[c] = copy.Add(c.GetType());
			foreach (Transform child in source.children)
				CopyTree(child, copy.transform, map);
			return copy;
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(int sceneBuildIndex) { Player.pendingScene = sceneBuildIndex; }
		public static void LoadScene(string sceneName) { Player.pendingScene = sceneName; }
	}
}
