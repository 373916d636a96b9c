// Stand-in for UnityEngine.Input (Unity engine, not here): touches fed from the console (SetTouches/ReleaseTouches), phases advanced once per frame; the first touch doubles as the mouse.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Input
	{
		static Touch[] s_Touches = Array.Empty<Touch>();
		static Vector2[] s_Held;

		public static Touch[] touches { get { return (Touch[])s_Touches.Clone(); } }
		public static int touchCount { get { return s_Touches.Length; } }

		public static Vector3 mousePosition { get; private set; }

		// Hold these points (fingerIds 0..n-1) from the next frame on.
		public static void SetTouches(params Vector2[] points) { s_Held = (Vector2[])(points ?? Array.Empty<Vector2>()).Clone(); }
		// Lift every finger: the next frame shows them Ended, the one after shows none.
		public static void ReleaseTouches() { s_Held = null; }

		internal static void Reset() { s_Held = null; s_Touches = Array.Empty<Touch>(); mousePosition = Vector3.zero; }

		internal static void BeginFrame()
		{
			var last = new Dictionary<int, Touch>();
			foreach (Touch t in s_Touches) if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled) last[t.fingerId] = t;
			var next = new List<Touch>();
			int held = s_Held != null ? s_Held.Length : 0;
			for (int id = 0; id < held; id++)
			{
				Vector2 p = s_Held[id];
				var t = new Touch { fingerId = id, position = p, tapCount = 1, deltaTime = Time.deltaTime };
				if (!last.TryGetValue(id, out Touch prev)) t.phase = TouchPhase.Began;
				else if (prev.position != p) { t.phase = TouchPhase.Moved; t.deltaPosition = p - prev.position; }
				else t.phase = TouchPhase.Stationary;
				next.Add(t);
			}
			foreach (Touch prev in last.Values)
			{
				if (prev.fingerId < held) continue;
				Touch t = prev; t.phase = TouchPhase.Ended; t.deltaPosition = Vector2.zero; t.deltaTime = Time.deltaTime;
				next.Add(t);
			}
			next.Sort((a, b) => a.fingerId.CompareTo(b.fingerId));
			s_Touches = next.ToArray();
			if (s_Touches.Length > 0) mousePosition = s_Touches[0].position;
		}
	}
}
