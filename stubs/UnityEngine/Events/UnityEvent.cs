// Stand-in for the Unity engine (UnityEngine.Events.UnityEvent, UnityAction): events with runtime listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public delegate void UnityAction();

	// Listeners added while an Invoke runs are called from the next Invoke on.
	[Serializable]
	public class UnityEvent
	{
		private readonly List<UnityAction> m_Calls = new List<UnityAction>();

		public void AddListener(UnityAction call) { if (call != null) m_Calls.Add(call); }
		public void RemoveListener(UnityAction call) { int i = m_Calls.FindLastIndex(x => Equals(x, call)); if (i >= 0) m_Calls.RemoveAt(i); }
		public void Invoke() { foreach (UnityAction c in m_Calls.ToArray()) c(); }
	}
}
