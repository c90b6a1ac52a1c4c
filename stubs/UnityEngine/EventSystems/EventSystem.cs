// Stand-in for the Unity engine (UnityEngine.EventSystems: UIBehaviour, EventSystem, event data): no input module runs; the start calls the handlers itself.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void Awake() { }
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }
		protected virtual void OnDestroy() { }

		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class EventSystem : UIBehaviour
	{
		private static readonly List<EventSystem> s_Systems = new List<EventSystem>();

		public static EventSystem current { get { return s_Systems.Count > 0 ? s_Systems[0] : null; } set { s_Systems.Remove(value); s_Systems.Insert(0, value); } }

		protected override void OnEnable() { s_Systems.Add(this); }
		protected override void OnDisable() { s_Systems.Remove(this); }
	}

	public class PointerEventData
	{
		public enum InputButton { Left = 0 }

		/// <summary>
		/// The event system argument is dropped, whereas Unity's event data keeps it as the data's
		/// event system.
		/// </summary>
		public PointerEventData(EventSystem eventSystem) { }

		public InputButton button { get; set; }
	}
}
