// Stand-in for the Unity engine (UnityEngine.UI.Selectable, Button, InputField, Slider, Scrollbar): controls that keep their value and call their events; the start presses them.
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
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		[Serializable] public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField] private Text m_TextComponent;
		[SerializeField] private Graphic m_Placeholder;
		[SerializeField] private string m_Text = "";
		[SerializeField] private SubmitEvent m_OnEndEdit = new SubmitEvent();
		[SerializeField] private OnChangeEvent m_OnValueChanged = new OnChangeEvent();

		public int characterLimit { get; set; }
		public bool isFocused { get; private set; }

		// A prefab's input field has a "Text" label and a "Placeholder" label as children.
		public Text textComponent { get { if (m_TextComponent == null) m_TextComponent = Child("Text"); return m_TextComponent; } set { m_TextComponent = value; } }
		public Graphic placeholder
		{
			get { if (m_Placeholder == null) { m_Placeholder = Child("Placeholder"); m_Placeholder.enabled = m_Text.Length == 0; } return m_Placeholder; }
			set { m_Placeholder = value; }
		}

		private Text Child(string name)
		{
			var go = new GameObject(name, typeof(RectTransform));
			go.transform.SetParent(transform, false);
			return go.AddComponent<Text>();
		}

		// Setting the text cuts it to the limit, shows it on the label and reports the change, as Unity does.
		public string text
		{
			get { return m_Text; }
			set
			{
				if (value == null) value = "";
				if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
				if (m_Text == value) return;
				m_Text = value;
				textComponent.text = value;
				if (m_Placeholder != null) m_Placeholder.enabled = value.Length == 0;
				m_OnValueChanged.Invoke(value);
			}
		}

		public void DeactivateInputField() { if (!isFocused) return; isFocused = false; m_OnEndEdit.Invoke(m_Text); }
		public virtual void OnSubmit(BaseEventData eventData) { isFocused = true; DeactivateInputField(); }
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }

		[SerializeField] private float m_MinValue;
		[SerializeField] private float m_MaxValue = 1f;
		[SerializeField] private float m_Value;
		[SerializeField] private SliderEvent m_OnValueChanged = new SliderEvent();

		public bool wholeNumbers { get; set; }
		public float value { get { return wholeNumbers ? Mathf.Round(m_Value) : m_Value; } set { Set(value, true); } }

		private void Set(float input, bool sendCallback)
		{
			float v = Mathf.Clamp(input, Math.Min(m_MinValue, m_MaxValue), Math.Max(m_MinValue, m_MaxValue));
			if (wholeNumbers) v = Mathf.Round(v);
			if (m_Value == v) return;
			m_Value = v;
			if (sendCallback) m_OnValueChanged.Invoke(v);
		}
	}

	public class Scrollbar : Selectable
	{
		[SerializeField] private float m_Size = 0.2f;

		public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }
	}
}
