/*
 * Tests scores and the screens they lead to: the HUD score board, the change-category board at the
 * threshold, the end board and winner's podium, saving and resuming, help pages, store links and
 * level loading. Quiz and Play set the category and each player's score before a question shows.
 * AnswerRight makes every player answer correctly and steps past the answer screen, so each call
 * adds one round of 50 points per player. Meters reads the scores shown on the active board.
 */
using System.Collections.Generic;
using System.Linq;
using Jalvanor.Parakeet;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Flow;
using Jalvanor.Parakeet.UI;
using Jalvanor.Parakeet.UI.HUD;
using Jalvanor.Parakeet.Utils;
using UnityEngine;
using Object = UnityEngine.Object;
using Xunit;

namespace Parakeet.Tests
{
	public class ScoreTests : GameTest
	{
		// The program past its start, players P0.. holding these scores, the quiz running in a category (a MultipleText first).
		Player[] Quiz(int category, params float[] scores)
		{
			Start();
			return Play(category, scores);
		}

		Player[] Play(int category, params float[] scores)
		{
			Do("wait 3");
			// The category is set as an index and as its enum value, so index 2 maps to
			// NinetiesNillies when the game resumes.
			App.Singleton.chosenCategory = category;
			App.Flow.CurrentCategory = (Categories)category;
			// Creates one player per score, named P0, P1 and so on.
			Player[] players = StartQuiz(category, QuestionType.NONE, scores.Select((s, i) => "P" + i).ToArray());
			// Scores are set after StartQuiz returns, once the players exist.
			for (int i = 0; i < scores.Length; i++)
				players[i].Score = scores[i];
			Do("wait 2");
			return players;
		}

		// Every player answers the MultipleText question right (as their cards would) and the answer screen is stepped to its end,
		// then the given seconds pass.
		string AnswerRight(string wait = "3")
		{
			Answer right = App.Flow.Question.question.answers.First(a => a.isCorrect);
			// Each call moves the turn on, and the loop ends when there is no current player left.
			while (App.PlayerMgr.CurrentPlayer != null)
				App.PlayerMgr.PlayerAnswered(right);
			// Waits 14 seconds so the answer screen finishes before Next is tapped.
			Do("wait 14");
			Do("tap MultipleText_Answer.OnTap_Next");
			return Do("wait " + wait);
		}

		static int[] Meters()
		{
			// Reads only the meters under LayoutGroup.
			return Active<ScoreOverview>().transform.Find("LayoutGroup").GetComponentsInChildren<ScoreMeter>().Select(m => m.Score).ToArray();
		}

		[Fact]
		public void TheHudScoreButtonShowsAMeterPerPlayerWithOnlyTheContinueButton()
		{
			Quiz(0, 250, 100);
			string screen = Do("tap HUDMenu.ShowScoreScreenPopup");

			Assert.Equal(ScoreOverviewType.DEFAULT, Active<ScoreOverview>().screenType);
			Assert.Equal(2, Meters().Length);
			Assert.Contains("Continue quiz", screen);
			Assert.DoesNotContain("New category", screen);
			Do("wait 3");
			// The board closes by itself within three seconds and the question screen shows again.
			Assert.Null(Active<ScoreOverview>());
			Assert.True(App.Flow.Question.screenRenderer.gameObject.activeInHierarchy);
		}

		// The meter as stored for its animation: off screen 1000 lower at no size, on screen in place. The board scales
		// only the meter's children in, so the meter itself keeps its place and size.
		[Fact]
		public void TheBoardLeavesTheMeterItselfInPlaceWhenItScalesItsChildrenIn()
		{
			Quiz(0, 250, 100);
			AnimationUtil meter = Object.FindObjectOfType<ScreenFactory>().ScreenPrefabs.OfType<ScoreOverview>().First().blankMeterPrefab.GetComponent<AnimationUtil>();
			// Stores an off-screen state of 1000 lower at zero scale, then an on-screen state in
			// place at full scale, on the prefab the board copies.
			meter.transform.localPosition = Vector3.down * 1000f;
			meter.transform.localScale = Vector3.zero;
			meter.StoreElementsOffscreenTransforms();
			meter.transform.localPosition = Vector3.zero;
			meter.transform.localScale = Vector3.one;
			meter.StoreElementsOnscreenTransforms();

			Do("tap HUDMenu.ShowScoreScreenPopup");
			foreach (ScoreMeter m in Active<ScoreOverview>().GetComponentsInChildren<ScoreMeter>())
			{
				Assert.NotEqual(Vector3.down * 1000f, m.transform.localPosition);
				Assert.Equal(Vector3.one, m.transform.localScale);
			}
		}

		[Fact]
		public void UnderTheThresholdTheQuizGoesOnAndAtItTheChangeCategoryBoardShowsTheScores()
		{
			// The first round gives 200 + 50 = 250, which is under 300, so play goes on. The
			// second gives 300, which brings up the board showing 300 and 100 and raises the
			// threshold by 300 to 600.
			Quiz(0, 200, 0);
			AnswerRight();
			Assert.Null(Active<ScoreOverview>());
			Assert.Equal(300, App.CHANGECATSCORE);

			string screen = AnswerRight();
			Assert.Equal(ScoreOverviewType.ChangeCategory, Active<ScoreOverview>().screenType);
			Assert.Equal(new[] { 300, 100 }, Meters());
			Assert.Equal(600, App.CHANGECATSCORE);
			Assert.Contains("New category", screen);
			Assert.DoesNotContain("Continue quiz", screen);

			Do("tap ScoreOverview.OnTap_SelectCategory");
			// Choosing a new category resets chosenCategory to -1 and opens the scanner.
			Assert.Equal(-1, App.Singleton.chosenCategory);
			Assert.NotNull(Active<ScannerView>());
		}

		[Fact]
		public void At1000TheEndBoardLeadsToTheWinnersPodiumClearsTheSaveAndReplays()
		{
			// A correct answer gives 950 + 50 = 1000 and ends the game. P0 wins, while P1 reaches
			// only 950.
			Player[] players = Quiz(0, 950, 900);
			// A save is stored so the test can show that reaching the end clears it.
			PlayerPrefs.SetString("parakeetSaveFile", "{}");
			AnswerRight();
			Assert.Equal(ScoreOverviewType.EndGame, Active<ScoreOverview>().screenType);

			Do("tap ScoreOverview.OnTap_GoToEndGame");
			string screen = Do("wait 3");
			Assert.Same(players[0], App.PlayerMgr.WinningPlayer);
			Assert.Equal(players[0].indicator.playerColor, Active<EndGame>().winningTextBackground.color);
			Assert.Contains("Winner", screen);
			Assert.False(App.Singleton.HasSaveGame);

			Do("tap EndGame.OnTap_Replay");
			Do("wait 2");
			Assert.NotNull(Active<PlayerSelection>());
		}

		[Fact]
		public void ThePodiumTappedSoonAfterTheEndBoardBringsTheHudButtonsBackInPlace()
		{
			Quiz(0, 950, 900);
			// Waits only one second after the end board before tapping the podium.
			AnswerRight("1");
			Do("tap ScoreOverview.OnTap_GoToEndGame");
			Do("wait 3");

			HUDMenu hud = Active<HUDMenu>();
			for (int i = 0; i < hud.transform.childCount; i++)
				Assert.Equal(hud.AnimationComp.OnscreenPositions[i + 1], hud.transform.GetChild(i).localPosition);
		}

		[Fact]
		public void HomeMidGameSavesAndResumeInANewRunRestoresPlayersScoresCategoryThresholdAndCounts()
		{
			Quiz(2, 350, 100);
			// A distinct threshold and a copy of the counts are taken before leaving, so the
			// checks after NewRun show these values survive into the new run.
			App.CHANGECATSCORE = 600;
			Dictionary<QuestionType, int> counts = new Dictionary<QuestionType, int>(CategoryFlow.pastQuestionCount);
			Do("tap HUDMenu.GotoMainMenu");
			Assert.True(Active<MainMenu>().PausedMenu.activeSelf);

			NewRun();
			Do("tap MainMenu.ResumeGame");
			Do("wait 3");

			Assert.Equal(new[] { "P0 350", "P1 100" }, App.PlayerMgr.players.Select(p => p.id + " " + p.Score));
			Assert.Equal(600, App.CHANGECATSCORE);
			Assert.Same(App.Data.loadedCategories[2], App.Flow.Category.category);
			Assert.Equal(Categories.NinetiesNillies, App.Flow.CurrentCategory);
			Assert.All(counts, c => Assert.Equal(c.Value, CategoryFlow.pastQuestionCount[c.Key]));
			Assert.True(App.Flow.Question.screenRenderer.gameObject.activeInHierarchy);
		}

		[Fact]
		public void AResumedGameOfThreeDrawsACharadesPairInItsNextCategory()
		{
			Quiz(0, 100, 200, 300);
			Do("tap HUDMenu.GotoMainMenu");
			NewRun();
			Do("tap MainMenu.ResumeGame");
			Do("wait 3");

			// Every type except Charades gets a count of 100. The next category then opens the
			// Charades instructions.
			foreach (QuestionType other in System.Enum.GetValues(typeof(QuestionType)))
				if (other != QuestionType.Charades) CategoryFlow.pastQuestionCount[other] = 100;
			App.Flow.StartCategory(App.Data.loadedCategories[1]);
			Do("wait 2");
			Assert.NotNull(Active<Charades_Instructions>());
		}

		[Theory]
		[InlineData("pause")]
		[InlineData("quit")]
		public void PauseOrQuitSavesMidGameButNotOnTheMainMenu(string command)
		{
			Start();
			Do("wait 3");
			App.PlayerMgr.AddPlayer("P0", 0);
			// With only the main menu showing, pausing or quitting stores no save. Once a quiz is
			// running, it does.
			Do(command);
			Assert.False(App.Singleton.HasSaveGame);

			NewRun();
			Play(1, 50);
			Do(command);
			Assert.True(App.Singleton.HasSaveGame);
		}

		[Theory]
		[InlineData(null, InstructionPage.InstructionType.Inhoud)]
		[InlineData("MultipleText", InstructionPage.InstructionType.MuziekVragenMusic)]
		[InlineData("MultipleAudio FillTheGap", InstructionPage.InstructionType.MuziekVragenFillInTheBeep)]
		[InlineData("RightOrWrong Anagram", InstructionPage.InstructionType.DoeVragenUnscramble)]
		[InlineData("Charades Humming", InstructionPage.InstructionType.DoeVragenMMMMMM)]
		public void TheHelpPagesFitTheMenuOrTheQuestionType(string types, InstructionPage.InstructionType first)
		{
			if (types == null)
			{
				Start();
				Do("wait 3");
			}
			else
			{
				Quiz(0, 0);
				// Replaces the question with one whose collection lists only the given types, so
				// the help pages follow those types.
				App.Flow.Question.question = new Question { collection = new QuestionCollection { types = types.Split(' ').ToList() } };
			}
			string screen = Do("tap HUDMenu.ShowInstructionsScreen");

			InstructionsScreen help = Active<InstructionsScreen>();
			Assert.Equal(first, help.instructionTypes[0]);
			Assert.Equal(InstructionPage.InstructionType.Copyright, help.instructionTypes.Last());
			Assert.Equal(types == null ? 8 : 2, help.instructionTypes.Count);
			Assert.Contains("Title \"" + first + "\"", screen);
			Do("tap InstructionsScreen.Next");
			Assert.Equal(help.instructionTypes[1].ToString(), help.title.text);
			Do("tap InstructionsScreen.Close");
			Assert.Null(Active<InstructionsScreen>());
		}

		[Fact]
		public void TheShopAndCardButtonsOpenTheirUrls()
		{
			Start();
			Do("wait 3");
			string urls = Do("tap MainMenu.ToStore");
			Do("tap HUDMenu.ShowInstructionsScreen");
			for (int i = 0; i < 7; i++)
				Do("tap InstructionsScreen.Next");
			urls += Do("tap GoToStore.OpenStorePage") + Do("tap ButtonEnable.DownloadCards");

			// Two lines open the shop page, one from the main menu and one from the help page.
			Assert.Equal(2, urls.Split('\n').Count(l => l.Contains("OpenURL https://shop.store.example")));
			Assert.Contains("OpenURL https://files.store.example/media/cards_print.pdf", urls);
		}

		[Fact]
		public void LoadLevelSwitchesTheSceneBehindTheLoadingOverlay()
		{
			Start();
			Do("wait 3");
			Do("tap App.LoadLevel testscene");
			// While the level loads, the state is Loading and the overlay is active. After five
			// seconds, the new scene is loaded, the game scene is recorded as the previous one,
			// and the state is back to Running.
			Assert.Equal(App.State.Loading, App.Singleton.currentState);
			Assert.NotNull(Active<LoadingScreen>());

			Do("wait 5");
			Assert.Equal(Scenes.TESTSCENE, Application.loadedLevelName);
			Assert.Equal(Scenes.GAME, App.Singleton.previousScene);
			Assert.Equal(App.State.Running, App.Singleton.currentState);
		}
	}
}
