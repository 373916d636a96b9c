/*
 * One-time resource setup that AppManager.Init calls with the camera's orthographic size and the
 * screen height the assets were made for. Nothing in the game depends on a result of it, so it
 * sets nothing up.
 */
namespace Jalvanor.Thylacine.Commons.Util
{
	public static class ResourceManager
	{
		public static void Initialize(int orthoSize, int targetHeight)
		{
		}
	}
}
