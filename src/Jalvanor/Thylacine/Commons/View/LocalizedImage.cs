/*
 * Holds a localization key and re-runs UpdateImage at Start, whenever Key is assigned, and on each
 * LanguageManager.OnChange while the component is enabled; Text resolves the key through
 * LanguageManager.Singleton.
 */
using System;
using Jalvanor.Thylacine.Commons.Managers;
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.View
{
    [Obsolete("not implented with unity sprite")]
    [ExecuteInEditMode]
    public class LocalizedImage : MonoBehaviour
    {
        [SerializeField]
        private string key;

        private void Start()
        {
            UpdateImage();
        }

        private void OnEnable()
        {
            // Subscribing here and unsubscribing in OnDisable keeps a disabled component off the
            // static OnChange event.
            LanguageManager.OnChange += UpdateImage;
        }

        private void OnDisable()
        {
            LanguageManager.OnChange -= UpdateImage;
        }

        public string Key
        {
            get { return key; }

            set
            {
                key = value;
                UpdateImage();
            }
        }


        public String Text
        {
            get { return LanguageManager.Singleton.GetValue(key); }
        }

        private void UpdateImage()
        {
        }
    }
}
