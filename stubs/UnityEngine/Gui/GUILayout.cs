// Stand-in for UnityEngine.GUILayout and GUILayoutOption (Unity engine, not here): layout calls do nothing; buttons and fields behave as GUI's.
namespace UnityEngine
{
	public sealed class GUILayoutOption
	{
		internal GUILayoutOption() { }
	}

	public class GUILayout
	{
		public static void Label(string text, params GUILayoutOption[] options) { GUI.Drawn(text); }
		public static bool Button(string text, params GUILayoutOption[] options) { return GUI.Clicked(text); }
		public static string TextField(string text, params GUILayoutOption[] options) { return GUI.Field(text); }

		public static void Space(float pixels) { }
		public static void BeginArea(Rect screenRect) { }
		public static void BeginArea(Rect screenRect, GUIStyle style) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		/// <summary>
		/// Returns the position unchanged, since nothing scrolls in this stub; Unity returns the
		/// position after the user's scrolling.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
