using System;
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.View
{
    [Obsolete("not implemented correctly anymore")]
    public class Keyboard : MonoBehaviour
    {
        private static Keyboard _instance = null;
        private static GameObject _keyboard = new GameObject("Keyboard");

        // To keep track of the Touchscreen keyboard 
        TouchScreenKeyboard _touchScreenKeyboard;

        // Keep track of if we clip the string or not and how far..
        bool _clipping = false;
        int _clipAmount = 0;

        public event KeyboardCallback _callback;

        protected bool _showingIndicator = false;

        // Are we currently with keyboard opened?
        private bool _keyboardOpened = false;

        // Save the current camera position before open the virtual keyboard
        Vector3 _cameraPreviousPosition = Vector3.zero;

        // Placeholder text. Is kep global, to avoid recursive call due to OnGUI as editable TextField needs the original string
        protected string _placeholderText = string.Empty;

        #region Singleton

        public static Keyboard Singleton
        {
            get
            {
                if (_instance == null)
                {
                    if(_keyboard == null)
                    {
                        return null;
                    }

                    _instance = _keyboard.AddComponent<Keyboard>();
                    DontDestroyOnLoad(_keyboard);
                }

                return _instance;
            }
        }

        private Keyboard() { }

        #endregion

        /// <summary>
        /// Closes the android keyboard
        /// </summary>
        public void CloseKeyboard()
        {
            if (_touchScreenKeyboard != null)
            {
                _touchScreenKeyboard.active = false;
            }
        }

        public void Update()
        {
            _showingIndicator = Mathf.Repeat(Time.time, 1f) >= 0.5f;

            if (_touchScreenKeyboard != null)
            {
                if (_touchScreenKeyboard.done || _touchScreenKeyboard.wasCanceled || !_touchScreenKeyboard.active)
                {
                    OnKeyboardDone();
                }
                else
                {
                    if (_clipping && _touchScreenKeyboard.text.Length > _clipAmount)
                    {
                        _touchScreenKeyboard.text = _touchScreenKeyboard.text.Substring(0, _clipAmount);
                    }
                }
            }
        }

        private void OnKeyboardDone()
        {
            _touchScreenKeyboard = null;
            _placeholderText = string.Empty;

            if (_callback != null)
            {
                _callback.Invoke();
            }

            // Comprobamos si hay que moverla de nuevo a su origen
            if (_keyboardOpened)
            {
                Debug.Log("MOVING CAMERA BACK TO ORIGINAL PLACE :: " + _cameraPreviousPosition.ToString("F4"));

                iTween.Stop(Camera.main.gameObject);
                iTween.MoveTo(Camera.main.gameObject, iTween.Hash("y",
                                                                        _cameraPreviousPosition.y,
                                                                        "time",
                                                                        0.3f,
                                                                        "easetype",
                                                                        iTween.EaseType.linear));
                _keyboardOpened = false;
            }
        }
    }
}
