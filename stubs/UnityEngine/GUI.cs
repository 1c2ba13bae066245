// Stand-in for the Unity engine (Unity 4 API): immediate-mode GUI. Controls are calls that draw nothing;
// a button returns true on the frame after Engine.PressButton asked for its label.
namespace UnityEngine
{
	public static class GUI
	{
		public delegate void WindowFunction(int id);
		public static void DrawTexture(Rect position, Texture image) { }
	}

	// layout is not computed, so an option holds nothing
	public sealed class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}

	public static class GUILayout
	{
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }

		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }

		public static bool Button(string text, params GUILayoutOption[] options) { return Engine.P_Pressed(text); }
		public static Rect Window(int id, Rect screenRect, GUI.WindowFunction func, string text, params GUILayoutOption[] options) { func(id); return screenRect; }
	}
}
