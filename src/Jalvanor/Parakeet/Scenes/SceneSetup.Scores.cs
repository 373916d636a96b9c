/*
 * The Game scene's score board, end of game and help pages.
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
		private static IEnumerable<ScreenRenderer> ScoreScreens()
		{
			yield return Screen<ScoreOverview>(ScreenType.ScoreBoard);
			yield return Screen<EndGame>(ScreenType.EndGame);
			yield return Screen<InstructionsScreen>(ScreenType.Instructions);
		}
	}
}
