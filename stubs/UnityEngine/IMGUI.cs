// Stand-in for the Unity engine (UnityEngine.GUI, GUIStyle, GUISkin): the immediate-mode debug GUI; nothing is drawn and no control is ever pressed.
namespace UnityEngine
{
	public class GUIStyle
	{
		public GUIStyle() { }

		public float fixedWidth { get; set; }
	}

	public class GUISkin : Object
	{
		public GUIStyle verticalScrollbar { get; set; } = new GUIStyle { fixedWidth = 15f };
	}

	public static class GUI
	{
		private static GUISkin s_Skin;

		public static GUISkin skin { get { if (s_Skin == null) s_Skin = new GUISkin(); return s_Skin; } set { s_Skin = value; } }

		public static void Label(Rect position, string text) { }
		public static bool Button(Rect position, string text) { return false; }
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
