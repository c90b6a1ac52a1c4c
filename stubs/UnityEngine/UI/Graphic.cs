// Stand-in for the Unity engine (UnityEngine.UI.Graphic, MaskableGraphic, Text, Image, RawImage): UI graphics that keep their state; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] private Color m_Color = Color.white;
		[SerializeField] private Material m_Material;
		private readonly List<UnityAction> m_OnDirtyVerts = new List<UnityAction>();
		private readonly List<UnityAction> m_OnDirtyLayout = new List<UnityAction>();
		private readonly List<UnityAction> m_OnDirtyMaterial = new List<UnityAction>();

		public bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public virtual Texture mainTexture { get { return null; } }
		public int depth { get { return transform.GetSiblingIndex(); } }

		public virtual Color color
		{
			get { return m_Color; }
			set { if (m_Color == value) return; m_Color = value; SetVerticesDirty(); }
		}

		public virtual Material material
		{
			get { if (m_Material == null) m_Material = new Material((Shader)null) { name = "Default UI Material" }; return m_Material; }
			set { if (m_Material == value) return; m_Material = value; SetMaterialDirty(); }
		}

		public virtual Material materialForRendering { get { return material; } }

		// Like Unity, the dirty callbacks run only while the graphic is active.
		public virtual void SetAllDirty() { SetLayoutDirty(); SetVerticesDirty(); SetMaterialDirty(); }
		public virtual void SetVerticesDirty() { Notify(m_OnDirtyVerts); }
		public virtual void SetLayoutDirty() { Notify(m_OnDirtyLayout); }
		public virtual void SetMaterialDirty() { Notify(m_OnDirtyMaterial); }

		private void Notify(List<UnityAction> calls)
		{
			if (!IsActive()) return;
			foreach (var c in calls.ToArray()) c();
		}

		public void RegisterDirtyVerticesCallback(UnityAction action) { m_OnDirtyVerts.Add(action); }
		public void UnregisterDirtyVerticesCallback(UnityAction action) { m_OnDirtyVerts.Remove(action); }
		public void RegisterDirtyLayoutCallback(UnityAction action) { m_OnDirtyLayout.Add(action); }
		public void UnregisterDirtyLayoutCallback(UnityAction action) { m_OnDirtyLayout.Remove(action); }
		public void RegisterDirtyMaterialCallback(UnityAction action) { m_OnDirtyMaterial.Add(action); }
		public void UnregisterDirtyMaterialCallback(UnityAction action) { m_OnDirtyMaterial.Remove(action); }

		public virtual void SetNativeSize() { }

		// No fading runs: the target colour applies at once.
		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) { color = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, color.a); }
		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { var c = color; c.a = alpha; color = c; }

		protected override void OnEnable() { SetAllDirty(); }
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable { get; set; } = true;
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] private string m_Text = "";
		[SerializeField] private Font m_Font;
		[SerializeField] private int m_FontSize = 14;
		[SerializeField] private FontStyle m_FontStyle;
		[SerializeField] private TextAnchor m_Alignment;

		public virtual string text
		{
			get { return m_Text; }
			set
			{
				if (value == null) value = "";
				if (m_Text == value) return;
				m_Text = value;
				SetVerticesDirty();
				SetLayoutDirty();
			}
		}

		// A new label carries the built-in font, as Unity gives it.
		public Font font
		{
			get { if (m_Font == null) m_Font = Font.Default; return m_Font; }
			set { if (m_Font == value) return; m_Font = value; SetAllDirty(); }
		}

		public int fontSize { get { return m_FontSize; } set { if (m_FontSize == value) return; m_FontSize = value; SetVerticesDirty(); SetLayoutDirty(); } }
		public FontStyle fontStyle { get { return m_FontStyle; } set { if (m_FontStyle == value) return; m_FontStyle = value; SetVerticesDirty(); SetLayoutDirty(); } }
		public TextAnchor alignment { get { return m_Alignment; } set { if (m_Alignment == value) return; m_Alignment = value; SetVerticesDirty(); } }
		public bool supportRichText { get; set; } = true;
		public bool resizeTextForBestFit { get; set; }
		public int resizeTextMinSize { get; set; } = 10;
		public int resizeTextMaxSize { get; set; } = 40;
		public float lineSpacing { get; set; } = 1f;
		public HorizontalWrapMode horizontalOverflow { get; set; }
		public VerticalWrapMode verticalOverflow { get; set; }
		public override Texture mainTexture { get { return null; } }

		private string[] Lines
		{
			get { return (supportRichText ? Regex.Replace(m_Text, "</?(b|i|size|color|material|quad)(=[^>]*)?>", "") : m_Text).Split('\n'); }
		}

		// Rough sizes from the font's glyph widths: the widest line, and the line count times the line height.
		public virtual float preferredWidth
		{
			get
			{
				float max = 0f;
				foreach (var line in Lines)
				{
					float w = 0f;
					foreach (var c in line) w += Font.Advance(c, m_FontSize, m_FontStyle);
					max = Math.Max(max, w);
				}
				return max;
			}
		}

		public virtual float preferredHeight { get { return Lines.Length * m_FontSize * 1.15f * lineSpacing; } }
	}

	public class Image : MaskableGraphic
	{
		public enum Type { Simple = 0, Sliced = 1, Tiled = 2, Filled = 3 }
		public enum FillMethod { Horizontal = 0, Vertical = 1, Radial90 = 2, Radial180 = 3, Radial360 = 4 }

		[SerializeField] private Sprite m_Sprite = Sprite.Blank;
		[SerializeField] private float m_FillAmount = 1f;
		private Sprite m_OverrideSprite;

		// The blank placeholder stands for the art a prefab's image would carry.
		public Sprite sprite { get { return m_Sprite; } set { if (m_Sprite == value) return; m_Sprite = value; SetAllDirty(); } }
		public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite; } set { m_OverrideSprite = value; SetAllDirty(); } }
		public Type type { get; set; }
		public FillMethod fillMethod { get; set; } = FillMethod.Radial360;
		public int fillOrigin { get; set; }
		public bool fillClockwise { get; set; } = true;
		public bool fillCenter { get; set; } = true;
		public bool preserveAspect { get; set; }
		public float fillAmount { get { return m_FillAmount; } set { value = Mathf.Clamp01(value); if (m_FillAmount == value) return; m_FillAmount = value; SetVerticesDirty(); } }
		public override Texture mainTexture { get { var s = overrideSprite; return s != null ? s.texture : null; } }

		public override void SetNativeSize()
		{
			var s = overrideSprite;
			if (s == null) return;
			rectTransform.anchorMax = rectTransform.anchorMin;
			rectTransform.sizeDelta = new Vector2(s.rect.width, s.rect.height);
			SetAllDirty();
		}
	}

	public class RawImage : MaskableGraphic
	{
		[SerializeField] private Texture m_Texture;
		[SerializeField] private Rect m_UVRect = new Rect(0f, 0f, 1f, 1f);

		public Texture texture { get { return m_Texture; } set { if (m_Texture == value) return; m_Texture = value; SetAllDirty(); } }
		public Rect uvRect { get { return m_UVRect; } set { if (m_UVRect == value) return; m_UVRect = value; SetVerticesDirty(); } }
		public override Texture mainTexture { get { return m_Texture; } }

		public override void SetNativeSize()
		{
			if (m_Texture == null) return;
			rectTransform.anchorMax = rectTransform.anchorMin;
			rectTransform.sizeDelta = new Vector2(m_Texture.width * m_UVRect.width, m_Texture.height * m_UVRect.height);
			SetAllDirty();
		}
	}
}
