// Stand-in for the Unity engine's scene core (UnityEngine), which no registry serves: objects,
// components, the transform hierarchy, Instantiate/Destroy and the script lifecycle, with only the
// members that the game's scripts call. Engine is the host's part (loading a scene, prefabs,
// stepping frames) that the real player does. Nothing is rendered.
using System.Collections;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine
{
	public class Object
	{
		public string name = string.Empty;
		internal bool destroyed;

		// As in the engine, a destroyed object equals null and is false.
		public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => Alive(o);
		static bool Alive(Object o) => !(o is null) && !o.destroyed;

		internal Object Shallow() => (Object)MemberwiseClone();

		public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, null);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent, null);
		/// <summary>
		/// The rotation argument is ignored here, as this stub's transforms have no rotation, while
		/// Unity gives the copy that rotation.
		/// </summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, null, position);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => Engine.Clone(original, parent, position);

		public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, prefab;

		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool prefab)
		{
			this.name = name;
			this.prefab = prefab;
			// Every object gets a RectTransform in this stub, so a cast of any transform to
			// RectTransform succeeds; in Unity, only UI objects have one.
			transform = new RectTransform { gameObject = this };
			components.Add(transform);
			if (!prefab) Engine.roots.Add(this);
		}

		public Transform transform { get; }
		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

		/// <summary>
		/// Neither OnEnable nor OnDisable is ever called here, unlike Unity, which calls them when
		/// an object or script is switched on or off.
		/// </summary>
		public void SetActive(bool value)
		{
			active = value;
			if (value) Engine.Wake(this);
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (c is T found) return found;
			return default;
		}

		public T GetComponentInChildren<T>()
		{
			T found = GetComponent<T>();
			for (int i = 0; found == null && i < transform.childCount; i++)
				if (transform.GetChild(i).gameObject.active) found = transform.GetChild(i).gameObject.GetComponentInChildren<T>();
			return found;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type componentType)
		{
			var c = (Component)Activator.CreateInstance(componentType);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb) Engine.Awake(mb);
			return c;
		}

		/// <summary>Calls the named method (public or not, with no or one argument) on every script of this object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			bool received = false;
			foreach (Component c in components.ToArray())
			{
				MethodInfo m = c is MonoBehaviour ? Engine.FindMethod(c.GetType(), methodName) : null;
				if (m == null) continue;
				received = true;
				ParameterInfo[] p = m.GetParameters();
				object[] args = p.Length == 0 ? null : new[] { value == null || p[0].ParameterType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, p[0].ParameterType) };
				if (Engine.Call(m, c, args) is IEnumerator routine) ((MonoBehaviour)c).StartCoroutine(routine);
			}
			if (!received) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			// Only the object's own name is compared, so a name with "/" is not read as a
			// hierarchy path as Unity does.
			foreach (GameObject go in Engine.SceneObjects())
				if (go.name == name) return go;
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();

		// Runs on the copy that Instantiate makes, after its fields were copied; mapped gives the copy
		// of an object of the copied hierarchy, and any other value as it is.
		internal virtual void Cloned(Func<object, object> mapped) { }
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

		internal override void Cloned(Func<object, object> mapped) { awoken = started = false; }
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent { get; private set; }
		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];
		/// <summary>
		/// Only direct children are searched by their exact name; Unity also reads "a/b" as a path
		/// down the hierarchy.
		/// </summary>
		public Transform Find(string n) => children.Find(c => !c.destroyed && c.gameObject.name == n);

		public Vector3 position
		{
			// World position is the sum of local offsets, ignoring the parents' scale; Unity's
			// world position also depends on each parent's rotation and scale.
			get { return parent is null ? localPosition : parent.position + localPosition; }
			set { localPosition = parent is null ? value : value - parent.position; }
		}

		public void SetParent(Transform p) => SetParent(p, true);

		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 world = position;
			if (!(parent is null)) parent.children.Remove(this);
			else if (!gameObject.prefab) Engine.roots.Remove(gameObject);
			parent = p;
			if (p is null) Engine.roots.Add(gameObject);
			else p.children.Add(this);
			Engine.MarkPrefab(gameObject, !(p is null) && p.gameObject.prefab);
			if (worldPositionStays) position = world;
		}
	}

	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition;
		public Vector2 anchorMax = Vector2.one;
	}

	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal double wakeAt;
		internal int wakeFrame;
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float deltaTime { get; internal set; }
		public static float time => (float)Engine.clock;
		public static float timeSinceLevelLoad => (float)Engine.clock;
	}

	/// <summary>
	/// The host's part: builds and loads a scene, keeps prefabs out of it and steps it frame by frame
	/// (Start, Update, coroutines, then the destroys that are due).
	/// </summary>
	public static class Engine
	{
		public const float FrameTime = 0.02f;
		const double Epsilon = 1e-6;

		internal static readonly List<GameObject> roots = new List<GameObject>();
		static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();
		internal static double clock;
		static int frame;
		internal static bool loading;

		/// <summary>A fresh, empty scene: every object of the old one destroyed, the clock at 0.</summary>
		public static void Reset()
		{
			foreach (GameObject go in roots) Kill(go);
			roots.Clear();
			live.Clear();
			coroutines.Clear();
			doomed.Clear();
			clock = 0;
			frame = 0;
			Time.timeScale = 1f;
			RemoteSettings.Clear();
		}

		/// <summary>Loads a scene: the objects are built with their fields first, then the scripts wake.</summary>
		public static void Load(Action build)
		{
			loading = true;
			try { build(); }
			finally { loading = false; }
			foreach (GameObject go in roots.ToArray()) Wake(go);
		}

		/// <summary>An object kept out of the scene, as a prefab is: it never wakes and is not found.</summary>
		public static GameObject Prefab(string name) => new GameObject(name, true);

		/// <summary>Runs frames of at most FrameTime until the given time has passed; 0 runs one frame.</summary>
		public static void Step(float seconds)
		{
			double left = seconds;
			do
			{
				float dt = (float)Math.Min(left, FrameTime);
				left -= dt;
				Frame(dt);
			} while (left > 1e-6);
		}

		static void Frame(float dt)
		{
			Time.deltaTime = dt * Time.timeScale;
			clock += Time.deltaTime;
			frame++;
			live.RemoveAll(mb => !mb);
			foreach (MonoBehaviour mb in live.ToArray())
			{
				if (mb && !mb.started && mb.enabled && mb.gameObject.activeInHierarchy)
				{
					mb.started = true;
					Call(FindMethod(mb.GetType(), "Start"), mb, null);
				}
			}
			// Only Start and Update are driven; FixedUpdate and LateUpdate are never called,
			// unlike in Unity.
			foreach (MonoBehaviour mb in live.ToArray())
				if (mb && mb.started && mb.enabled && mb.gameObject.activeInHierarchy) Call(FindMethod(mb.GetType(), "Update"), mb, null);
			foreach (Coroutine c in coroutines.ToArray())
			{
				// A coroutine stops here only when its owner is destroyed; Unity also stops it
				// when the owner's GameObject is deactivated.
				if (!c.owner) coroutines.Remove(c);
				else if (clock >= c.wakeAt - Epsilon && frame >= c.wakeFrame && !Resume(c)) coroutines.Remove(c);
			}
			var due = doomed.FindAll(d => d.Value <= clock + Epsilon);
			doomed.RemoveAll(d => d.Value <= clock + Epsilon);
			foreach (var d in due) DestroyNow(d.Key);
			foreach (Transform parent in due.Select(d => (d.Key as GameObject)?.transform.parent).Where(p => !(p is null)).Distinct())
				parent.children.RemoveAll(t => t.destroyed);
			roots.RemoveAll(g => g.destroyed);
		}

		internal static IEnumerable<GameObject> SceneObjects()
		{
			var queue = new Queue<GameObject>(roots.Where(g => g.active && !g.destroyed));
			while (queue.Count > 0)
			{
				GameObject go = queue.Dequeue();
				yield return go;
				foreach (Transform child in go.transform.children)
					if (child.gameObject.active && !child.destroyed) queue.Enqueue(child.gameObject);
			}
		}

		internal static void MarkPrefab(GameObject go, bool prefab)
		{
			go.prefab = prefab;
			foreach (Transform child in go.transform.children) MarkPrefab(child.gameObject, prefab);
		}

		internal static void Awake(MonoBehaviour mb)
		{
			if (loading || mb.awoken || mb.gameObject.prefab || !mb.gameObject.activeInHierarchy) return;
			mb.awoken = true;
			if (FindMethod(mb.GetType(), "Start") != null || FindMethod(mb.GetType(), "Update") != null) live.Add(mb);
			MethodInfo awake = FindMethod(mb.GetType(), "Awake");
			if (awake != null) Call(awake, mb, null);
		}

		// Wakes the scripts of an object that has just become active in the scene, and its children's.
		internal static void Wake(GameObject go)
		{
			if (go.prefab || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb) Awake(mb);
			foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
		}

		internal static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != typeof(MonoBehaviour); t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(m => m.Name == name && m.GetParameters().Length <= 1);
			return methods[(type, name)] = found;
		}

		internal static object Call(MethodInfo m, object target, object[] args)
		{
			if (m == null) return null;
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e)
			{
				ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				throw;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { owner = owner, routine = routine };
			if (Resume(c)) coroutines.Add(c);
			return c;
		}

		// Runs the routine to its next yield; false once it has ended.
		static bool Resume(Coroutine c)
		{
			if (!c.routine.MoveNext()) return false;
			// Any yielded value other than WaitForSeconds, including a nested coroutine or
			// IEnumerator, waits one frame here; Unity waits for a nested routine to finish.
			var wait = c.routine.Current as WaitForSeconds;
			c.wakeAt = clock + (wait == null ? 0 : wait.seconds);
			c.wakeFrame = frame + (wait == null ? 1 : 0);
			return true;
		}

		internal static void Destroy(Object obj, float t)
		{
			if (!(obj is null)) doomed.Add(new KeyValuePair<Object, double>(obj, clock + t));
		}

		static void DestroyNow(Object obj)
		{
			// A Transform is skipped without a message; Unity refuses to destroy one and logs an
			// error.
			if (obj is GameObject go) Kill(go);
			else if (obj is Component c && !(c is Transform))
			{
				c.destroyed = true;
				c.gameObject.components.Remove(c);
			}
		}

		static void Kill(GameObject go)
		{
			// No OnDestroy is called on the scripts, unlike Unity.
			go.destroyed = true;
			foreach (Component c in go.components) c.destroyed = true;
			foreach (Transform child in go.transform.children) Kill(child.gameObject);
		}

		/// <summary>
		/// Instantiate: copies the whole hierarchy with its fields, points references inside it at the
		/// copies, gives lists and arrays their own copies, then places the copy and wakes it.
		/// </summary>
		internal static T Clone<T>(T original, Transform parent, Vector3? position) where T : Object
		{
			GameObject source = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(source, map);
			copy.name = source.name + "(Clone)";
			foreach (Object o in map.Values.ToArray())
				if (o is Component c && !(c is Transform)) Remap(c, map);
			copy.transform.SetParent(parent, false);
			if (position.HasValue) copy.transform.position = position.Value;
			Wake(copy);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name, true) { active = source.active };
			var from = (RectTransform)source.transform;
			var to = (RectTransform)copy.transform;
			to.localPosition = from.localPosition;
			to.localScale = from.localScale;
			to.anchoredPosition = from.anchoredPosition;
			to.anchorMax = from.anchorMax;
			map[source] = copy;
			map[from] = to;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				// The shallow copy keeps every field, private and unserialized ones included, and
				// shares a Dictionary or any other non-list reference with the original. Unity's
				// Instantiate copies only serialized fields, and the others start at their
				// defaults.
				var k = (Component)c.Shallow();
				k.gameObject = copy;
				copy.components.Add(k);
				map[c] = k;
			}
			foreach (Transform child in source.transform.children)
			{
				if (child.destroyed) continue;
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.SetParent(to, false);
			}
			return copy;
		}

		static void Remap(Component c, Dictionary<Object, Object> map)
		{
			Func<object, object> mapped = v => v is Object o && map.TryGetValue(o, out Object m) ? m : v;
			foreach (FieldInfo f in Fields(c.GetType()))
			{
				object v = f.GetValue(c);
				if (v is Object)
					f.SetValue(c, mapped(v));
				else if (v is Array a)
				{
					var n = (Array)a.Clone();
					for (int i = 0; i < n.Length; i++) n.SetValue(mapped(n.GetValue(i)), i);
					f.SetValue(c, n);
				}
				else if (v is IList list && v.GetType().IsGenericType)
				{
					var n = (IList)Activator.CreateInstance(v.GetType());
					foreach (object item in list) n.Add(mapped(item));
					f.SetValue(c, n);
				}
			}
			c.Cloned(mapped);
		}

		static FieldInfo[] Fields(Type type)
		{
			if (fields.TryGetValue(type, out FieldInfo[] found)) return found;
			var all = new List<FieldInfo>();
			for (Type t = type; t != typeof(Component); t = t.BaseType)
				all.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
			return fields[type] = all.ToArray();
		}
	}
}

namespace UnityEngine.SceneManagement
{
	// Imported by the scripts but unused; it stands for the engine's scene loading.
	public static class SceneManager { }
}

namespace UnityEngine.Profiling
{
	// Imported by the scripts but unused; it stands for the engine's profiler.
	public static class Profiler { }
}
