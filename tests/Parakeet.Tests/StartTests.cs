/*
 * Checks app start-up end to end: Start boots the game and Do runs commands such as "wait N",
 * returning a text description of the screen. The first run copies the dataset under dataPath,
 * loads the bank into four categories and shows the default menu with music. A save string in
 * PlayerPrefs switches the menu to its paused form, and LoadPreviousLevel walks the scene history
 * backwards.
 */
using System.IO;
using Jalvanor.Parakeet;
using Jalvanor.Parakeet.UI;
using UnityEngine;
using Xunit;

namespace Parakeet.Tests
{
	public class StartTests : GameTest
	{
		[Fact]
		public void StartCopiesTheDatasetLoadsTheBankAndShowsTheNewGameMenu()
		{
			Start();
			// The returned text lists the screen's elements, which is what the start button is
			// looked up in.
			string screen = Do("wait 3");

			Assert.True(File.Exists(Path.Combine(dataPath, "QCAR", "MNM_Image_Targets.xml")));
			Assert.Equal(Scenes.GAME, Application.loadedLevelName);
			Assert.Equal(App.State.Running, App.Singleton.currentState);
			Assert.Equal(4, App.Data.loadedCategories.Count);
			MainMenu menu = Active<MainMenu>();
			Assert.NotNull(menu);
			Assert.True(menu.DefaultMenu.activeSelf);
			Assert.False(menu.PausedMenu.activeSelf);
			Assert.Contains("Button_StartGame", screen);
			Assert.True(Playing("Main_Background"));
		}

		[Fact]
		public void ASavedGameShowsTheContinueMenu()
		{
			// Written before Start so the menu finds it at launch, and an empty players list is
			// enough to count as a saved game.
			PlayerPrefs.SetString("parakeetSaveFile", "{\"players\":[]}");
			Start();

			MainMenu menu = Active<MainMenu>();
			Assert.True(menu.PausedMenu.activeSelf);
			Assert.False(menu.DefaultMenu.activeSelf);
		}

		// Back from Game, testscene, Game, testscene: the last Game of the history comes first, then testscene.
		[Fact]
		public void BackGoesThroughTheScenesInReverseOrder()
		{
			Start();
			foreach (string scene in new[] { Scenes.TESTSCENE, Scenes.GAME, Scenes.TESTSCENE })
			{
				// Each load gets "wait 6" so it finishes before the next scene joins the history.
				App.Singleton.LoadLevel(scene);
				Do("wait 6");
			}
			App.Singleton.LoadPreviousLevel();
			Do("wait 6");
			Assert.Equal(Scenes.GAME, Application.loadedLevelName);
			App.Singleton.LoadPreviousLevel();
			Do("wait 6");
			Assert.Equal(Scenes.TESTSCENE, Application.loadedLevelName);
		}
	}
}
