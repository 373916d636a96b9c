/*
 * Draws the score summary with Unity's immediate-mode GUI while shown. It lists every player's id
 * and score, tags the winning player, and then shows buttons chosen by scoreScreenType. The
 * buttons hide this screen and, for EndGame and ChangeCat, create and show the next screen through
 * ScreenFactory. Hide resets the type to NONE, stops tweens, and destroys the screen, so each use
 * needs a fresh instance.
 */
using System;
using Jalvanor.Parakeet.Core.Data;
using UnityEngine;
#pragma warning disable 168
using Jalvanor.Thylacine.Commons.Managers;
using Jalvanor.Parakeet.Flow;
using Jalvanor.Thylacine.Commons.Util;

/// <summary>
/// The screen showing the score after a full World has been completed. This screen is created on the fly, not in a scene
/// </summary>
namespace Jalvanor.Parakeet.UI
{
    class ScoreScreen : ScreenRenderer
    {
        public enum ScoreScreenType
        {
            NONE,
            MidGame,
            ChangeCat,
            EndGame
        }

        #region Variables

        public ScoreScreenType scoreScreenType;

        #endregion Variables

        #region Functions

        void OnGUI()
        {
            // OnGUI runs several times per frame, so the whole layout is rebuilt on each call.
            if (!shown) return;

            GUILayout.BeginArea(new Rect()
            {
                x = 100,
                y = 100,
                width = Screen.width - 200,
                height = Screen.height - 200
            }, GUI.skin.box);
            GUILayout.BeginVertical();

            //--- Spelers
            GUILayout.BeginVertical();
            foreach (var player in App.PlayerMgr.players)
            {
                var idText = player.id;
                // Only the player equal to WinningPlayer gets the localized winner suffix; when it
                // is null, no one is tagged.
                if (App.PlayerMgr.WinningPlayer != null && App.PlayerMgr.WinningPlayer == player)
                    idText += "     " + LanguageManager.Singleton.GetValue("scorescreen.winner");
                GUILayout.Label(idText);
                GUILayout.Label(player.Score.ToString());
            }
            GUILayout.EndVertical();



            // NONE falls through with no buttons, leaving only the score list.
            switch (scoreScreenType)
            {
                case ScoreScreenType.MidGame: ShowMidGameGUI(); break;
                case ScoreScreenType.ChangeCat: ShowChangeCatScoreGUI(); break;
                case ScoreScreenType.EndGame: ShowEndGameGUI(); break;
            }

            GUILayout.EndVertical();
            GUILayout.EndArea();
        }


        /// <summary>
        /// Empty because the screen reads all its data live from App.PlayerMgr.
        /// </summary>
        public override void LoadData(QuestionFlow question)
        {
        }
        #region Type specific functions

        private void ShowEndGameGUI()
        {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("\n" + LanguageManager.Singleton.GetValue("scorescreen.buttons.mainmenu") + "\n"))
            {
				Hide(false);
				App.UI.ScreenFactory.CreateScreen(ScreenType.MainMenu).Show(false);
            }

            if (GUILayout.Button("\n" + LanguageManager.Singleton.GetValue("scorescreen.buttons.newgame") + "\n"))
            {
                Hide(false);
                App.UI.ScreenFactory.CreateScreen(ScreenType.PlayerSelect).Show(false);
            }
            GUILayout.EndHorizontal();
        }

        private void ShowChangeCatScoreGUI()
        {
            GUILayout.BeginHorizontal();
            if (GUILayout.Button("\n" + LanguageManager.Singleton.GetValue("scorescreen.buttons.newcategory") + "\n"))
            {
                Hide(false);
                // Resets the chosen category to -1 before the category screen is created.
                App.Singleton.chosenCategory = -1;
                App.UI.ScreenFactory.CreateScreen(ScreenType.ChooseCategory).Show(false);
            }
            GUILayout.EndHorizontal();
        }

        private void ShowMidGameGUI()
        {
            GUILayout.BeginHorizontal();

            if (GUILayout.Button("\n" + LanguageManager.Singleton.GetValue("scorescreen.buttons.continuequiz") + "\n"))
            {
                Hide(false);
            }
            GUILayout.EndHorizontal();
        }

        #endregion Type specific functions

        public override void Show(bool forceShow = false)
        {
            if (shown && !forceShow)
                return;
            shown = true;

            // MidGame leaves other screens visible, so the scores are drawn over the quiz; other
            // types hide everything else.
            if (scoreScreenType != ScoreScreenType.MidGame)
                App.UI.HideOthers(this);
        }


        public override void Hide(bool forceHide = false)
        {
            if (!shown && !forceHide)
                return;
            shown = false;
            // Reset before destruction, so a reused reference would draw no buttons.
            scoreScreenType = ScoreScreenType.NONE;

            // Passing true also stops tweens on child objects before the factory destroys the
            // screen.
            iTween.Stop(gameObject, true);
            App.UI.ScreenFactory.DestroyScreen(this);
        }


        #endregion Functions
    }
}
