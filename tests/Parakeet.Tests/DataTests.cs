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

			Assert.Equal(Enum.GetNames(typeof(Categories)).Where(n => n != "UNDEFINED"), App.Data.loadedCategories.Select(c => c.name));
			foreach (Category category in App.Data.loadedCategories)
			{
				QuestionCollection text = category.questionCollections.First(c => c.Type == QuestionType.MultipleText);
				Assert.All(text.questions, q => Assert.Equal(QuestionType.MultipleText, q.questionType));
				Assert.All(text.questions, q => Assert.Equal(1, q.answers.Count(a => a.isCorrect)));
				QuestionCollection challenge = category.questionCollections.First(c => c.Type == QuestionType.ChallengePlayer);
				Assert.Equal(text.questions.Count, challenge.questions.Count);
				Assert.Contains(category.questionCollections, c => c.Type == QuestionType.RightOrWrong);
			}
		}

		[Fact]
		public void AMissingBankShowsTheCategoriesNotFoundPopup()
		{
			string bank = Path.Combine(Resources.Root, "Data", "Default.json");
			File.Move(bank, bank + ".away");
			try
			{
				Start("--scene", Scenes.GAME);
				string screen = Do("show");

				Assert.Empty(App.Data.loadedCategories);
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
