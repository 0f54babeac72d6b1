// Stand-in for the Unity engine's player loop: the scene list, Awake/Start/Update, coroutines, deferred
// Destroy and Instantiate. Not a Unity API; the start (player/) and the tests drive it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
	public static class Engine
	{
		static readonly List<GameObject> scene = new List<GameObject>();
		static readonly List<MonoBehaviour> pendingAwake = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pendingStart = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		const BindingFlags AnyInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		/// While true, new objects are prefabs: outside the scene, never found, updated or started.
		public static bool BuildingPrefab;
		/// While true (scene loading), Awake waits for <see cref="EndLoad"/>, as a scene's Awakes all run before any Start.
		public static bool Loading;
		public static int FrameCount;
		public static bool QuitRequested;
		/// The level index the game asked Application.LoadLevelAsync for (-1: none).
		public static int LevelRequested = -1;
		public static Action<string> Output = Console.WriteLine;

		public static IEnumerable<GameObject> Objects { get { return scene; } }

		public static void Reset()
		{
			scene.Clear(); kept.Clear(); Errors.Clear(); LevelRequested = -1; pendingAwake.Clear(); pendingStart.Clear(); coroutines.Clear(); pendingDestroy.Clear();
			FrameCount = 0; QuitRequested = false; Loading = false; BuildingPrefab = false;
			Time.Reset(); Input.Reset(); UnityEngine.Random.Reseed();
		}

		public static void Print(string line) { Output(line); }

		internal static void Register(GameObject go) { scene.Add(go); }

		internal static void Added(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb == null || !c.gameObject.inScene) { return; }
			if (Loading) { pendingAwake.Add(mb); }
			else { Awake(mb); }
		}

		static void Awake(MonoBehaviour mb)
		{
			if (mb.awoken) { return; }
			mb.awoken = true;
			Call(mb, "Awake");
			pendingStart.Add(mb);
		}

		public static void EndLoad()
		{
			Loading = false;
			foreach (MonoBehaviour mb in pendingAwake.ToArray()) { Awake(mb); }
			pendingAwake.Clear();
		}

		public static GameObject Find(string name)
		{
			bool exists = false;
			foreach (GameObject go in scene)
			{
				if (go.destroyed || go.name != name) { continue; }
				if (go.activeInHierarchy) { return go; }
				exists = true;
			}
			if (exists) { return null; }
			GameObject blank = new GameObject(name);
			blank.placeholder = true;
			return blank;
		}

		static readonly List<GameObject> kept = new List<GameObject>();

		internal static void KeepOnLoad(Object obj)
		{
			GameObject go = obj as GameObject ?? ((Component)obj).gameObject;
			while (go.transform.parent != null) { go = go.transform.parent.gameObject; }
			kept.Add(go);
		}

		/// A new level replaces the scene: every object not kept by DontDestroyOnLoad goes at once.
		public static void UnloadLevel()
		{
			LevelRequested = -1;
			foreach (GameObject go in scene.ToArray())
			{
				if (go.destroyed || go.transform.parent != null || kept.Contains(go)) { continue; }
				DestroyTree(go.transform);
			}
			pendingDestroy.Clear();
		}

		/// An object standing for absent prefab content: its engine and NGUI parts are made on demand.
		public static void MakeBlank(GameObject go) { go.placeholder = true; }

		/// A scene object by name, active or not (for the start's own wiring, not a Unity call).
		public static GameObject FindAny(string name)
		{
			foreach (GameObject go in scene) { if (!go.destroyed && go.name == name) { return go; } }
			return null;
		}

		/// One frame: advance the clock, Start what is new, Update, run coroutines, then destroy.
		public static void Frame()
		{
			FrameCount++;
			Time.Advance();
			foreach (MonoBehaviour mb in pendingStart.ToArray())
			{
				if (mb.destroyed || !Live(mb)) { continue; }
				pendingStart.Remove(mb);
				mb.started = true;
				object r = Call(mb, "Start");
				if (r is IEnumerator routine) { mb.StartCoroutine(routine); }
			}
			foreach (GameObject go in scene.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy) { continue; }
				foreach (Component c in go.components.ToArray())
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null && mb.started && mb.enabled && !mb.destroyed) { Call(mb, "Update"); }
				}
			}
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done || co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { continue; }
				if (Ready(co)) { Step(co); }
			}
			coroutines.RemoveAll(c => c.done || c.owner.destroyed);
			Input.EndFrame();
			FlushDestroy();
		}

		static bool Live(MonoBehaviour mb) { return mb.gameObject.activeInHierarchy && mb.enabled; }

		static bool Ready(Coroutine co)
		{
			object w = co.waitingOn;
			if (w == null) { return true; }
			if (w is WaitForSeconds) { return Time.time >= co.resumeAt; }
			if (w is WWW www) { return www.isDone; }
			if (w is AsyncOperation op) { return op.isDone; }
			if (w is Coroutine inner) { return inner.done; }
			return true;
		}

		/// The phone puts the app away for some seconds, as Unity does it: OnApplicationPause(true) to the
		/// scripts, the clock moves on with no frames, then OnApplicationPause(false).
		public static void Pause(float seconds)
		{
			Broadcast("OnApplicationPause", true);
			Time.Skip(seconds);
			Broadcast("OnApplicationPause", false);
		}

		public static void Broadcast(string method, object arg)
		{
			foreach (GameObject go in scene.ToArray())
			{
				if (!go.destroyed && go.activeInHierarchy) { go.SendMessage(method, arg); }
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			Coroutine co = new Coroutine { routine = routine, owner = owner };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		/// As in Unity, a script's exception is logged and the frame goes on; the start and the tests read Errors.
		public static readonly List<string> Errors = new List<string>();
		static void Fault(string where, Exception e)
		{
			string text = where + ": " + e.GetType().Name + ": " + e.Message + " " + (e.StackTrace ?? "").Split('\n')[0].Trim();
			Errors.Add(text);
			Print("Exception in " + text);
		}

		static void Step(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Fault(co.owner.GetType().Name + " coroutine", e); co.done = true; return; }
			if (!more) { co.done = true; return; }
			object w = co.routine.Current;
			if (w is IEnumerator nested) { w = StartCoroutine(co.owner, nested); }
			co.waitingOn = w;
			if (w is WaitForSeconds wait) { co.resumeAt = Time.time + wait.seconds; }
		}

		internal static void StopCoroutines(MonoBehaviour owner, string methodName)
		{
			foreach (Coroutine co in coroutines)
			{
				if (co.owner == owner && (methodName == null || co.routine.GetType().Name.Contains("<" + methodName + ">"))) { co.done = true; }
			}
		}

		internal static IEnumerator InvokeLater(MonoBehaviour mb, string method, float time)
		{
			yield return new WaitForSeconds(time);
			Call(mb, method);
		}

		public static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo m)) { return m; }
			for (Type t = type; t != null && m == null; t = t.BaseType)
			{
				foreach (MethodInfo candidate in t.GetMethods(AnyInstance | BindingFlags.DeclaredOnly))
				{
					if (candidate.Name == name && candidate.GetParameters().Length <= 1) { m = candidate; break; }
				}
			}
			methods[(type, name)] = m;
			return m;
		}

		static object Call(MonoBehaviour mb, string name)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null || m.GetParameters().Length != 0) { return null; }
			try { return m.Invoke(mb, null); }
			catch (TargetInvocationException e) { Fault(mb.GetType().Name + "." + name, e.InnerException); return null; }
		}

		internal static void Destroy(Object obj)
		{
			if (!ReferenceEquals(obj, null) && !pendingDestroy.Contains(obj)) { pendingDestroy.Add(obj); }
		}

		/// Destroys what is pending now (the frame's end does it too; the start calls it after a typed command).
		public static void FlushDestroy()
		{
			foreach (Object obj in pendingDestroy.ToArray())
			{
				if (obj.destroyed) { continue; }
				if (obj is GameObject go) { DestroyTree(go.transform); }
				else if (obj is Component c)
				{
					c.destroyed = true;
					c.gameObject.components.Remove(c);
					if (c is MonoBehaviour mb && mb.awoken) { Call(mb, "OnDestroy"); }
				}
			}
			pendingDestroy.Clear();
		}

		static void DestroyTree(Transform t)
		{
			foreach (Transform child in t.children.ToArray()) { DestroyTree(child); }
			GameObject go = t.gameObject;
			go.destroyed = true;
			foreach (Component c in go.components)
			{
				c.destroyed = true;
				if (c is MonoBehaviour mb && mb.awoken) { Call(mb, "OnDestroy"); }
			}
			if (t.parent != null && !t.parent.gameObject.destroyed) { t.parent.children.Remove(t); }
			scene.Remove(go);
		}

		/// A copy of an object with its children and components; references inside the copied tree
		/// point at the copies, as Unity's Instantiate does.
		internal static Object Instantiate(Object original)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			GameObject copy = CopyTree(source, null, map);
			foreach (object made in map.Values)
			{
				if (!(made is Component c) || c is Transform) { continue; }
				for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
				{
					foreach (FieldInfo f in t.GetFields(AnyInstance | BindingFlags.DeclaredOnly))
					{
						object v = f.GetValue(c);
						if (v != null && map.TryGetValue(v, out object swapped)) { f.SetValue(c, swapped); }
					}
				}
			}
			bool wasLoading = Loading;
			Loading = true;
			Activate(copy.transform);
			Loading = wasLoading;
			foreach (object made in map.Values) { if (made is MonoBehaviour mb && !Loading) { pendingAwake.Remove(mb); Awake(mb); } }
			if (original is GameObject) { return copy; }
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Transform parent, Dictionary<object, object> map)
		{
			bool wasPrefab = BuildingPrefab;
			BuildingPrefab = true;
			GameObject go = new GameObject(source.name);
			BuildingPrefab = wasPrefab;
			go.activeSelfFlag = source.activeSelfFlag;
			go.placeholder = source.placeholder;
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localScale = source.transform.localScale;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.parent = parent;
			map[source] = go;
			map[source.transform] = go.transform;
			foreach (Component c in source.components)
			{
				if (c is Transform) { continue; }
				Component clone = c.CloneFor(go);
				if (clone is MonoBehaviour mb) { mb.awoken = false; mb.started = false; }
				StandIn.Clone.Fix(clone);
				go.components.Add(clone);
				map[c] = clone;
			}
			foreach (Transform child in source.transform.children) { CopyTree(child.gameObject, go.transform, map); }
			return go;
		}

		static void Activate(Transform t)
		{
			t.gameObject.inScene = true;
			scene.Add(t.gameObject);
			foreach (Component c in t.gameObject.components) { if (c is MonoBehaviour mb) { pendingAwake.Add(mb); } }
			foreach (Transform child in t.children) { Activate(child); }
		}
	}

	/// Hook for stand-in components that hold per-instance state a shallow copy would share.
	public static class Clone
	{
		public static void Fix(Component c) { if (c is ICloneFix f) { f.AfterClone(); } }
	}

	public interface ICloneFix { void AfterClone(); }
}
