// Stand-in for the Unity engine (UnityEngine.Font, FontStyle, CharacterInfo, TextAnchor): a font with rough glyph widths, nothing is drawn.
namespace UnityEngine
{
	public enum FontStyle { Normal = 0, Bold = 1, BoldAndItalic = 3 }

	public enum TextAnchor { MiddleLeft = 3, MiddleCenter = 4 }

	public struct CharacterInfo
	{
		public int advance;
	}

	public class Font : Object
	{
		public Font() { }
		public Font(string name) { this.name = name; }

		public int fontSize { get; set; } = 16;

		// Widths are rough: about half the size for most glyphs, more for wide ones, less for narrow ones and spaces.
		internal static float Advance(char c, int size, FontStyle style)
		{
			float w = c > 0x2E7F ? 1f : char.IsWhiteSpace(c) ? 0.3f : "il.,:;'!|".IndexOf(c) >= 0 ? 0.28f : char.IsUpper(c) || "mwMW".IndexOf(c) >= 0 ? 0.65f : 0.52f;
			if (style == FontStyle.Bold || style == FontStyle.BoldAndItalic) w *= 1.08f;
			return w * size;
		}

		public void RequestCharactersInTexture(string characters, int size, FontStyle style) { }

		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size) { return GetCharacterInfo(ch, out info, size, FontStyle.Normal); }
		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
		{
			if (size <= 0) size = fontSize;
			info = new CharacterInfo { advance = Mathf.RoundToInt(Advance(ch, size, style)) };
			return true;
		}

		// The built-in font a new label carries.
		private static Font s_Default;
		internal static Font Default { get { if (s_Default == null) s_Default = new Font("Arial"); return s_Default; } }
	}
}
