/*
 * The testscene: the touch-code training suite (it draws its TouchDebugVisualizer points through the main camera)
 * and the media test harness (VideoPlaybackUI with the AudioOverlay and MovieOverlay it finds in the scene). The App
 * that App.Backend makes here saves the game on quit, which looks for the scene's RootCanvas.
 */
using Jalvanor.Parakeet.Debugging;
using Jalvanor.Thylacine.Input.TouchCodeInHouse;
using UnityEngine;

namespace Jalvanor.Parakeet
{
	public static partial class SceneSetup
	{
		public static void TestScene()
		{
			GameObject canvas = Root("RootCanvas", typeof(Canvas), typeof(RootCanvas));
			GameObject camera = Root("Main Camera", typeof(Camera), typeof(CameraAspect));
			camera.tag = "MainCamera";
			GameObject suite = Root("TouchCodeTrainingSuite", typeof(TouchCodeTrainingSuite));
			GameObject audio = Root("AudioOverlay", typeof(AudioOverlay));
			GameObject movie = Root("MovieOverlay", typeof(MovieOverlay));
			GameObject media = Root("VideoPlaybackUI", typeof(VideoPlaybackUI));

			foreach (GameObject root in new[] { canvas, camera, audio, movie, media, suite })
				root.SetActive(true);
		}
	}
}
