using System.Collections;
using UnityEngine;
using Jalvanor.Thylacine.Commons.Util;

namespace Jalvanor.Parakeet.Core
{
    public abstract class ParakeetBehaviour : MonoBehaviour
    {
        protected static float loadTime = 3.0f;

        #region Startup

        protected virtual IEnumerator Start()
        {
            // unhide the overlay
            App.UI.ShowLoadingScreen();

            // Wait for the App to finish initializing
            while (App.Singleton.currentState != App.State.Running)
            {
                yield return null;
            }
            yield return null;
            // Run the initialization method
            Initialize();

            yield return new WaitForSeconds(1.5f);

            // Startup done, hide the overlay.
            App.UI.HideLoadingScreen();
            // Optional post startup method
            PostStartup();
        }

        /// <summary>
        /// Initialize routines here.
        /// All Awake() methods are guaranteed to have been called.
        /// </summary>
        protected abstract void Initialize();

        #endregion

        #region Load Levels

        public static void LoadLevel(string scene)
        {
            Coroutines.Singleton.StartRoutine(LoadLevelRoutine(scene));
        }

        private static IEnumerator LoadLevelRoutine(string scene)
        {
            yield break;
        }

        #endregion

        /// \fn PostStartup()
        /// <summary>
        /// Called when the game is started and all startup tasks are completed.
        /// </summary>
        public virtual void PostStartup()
        {
        }
    }
}
