// Engine stand-in (UnityEngine): the frame loop, lifecycle calls, coroutines, destroys and scene loads.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static Dictionary<string, Type[]> Scenes = new Dictionary<string, Type[]>();
		public static event Action<string> SceneLoaded;
		/// <summary>Raised when a behaviour becomes enabled and active (the start logs screens with it).</summary>
		public static event Action<MonoBehaviour> Enabled;
		internal static void RaiseEnabled(MonoBehaviour mb) => Enabled?.Invoke(mb);

		public static void LoadScene(string name) => Engine.LoadScene(name, () => SceneLoaded?.Invoke(name));
		public static bool Frame() => Engine.Frame();
		public static int RunFrames(int max)
		{
			int n = 0;
			while (n < max) { n++; if (!Frame()) break; }
			return n;
		}
		public static void Reset() => Engine.Reset();
	}

	internal static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Object> pendingDestroy = new List<Object>();
		internal static readonly List<(float at, Object obj)> timedDestroy = new List<(float, Object)>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		internal static string pendingLevel;
		internal static AsyncOperation pendingLevelOp;
		internal static string loadedLevel = "";
		internal static bool quit;
		static bool inEndOfFrame;

		internal class InvokeEntry { public MonoBehaviour owner; public string method; public float at, rate; }

		// ---- reflection helpers
		static readonly Dictionary<(Type, string, int), MethodInfo> s_methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static MethodInfo FindMethod(Type type, string name, int argc, bool anyArgc = false)
		{
			var key = (type, name, anyArgc ? -1 - argc : argc);
			if (s_methods.TryGetValue(key, out var found)) return found;
			MethodInfo best = null;
			for (Type t = type; t != null && best == null; t = t.BaseType)
			{
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == argc) { best = m; break; }
					if (anyArgc && n <= 1 && best == null) best = m;
				}
			}
			s_methods[key] = best;
			return best;
		}

		internal static object Invoke(MonoBehaviour mb, MethodInfo m, object[] args)
		{
			try
			{
				object r = m.Invoke(mb, args);
				if (r is IEnumerator e && m.Name != "GetEnumerator") return StartCoroutine(mb, e, null);
				return r;
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException ?? ex); }
			catch (Exception ex) { Debug.LogException(ex); }
			return null;
		}

		internal static void Call(MonoBehaviour mb, string name)
		{
			var m = FindMethod(mb.GetType(), name, 0);
			if (m != null) Invoke(mb, m, null);
		}

		internal static bool Send(GameObject go, string name, object value)
		{
			if (go == null || !go.activeInHierarchy) return false;
			bool any = false;
			foreach (var c in go.m_components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || c.m_destroyed) continue;
				var m = FindMethod(mb.GetType(), name, 1);
				if (m != null && (value == null || m.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
				{
					var p = m.GetParameters()[0].ParameterType;
					Invoke(mb, m, new[] { value ?? (p.IsValueType ? Activator.CreateInstance(p) : null) });
					any = true;
					continue;
				}
				m = FindMethod(mb.GetType(), name, 0);
				if (m != null) { Invoke(mb, m, null); any = true; }
			}
			return any;
		}

		// ---- lifecycle
		static bool Live(MonoBehaviour mb) => !mb.m_destroyed && !mb.m_go.m_destroyed;

		internal static void Wake(MonoBehaviour mb)
		{
			if (!mb.m_awoken) { mb.m_awoken = true; Call(mb, "Awake"); }
			if (mb.enabled && Live(mb) && mb.m_go.activeInHierarchy) { Call(mb, "OnEnable"); EngineHost.RaiseEnabled(mb); }
		}

		internal static void Activate(GameObject go, bool active)
		{
			foreach (var c in go.m_components.ToArray())
			{
				if (!(c is MonoBehaviour mb) || !Live(mb)) continue;
				if (active) { if (go.activeInHierarchy) Wake(mb); }
				else
				{
					if (mb.m_awoken && mb.enabled) Call(mb, "OnDisable");
					StopCoroutines(mb, _ => true);
				}
			}
			foreach (var ch in go.transform.m_children.ToArray())
				if (ch.m_go.m_activeSelf && !ch.m_go.m_destroyed) Activate(ch.m_go, active);
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj.m_destroyed) return;
			if (obj is GameObject go) DestroyObject(go);
			else if (obj is Transform t) DestroyObject(t.gameObject);
			else if (obj is Component c)
			{
				DestroyComponent(c, c.m_go != null && c.m_go.activeInHierarchy);
				c.m_go?.m_components.Remove(c);
			}
			else obj.m_destroyed = true;
		}

		static void DestroyObject(GameObject go)
		{
			if (go.m_destroyed) return;
			bool active = !go.m_asset && go.activeInHierarchy;
			foreach (var ch in go.transform.m_children.ToArray()) DestroyObject(ch.m_go);
			foreach (var c in go.m_components.ToArray()) DestroyComponent(c, active);
			go.transform.m_parent?.m_children.Remove(go.transform);
			go.transform.m_parent = null;
			objects.Remove(go);
			go.m_destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.m_destroyed) return;
			if (c is MonoBehaviour mb)
			{
				if (active && mb.m_awoken && mb.enabled) Call(mb, "OnDisable");
				if (mb.m_awoken) Call(mb, "OnDestroy");
				StopCoroutines(mb, _ => true);
				invokes.RemoveAll(e => e.owner == (object)mb);
				behaviours.Remove(mb);
			}
			c.m_destroyed = true;
		}

		internal static IEnumerable<Object> FindObjects(Type type)
		{
			// A request for Object returns only active GameObjects here, with none of their
			// components. Unity returns every loaded object of that type, components included.
			if (type == typeof(GameObject) || type == typeof(Object))
				return objects.Where(g => !g.m_destroyed && g.activeInHierarchy).ToArray();
			if (typeof(Component).IsAssignableFrom(type))
				return objects.Where(g => !g.m_destroyed && g.activeInHierarchy)
					.SelectMany(g => g.m_components.Where(c => !c.m_destroyed && type.IsInstanceOfType(c))).ToArray();
			return Array.Empty<Object>();
		}

		// ---- coroutines
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (owner.m_go == null || !owner.m_go.activeInHierarchy || owner.m_destroyed)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { m_owner = owner, m_root = routine, m_method = method };
			co.m_stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (var co in coroutines)
				if (co.m_owner == (object)owner && which(co)) co.m_done = true;
			coroutines.RemoveAll(co => co.m_done);
		}

		static void Step(Coroutine co)
		{
			co.m_wait = null;
			while (!co.m_done)
			{
				if (co.m_stack.Count == 0) { co.m_done = true; break; }
				var top = co.m_stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); co.m_done = true; break; }
				if (co.m_done) break;
				if (!moved) { co.m_stack.Pop(); continue; }
				object y = top.Current;
				if (y is IEnumerator nested) { co.m_stack.Push(nested); continue; }
				co.m_wait = y;
				co.m_waitFrame = Time.frameCount;
				co.m_waitInEnd = inEndOfFrame;
				if (y is WaitForSeconds ws) co.m_waitUntil = Time.time + ws.m_seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object w = co.m_wait;
			// A WaitForEndOfFrame yielded during the end-of-frame pass waits until the next
			// frame's pass rather than resuming in the same one, as in Unity.
			if (w is WaitForEndOfFrame) return endOfFrame && !(co.m_waitInEnd && co.m_waitFrame == Time.frameCount);
			if (endOfFrame) return false;
			switch (w)
			{
				case WaitForSeconds _: return Time.time >= co.m_waitUntil;
				case Coroutine other: return other.m_done;
				case AsyncOperation op: return op.isDone;
				default: return Time.frameCount > co.m_waitFrame;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.m_done) continue;
				if (!Live(co.m_owner) || !co.m_owner.m_go.activeInHierarchy) { co.m_done = true; continue; }
				if (Ready(co, endOfFrame)) Step(co);
			}
			coroutines.RemoveAll(co => co.m_done);
		}

		// ---- frame
		static bool s_firstFrame = true;

		internal static bool Frame()
		{
			if (!s_firstFrame) Time.Advance();
			s_firstFrame = false;
			Time.frameCount++;

			foreach (var mb in behaviours.ToArray())
				if (!mb.m_started && Live(mb) && mb.enabled && mb.m_go.activeInHierarchy)
				{
					mb.m_started = true;
					Call(mb, "Start");
				}
			foreach (var mb in behaviours.ToArray())
				if (mb.m_started && Live(mb) && mb.enabled && mb.m_go.activeInHierarchy) Call(mb, "Update");

			foreach (var e in invokes.ToArray())
			{
				if (Time.time < e.at || !invokes.Contains(e)) continue;
				if (e.rate > 0) e.at += e.rate; else invokes.Remove(e);
				if (!Live(e.owner)) { invokes.Remove(e); continue; }
				var m = FindMethod(e.owner.GetType(), e.method, 0);
				if (m == null) { Debug.LogError("Trying to Invoke method: " + e.owner.GetType().Name + "." + e.method + " couldn't be called."); invokes.Remove(e); }
				else Invoke(e.owner, m, null);
			}

			WWW.WaitInFlight((int)(Time.Step * 1000));
			RunCoroutines(false);

			foreach (var mb in behaviours.ToArray())
				if (mb.m_started && Live(mb) && mb.enabled && mb.m_go.activeInHierarchy) Call(mb, "LateUpdate");

			inEndOfFrame = true;
			RunCoroutines(true);
			inEndOfFrame = false;

			foreach (var td in timedDestroy.ToArray())
				if (Time.time >= td.at) { timedDestroy.Remove(td); Object.Destroy(td.obj); }
			while (pendingDestroy.Count > 0)
			{
				var list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (var o in list) DestroyNow(o);
			}

			if (pendingLevel != null)
			{
				var op = pendingLevelOp;
				if (op == null || op.allowSceneActivation)
				{
					string lvl = pendingLevel;
					pendingLevel = null; pendingLevelOp = null;
					EngineHost.LoadScene(lvl);
					if (op != null) { op.m_progress = 1f; op.m_isDone = true; }
				}
				else op.m_progress = 0.9f;
			}
			return !quit;
		}

		internal static void LoadScene(string name, Action loaded)
		{
			foreach (var g in objects.ToArray())
				if (!g.m_destroyed && g.transform.m_parent == null && !g.m_keep) DestroyObject(g);
			pendingDestroy.RemoveAll(o => o.m_destroyed);
			if (!EngineHost.Scenes.TryGetValue(name, out var roots))
			{
				Debug.Log("[Engine] unknown scene '" + name + "': loaded empty");
				// An unknown scene name loads as an empty scene here, after the current unkept
				// roots are already destroyed. Unity instead logs an error, loads nothing and
				// keeps the current scene.
				roots = Type.EmptyTypes;
			}
			loadedLevel = name;
			Time.levelLoadTime = Time.time;
			Debug.Log("[Engine] scene " + name);
			// each root is built as a scene file would hold it: its serialized fields filled like a blank prefab's
			foreach (var t in roots)
			{
				var go = Cloner.Clone(((Component)Assets.Placeholder(t.Name, t)).gameObject, null, false, null);
				go.name = t.Name;
			}
			loaded?.Invoke();
		}

		internal static void Reset()
		{
			foreach (var g in objects) { g.m_destroyed = true; foreach (var c in g.m_components) c.m_destroyed = true; }
			objects.Clear(); behaviours.Clear(); pendingDestroy.Clear(); timedDestroy.Clear();
			coroutines.Clear(); invokes.Clear();
			pendingLevel = null; pendingLevelOp = null; loadedLevel = ""; quit = false;
			s_firstFrame = true;
			Time.ResetClock();
			Application.Forget();
			PlayerPrefs.Forget();
			Resources.Forget();
			Camera.s_all.Clear();
		}
	}
}
