/*
 * The Game scene's question screens (MultipleText, ChallengePlayer), the touch-code panel and the small scores.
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
		private static IEnumerable<ScreenRenderer> QuestionScreens()
		{
			yield return Screen<MultipleText_Question>(ScreenType.MultipleText_Question);
			yield return Screen<MultipleText_Answer>(ScreenType.MultipleText_Answer);
			yield return Screen<ChallengePlayer_Challenge>(ScreenType.ChallengePlayer_Challenge);
		}

		private static GameObject PlayerScorePrefab()
		{
			return PlayerLoop.Prefab("PlayerScore", typeof(Jalvanor.Parakeet.Utils.PlayerScoreUtil));
		}

		private static void TouchcodePanelSetup(Transform canvas)
		{
			TouchcodePanel panel = Node(canvas, "TouchcodePanel", typeof(TouchcodePanel)).GetComponent<TouchcodePanel>();
			Animate(panel, Vector3.down * 300f);
		}
	}
}
