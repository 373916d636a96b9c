/*
 * The Game scene's audio and video question screens and the connectivity check.
 */
using System.Collections.Generic;
using Jalvanor.Parakeet.UI;
using Jalvanor.Parakeet.UI.HUD;
using UnityEngine;
using UnityEngine.UI;

namespace Jalvanor.Parakeet
{
	public static partial class SceneSetup
	{
		private static IEnumerable<ScreenRenderer> MediaScreens()
		{
			yield return Screen<MultipleAudio_AudioPlayer>(ScreenType.MultipleAudio_AudioPlayer);
			yield return Screen<MultipleVideo_VideoPlayer>(ScreenType.MultipleVideo_VideoPlayer);
		}

		private static void MediaParts(Transform canvas)
		{
		}
	}
}
