/*
 * The Game scene's category choice: the scanner screen and one image target per theme card.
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
		private static IEnumerable<ScreenRenderer> CategoryScreens()
		{
			yield return Screen<ScannerView>(ScreenType.ChooseCategory);
		}

		private static void CategoryParts(Transform canvas)
		{
		}
	}
}
