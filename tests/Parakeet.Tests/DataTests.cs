/*
 * Checks the question bank in three ways: the shipped file loaded at start, a hand-made bank
 * written back to PlayerPrefs by the SaveTesting component, and a game started with the bank file
 * moved away.
 */
using System;
using System.IO;
using System.Linq;
using Jalvanor.Parakeet;
using Jalvanor.Parakeet.Core.Data;
using UnityEngine;
using Xunit;

namespace Parakeet.Tests
{
	public class DataTests : GameTest
	{
		[Fact]
		public void TheShippedBankLoadsEveryCategoryWithTypedCollections()
		{
			Start();

			// The loaded categories must match the Categories enum's names in order, with
			// UNDEFINED left out.
			Assert.Equal(Enum.GetNames(typeof(Categories)).Where(n => n != "UNDEFINED"), App.Data.loadedCategories.Select(c => c.name));
			foreach (Category category in App.Data.loadedCategories)
			{
				QuestionCollection text = category.questionCollections.First(c => c.Type == QuestionType.MultipleText);
				Assert.All(text.questions, q => Assert.Equal(QuestionType.MultipleText, q.questionType));
				Assert.All(text.questions, q => Assert.Equal(1, q.answers.Count(a => a.isCorrect)));
				QuestionCollection challenge = category.questionCollections.First(c => c.Type == QuestionType.ChallengePlayer);
				// Every category's ChallengePlayer collection must hold as many questions as its
				// MultipleText one.
				Assert.Equal(text.questions.Count, challenge.questions.Count);
				Assert.Contains(category.questionCollections, c => c.Type == QuestionType.RightOrWrong);
			}
		}

		// A category without collections and a question without answers are left out of the saved bank, a collection without
		// questions keeps none; full versions stay.
		[Fact]
		public void SavingTheBankKeepsFullVersionsAndSkipsEmptyCategoriesAndQuestions()
		{
			Start();
			App.Data.loadedCategories.Clear();
			Domain.LoadData(new JSONObject(@"{""Categories"":[{""Name"":""A"",""QuestionCollections"":[]},{""Name"":""B"",""QuestionCollections"":[{""Name"":""m"",""Ratio"":""10%"",""Types"":""MultipleAudio"",
				""Questions"":[{""Question"":""Q"",""Resource"":""r"",""ResourceFullVersion"":""f"",""Answers"":[""x""]},{""Question"":""E"",""Answers"":[]}]},{""Name"":""t"",""Ratio"":""10%"",""Types"":""MultipleText"",""Questions"":[]}]}]}"), App.Data.loadedCategories);
			// SaveTesting writes the bank during the one-second wait, under the PlayerPrefs key
			// read below.
			new GameObject("SaveTesting").AddComponent<SaveTesting>();
			Do("wait 1");

			// Category A has no collections, so it is dropped, and only B remains.
			JSONObject saved = Assert.Single(new JSONObject(PlayerPrefs.GetString("PlayerDataStore")).GetField("Categories").list);
			// Both of B's collections stay, including t, which has no questions.
			Assert.Equal(2, saved.GetField("QuestionCollections").list.Count);
			// Question E has no answers and is dropped, so only Q is saved, with its full-version
			// resource.
			JSONObject question = Assert.Single(saved.GetField("QuestionCollections").list[0].GetField("Questions").list);
			Assert.Equal("f", question.GetField("ResourceFullVersion").str);
		}

		[Fact]
		public void AMissingBankShowsTheCategoriesNotFoundPopup()
		{
			string bank = Path.Combine(Resources.Root, "Data", "Default.json");
			// The bank is moved back in finally even when an assertion fails, so the later tests
			// still find it.
			File.Move(bank, bank + ".away");
			try
			{
				Start("--scene", Scenes.GAME);
				string screen = Do("show");

				Assert.Empty(App.Data.loadedCategories);
				// On failure the message shows the screen and the log.
				Assert.True(screen.Contains("No questions"), screen + string.Join("\n", Debug.Lines));
				Assert.NotEqual(App.State.Running, App.Singleton.currentState);
			}
			finally
			{
				File.Move(bank + ".away", bank);
			}
		}
	}
}
