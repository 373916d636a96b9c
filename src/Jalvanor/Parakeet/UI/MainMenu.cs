namespace Jalvanor.Parakeet.UI
{
  using System.Collections;
  using Jalvanor.Thylacine.Commons.Managers;
  using Jalvanor.Turtle.Core.Util;
  using UnityEngine;
  using UnityEngine.UI;

  /// <summary>
  /// Root component for the main menu screen.
  /// </summary>
  public class MainMenu : ScreenRenderer
  {
    /// <summary>
    /// The default menu.
    /// </summary>
    public GameObject DefaultMenu;

    /// <summary>
    /// The paused menu.
    /// </summary>
    public GameObject PausedMenu;

    /// <summary>
    /// The chosen category
    /// </summary>
    public int chosenCategory;

    /// <summary>
    /// Loads data
    /// </summary>
    /// <param name="question"></param>
    public override void LoadData(Flow.QuestionFlow question)
    {
    }

    /// <summary>
    /// Override of Show(), shows the buttons for this screen. Will check which button to show depending on saved game exists or not.
    /// </summary>
    /// <param name="force">If set to <c>true</c> force.</param>
    public override void Show(bool force = false)
    {
      BackGroundControl backGroundControl = GameObject.FindObjectOfType<BackGroundControl>();
      if(backGroundControl != null)
      {
        backGroundControl.StopTheParty();
      }

      Audio.Singleton.Music.StopAll();
      var introAudio = AudioClipsUtil.Instance.PlayClip(AudioClipsUtil.SoundType.Intro, true);
      Audio.Singleton.Music.PlayDelayed("Audio/Main_Background", introAudio.length);

      Invoke("ShowInfoButton", 0.1f);
        var hasSavedGame = HasSavedGame();
        DefaultMenu.SetActive(!hasSavedGame);
        PausedMenu.SetActive(hasSavedGame);
        
        if (shown && !force)
        {
            return;
        }
        shown = true;

      App.UI.HideOthers(this);
    }

    /// <summary>
    /// Shows info button
    /// </summary>
    void ShowInfoButton()
    {
      App.UI.HUDMenu.ShowInstructionsButton();
    }

    /// <summary>
    /// Override of Hide()
    /// </summary>
    /// <param name="force"></param>
    public override void Hide(bool force = false)
    {
      if (!shown && !force)
      {
        return;
      }

      shown = false;
      iTween.Stop(this.gameObject);
      App.UI.ScreenFactory.DestroyScreen(this);
    }

    /// <summary>
    /// Start game >> destroys this screen and shows Player selection menu instead
    /// </summary>
    public void StartGame()
    {
      App.LoadData();
      App.PlayerMgr.ClearPlayers();
      StartCoroutine(WaitForLoad());
    }

    /// <summary>
    /// Waits for data to be retrieved by the server
    /// </summary>
    /// <returns>The load.</returns>
    private IEnumerator WaitForLoad()
    {
      App.UI.ShowLoadingScreen();
      while (App.Data.loadedCategories == null || App.Data.loadedCategories.Count == 0)
      {
        yield return null;
      }
      App.UI.HideLoadingScreen();
      ResumeStartGame();
    }

    /// <summary>
    /// Resumes the start of game.
    /// </summary>
    private void ResumeStartGame()
    {
      Hide();
      
      App.UI.ScreenFactory.CreateScreen(ScreenType.PlayerSelect).Show();

      App.Singleton.ClearSaveFile();

      AnalyticsUtil.TrackEvent("App", "Start Game", "amount of players = " + App.PlayerMgr.players.Count);
    }

    /// <summary>
    /// Resumes a saved game. Only to be used when a saved savegame file is there
    /// </summary>
    public void ResumeGame()
    {
      Hide();
      App.Singleton.ResumeGameFromSavedState();
      AnalyticsUtil.TrackEvent("App", "Resume Game", "amount of players = " + App.PlayerMgr.players.Count);
    }

    /// <summary>
    /// Bound to the 'shop' button that redirects the user to the webshop
    /// </summary>
    public void ToStore()
    {
      Application.OpenURL("https://shop.store.example");
    }

    /// <summary>
    /// Asks App if has saved game
    /// </summary>
    /// <returns></returns>
    bool HasSavedGame()
    {
        return App.Singleton.HasSaveGame;
    }
  }
}
