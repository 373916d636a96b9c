// Stand-in for UnityEngine.GL and Gizmos (Unity engine, not here): low-level and editor drawing, plain no-ops.
namespace UnityEngine
{
	public sealed class GL
	{
		public const int LINES = 1;
		public static void Begin(int mode) { }
		public static void End() { }
		public static void Vertex3(float x, float y, float z) { }
		public static void Color(Color c) { }
		public static void PushMatrix() { }
		public static void PopMatrix() { }
		public static void LoadOrtho() { }
	}

	public sealed class Gizmos
	{
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
	}
}
