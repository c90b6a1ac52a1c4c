// Stand-in for the Unity engine (UnityEngine.UI.Selectable, Button, InputField, Slider, Scrollbar): controls that keep their value; the start presses the buttons and types into the fields.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public class Selectable : UIBehaviour
	{
		[SerializeField] private Graphic m_TargetGraphic;

		public bool interactable { get; set; } = true;

		// A control from a prefab draws with the graphic on its own object.
		public Graphic targetGraphic
		{
			get { if (m_TargetGraphic == null && gameObject != null) m_TargetGraphic = GetComponent<Graphic>() ?? gameObject.AddComponent<Image>(); return m_TargetGraphic; }
			set { m_TargetGraphic = value; }
		}

		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

		public virtual bool IsInteractable() { return interactable; }
	}

	public class Button : Selectable
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }

		private void Press()
		{
			if (!IsActive() || !IsInteractable()) return;
			m_OnClick.Invoke();
		}

		public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) Press(); }
	}

	public class InputField : Selectable
	{
		[SerializeField] private Text m_TextComponent;
		[SerializeField] private Graphic m_Placeholder;
		[SerializeField] private string m_Text = "";

		// A prefab's input field has a "Text" label and a "Placeholder" label as children.
		private Text textComponent { get { if (m_TextComponent == null) m_TextComponent = Child("Text"); return m_TextComponent; } }
		public Graphic placeholder
		{
			get { if (m_Placeholder == null) { m_Placeholder = Child("Placeholder"); m_Placeholder.enabled = m_Text.Length == 0; } return m_Placeholder; }
		}

		private Text Child(string name)
		{
			var go = new GameObject(name, typeof(RectTransform));
			go.transform.SetParent(transform, false);
			return go.AddComponent<Text>();
		}

		// Setting the text shows it on the label, as Unity does.
		public string text
		{
			get { return m_Text; }
			set
			{
				if (value == null) value = "";
				if (m_Text == value) return;
				m_Text = value;
				textComponent.text = value;
				if (m_Placeholder != null) m_Placeholder.enabled = value.Length == 0;
			}
		}
	}

	public class Slider : Selectable
	{
		[SerializeField] private float m_Value;

		// Between the default limits, 0 and 1.
		public float value { get { return m_Value; } set { m_Value = Mathf.Clamp01(value); } }
	}

	public class Scrollbar : Selectable
	{
		[SerializeField] private float m_Size = 0.2f;

		public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
	}
}
