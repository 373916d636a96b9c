/*
 * Shows a question under a segmented timer bar and closes itself when time runs out or when the
 * player taps through. LoadData must supply the QuestionFlow before Show. Show picks the duration,
 * starts a looping countdown sound, hides the timer segments, and sets the question text. Update
 * then advances elapsed time and lights segments in proportion until maxTime, then calls Hide.
 * Hide stops the sound and animates the screen out.
 */
using System;
using Jalvanor.Parakeet.Core.Data;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
#pragma warning disable 219
using Jalvanor.Thylacine.Commons.Managers;
using Jalvanor.Parakeet.Flow;

using Jalvanor.Thylacine.Commons.Util;

/// <summary>
/// This the Countdown UI part of the "Right or Wrong" question type class. 
/// 
/// Notes:
/// 1) Scene Related: This screen renderer must live in a scene or in a prefab.
/// 2) Coding Related: You do not need to instantiate this prefab.  The app creates them on its own with the "Countdown" type is requested from the app.CreateScreen() function.
/// 
/// </summary>
namespace Jalvanor.Parakeet.UI
{

    public class RightOrWrong_Countdown : ScreenRenderer
    {

        #region UnityEditor Accessible Variables

        public GameObject timerBar;

        public Text questionText;

        public RectTransform textContainer;

        public Scrollbar scrollbar;

		public float shortDuration = 10f;

        public float longDuration = 15f;
        #endregion UnityEditor Accessible Variables


        #region Class Variables


        /// <summary>
        /// Overwritten on every Show with longDuration for Anagram collections, otherwise
        /// shortDuration.
        /// </summary>
        private float maxTime = 5.0f;

        protected float _originalTimerWidth;

        protected float _time;

        /// <summary>
        /// Value given to _time by Hide; Show always restarts from 0.
        /// </summary>
        protected float _originalTime = 5.0f;

        protected QuestionFlow _qflow;

        protected List<GameObject> _timeSteps = new List<GameObject>();

        protected int _currentStep;

        #endregion Class Variables


		AudioTrack timerAudioTrack;

        #region Functions

        protected override void Awake()
        {
            base.Awake();


            if (questionText == null)
            {
                Debug.LogWarning("WARNING: RightOrWrong_Countdown.cs: Start(): Parameter 'questionText' was not set! Using default...");
                // Fallback looks up the Text by child names, so renaming those children in the
                // prefab breaks it when the field is unassigned.
                questionText = transform.FindChild("Question").FindChild("ScrollView").FindChild("Text").GetComponent<Text>();
            }
        }


        public void Update()
        {
            _time += Time.deltaTime;

            if (_time < maxTime)
            {
                var timeDiff = _time / maxTime;
                // Segment k lights once the elapsed fraction reaches k/Count. With 10 segments and
                // maxTime 10, segment 0 lights on the first frame and segment 3 at 3 s. At most
                // one lights per frame. Because _time < maxTime keeps timeDiff below 1,
                // _currentStep never passes the last index.
                var stepDiff = _currentStep * 1f / _timeSteps.Count;

                if (timeDiff >= stepDiff)
                {
                    Image img = _timeSteps[_currentStep].gameObject.GetComponent<Image>();

                    if (img != null)
                    {
                        img.enabled = true;
                    }

                    _currentStep++;
                }
            }
            else
            {
                Hide(false);
            }
        }

        public override void LoadData(QuestionFlow question)
        {
            _qflow = question;
        }


        public override void Show(bool force = false)
        {
			
		
			// Runs before the shown guard, so the duration is recomputed even on a repeated Show.
			maxTime = _qflow.question.collection.types.Contains (QuestionModifier.Anagram.ToString ()) ? longDuration : shortDuration; 

			if (shown && !force)
                return;
            shown = true;

			// The returned track is kept so Hide can stop the loop.
			timerAudioTrack = (AudioTrack) Audio.Singleton.SFX.Play("Audio/Countdown");

			timerAudioTrack.Loop = true;


            App.UI.HUDMenu.RequestShow();
            App.UI.PlayerIndicators.RequestShow();
            App.UI.HideOthers(this);

            AnimationComp.AnimateIn(gameObject, false, iTween.EaseType.easeOutBack);

            _time = 0.0f;

            _currentStep = 0;
            _timeSteps.Clear();

            // Every direct child of timerBar counts as a segment; children without an Image still
            // take up a step.
            foreach (Transform child in timerBar.transform)
            {
                _timeSteps.Add(child.gameObject);

                Image img = child.gameObject.GetComponent<Image>();

                if (img != null)
                {
                    img.enabled = false;
                }
            }

            questionText.text = _qflow.question.content;
			StartCoroutine(ResolveScrollbarVisibility());
        }

        IEnumerator ResolveScrollbarVisibility()
        {
            // Waits so the layout has sized the text before comparing heights; the scrollbar
            // appears only when the text is taller than its container, and starts at value 1.
            yield return new WaitForSeconds(0.1f);
            scrollbar.gameObject.SetActive(questionText.rectTransform.rect.height > textContainer.rect.height);
			scrollbar.value = 1f;
        }


        public override void Hide(bool force = false)
        {
			// Placed before the shown guard, so the countdown sound stops even on a Hide that
			// otherwise returns early.
			if(timerAudioTrack != null){
				timerAudioTrack.Stop();
				timerAudioTrack = null;
			}
			if (!shown && !force)
                return;
            shown = false;


            _time = _originalTime;

            AnimationComp.AnimateOut(gameObject, false, iTween.EaseType.easeInBack);

            StartCoroutine(WaitForSomeTimeThenDisappear(AnimationComp.DissappearAnimDuration));

        }

        public void OnTap_ToAnswer()
        {
            Audio.Singleton.SFX.Play("Audio/Button");
            Hide(false);
        }


        #endregion Functions
    }
}
