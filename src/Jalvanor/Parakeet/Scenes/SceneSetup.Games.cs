/*
 * The Game scene's RightOrWrong, Charades and LookingGlass screens.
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
		private static IEnumerable<ScreenRenderer> GameScreens()
		{
			yield return Screen<RightOrWrong_Instructions>(ScreenType.RightOrWrong_Instructions);
			yield return Screen<RightOrWrong_Countdown>(ScreenType.RightOrWrong_Countdown);
			yield return Screen<RightOrWrong_Answer>(ScreenType.RightOrWrong_Answer);
			yield return Screen<Charades_Instructions>(ScreenType.Charades_Instructions);
			yield return Screen<Charades_Question>(ScreenType.Charades_Question);
			yield return Screen<Charades_Countdown>(ScreenType.Charades_Countdown);
			yield return Screen<LookingGlass_Instructions>(ScreenType.LookingGlass_Instructions);
			yield return Screen<LookingGlass_Search>(ScreenType.LookingGlass_Search);
			yield return Screen<LookingGlass_Result>(ScreenType.LookingGlass_Result);
		}
	}
}
