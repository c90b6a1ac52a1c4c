// Stand-in for the Unity engine (UnityEngine.Events.UnityEvent, UnityAction): events with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	// Listeners added while an Invoke runs are called from the next Invoke on.
	[Serializable]
	public abstract class UnityEventBase
	{
		private readonly List<Delegate> m_Calls = new List<Delegate>();

		internal void Add(Delegate d) { if (d != null) m_Calls.Add(d); }
		internal void Remove(Delegate d) { int i = m_Calls.FindLastIndex(x => Equals(x, d)); if (i >= 0) m_Calls.RemoveAt(i); }
		internal Delegate[] Calls { get { return m_Calls.ToArray(); } }
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { Add(call); }
		public void RemoveListener(UnityAction call) { Remove(call); }
		public void Invoke() { foreach (UnityAction c in Calls) c(); }
	}

	[Serializable]
	public abstract class UnityEvent<T0> : UnityEventBase
	{
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in Calls) c(arg0); }
	}
}
