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
		public virtual void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }
	}

	public class Button : Selectable, IPointerClickHandler, ISubmitHandler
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
		public virtual void OnSubmit(BaseEventData eventData) { Press(); }
	}

	public class InputField : Selectable, ISubmitHandler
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
		public SubmitEvent onEndEdit { get { return m_OnEndEdit; } set { m_OnEndEdit = value; } }
		public OnChangeEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }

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

		public void ActivateInputField() { isFocused = true; }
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
		public SliderEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public float minValue { get { return m_MinValue; } set { m_MinValue = value; Set(m_Value, true); } }
		public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; Set(m_Value, true); } }
		public float value { get { return wholeNumbers ? Mathf.Round(m_Value) : m_Value; } set { Set(value, true); } }
		public float normalizedValue { get { return Mathf.Approximately(m_MinValue, m_MaxValue) ? 0f : Mathf.InverseLerp(m_MinValue, m_MaxValue, value); } set { this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value); } }

		public void SetValueWithoutNotify(float input) { Set(input, false); }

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
		[Serializable] public class ScrollEvent : UnityEvent<float> { }

		[SerializeField] private float m_Value;
		[SerializeField] private float m_Size = 0.2f;
		[SerializeField] private ScrollEvent m_OnValueChanged = new ScrollEvent();

		public int numberOfSteps { get; set; }
		public ScrollEvent onValueChanged { get { return m_OnValueChanged; } set { m_OnValueChanged = value; } }
		public float size { get { return m_Size; } set { m_Size = Mathf.Clamp01(value); } }

		public float value
		{
			get { return m_Value; }
			set { float v = Mathf.Clamp01(value); if (m_Value == v) return; m_Value = v; m_OnValueChanged.Invoke(v); }
		}
	}
}
