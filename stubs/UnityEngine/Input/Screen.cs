// Stand-in for UnityEngine.Screen (Unity engine, not here): a fixed landscape tablet screen, 1280 x 800.
namespace UnityEngine
{
	public sealed class Screen
	{
		static int s_Width = 1280, s_Height = 800;
		public static int width { get { return s_Width; } }
		public static int height { get { return s_Height; } }
	}
}
