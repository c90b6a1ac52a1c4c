// Stand-in for the Unity engine (UnityEngine.Font, FontStyle, CharacterInfo, TextAnchor, wrap modes): a font with rough glyph widths, nothing is drawn.
namespace UnityEngine
{
	public enum FontStyle { Normal = 0, Bold = 1, Italic = 2, BoldAndItalic = 3 }

	public enum TextAnchor { UpperLeft = 0, UpperCenter = 1, UpperRight = 2, MiddleLeft = 3, MiddleCenter = 4, MiddleRight = 5, LowerLeft = 6, LowerCenter = 7, LowerRight = 8 }

	public enum HorizontalWrapMode { Wrap = 0, Overflow = 1 }

	public enum VerticalWrapMode { Truncate = 0, Overflow = 1 }

	public struct CharacterInfo
	{
		public int index;
		public int size;
		public FontStyle style;
		public int advance;
		public int glyphWidth;
		public int glyphHeight;
	}

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }

		public int fontSize { get; set; } = 16;
		public bool dynamic { get { return true; } }
		public int lineHeight { get { return fontSize; } }

		public static Font CreateDynamicFontFromOSFont(string fontname, int size) { return new Font(fontname) { fontSize = size }; }

		// Widths are rough: about half the size for most glyphs, more for wide ones, less for narrow ones and spaces.
		internal static float Advance(char c, int size, FontStyle style)
		{
			float w = c > 0x2E7F ? 1f : char.IsWhiteSpace(c) ? 0.3f : "il.,:;'!|".IndexOf(c) >= 0 ? 0.28f : char.IsUpper(c) || "mwMW".IndexOf(c) >= 0 ? 0.65f : 0.52f;
			if (style == FontStyle.Bold || style == FontStyle.BoldAndItalic) w *= 1.08f;
			return w * size;
		}

		public bool HasCharacter(char c) { return true; }
		public void RequestCharactersInTexture(string characters) { }
		public void RequestCharactersInTexture(string characters, int size) { }
		public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }

		public bool GetCharacterInfo(char ch, out CharacterInfo info) { return GetCharacterInfo(ch, out info, 0, FontStyle.Normal); }
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) { return GetCharacterInfo(ch, out info, size, FontStyle.Normal); }
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
		{
			if (size <= 0) size = fontSize;
			int adv = Mathf.RoundToInt(Advance(ch, size, style));
			info = new CharacterInfo { index = ch, size = size, style = style, advance = adv, glyphWidth = adv, glyphHeight = size };
			return true;
		}

		// The built-in font a new label carries.
		private static Font s_Default;
		internal static Font Default { get { if (s_Default == null) s_Default = new Font("Arial"); return s_Default; } }
	}
}
