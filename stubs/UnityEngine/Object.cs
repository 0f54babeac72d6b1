// Stand-in for the Unity engine (UnityEngine): objects, components, the scene graph and MonoBehaviour,
// written from the game's calls so the scripts run headless. Only the members the game uses.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string objectName;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = ReferenceEquals(a, null) || a.destroyed, bNull = ReferenceEquals(b, null) || b.destroyed;
			if (aNull || bNull) { return aNull && bNull; }
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other && this == other; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static void Destroy(Object obj) { StandIn.Engine.Destroy(obj); }
		/// <summary>
		/// The delay t is ignored here: the object goes at the frame's end like Destroy(obj),
		/// whereas Unity waits t seconds first.
		/// </summary>
		public static void Destroy(Object obj, float t) { StandIn.Engine.Destroy(obj); }
		public static void DontDestroyOnLoad(Object obj) { StandIn.Engine.KeepOnLoad(obj); }
		/// <summary>
		/// The copy keeps the source's name unchanged, whereas Unity appends "(Clone)" to it.
		/// </summary>
		public static Object Instantiate(Object original) { return StandIn.Engine.Instantiate(original); }
		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool activeSelfFlag = true;
		internal bool inScene;
		internal bool placeholder;
		public string tag = "Untagged";
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.Attach(this);
			components.Add(transform);
			inScene = !StandIn.Engine.BuildingPrefab;
			if (inScene) { StandIn.Engine.Register(this); }
		}

		public bool activeSelf { get { return activeSelfFlag; } }
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent) { if (!t.gameObject.activeSelfFlag) { return false; } }
				return inScene && !destroyed;
			}
		}
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		/// <summary>
		/// Only the flag changes here; Unity would also send OnEnable or OnDisable to the object's
		/// scripts.
		/// </summary>
		public void SetActive(bool value) { activeSelfFlag = value; }
		public GameObject gameObject { get { return this; } }

		public Collider collider { get { return GetComponent<Collider>(); } }
		public ParticleEmitter particleEmitter { get { return GetComponent<ParticleEmitter>(); } }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			components.Add(c);
			StandIn.Engine.Added(c);
			return c;
		}

		public T GetComponent<T>() where T : class { return GetComponent(typeof(T)) as T; }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) { if (!c.destroyed && type.IsInstanceOfType(c)) { return c; } }
			// A blank placeholder (absent prefab content) gives blank engine and NGUI parts, never a game script.
			if (placeholder && type.Assembly == typeof(GameObject).Assembly && !type.IsAbstract) { return AddComponent(type); }
			return null;
		}
		public Component GetComponent(string typeName)
		{
			foreach (Component c in components) { if (!c.destroyed && c.GetType().Name == typeName) { return c; } }
			Type type = typeof(GameObject).Assembly.GetType(typeName);
			return type == null ? null : GetComponent(type);
		}
		public T[] GetComponents<T>() where T : class
		{
			List<T> list = new List<T>();
			foreach (Component c in components) { if (!c.destroyed && c is T t) { list.Add(t); } }
			return list.ToArray();
		}
		public T GetComponentInChildren<T>() where T : class
		{
			T[] all = GetComponentsInChildren<T>();
			return all.Length > 0 ? all[0] : null;
		}
		public T[] GetComponentsInChildren<T>() where T : class { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class
		{
			List<T> list = new List<T>();
			Collect(transform, includeInactive, list);
			return list.ToArray();
		}
		static void Collect<T>(Transform t, bool includeInactive, List<T> list) where T : class
		{
			if (!includeInactive && !t.gameObject.activeSelfFlag) { return; }
			foreach (Component c in t.gameObject.components) { if (!c.destroyed && c is T x) { list.Add(x); } }
			foreach (Transform child in t.children) { Collect(child, includeInactive, list); }
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null); }
		/// <summary>
		/// A name that no script answers is skipped silently, where Unity's default logs an error,
		/// and an exception from a receiver reaches the caller wrapped in TargetInvocationException
		/// instead of being logged.
		/// </summary>
		public void SendMessage(string methodName, object value)
		{
			foreach (Component c in components.ToArray())
			{
				if (!(c is MonoBehaviour)) { continue; }
				MethodInfo m = StandIn.Engine.FindMethod(c.GetType(), methodName);
				if (m == null) { continue; }
				object[] args = m.GetParameters().Length == 0 ? null : new object[] { value };
				object result = m.Invoke(c, args);
				if (result is IEnumerator routine) { ((MonoBehaviour)c).StartCoroutine(routine); }
			}
		}

		/// <summary>
		/// A name not in the scene gives a new blank placeholder object here, not null as in Unity;
		/// null comes only when every match is inactive.
		/// </summary>
		public static GameObject Find(string name) { return StandIn.Engine.Find(name); }
	}

	public class Component : Object
	{
		GameObject owner;
		internal void Attach(GameObject go) { owner = go; }
		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public Collider collider { get { return owner.GetComponent<Collider>(); } }
		public Renderer renderer { get { return owner.GetComponent<Renderer>(); } }
		public string tag { get { return owner.tag; } }
		public ParticleEmitter particleEmitter { get { return owner.GetComponent<ParticleEmitter>(); } }
		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
		public Component GetComponent(Type type) { return owner.GetComponent(type); }
		public Component GetComponent(string type) { return owner.GetComponent(type); }
		public T GetComponentInChildren<T>() where T : class { return owner.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return owner.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : class { return owner.GetComponentsInChildren<T>(includeInactive); }
		public void SendMessage(string methodName, object value) { owner.SendMessage(methodName, value); }
		internal Component CloneFor(GameObject go)
		{
			Component c = (Component)MemberwiseClone();
			c.owner = go;
			return c;
		}
	}

	public class Behaviour : Component
	{
		bool enabledFlag = true;
		public bool enabled
		{
			get { return enabledFlag; }
			set { if (enabledFlag != value) { enabledFlag = value; OnEnabledChanged(); } }
		}
		internal virtual void OnEnabledChanged() { }
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class Renderer : Component
	{
		public Material sharedMaterial = new Material();
		public Material material;
	}

	public class ParticleSystem : Component
	{
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
	}

	public class ParticleEmitter : Component
	{
		public Vector3 localVelocity;
	}

	public sealed class Coroutine
	{
		internal IEnumerator routine;
		internal object waitingOn;
		internal float resumeAt;
		internal bool done;
		internal MonoBehaviour owner;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, started;

		public Coroutine StartCoroutine(IEnumerator routine) { return StandIn.Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = StandIn.Engine.FindMethod(GetType(), methodName);
			return StartCoroutine((IEnumerator)m.Invoke(this, null));
		}
		public void StopCoroutine(string methodName) { StandIn.Engine.StopCoroutines(this, methodName); }
		public void StopAllCoroutines() { StandIn.Engine.StopCoroutines(this, null); }
		/// <summary>
		/// This runs as a coroutine here, so StopAllCoroutines cancels it, which a Unity Invoke
		/// ignores.
		/// </summary>
		public void Invoke(string methodName, float time) { StartCoroutine(StandIn.Engine.InvokeLater(this, methodName, time)); }
	}

	public class Transform : Component
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent
		{
			get { return parentTransform; }
			// The local position stays, so the world position moves with the new parent; Unity's
			// parent setter keeps the world position instead.
			set
			{
				if (parentTransform != null) { parentTransform.children.Remove(this); }
				parentTransform = value;
				if (value != null) { value.children.Add(this); }
			}
		}
		public Vector3 position
		{
			// Only parent offsets add up here; parent scale and rotation are ignored, unlike
			// Unity.
			get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
			set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
		}
		public int childCount { get { return children.Count; } }
		public int GetChildCount() { return children.Count; }
		public Transform GetChild(int index) { return children[index]; }
		/// <summary>
		/// This matches only a direct child's exact name; Unity also accepts a slash-separated
		/// path.
		/// </summary>
		public Transform Find(string childName)
		{
			foreach (Transform c in children) { if (c.gameObject.name == childName) { return c; } }
			return null;
		}
		public Vector3 InverseTransformPoint(Vector3 p) { return p - position; }
		public Vector3 TransformPoint(Vector3 p) { return p + position; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }
}
