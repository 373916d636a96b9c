/*
 * The Game scene's score board (one meter per player), end of game (podium) and help pages (one page prefab per
 * InstructionPage.InstructionType).
 */
using System;
using System.Collections.Generic;
using Jalvanor.Parakeet.UI;
using Jalvanor.Parakeet.UI.HUD;
using Jalvanor.Parakeet.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace Jalvanor.Parakeet
{
	public static partial class SceneSetup
	{
		/// <summary>
		/// Enumerated lazily, so each prefab is built only when ScreenPrefabs passes this sequence
		/// to AddRange. The screens are appended after the media screens, in the order score board,
		/// end game, instructions.
		/// </summary>
		private static IEnumerable<ScreenRenderer> ScoreScreens()
		{
			yield return ScoreOverviewPrefab();
			yield return EndGamePrefab();
			yield return InstructionsPrefab();
		}

		/// <summary>
		/// Called from SetClips between GameClips and QuestionClips. If no clip exists at the path,
		/// Resources.Load returns null and the array holds that null.
		/// </summary>
		private static void ScoreClips(AudioClipsUtil clips)
		{
			clips.EndGameClips = new[] { Clip("Audio/EndGame") };
		}

		private static ScoreOverview ScoreOverviewPrefab()
		{
			// Screen already ran Animate while the board had no children. The second Animate call
			// at the end rebuilds the lists once every direct child exists.
			ScoreOverview board = Screen<ScoreOverview>(ScreenType.ScoreBoard);
			Node(board.transform, "LayoutGroup", typeof(HorizontalLayoutGroup));
			// Each button gets a persistent listener naming a ScoreOverview method, plus a Text
			// child bound to the localization key.
			board.buttonContinueQuiz = Button(board.transform, "Button_ContinueQuiz", board, "OnTap_ContinueQuiz", "scorescreen.buttons.continuequiz");
			board.buttonSelectCategory = Button(board.transform, "Button_SelectCategory", board, "OnTap_SelectCategory", "scorescreen.buttons.newcategory");
			board.buttonMainMenu = Button(board.transform, "Button_MainMenu", board, "OnTap_GoToMainMenu", "scorescreen.buttons.mainmenu");
			board.buttonNewGame = Button(board.transform, "Button_NewGame", board, "OnTap_NewGame", "scorescreen.buttons.newgame");
			board.buttonGoToEndGame = Button(board.transform, "Button_GoToEndGame", board, "OnTap_GoToEndGame", "scorescreen.winner");

			// The meter is a separate prefab that the board keeps in blankMeterPrefab, not a child
			// of the board, so Animate does not count it. Indicator is nested under
			// IndicatorShadow, so it draws over its shadow; later siblings such as StarShine and
			// Text_Score draw over the fill.
			GameObject meter = PlayerLoop.Prefab("ScoreMeter", typeof(ScoreMeter), typeof(AnimationUtil));
			ScoreMeter m = meter.GetComponent<ScoreMeter>();
			m.scoreBackground = Node(meter.transform, "ScoreBackground", typeof(Image)).GetComponent<Image>();
			m.fillImage = Node(meter.transform, "Fill", typeof(Image)).GetComponent<Image>();
			m.playerIndicatorShadow = Node(meter.transform, "IndicatorShadow", typeof(Image)).GetComponent<Image>();
			m.playerIndicator = Node(m.playerIndicatorShadow.transform, "Indicator", typeof(Image)).GetComponent<Image>();
			m.starShine = Node(meter.transform, "StarShine", typeof(Image)).GetComponent<Image>();
			m.text = Text(meter.transform, "Text_Score");
			board.blankMeterPrefab = meter;
			// Loads ScoreMeter1 through ScoreMeter6, one per PlayerColors entry. Sprite i-1
			// therefore lines up with PlayerColors[i-1] and with HUD indicator id i.
			for (int i = 1; i <= PlayerColors.Length; i++)
				board.coloredMeterPrefabs.Add(Resources.Load<Sprite>("Sprites/ScoreMeter" + i));
			// The board now has six direct children (LayoutGroup and five buttons), so each
			// animation list gets seven entries, with index 0 for the board itself.
			Animate(board, Vector3.down * 1000f);
			return board;
		}

		private static EndGame EndGamePrefab()
		{
			EndGame end = Screen<EndGame>(ScreenType.EndGame);
			end.plateOne = Node(end.transform, "Plate1", typeof(Image));
			end.plateTwo = Node(end.transform, "Plate2", typeof(Image));
			end.plateThree = Node(end.transform, "Plate3", typeof(Image));
			// The stars are children of the container, not of the screen, and this container's own
			// AnimationUtil is not filled by Animate here.
			end.starContainer = Node(end.transform, "Stars", typeof(AnimationUtil)).GetComponent<AnimationUtil>();
			for (int i = 1; i <= 3; i++)
				Node(end.starContainer.transform, "Star" + i, typeof(Image));
			end.playerIndicator = Node(end.transform, "PlayerIndicator", typeof(Image));
			end.winningTextBackground = Node(end.transform, "WinningTextBackground", typeof(Image)).GetComponent<Image>();
			end.winningText = Label(end.winningTextBackground.transform, "WinningText", "scorescreen.winner").gameObject;
			// The replay button is not stored anywhere; only its persistent listener links it to
			// OnTap_Replay.
			Button(end.transform, "Button_Replay", end, "OnTap_Replay", "scorescreen.buttons.newgame");
			// This counts seven direct children (three plates, Stars, PlayerIndicator,
			// WinningTextBackground and Button_Replay), so each list gets eight entries.
			Animate(end, Vector3.down * 1000f);
			return end;
		}

		private static InstructionsScreen InstructionsPrefab()
		{
			InstructionsScreen help = Screen<InstructionsScreen>(ScreenType.Instructions);
			help.title = Text(help.transform, "Title");
			help.pageContainer = Node(help.transform, "Pages", typeof(ScrollRect)).GetComponent<RectTransform>();
			help.scrollbar = Node(help.transform, "Scrollbar", typeof(Image), typeof(Scrollbar)).GetComponent<Scrollbar>();
			// A null label key gives these buttons no Text child.
			Button(help.transform, "Button_Previous", help, "Previous", null);
			Button(help.transform, "Button_Next", help, "Next", null);
			Button(help.transform, "Button_Close", help, "Close", null);
			// Enum.GetValues visits every InstructionType. NONE and Sample get no page; every
			// other value gets its own page prefab named "Page_" plus the value's name, with that
			// name as its title.
			foreach (InstructionPage.InstructionType type in Enum.GetValues(typeof(InstructionPage.InstructionType)))
			{
				if (type == InstructionPage.InstructionType.NONE || type == InstructionPage.InstructionType.Sample)
					continue;
				InstructionPage page = PlayerLoop.Prefab("Page_" + type, typeof(InstructionPage)).GetComponent<InstructionPage>();
				page.Type = type;
				page.Title = type.ToString();
				if (type == InstructionPage.InstructionType.Copyright)
					Button(page.transform, "Button_Store", page.gameObject.AddComponent<GoToStore>(), "OpenStorePage", "mainmenu.accessories");
				help.instructionPagePrefabs.Add(page);
			}
			// This is called before Animate, so anything it adds directly under the screen is
			// counted in the animation lists.
			ButtonSettings(help.transform);
			Animate(help, Vector3.down * 1000f);
			return help;
		}
	}
}
