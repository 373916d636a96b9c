namespace Jalvanor.Parakeet.UI
{
    using Jalvanor.Thylacine.Commons.Managers;
    using Jalvanor.Thylacine.Commons.Util;
    using UnityEngine;

    /// <summary>
    /// Redirect to the web shop
    /// </summary>
    public class GoToStore : MonoBehaviour
    {

        /// <summary>
        /// Sends user to the web shop
        /// </summary>
        public void OpenStorePage()
        {
          Audio.Singleton.SFX.Play("Audio/Button");
          Application.OpenURL("https://shop.store.example");
        }
    }
}
