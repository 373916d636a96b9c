/*
 * The Game scene's category choice: the scanner screen (camera feed, instructions, the 4 theme plates) holding one image
 * target per theme card, named after the card, whose handler reports to that screen (the screen is a prefab made at run
 * time, so only targets inside it can name it as listener); and the AR camera whose video background the feed draws.
 */
using System.Collections.Generic;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.iCards.IR;
using Jalvanor.Parakeet.UI;
using UnityEngine;

namespace Jalvanor.Parakeet
{
	public static partial class SceneSetup
	{
		private static IEnumerable<ScreenRenderer> CategoryScreens()
		{
			ScannerView screen = Screen<ScannerView>(ScreenType.ChooseCategory);
			screen.videoFeed = Node(screen.transform, "videoFeed", typeof(VideoTextureBehaviour)).GetComponent<VideoTextureBehaviour>();
			screen.textInstructions = Label(screen.transform, "textInstructions", "choosecategory.instructions.freechoose");
			screen.themaPlaatContainer = Node(screen.transform, "themaPlaatContainer");
			screen.themaPlaatBigHits = Plate(screen, Categories.BigHits);
			screen.themaPlaatMNM1000 = Plate(screen, Categories.MNM1000);
			screen.themaPlaatNineties = Plate(screen, Categories.NinetiesNillies);
			screen.themaPlaatSingYourSong = Plate(screen, Categories.SingYourSong);
			foreach (Categories card in new[] { Categories.BigHits, Categories.MNM1000, Categories.NinetiesNillies, Categories.SingYourSong })
			{
				GameObject target = Node(screen.transform, card.ToString(), typeof(ImageTargetBehaviour), typeof(DefaultTrackableEventHandler), typeof(IRImage), typeof(ScannerTrackableEventHandler));
				ScannerTrackableEventHandler handler = target.GetComponent<ScannerTrackableEventHandler>();
				handler.category = card;
				handler.listener = screen;
				Node(target.transform, "Card", typeof(MeshRenderer)).GetComponent<MeshRenderer>().enabled = false;
			}
			Animate(screen, Vector3.down * 1000f);
			yield return screen;
		}

		// A theme plate: its art shows the theme's name.
		private static GameObject Plate(ScannerView screen, Categories theme)
		{
			return Text(screen.themaPlaatContainer.transform, "ThemaPlaat_" + theme, theme.ToString()).gameObject;
		}

		private static void CategoryParts(Transform canvas)
		{
			LateRoot("ARCamera", typeof(QCARBehaviour));
		}

		private static void ThemaClips(AudioClipsUtil clips)
		{
			clips.ThemaGeneral = Clip("Audio/ThemaGeneral");
			clips.Thema0 = Clip("Audio/Thema0");
			clips.Thema300 = Clip("Audio/Thema300");
			clips.Thema600 = Clip("Audio/Thema600");
			clips.Thema900 = Clip("Audio/Thema900");
		}
	}
}
