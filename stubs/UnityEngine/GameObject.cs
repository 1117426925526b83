// Engine stand-in (UnityEngine): GameObject, its components, activation and messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_keep;      // DontDestroyOnLoad
		internal bool m_asset;     // a loaded prefab/asset: not in the scene, no lifecycle
		internal bool m_blank;     // part of a blank placeholder (missing art): the children and components asked of it are made blank
		Transform m_transform;
		string m_tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			foreach (var t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			m_asset = asset;
			m_transform = new Transform();
			m_transform.m_go = this;
			m_components.Add(m_transform);
			if (!asset) Engine.objects.Add(this);
		}

		public Transform transform => m_transform;
		public GameObject gameObject => this;
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws for a tag that is not
		/// defined in its tag list.
		/// </summary>
		public string tag { get => m_tag; set => m_tag = value; }
		public bool CompareTag(string t) => m_tag == t;
		public bool isStatic { get; set; }
		public bool activeSelf => m_activeSelf;
		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; t != null; t = t.m_parent)
					if (!t.m_go.m_activeSelf) return false;
				return true;
			}
		}
		[Obsolete] public bool active { get => activeInHierarchy; set => SetActive(value); }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			if (m_asset || m_destroyed) return;
			bool now = activeInHierarchy;
			if (was != now) Engine.Activate(this, now);
		}

		// components
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (var req in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (req != null && !req.IsAbstract && GetComponent(req) == null) AddComponent(req);
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_go = this;
			m_components.Add(c);
			if (c is MonoBehaviour mb && !m_asset)
			{
				Engine.behaviours.Add(mb);
				if (activeInHierarchy) Engine.Wake(mb);
			}
			return c;
		}
		internal static bool Alive(Component c) => !c.m_destroyed;

		/// <summary>
		/// A missing component gives null, as in Unity, except on a blank object, where one is
		/// added and filled instead.
		/// </summary>
		public T GetComponent<T>() { foreach (var c in m_components) if (c is T t && Alive(c)) return t; return (T)(object)Blank(typeof(T)); }
		public Component GetComponent(Type type) { foreach (var c in m_components) if (type.IsInstanceOfType(c) && Alive(c)) return c; return Blank(type); }
		Component Blank(Type type)
		{
			if (!m_blank || m_destroyed || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract || type == typeof(Transform) || Assets.IsSingleton(type)) return null;
			var c = AddComponent(type);
			Assets.Fill(c, this, 1);
			return c;
		}
		public Component GetComponent(string type) { foreach (var c in m_components) if (c.GetType().Name == type && Alive(c)) return c; return null; }
		public T[] GetComponents<T>() => m_components.Where(Alive).OfType<T>().ToArray();
		public Component[] GetComponents(Type type) => m_components.Where(c => Alive(c) && type.IsInstanceOfType(c)).ToArray();

		internal IEnumerable<GameObject> Subtree(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			yield return this;
			foreach (var ch in m_transform.m_children.ToArray())
				foreach (var g in ch.m_go.Subtree(includeInactive)) yield return g;
		}
		IEnumerable<Component> InChildren(bool inactive) => Subtree(inactive).SelectMany(g => g.m_components.Where(Alive).ToArray());
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T found = InChildren(includeInactive).OfType<T>().FirstOrDefault();
			if (found != null || !m_blank || m_destroyed || !typeof(Component).IsAssignableFrom(typeof(T))) return found;
			// asked of the children, the blank is made on a child, so the object's own messages don't reach it
			var child = new GameObject(typeof(T).Name, m_asset) { m_blank = true };
			child.transform.SetParent(m_transform, false);
			return (T)(object)child.Blank(typeof(T));
		}
		public Component GetComponentInChildren(Type type) => InChildren(false).FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => InChildren(includeInactive).OfType<T>().ToArray();
		public void GetComponentsInChildren<T>(List<T> results) => GetComponentsInChildren(false, results);
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
		public Component[] GetComponentsInChildren(Type type) => GetComponentsInChildren(type, false);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) => InChildren(includeInactive).Where(type.IsInstanceOfType).ToArray();
		IEnumerable<Component> InParents(bool inactive)
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
				if (inactive || t.m_go.activeInHierarchy)
					foreach (var c in t.m_go.m_components.ToArray()) if (Alive(c)) yield return c;
		}
		public T GetComponentInParent<T>() => InParents(false).OfType<T>().FirstOrDefault();
		public T[] GetComponentsInParent<T>() => InParents(false).OfType<T>().ToArray();
		public T[] GetComponentsInParent<T>(bool includeInactive) => InParents(includeInactive).OfType<T>().ToArray();

		// messages
		public void SendMessage(string methodName) => SendMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Engine.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool any = false;
			for (Transform t = m_transform; t != null; t = t.m_parent) any |= Engine.Send(t.m_go, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) => BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, object value) => BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver);
		public void BroadcastMessage(string methodName, SendMessageOptions options) => BroadcastMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (var g in Subtree(false).ToArray()) any |= Engine.Send(g, methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		// finding
		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (var g in Engine.objects.ToArray())
			{
				if (g.m_destroyed || g.name != parts[0] || !g.activeInHierarchy) continue;
				if (name.StartsWith("/") && g.transform.m_parent != null) continue;
				if (parts.Length == 1) return g;
				Transform t = g.transform.Find(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject FindWithTag(string tag) => FindGameObjectWithTag(tag);
		/// <summary>
		/// A tag that is not defined just gives an empty array in this stub, unlike Unity, which
		/// throws.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
			=> Engine.objects.Where(g => !g.m_destroyed && g.m_tag == tag && g.activeInHierarchy).ToArray();
	}
}
