// Stand-in for Unity's screen rendering (Unity engine, not here): prints the active UI on the screen under each canvas as indented text, then the last frame's OnGUI labels.
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class ScreenPrinter
	{
		public static string Describe()
		{
			List<string> lines = new List<string>();
			foreach (GameObject root in PlayerLoop.RootObjects())
				if (root.activeSelf) Walk(root, false, 0, lines);
			IList<string> gui = GUI.LastFrameLabels;
			if (gui != null && gui.Count > 0)
			{
				lines.Add("OnGUI:");
				foreach (string label in gui) lines.Add("  " + Escape(label));
			}
			return string.Join("\n", lines);
		}

		// Adds the lines of go and its active descendants; an object with nothing to show and no shown descendants is left out.
		static void Walk(GameObject go, bool underCanvas, int depth, List<string> lines)
		{
			underCanvas |= go.name == "RootCanvas" || go.GetComponent<Canvas>() != null;
			string own = underCanvas && OnScreen(go) ? Details(go) : "";
			int at = lines.Count;
			Transform t = go.transform;
			for (int i = 0; i < t.childCount; i++)
			{
				GameObject child = t.GetChild(i).gameObject;
				if (child.activeSelf) Walk(child, underCanvas, underCanvas ? depth + 1 : depth, lines);
			}
			if (underCanvas && (own.Length > 0 || lines.Count > at))
				lines.Insert(at, new string(' ', 2 * depth) + go.name + own);
		}

		// Whether any of the object's rect lies on the screen (the canvas's centre is the screen's); an object off it, such as
		// a panel slid away, is not seen.
		public static bool OnScreen(GameObject go)
		{
			// What a layout group holds is placed by it (here it places nothing): the outermost group's rect stands for it.
			for (Transform t = go.transform; t.parent != null; t = t.parent)
				if (t.parent.GetComponent<LayoutGroup>() != null) go = t.parent.gameObject;
			RectTransform rt = go.transform as RectTransform;
			Canvas canvas = go.GetComponentInParent<Canvas>();
			if (rt == null || canvas == null) return true;
			Vector3[] c = new Vector3[4];
			rt.GetWorldCorners(c);
			Vector3 min = Vector3.Min(c[0], c[2]) - canvas.transform.position, max = Vector3.Max(c[0], c[2]) - canvas.transform.position;
			return max.x >= -Screen.width / 2f && min.x <= Screen.width / 2f && max.y >= -Screen.height / 2f && min.y <= Screen.height / 2f;
		}

		static string Details(GameObject go)
		{
			StringBuilder sb = new StringBuilder();
			foreach (Component c in go.GetComponents<Component>())
			{
				if (c is Text text) { if (text.enabled && text.text.Length > 0) sb.Append(" \"").Append(Escape(text.text)).Append('"'); }
				else if (c is InputField input) sb.Append(" \"").Append(Escape(input.text)).Append('"');
				if (c is Button button) sb.Append(button.enabled && button.IsInteractable() ? " [Button]" : " [Button disabled]");
				else if (c is Slider slider) sb.Append(" [Slider ").Append(slider.value.ToString(CultureInfo.InvariantCulture)).Append(']');
			}
			return sb.ToString();
		}

		static string Escape(string s) { return (s ?? "").Replace("\r", "").Replace("\n", "\\n"); }
	}
}
