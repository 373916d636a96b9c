namespace Jalvanor.Parakeet.UI
{
    using Jalvanor.Thylacine.Commons.Managers;
    using Jalvanor.Turtle.Core.Util;
    using Jalvanor.Parakeet.UI.HUD;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Component for the MainMenu screen >> button settings instructions page
    /// </summary>
    public class ButtonEnable : MonoBehaviour
    {
        /// <summary>
        /// Title text on the screen
        /// </summary>
        public Text TitleObject;

        /// <summary>
        /// Content on the screen
        /// </summary>
        public Text TextObject;

        /// <summary>
        /// Buttons at the bottom of the screen
        /// </summary>
        public Transform[] BottomObjects;

        /// <summary>
        /// Toggles button usage on and off
        /// </summary>
        public void ToggleButtons()
        {
            Audio.Singleton.SFX.Play("Audio/Button");
            App.Singleton.bUsingCards = !App.Singleton.bUsingCards;
            FindObjectOfType<TouchcodePanel>().ButtonsOrCards();
            AnalyticsUtil.TrackEvent("Options", "User toggled button use", App.Singleton.bUsingCards ? "OFF" : "ON");
        }

        /// <summary>
        /// Download cards external PDF
        /// </summary>
        public void DownloadCards()
        {
          Application.OpenURL("https://files.store.example/media/cards_print.pdf");
        }
    }
}
