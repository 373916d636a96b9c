/*
 * Saves the loaded categories once, on the first frame the app reports Running. The flag stops
 * every later frame from saving again.
 */
using Jalvanor.Parakeet.Core.Data;
using UnityEngine;

namespace Jalvanor.Parakeet
{
    public class SaveTesting : MonoBehaviour
    {
        bool _bAlreadySaved = false;

        void Update()
        {
            if (App.Singleton.currentState == App.State.Running &&
                !_bAlreadySaved)
            {
                Domain.SaveData(App.Data.loadedCategories);
                _bAlreadySaved = true;
            }

        }
    }
}
