/*
 * Tests answering questions. Players answer in turn with touch-code cards held on the screen or,
 * after a toggle, with on-screen buttons. The answer screen then scores whoever picked the correct
 * slot. Cards are simulated by setting touch points and stepping the player loop. StartQuiz seats
 * three players in the first category, and RightSlot reads the correct answer's index from the
 * current question. The tests also cover majority voting over frames, challenge scoring, the
 * pairing of text and challenge questions, and a bad pattern file.
 */
using System;
using System.Linq;
using Jalvanor.Parakeet;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Flow;
using Jalvanor.Parakeet.iCards.TouchCode;
using Jalvanor.Parakeet.UI;
using Jalvanor.Thylacine.Input.TouchCodeInHouse;
using JalvaNor.TODO;
using UnityEngine;
using Xunit;

namespace Parakeet.Tests
{
	public class QuestionTests : GameTest
	{
		// The shipped cards held on the screen (answer slots A, B, C) and a card with no known pattern.
		static readonly string[] Cards = { "780,250 480,325 680,400 480,475 780,550", "776,250 576,310 496,400 576,490 776,550", "800,240 550,290 450,490 650,540 750,440" };
		const string UnknownCard = "790,400 640,250 640,400 640,550 490,400";

		Player[] players;
		/// <summary>
		/// Reads the current flow each time it is used, so after Next it returns the new question.
		/// </summary>
		Question question { get { return App.Flow.Question.question; } }

		// Three players and the first category; only the given question type is drawn (NONE: as the game draws them).
		string StartQuiz(QuestionType only = QuestionType.NONE)
		{
			Start();
			Do("wait 3");
			players = StartQuiz(0, only, "Ann", "Bob", "Cleo");
			return Do("wait 2");
		}

		/// <summary>
		/// Gives the index of the first correct answer, or -1 if no answer is marked correct.
		/// </summary>
		int RightSlot { get { return question.answers.FindIndex(a => a.isCorrect); } }

		[Fact]
		public void CardsAnswerInTurnTheUnknownCardIsIgnoredAndTheRightPlayerScores()
		{
			string screen = StartQuiz();
			Question first = question;
			Assert.Equal(QuestionType.MultipleText, first.questionType);
			Assert.Contains(first.content, screen);
			Assert.All(first.answers, a => Assert.Contains(a.content, screen));

			Do("touch " + Cards[0]); Do("release");
			// A recognised card records that slot's answer for the current player and moves the
			// turn to the next player.
			Assert.Same(first.answers[0], players[0].givenAnswer);
			Assert.Same(players[1], App.PlayerMgr.CurrentPlayer);
			// An unknown pattern records nothing, and the turn stays with Bob.
			Do("touch " + UnknownCard); Do("release");
			Assert.Null(players[1].givenAnswer);
			Assert.Same(players[1], App.PlayerMgr.CurrentPlayer);
			Do("touch " + Cards[1]); Do("release");
			Do("touch " + Cards[2]); Do("release");
			Assert.NotNull(Active<MultipleText_Answer>());

			screen = Do("wait 10");
			Assert.Contains("\"" + first.answers[RightSlot].content + "\"", screen);
			// Player i held Cards[i], so only the player whose slot is correct gets 50. For
			// example, if RightSlot is 1, only Bob scores.
			for (int i = 0; i < 3; i++)
				Assert.Equal(i == RightSlot ? 50 : 0, players[i].Score);

			screen = Do("tap MultipleText_Answer.OnTap_Next");
			Assert.NotSame(first, question);
			Assert.Contains(question.content, screen);
		}

		[Fact]
		public void AfterTheToggleTheAnswerButtonsAnswer()
		{
			StartQuiz();
			Do("tap HUDMenu.ShowInstructionsScreen");
			string screen = Do("tap ButtonEnable.ToggleButtons");
			Assert.False(App.Singleton.bUsingCards);
			Assert.Contains("Button_A [Button]", screen);
			Do("tap InstructionsScreen.Close");

			// Buttons pressed in the order C, A, B go to the players in turn, which gives the
			// indexes 2, 0, 1.
			Do("tap TouchcodePanel.OnTap_AnswerButton Button_C");
			Do("tap TouchcodePanel.OnTap_AnswerButton Button_A");
			Do("tap TouchcodePanel.OnTap_AnswerButton Button_B");
			Assert.Equal(new[] { 2, 0, 1 }, players.Select(p => question.answers.IndexOf(p.givenAnswer)));
			Assert.NotNull(Active<MultipleText_Answer>());
		}

		[Fact]
		public void TheMajorityOfTheDetectionsPicksTheAnswer()
		{
			StartQuiz();
			// Card A is held for two frames and card B for three. On release, B has more
			// detections, so it becomes the first player's answer.
			Hold(Cards[0], 2); Hold(Cards[1], 3);
			// After releasing, the loop runs for 0.2 seconds so the answer can be taken.
			Input.ReleaseTouches(); PlayerLoop.Run(0.2f);
			Assert.Same(question.answers[1], players[0].givenAnswer);

			// After five frames split 2, 2 and 1, tracking is still on. Two more frames of card C
			// end tracking, and C, with three of the seven frames, becomes the answer.
			Hold(Cards[0], 2); Hold(Cards[1], 2); Hold(Cards[2], 1);
			Assert.True(TouchCode.Singleton.IsTracking);
			Hold(Cards[2], 2);
			Assert.False(TouchCode.Singleton.IsTracking);
			Input.ReleaseTouches(); PlayerLoop.Run(0.2f);
			Assert.Same(question.answers[2], players[1].givenAnswer);
		}

		static void Hold(string card, int frames)
		{
			// Each "x,y" pair in the card string becomes one touch point.
			Input.SetTouches(card.Split(' ').Select(p => new Vector2(float.Parse(p.Split(',')[0]), float.Parse(p.Split(',')[1]))).ToArray());
			for (int i = 0; i < frames; i++) PlayerLoop.Step();
		}

		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void TheChallengedPlayerScoresWhenRightElseTheChallenger(bool right)
		{
			string screen = StartQuiz(QuestionType.ChallengePlayer);
			Player challenger = App.PlayerMgr.CurrentPlayer;
			Player[] others = players.Where(p => p != challenger).ToArray();
			Assert.Contains(question.content, screen);
			Assert.All(others, p => Assert.Contains(p.id + " [Button]", screen));

			Do("tap ChallengePlayer_Challenge.OnTapButton " + others[0].id);
			Do("wait 2");
			Assert.Same(others[0], App.PlayerMgr.CurrentPlayer);
			Assert.NotNull(Active<MultipleText_Question>());
			// A wrong answer uses the slot after the right one, wrapping around: if RightSlot is
			// 2, Cards[0] is held.
			Do("touch " + Cards[right ? RightSlot : (RightSlot + 1) % 3]); Do("release");
			Do("wait 10");

			// A right answer earns the challenged player 50. A wrong answer earns the challenger
			// 50 instead. The third player gets nothing either way.
			Assert.Equal(right ? 50 : 0, others[0].Score);
			Assert.Equal(right ? 0 : 50, challenger.Score);
			Assert.Equal(0, others[1].Score);
		}

		[Fact]
		public void AMultipleTextQuestionTakesItsChallengeTwinAlong()
		{
			Start();
			Do("wait 3");
			Category category = App.Data.loadedCategories[0];
			// Drawing a text question also removes the challenge question that has the same
			// content.
			Question asked = category.Next(QuestionType.MultipleText);
			QuestionCollection challenges = category.questionCollections.Find(c => c.Type == QuestionType.ChallengePlayer);
			Assert.DoesNotContain(challenges.questions, q => q.content == asked.content);
		}

		[Fact]
		public void APatternFileWithoutThreeCardsShowsTheErrorScreen()
		{
			Start();
			Do("wait 3");
			TouchCodeProcessor processor = Active<TouchCodeProcessor>();
			JSONObject file = new JSONObject(processor.patternFile.text);
			// Removes the third gesture so the file holds only two.
			file.GetField("Gestures").list.RemoveAt(2);
			processor.patternFile = new TextAsset(file.ToString());
			processor.LoadPatterns();
			Do("wait 1");
			Assert.NotNull(Active<ErrorMessage>());
		}
	}
}
