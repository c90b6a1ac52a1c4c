// Stand-in for the Unity engine (UnityEngine.Object): Unity's null rule, names, Instantiate, Destroy, Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int nextId = 1;
		internal int instanceId = nextId++;
		internal string m_name = "";
		internal bool destroyed;

		public string name
		{
			get { var c = this as Component; return (object)c != null && (object)c.m_gameObject != null ? c.m_gameObject.m_name : m_name; }
			set { var c = this as Component; if ((object)c != null && (object)c.m_gameObject != null) c.m_gameObject.m_name = value; else m_name = value; }
		}

		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		public override bool Equals(object other) { if (other != null && !(other is Object)) return false; return this == (Object)other; }

		public override int GetHashCode() { return instanceId; }

		private static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		internal Object ShallowCopy() { var o = (Object)MemberwiseClone(); o.instanceId = nextId++; o.destroyed = false; return o; }

		// Instantiate
		public static Object Instantiate(Object original) { return Engine.Instantiate(original, null, false, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Engine.Instantiate(original, parent, false, null, null); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }

		// Destroy
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.ScheduleDestroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DontDestroyOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.dontDestroy = true;
		}

		// Find
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static T FindObjectOfType<T>(bool includeInactive) where T : Object { return (T)FindObjectOfType(typeof(T), includeInactive); }
		public static Object FindObjectOfType(Type type, bool includeInactive = false)
		{
			// This returns the match that was registered earliest, going through each object and
			// then its components in order. Unity does not promise which match FindObjectOfType
			// returns.
			foreach (var o in Engine.FindLive(type, includeInactive)) return o;
			return null;
		}
	}
}
