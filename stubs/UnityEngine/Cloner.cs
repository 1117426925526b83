// Engine stand-in (UnityEngine): Instantiate's copy of an object tree and its components' serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Assembly s_engineAsm = typeof(Object).Assembly;

		internal static Object Clone(Object original, Transform parent, bool worldSpace, (Vector3 pos, Quaternion rot)? place)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			if (srcGo == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>(ReferenceEqualityComparer.Instance), true);
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var made = new List<GameObject>();
			GameObject root = MakeTree(srcGo, map, made);
			root.name = srcGo.name + "(Clone)";
			foreach (var kv in map.ToArray())
				if (kv.Key is Component src && !(src is Transform))
				{
					CopyFields(src, kv.Value, map, IsEngineType(src.GetType()));
					if (src is Behaviour b) ((Behaviour)kv.Value).m_enabled = b.m_enabled;
				}
			Transform rt = root.transform, st = srcGo.transform;
			rt.localPosition = st.localPosition; rt.localRotation = st.localRotation; rt.localScale = st.localScale;
			if (parent != null) rt.SetParent(parent, false);
			if (place.HasValue) { rt.position = place.Value.pos; rt.rotation = place.Value.rot; }
			else if (parent == null || worldSpace) { rt.position = st.position; rt.rotation = st.rotation; }
			// the copies join the scene now: Awake/OnEnable as Unity does on instantiation
			foreach (var g in made) { g.m_asset = false; Engine.objects.Add(g); }
			foreach (var g in made)
				foreach (var c in g.m_components) if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
			if (root.activeInHierarchy) Engine.Activate(root, true);
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject MakeTree(GameObject src, Dictionary<object, object> map, List<GameObject> made)
		{
			var go = new GameObject(src.name, true) { layer = src.layer, tag = src.tag, m_blank = src.m_blank };
			go.m_activeSelf = src.m_activeSelf;
			made.Add(go);
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var c in src.m_components)
			{
				if (c is Transform || c.m_destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_go = go;
				go.m_components.Add(copy);
				map[c] = copy;
			}
			foreach (var ch in src.transform.m_children)
			{
				if (ch.m_destroyed) continue;
				var cg = MakeTree(ch.gameObject, map, made);
				Transform t = cg.transform;
				t.m_parent = go.transform; go.transform.m_children.Add(t);
				t.localPosition = ch.localPosition; t.localRotation = ch.localRotation; t.localScale = ch.localScale;
			}
			return go;
		}

		static bool IsEngineType(Type t) => t.Assembly == s_engineAsm;

		// Fields copied: the game's serialized ones (public or [SerializeField], not [NonSerialized]);
		// for the stand-ins' own types (engine, NGUI) every field, as their state lives in them.
		internal static IEnumerable<FieldInfo> Fields(Type type, bool all, bool serializedOnly = false)
		{
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool allHere = !serializedOnly && (all || IsEngineType(t));
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.FieldType.IsPointer) continue;
					if (allHere) { if (!(typeof(IDictionary).IsAssignableFrom(f.FieldType) || IsSet(f.FieldType))) yield return f; continue; }
					if (typeof(Delegate).IsAssignableFrom(f.FieldType) || f.IsInitOnly || f.IsNotSerialized || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
					if (Serialized(f.FieldType, 0)) yield return f;
				}
			}
		}

		static readonly MethodInfo s_memberwise = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static Delegate Rebind(Delegate d, Dictionary<object, object> map)
		{
			Delegate result = null;
			foreach (var part in d.GetInvocationList())
			{
				Delegate one = part;
				if (part.Target is Object o && map.TryGetValue(o, out var copy))
					one = Delegate.CreateDelegate(part.GetType(), copy, part.Method, false) ?? part;
				result = Delegate.Combine(result, one);
			}
			return result;
		}

		static bool IsSet(Type t) => t.IsGenericType && t.GetInterfaces().Any(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ISet<>));

		// the kinds of field Unity serializes (others keep the copy's own initial value)
		static bool Serialized(Type t, int depth)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (depth > 1) return false;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serialized(t.GetElementType(), depth + 1);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(t.GetGenericArguments()[0], depth + 1);
			if (t.IsValueType) return t.IsSerializable || t.Namespace == "UnityEngine";
			return t.IsSerializable && !t.IsAbstract && !t.IsGenericType && !typeof(IEnumerable).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map, bool all)
		{
			foreach (var f in Fields(src.GetType(), all))
				f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return v;
			if (v is Object u) return map.TryGetValue(u, out var m) ? m : u;
			if (v is Delegate d) return Rebind(d, map);
			Type t = v.GetType();
			if (t.IsValueType && t.IsSerializable && !IsEngineType(t) && depth <= 8)
			{
				// a serialized struct of the game's (e.g. a list entry holding a button): its references re-aimed at the copies
				var n = s_memberwise.Invoke(v, null);
				foreach (var f in Fields(t, false)) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
				return n;
			}
			if (t.IsValueType || depth > 8) return v;
			if (v is Array a)
			{
				var na = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var nl = (IList)Activator.CreateInstance(t);
				foreach (var e in (IList)v) nl.Add(CopyValue(e, map, depth + 1));
				return nl;
			}
			if (IsEngineType(t) && !(v is IEnumerable))
			{
				// the stand-ins' own helper objects (e.g. NGUI's EventDelegate) are copied with callbacks re-aimed at the copies
				var n = s_memberwise.Invoke(v, null);
				foreach (var f in Fields(t, true)) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
				return n;
			}
			if (t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null && !(v is IEnumerable))
			{
				var n = Activator.CreateInstance(t);
				foreach (var f in Fields(t, false)) f.SetValue(n, CopyValue(f.GetValue(v), map, depth + 1));
				return n;
			}
			return v;
		}
	}
}
