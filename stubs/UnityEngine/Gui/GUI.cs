// Stand-in for UnityEngine.GUI, GUIStyle and GUISkin (Unity engine, not here): immediate-mode GUI that draws nothing; the host presses buttons by label (GUI.Press), types into text fields by the label above them (GUI.Type) and reads what was drawn (GUI.LastFrameLabels).
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UnityEngine
{
	public class GUI
	{
		const int PressFrames = 3;
		sealed class Pending { public string label, text; public int frames; }
		static readonly List<Pending> s_Pressed = new List<Pending>();
		static readonly List<Pending> s_Typed = new List<Pending>();
		static readonly List<string> s_Drawn = new List<string>();
		static IList<string> s_Last = new ReadOnlyCollection<string>(new List<string>());

		public static Color color { get; set; } = Color.white;
		public static GUISkin skin { get; set; } = new GUISkin();

		// Labels (trimmed) of the buttons, labels and text fields drawn in the last frame's OnGUI pass, in draw order.
		public static IList<string> LastFrameLabels { get { return s_Last; } }

		// The next Button drawn with this label (compared as is, or both trimmed) reports a press; kept for a few frames.
		public static void Press(string label) { s_Pressed.Add(new Pending { label = label ?? string.Empty, frames = PressFrames }); }

		// The next TextField drawn right after a label that starts with caption returns text (typed by the host); kept for a few frames.
		public static void Type(string caption, string text) { s_Typed.Add(new Pending { label = caption ?? string.Empty, text = text ?? string.Empty, frames = PressFrames }); }

		internal static void EndFrame()
		{
			s_Last = new ReadOnlyCollection<string>(new List<string>(s_Drawn));
			s_Drawn.Clear();
			for (int i = s_Pressed.Count - 1; i >= 0; i--) if (--s_Pressed[i].frames <= 0) s_Pressed.RemoveAt(i);
			for (int i = s_Typed.Count - 1; i >= 0; i--) if (--s_Typed[i].frames <= 0) s_Typed.RemoveAt(i);
		}
		internal static void Reset() { s_Pressed.Clear(); s_Typed.Clear(); s_Drawn.Clear(); s_Last = new ReadOnlyCollection<string>(new List<string>()); color = Color.white; }

		internal static void Drawn(string text) { s_Drawn.Add((text ?? string.Empty).Trim()); }
		internal static string Field(string text)
		{
			string before = s_Drawn.Count > 0 ? s_Drawn[s_Drawn.Count - 1] : null;
			int i = before == null ? -1 : s_Typed.FindIndex(p => before.StartsWith(p.label));
			if (i >= 0) { text = s_Typed[i].text; s_Typed.RemoveAt(i); }
			Drawn(text);
			return text;
		}
		internal static bool Clicked(string text)
		{
			text = text ?? string.Empty;
			Drawn(text);
			int i = s_Pressed.FindIndex(p => p.label == text || p.label.Trim() == text.Trim());
			if (i < 0) return false;
			s_Pressed.RemoveAt(i);
			return true;
		}

		public static string TextField(Rect position, string text) { return Field(text); }
	}

	public class GUIStyle
	{
		public GUIStyle() { }
		public string name { get; set; } = string.Empty;
	}

	public sealed class GUISkin
	{
		public GUIStyle box { get; set; } = new GUIStyle { name = "box" };
	}
}
