// Stand-in for the Unity engine (Unity 4 API): immediate-mode GUI. Controls are calls that draw nothing;
// a button returns true on the frame after Engine.PressButton asked for its label.
namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static Color color { get; set; } = Color.white;
		public static bool enabled { get; set; } = true;
		public static int depth { get; set; }
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;

		public static bool Button(Rect position, string text) { return Engine.P_Pressed(text); }
		public static bool Button(Rect position, Texture image) { return false; }
		public static void DrawTexture(Rect position, Texture image) { }
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { func(id); return clientRect; }
	}

	public sealed class GUILayoutOption
	{
		internal string m_Type;
		internal float m_Value;
		internal GUILayoutOption(string type, float value) { m_Type = type; m_Value = value; }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Width(float width) { return new GUILayoutOption("Width", width); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption("Height", height); }

		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void Space(float pixels) { }

		public static bool Button(string text, params GUILayoutOption[] options) { return Engine.P_Pressed(text); }
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) { func(id); return screenRect; }
	}
}
