using Jalvanor.Parakeet;
using Jalvanor.Parakeet.Core.Data;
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
			App.PlayerMgr.players[1].Score = 100;
			App.UI.ScreenFactory.CreateScreen(ScreenType.ChooseCategory).Show();
			return Do("wait 1");
		}

		[Fact]
		public void ScanningAThemeCardShowsItsPlateAndStartsItsQuestions()
		{
			Assert.Contains("Bob, scan a theme card to choose the category", OpenScanner());

			TrackableBehaviour.FindByName("MNM1000").SetStatus(TrackableBehaviour.Status.DETECTED);
			Assert.True(Playing("Thema_Confirm"));
			string screen = Do("show");

			Assert.Contains("ThemaPlaat_MNM1000 \"MNM1000\"", screen);
			Assert.DoesNotContain("ThemaPlaat_BigHits", screen);
			Assert.Equal(1, App.Singleton.chosenCategory);
			Assert.Equal(Categories.MNM1000, App.Flow.CurrentCategory);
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
			MeshRenderer card = GameObject.Find("BigHits").transform.Find("Card").GetComponent<MeshRenderer>();
			Assert.False(card.enabled);
			Do("scan BigHits");
			Assert.True(card.enabled);

			string screen = Do("lose BigHits");
			Assert.False(card.enabled);
			Assert.Contains("ThemaPlaat_BigHits", screen);
			Assert.DoesNotContain("log: ", screen);

			Do("scan SingYourSong");
			Assert.Equal(0, App.Singleton.chosenCategory);
			Do("wait 1");
			Assert.Same(App.Data.loadedCategories[0], App.Flow.Category.category);
		}
	}
}
