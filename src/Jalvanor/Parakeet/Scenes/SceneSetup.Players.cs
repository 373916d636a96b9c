/*
 * The Game scene's player-selection screen.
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
		private static IEnumerable<ScreenRenderer> PlayerScreens()
		{
			yield return Screen<PlayerSelection>(ScreenType.PlayerSelect);
		}
	}
}
