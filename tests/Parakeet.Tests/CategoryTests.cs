/*
 * Tests the category screen and the category draw through the console host. A theme card is
 * scanned either by setting a trackable's status or by the scan and lose commands. Time passes
 * only through wait commands, so each assertion sees the game a known number of seconds later.
 */
using System.Linq;
using Jalvanor.Parakeet;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Flow;
using Jalvanor.Parakeet.UI;
using UnityEngine;
using Xunit;

namespace Parakeet.Tests
{
	public class CategoryTests : GameTest
	{
		// Two players, then the category screen as the game opens it (after the player selection or a score board).
		string OpenScanner()
		{
			Start();
			Do("wait 3");
			App.PlayerMgr.AddPlayer("Ann", 0);
			App.PlayerMgr.AddPlayer("Bob", 1);
			// Bob's score of 100 is the only difference between the two players, and the first
			// test expects the prompt to name Bob.
			App.PlayerMgr.players[1].Score = 100;
			App.UI.ScreenFactory.CreateScreen(ScreenType.ChooseCategory).Show();
			return Do("wait 1");
		}

		[Fact]
		public void ScanningAThemeCardShowsItsPlateAndStartsItsQuestions()
		{
			Assert.Contains("Bob, scan a theme card to choose the category", OpenScanner());

			// Setting the trackable named MNM1000 to detected scans that card without the scan
			// command.
			TrackableBehaviour.FindByName("MNM1000").SetStatus(TrackableBehaviour.Status.DETECTED);
			Assert.True(Playing("Thema_Confirm"));
			string screen = Do("show");

			Assert.Contains("ThemaPlaat_MNM1000 \"MNM1000\"", screen);
			Assert.DoesNotContain("ThemaPlaat_BigHits", screen);
			Assert.Equal(1, App.Singleton.chosenCategory);
			Assert.Equal(Categories.MNM1000, App.Flow.CurrentCategory);
			// Right after the scan only the chosen category is recorded; the category flow itself
			// starts once the three seconds waited below have passed.
			Assert.Null(App.Flow.Category);

			Do("wait 3");
			Assert.Null(Active<ScannerView>());
			Assert.Same(App.Data.loadedCategories[1], App.Flow.Category.category);
			Assert.NotNull(App.Flow.Question);
		}

		[Fact]
		public void LosingTheCardOnlyHidesItsArtAndASecondScanIsIgnored()
		{
			OpenScanner();
			// The card's art stays hidden until its card is scanned and is hidden again when
			// tracking is lost.
			MeshRenderer card = GameObject.Find("BigHits").transform.Find("Card").GetComponent<MeshRenderer>();
			Assert.False(card.enabled);
			Do("scan BigHits");
			Assert.True(card.enabled);

			string screen = Do("lose BigHits");
			Assert.False(card.enabled);
			Assert.Contains("ThemaPlaat_BigHits", screen);
			Assert.DoesNotContain("log: ", screen);

			// BigHits was already chosen, so this scan changes nothing: the chosen index stays 0
			// and the flow opens category 0.
			Do("scan SingYourSong");
			Assert.Equal(0, App.Singleton.chosenCategory);
			Do("wait 1");
			Assert.Same(App.Data.loadedCategories[0], App.Flow.Category.category);
		}

		// One question each: MultipleText without a ChallengePlayer collection, Charades (none for two players),
		// RightOrWrong in a category without MultipleText (its first draws take a random collection); then ChallengePlayer
		// without MultipleText, which leaves it no questions.
		const string Bank = @"{""Categories"":[
			{""Name"":""A"",""QuestionCollections"":[{""Name"":""a"",""Ratio"":""10%"",""Types"":""MultipleText"",""Questions"":[{""Question"":""Q"",""Answers"":[""x"",""y"",""z""]}]}]},
			{""Name"":""B"",""QuestionCollections"":[{""Name"":""b"",""Ratio"":""10%"",""Types"":""Charades Gesture"",""Questions"":[{""Question"":""Q"",""Answers"":[""x""]}]}]},
			{""Name"":""C"",""QuestionCollections"":[{""Name"":""c"",""Ratio"":""100%"",""Types"":""RightOrWrong"",""Questions"":[{""Question"":""Q"",""Answers"":[""x""]}]}]},
			{""Name"":""D"",""QuestionCollections"":[{""Name"":""d"",""Ratio"":""100%"",""Types"":""ChallengePlayer""}]}]}";

		[Theory]
		[InlineData(0, 3, "Error: question of type MultipleText has no questions left")]
		[InlineData(1, 2, null)]
		[InlineData(2, 2, "Warning: Category::Next(): Reached the end of the question line.")]
		[InlineData(3, 3, "Error: question of type ChallengePlayer has no questions left")]
		public void ACategoryWithNothingLeftToAskEndsItsDraw(int category, int players, string end)
		{
			Start();
			Do("wait 3");
			// The shipped bank is replaced by Bank, so the category indexes below are those of A
			// to D.
			App.Data.loadedCategories.Clear();
			Domain.LoadData(new JSONObject(Bank), App.Data.loadedCategories);
			StartQuiz(category, QuestionType.NONE, new[] { "Ann", "Bob", "Cleo" }.Take(players).ToArray());

			// Each pass skips the question shown and waits 2 seconds. The loop stops when the same
			// question is still shown because no next one was drawn. In case 1 no question is
			// shown at all, since Charades has none for two players, so the body never runs.
			for (QuestionFlow shown = null; App.Flow.Question != shown; Do("wait 2"))
			{
				shown = App.Flow.Question;
				shown.screenRenderer.SkipQuestion();
			}
			// With no expected line the draw must end with no question; otherwise the log must
			// hold that line.
			if (end == null)
				Assert.Null(App.Flow.Question);
			else
				Assert.Contains(end, Debug.Lines);
		}
	}
}
