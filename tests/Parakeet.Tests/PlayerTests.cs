/*
 * Tests player setup: starting a new game, naming players at the six seats, rejecting empty or
 * repeated names, renaming and deleting, taking turns, and what starting the quiz resets. NewGame
 * and Add drive the interface through Do and return the screen text it reports. Tests search that
 * text for labels and buttons, and check App.PlayerMgr and App.UI directly.
 */
using System.Linq;
using Jalvanor.Parakeet;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.UI;
using Jalvanor.Parakeet.UI.HUD;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Parakeet.Tests
{
	public class PlayerTests : GameTest
	{
		string NewGame()
		{
			Start();
			return Do("tap MainMenu.StartGame");
		}

		/// <summary>
		/// Seat numbers start at 1 and map to allIndicators[seat - 1], so Seat3 gets
		/// allIndicators[2]. Typing at a seat that already has a player renames that player.
		/// </summary>
		string Add(int seat, string name)
		{
			Do("tap PlayerSelection_Indicator.OnIconTapped Seat" + seat);
			return Do("type Label " + name);
		}

		[Fact]
		public void NewGameShowsSixEmptySeatsAndDropsTheSavedGame()
		{
			// A save is stored first so the test can show that a new game empties it.
			PlayerPrefs.SetString("parakeetSaveFile", "{\"players\":[]}");
			string screen = NewGame();

			Assert.Contains(ScreenType.PlayerSelect, App.UI.ActiveScreenTypes);
			// Counts the lines whose trimmed text is exactly the empty-seat label, one line per
			// seat.
			Assert.Equal(6, screen.Split('\n').Count(l => l.Trim() == "Label \"Kies\""));
			Assert.Empty(App.PlayerMgr.players);
			Assert.Equal("", PlayerPrefs.GetString("parakeetSaveFile"));
		}

		[Fact]
		public void ANameTypedAtASeatAddsAPlayerWithThatSeatsHudIndicator()
		{
			NewGame();
			string screen = Add(3, "Ann");

			Jalvanor.Parakeet.Core.Data.Player ann = Assert.Single(App.PlayerMgr.players);
			Assert.Equal("Ann", ann.id);
			Assert.Same(App.UI.PlayerIndicators.allIndicators[2], ann.indicator);
			Assert.Contains(ann.indicator, App.UI.PlayerIndicators.usedIndicators);
			Assert.Contains("Label \"Ann\"", screen);
		}

		[Fact]
		public void AnEmptyOrTakenNameShowsItsPopupsInTurnAndAddsNoOne()
		{
			NewGame();
			Add(1, "Ann");
			// Popups queue. The taken-name popup shows only after the name-missing popup is
			// dismissed, so the click here still leaves "Name missing" on screen.
			Do("tap PlayerSelection_Indicator.OnIconTapped Seat2");

			Assert.Contains("Name missing", Do("type Label"));
			Do("tap PlayerSelection_Indicator.OnIconTapped Seat2");
			Assert.Contains("Name missing", Do("click PopupButton(Clone)"));
			Assert.True(UISystem.popupShowing);
			Assert.DoesNotContain("There is already", Do("type Label Ann"));
			string taken = Do("click PopupButton(Clone)");
			Assert.DoesNotContain("Name missing", taken);
			Assert.Contains("There is already a player called Ann.", taken);
			Assert.Single(App.PlayerMgr.players);

			// Bob is added even though the taken-name popup is still up, and the last click then
			// leaves no popup showing.
			Do("type Label Bob");
			Assert.Equal(new[] { "Ann", "Bob" }, App.PlayerMgr.players.Select(p => p.id));
			Assert.DoesNotContain("There is already", Do("click PopupButton(Clone)"));
			Assert.False(UISystem.popupShowing);
		}

		[Fact]
		public void AChallengedPlayersIndicatorGrowsAsTheCurrentPlayers()
		{
			Start();
			Do("wait 3");
			Player[] players = StartQuiz(0, QuestionType.ChallengePlayer, "Ann", "Bob", "Cleo");
			Do("wait 2");
			Player challenged = players.First(p => p != App.PlayerMgr.CurrentPlayer);
			Do("tap ChallengePlayer_Challenge.OnTapButton " + challenged.id);
			Do("wait 2");

			Assert.Same(challenged, App.PlayerMgr.CurrentPlayer);
			// Shows that the challenged player, now current, gets the wider indicator.
			Assert.Equal(256f, challenged.indicator.GetComponent<LayoutElement>().preferredWidth);
		}

		[Fact]
		public void StartShowsFromTwoPlayersOnAndRenameAndDeleteWork()
		{
			NewGame();
			// The start button appears only once two players are seated.
			Assert.DoesNotContain("Button_StartGame", Add(1, "Ann"));
			Assert.Contains("Button_StartGame [Button]", Add(2, "Bob"));

			Add(1, "Zoe");
			Assert.Equal("Zoe", App.PlayerMgr.players[0].id);

			Do("tap PlayerSelection_Indicator.OnIconTapped Seat2");
			// Deletes the player at the seat tapped just before, and that seat's indicator goes
			// back to the unused list.
			string screen = Do("tap PlayerSelection.OnTap_ButtonDeletePlayer");
			Assert.Single(App.PlayerMgr.players);
			Assert.DoesNotContain("Button_StartGame", screen);
			Assert.Contains(App.UI.PlayerIndicators.allIndicators[1], App.UI.PlayerIndicators.unusedIndicators);
			Assert.Contains("Label \"Bob\"", Add(2, "Bob"));
		}

		// One player a question in turn, also once a deleted player's share is gone; asked for more than there are, all play.
		[Fact]
		public void PlayersAreChosenInTurnAfterADeleteAndAllWhenMoreAreAsked()
		{
			Start();
			foreach (string name in new[] { "Ann", "Bob", "Cleo", "Dirk" })
				App.PlayerMgr.AddPlayer(name, App.PlayerMgr.players.Count);
			// Percentages are set up for four players and then again after Dirk leaves, so the
			// shares cover only the three remaining players.
			App.PlayerMgr.InitializePlayerDoQuestionPercentages();
			App.PlayerMgr.RemovePlayer("Dirk");
			App.PlayerMgr.InitializePlayerDoQuestionPercentages();

			// Six single picks over three players give each player exactly two turns.
			var picked = Enumerable.Range(0, 6).Select(i => { App.PlayerMgr.ChooseRandomPlayers(1, true); return App.PlayerMgr.CurrentPlayer; }).ToList();
			Assert.All(App.PlayerMgr.players, p => Assert.Equal(2, picked.Count(c => c == p)));
			// Asking for four players when only three exist chooses all three.
			App.PlayerMgr.ChooseRandomPlayers(4);
			Assert.Equal(3, App.PlayerMgr.chosenPlayers.Count);
		}

		[Fact]
		public void StartingTheQuizResetsScoresStartsThePartyAndOpensTheCategoryChoice()
		{
			NewGame();
			Add(1, "Ann");
			Add(2, "Bob");
			// Uncommon values are set first so the checks can show that starting resets them: the
			// score goes from 400 to 0 and the threshold from 900 to 300.
			App.PlayerMgr.players[0].Score = 400;
			App.CHANGECATSCORE = 900;

			Do("tap PlayerSelection.OnTap_StartGame");
			Do("wait 7");

			Assert.Equal(new[] { ScreenType.ChooseCategory }, App.UI.ActiveScreenTypes);
			Assert.All(App.PlayerMgr.players, p => Assert.Equal(0f, p.Score));
			Assert.Equal(300, App.CHANGECATSCORE);
			Assert.Equal(-1, App.Singleton.chosenCategory);
			Assert.True(Playing("Quiz_Background"));
			Assert.True(Object.FindObjectOfType<BackGroundControl>().BackgroundAnimator.GetBool("ShowPanel"));
			Assert.DoesNotContain(App.UI.PlayerIndicators.GetComponentsInChildren<PlayerIndicator>(true), i => i.gameObject.activeSelf);
			// With two players, each player's share is 50.
			Assert.Equal(50, App.PlayerMgr.playersDoQuestionsPercentages[App.PlayerMgr.players[1]]);
		}
	}
}
