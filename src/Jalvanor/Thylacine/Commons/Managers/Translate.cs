/*
 * Gives a short static way to get the translated interface text for a key from the LanguageManager
 * singleton.
 */
using UnityEngine;
using System.Security.Cryptography;
using Jalvanor.Thylacine.Commons.Util;
using UnityEngine.SceneManagement;

namespace Jalvanor.Thylacine.Commons.Managers
{
    public class Translate
    {
        public static string Key(string key)
        {
            return LanguageManager.Singleton.GetValue(key);
        }
    }
}
