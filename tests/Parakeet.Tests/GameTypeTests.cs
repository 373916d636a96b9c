// The RightOrWrong, Charades and LookingGlass questions, and skipping a question.
using System;
using System.Linq;
using Jalvanor.Parakeet;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Flow;
using Jalvanor.Parakeet.iCards.Xray;
using Jalvanor.Parakeet.UI;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Parakeet.Tests
{
	public class GameTypeTests : GameTest
	{
		// A game of these players (P1..) in this category with only this type to come.
		void StartQuestion(QuestionType type, int players, int category = 0)
		{
			Start("--seed", "9");
			StartQuiz(category, type, Enumerable.Range(1, players).Select(i => "P" + i).ToArray());
			Do("wait 1");
		}

		// The scores, the current player's as P, the others' as O.
		static string Scores() { return string.Join(" ", App.PlayerMgr.players.OrderBy(p => p != App.PlayerMgr.CurrentPlayer).Select(p => (p == App.PlayerMgr.CurrentPlayer ? "P" : "O") + "=" + p.Score)); }

		[Theory]
		[InlineData(0, ", which song is this a bad translation of?", 10)]
		[InlineData(1, ", find the song title!", 15)]
		public void RightOrWrongCountsDownByItsModifierRevealsTheCorrectAnswerAndAWrongVerdictLeavesThePlayerWrongWithoutScore(int category, string instruction, int seconds)
		{
			StartQuestion(QuestionType.RightOrWrong, 2, category);
			Question question = App.Flow.Question.question;
			Assert.Contains(App.PlayerMgr.CurrentPlayer.id + instruction, Do("show"));

			Assert.Contains("\"" + question.content + "\"", Do("tap RightOrWrong_Instructions.OnTapStartButton"));
			// For category 0 the countdown is 10 seconds: after 8 it is still up, and 3 more pass
			// its end and show the reveal.
			Do("wait " + (seconds - 2));
			Assert.NotNull(Active<RightOrWrong_Countdown>());
			string correct = question.answers.Single(a => a.isCorrect).content;
			// A wrong answer is put first before the reveal, so the reveal must show the correct
			// answer rather than the first one.
			question.answers.Insert(0, new Answer { content = "Not the title" });
			Assert.Contains("The right answer is", Do("wait 3"));

			Assert.Contains("\"" + correct + "\"", Do("tap RightOrWrong_Answer.OnTap_Next"));
			// The No verdict gives nobody points and leaves the current player marked as not
			// right.
			Assert.Contains("Wrong! No 75 points", Do("tap RightOrWrong_Answer.OnTapButton Button_No"));
			Assert.Equal("P=0 O=0", Scores());
			Assert.False(App.PlayerMgr.CurrentPlayer.IsRight);
		}

		// A countdown shown again while it is up keeps one looping sound, which stops when the countdown ends.
		[Theory]
		[InlineData(QuestionType.RightOrWrong, 10, "tap RightOrWrong_Instructions.OnTapStartButton", "show")]
		[InlineData(QuestionType.Charades, 20, "tap Charades_Instructions.OnTapStartButton", "tap Charades_Question.OnTapStartButton")]
		public void ACountdownShownAgainStopsItsSoundWhenItEnds(QuestionType type, int seconds, string start, string then)
		{
			StartQuestion(type, 3);
			Do(start);
			Do(then);
			((ScreenRenderer)Active<RightOrWrong_Countdown>() ?? Active<Charades_Countdown>()).Show();
			Assert.True(Playing("Countdown"));

			// One second past the countdown's length, so it has ended.
			Do("wait " + (seconds + 1));
			Assert.False(Playing("Countdown"));
		}

		[Fact]
		public void RightOrWrongJudgedRightGivesOnlyThePlayingPlayer75()
		{
			StartQuestion(QuestionType.RightOrWrong, 2);
			Do("tap RightOrWrong_Instructions.OnTapStartButton");
			// Goes to the answer without waiting out the countdown.
			Do("tap RightOrWrong_Countdown.OnTap_ToAnswer");
			Do("tap RightOrWrong_Answer.OnTap_Next");

			Assert.Contains("Correct! 75 points", Do("tap RightOrWrong_Answer.OnTapButton Button_Yes"));
			Assert.Equal("P=75 O=0", Scores());
			Do("tap RightOrWrong_Answer.OnTap_Next");
			// Only RightOrWrong is left to come, so the next question opens on its instructions
			// again.
			Assert.NotNull(Active<RightOrWrong_Instructions>());
		}

		[Fact]
		public void CharadesActorAndGuesserBothScoreWhenTheGuessIsRight()
		{
			StartQuestion(QuestionType.Charades, 3);
			// The guesser is the first player in playersToPlay.
			string actor = App.PlayerMgr.CurrentPlayer.id, guesser = App.PlayerMgr.playersToPlay[0].id;
			Assert.Contains(actor + ", act out the song! " + guesser + ", you have 20 seconds", Do("show"));

			Do("tap Charades_Instructions.OnTapStartButton");
			Assert.Contains("You have to act out the song", Do("show"));
			Do("tap Charades_Question.OnTapStartButton");
			// With 20 seconds to act, the countdown is still up after 18 seconds, and 3 more pass
			// its end.
			Do("wait 18");
			Assert.NotNull(Active<Charades_Countdown>());
			Assert.Contains("The right answer is", Do("wait 3"));
			Do("tap RightOrWrong_Answer.OnTap_Next");
			Do("tap RightOrWrong_Answer.OnTapButton Button_Yes");

			Assert.Equal(75, App.PlayerMgr.players.Single(p => p.id == actor).Score);
			Assert.Equal(75, App.PlayerMgr.players.Single(p => p.id == guesser).Score);
			// The total of 150 means the third player scored nothing.
			Assert.Equal(150, App.PlayerMgr.players.Sum(p => p.Score));
		}

		// The X-ray card held over a picture of the grid: two points 90 apart whose card puts the lens point 45,129 from
		// the first (BaseCard 6 x 9, base points 0.75 apart from the corner, 4.5 apart).
		[Theory]
		[InlineData(true, "Correct! 75 points", "P=75 O=0")]
		[InlineData(false, "Wrong! No 75 points", "P=0 O=0")]
		public void LookingGlassFindsTheWantedPictureUnderTheCardOrTimesOut(bool overWanted, string result, string scores)
		{
			StartQuestion(QuestionType.LookingGlass, 2);
			Do("tap LookingGlass_Instructions.StartButtonPressed");
			XRayBehaviour xRay = Active<XRayBehaviour>();
			// Picks the first cell whose zoomed twin carries a WantedImage when overWanted is
			// true, or the first without one when it is false.
			int cell = Enumerable.Range(0, xRay.zoomedImageUiObject.transform.childCount)
				.First(i => (xRay.zoomedImageUiObject.transform.GetChild(i).GetComponent<WantedImage>() != null) == overWanted);
			// Turns the cell's offset from the root canvas centre into screen coordinates, where
			// (0,0) is the canvas's lower left, by adding half the screen.
			Vector2 at = xRay.imageUiObject.transform.GetChild(cell).position - GameObject.Find("RootCanvas").transform.position
				+ new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f);
			// Touches at x-45 and x+45, both 129 below the cell. With the lens 45,129 from the
			// first touch, the lens lands on the cell itself.
			Do(FormattableString.Invariant($"touch {at.x - 45},{at.y - 129} {at.x + 45},{at.y - 129}"));

			// Within ten seconds the search either finds the wanted picture or times out.
			Assert.Contains(result, Do("wait 10"));
			Assert.Equal(scores, Scores());
		}

		[Fact]
		public void LookingGlassTimerShowsOneStepPerSecondGone()
		{
			StartQuestion(QuestionType.LookingGlass, 2);
			Do("tap LookingGlass_Instructions.StartButtonPressed");
			Do("wait 0.5");
			// Half a second in, the first step already shows.
			Assert.Equal(1, Active<LookingGlass_Search>().Timer._timeSteps.Count(s => s.GetComponent<Image>().enabled));
		}

		[Fact]
		public void SkippingAQuestionStartsTheNextWithoutScore()
		{
			StartQuestion(QuestionType.RightOrWrong, 2);
			QuestionFlow skipped = App.Flow.Question;

			Do("tap RightOrWrong_Instructions.SkipQuestion");

			// The flow holds a new question object with a different question, and neither player
			// scored.
			Assert.NotSame(skipped, App.Flow.Question);
			Assert.NotSame(skipped.question, App.Flow.Question.question);
			Assert.NotNull(Active<RightOrWrong_Instructions>());
			Assert.Equal("P=0 O=0", Scores());
		}
	}
}
