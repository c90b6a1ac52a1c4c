// Stand-in for the Unity engine (UnityEngine.UI.Graphic, Text, Image, RawImage): UI graphics that keep their state; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] private Color m_Color = Color.white;
		private readonly List<UnityAction> m_OnDirtyVerts = new List<UnityAction>();

		public RectTransform rectTransform { get { return transform as RectTransform; } }

		public virtual Color color
		{
			get { return m_Color; }
			set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); }
		}

		// Like Unity, the dirty callbacks run only while the graphic is active.
		public virtual void SetVerticesDirty()
		{
			if (!IsActive()) return;
			foreach (var c in m_OnDirtyVerts.ToArray()) c();
		}

		public void RegisterDirtyVerticesCallback(UnityAction action) { m_OnDirtyVerts.Add(action); }
		public void UnregisterDirtyVerticesCallback(UnityAction action) { m_OnDirtyVerts.Remove(action); }

		protected override void OnEnable() { SetVerticesDirty(); }
	}

	public class Text : Graphic
	{
		[SerializeField] private string m_Text = "";
		[SerializeField] private Font m_Font;
		[SerializeField] private int m_FontSize = 14;
		[SerializeField] private FontStyle m_FontStyle;

		public virtual string text
		{
			get { return m_Text; }
			set
			{
				if (value == null) value = "";
				if (m_Text == value) return;
				m_Text = value;
				SetVerticesDirty();
			}
		}

		// A new label carries the built-in font, as Unity gives it.
		public Font font
		{
			get { if (m_Font == null) m_Font = Font.Default; return m_Font; }
			set { if (m_Font == value) return; m_Font = value; SetVerticesDirty(); }
		}

		public int fontSize { get { return m_FontSize; } set { if (m_FontSize == value) return; m_FontSize = value; SetVerticesDirty(); } }
		public FontStyle fontStyle { get { return m_FontStyle; } set { if (m_FontStyle == value) return; m_FontStyle = value; SetVerticesDirty(); } }
	}

	public class Image : Graphic
	{
		[SerializeField] private Sprite m_Sprite = Sprite.Blank;
		[SerializeField] private float m_FillAmount = 1f;

		// The blank placeholder stands for the art a prefab's image would carry.
		public Sprite sprite { get { return m_Sprite; } set { if (m_Sprite == value) return; m_Sprite = value; SetVerticesDirty(); } }
		public float fillAmount { get { return m_FillAmount; } set { value = Mathf.Clamp01(value); if (m_FillAmount == value) return; m_FillAmount = value; SetVerticesDirty(); } }
	}

	public class RawImage : Graphic
	{
		[SerializeField] private Texture m_Texture;

		public Texture texture { get { return m_Texture; } set { if (m_Texture == value) return; m_Texture = value; SetVerticesDirty(); } }
	}
}
