// Stand-in for the Unity engine (UnityEngine.GameObject): components, active state, find, messages.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform m_transform;
		internal bool m_activeSelf = true;
		internal bool inScene;
		internal bool dontDestroy;
		private string m_tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, null) { }

		public GameObject(string name, params Type[] components)
		{
			m_name = name;
			inScene = !Engine.buildingTemplate;
			bool rect = components != null && Array.IndexOf(components, typeof(RectTransform)) >= 0;
			m_transform = rect ? new RectTransform() : new Transform();
			m_transform.m_gameObject = this;
			this.components.Add(m_transform);
			if (inScene) Engine.Register(this);
			if (components != null)
				foreach (var t in components)
					if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any int is stored here, while Unity only accepts layers 0 to 31 and reports an error for
		/// any other value.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted here, unlike Unity, which rejects a tag that is not defined in
		/// the project's tag list.
		/// </summary>
		public string tag { get { return m_tag; } set { m_tag = value; } }
		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				for (var t = m_transform; (object)t != null; t = t.m_parent)
					if (!t.m_gameObject.m_activeSelf) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_activeSelf == value || destroyed) return;
			bool was = activeInHierarchy;
			m_activeSelf = value;
			bool now = activeInHierarchy;
			if (was != now) Engine.OnActiveChanged(this, now);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type == typeof(RectTransform) && !(m_transform is RectTransform)) Engine.MakeRect(this);
				return m_transform;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(rc.m_Type0) == null && !rc.m_Type0.IsAbstract) AddComponent(rc.m_Type0);
			var c = (Component)Engine.Create(type);
			c.m_gameObject = this;
			components.Add(c);
			Engine.SetSerializedDefaults(c);
			Engine.OnComponentAdded(c);
			return c;
		}

		// lookups
		internal static bool Is(Component c, Type t) { return !c.destroyed && t.IsInstanceOfType(c); }

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (var c in components) if (Is(c, type)) return c;
			return null;
		}

		internal void Collect(Type type, bool includeInactive, bool first, List<Component> results)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (var c in components)
				if (Is(c, type)) { results.Add(c); if (first) return; }
			foreach (var ch in m_transform.children)
			{
				ch.m_gameObject.Collect(type, includeInactive, first, results);
				if (first && results.Count > 0) return;
			}
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return (T)(object)GetComponentInChildren(typeof(T), includeInactive); }
		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			var l = new List<Component>();
			Collect(type, includeInactive, true, l);
			return l.Count > 0 ? l[0] : null;
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { var l = new List<T>(); GetComponentsInChildren(includeInactive, l); return l.ToArray(); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results)
		{
			var l = new List<Component>();
			Collect(typeof(T), includeInactive, false, l);
			results.Clear();
			foreach (var c in l) results.Add((T)(object)c);
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }
		/// <summary>
		/// Parents are searched whether or not they are active, while Unity's default search skips
		/// components on inactive GameObjects.
		/// </summary>
		public Component GetComponentInParent(Type type)
		{
			for (var t = m_transform; (object)t != null; t = t.m_parent)
			{
				var c = t.m_gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Send(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object parameter, SendMessageOptions options)
		{
			if (!Broadcast(methodName, parameter) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}

		private bool Broadcast(string methodName, object value)
		{
			if (!activeInHierarchy) return false;
			bool any = Send(methodName, value);
			foreach (var ch in m_transform.children.ToArray()) any |= ch.m_gameObject.Broadcast(methodName, value);
			return any;
		}

		internal bool Send(string methodName, object value)
		{
			bool any = false;
			foreach (var c in components.ToArray())
			{
				if (c.destroyed || !(c is MonoBehaviour)) continue;
				var m = Engine.FindMessage(c.GetType(), methodName, value);
				if (m == null) continue;
				any = true;
				var ps = m.GetParameters();
				Engine.Call(c, m, ps.Length == 0 ? null : new[] { value });
			}
			return any;
		}

		// find
		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (var go in Engine.SceneObjects())
			{
				if (go.m_name != parts[0] || !go.activeInHierarchy || rooted && (object)go.m_transform.m_parent != null) continue;
				if (parts.Length == 1) return go;
				var t = go.m_transform.Find(parts[1]);
				if ((object)t != null && t.m_gameObject.activeInHierarchy) return t.m_gameObject;
			}
			return null;
		}
	}
}
