using System;
using System.Collections;
using Jalvanor.Turtle.Core.Util;
using UnityEngine;
using Jalvanor.Parakeet.Flow;
using Jalvanor.Parakeet.Utils;


namespace Jalvanor.Parakeet.UI 
{
	[RequireComponent(typeof(AnimationUtil))]
    public abstract class ScreenRenderer : IUIElement 
	{
        #region Members

        public delegate void OnContinue(ScreenRenderer screen);
        public OnContinue onContinue;
        public ScreenType type = ScreenType.NONE;
        protected bool _bSkippingQuestion = false;
        #endregion

        // Load question content data and display it
        public abstract void LoadData(QuestionFlow question);

        protected virtual void Awake()
        {
            // Calculate screen position from anchors
            AnimationComp.CalculateScreenPositionsFromAnchorPositions();
        }

        protected virtual void OnEnable()
        {
            AnalyticsUtil.TrackView( gameObject.name.Replace("(Clone)", string.Empty) );
        }

        public IEnumerator WaitForSomeTimeThenDisappear(float seconds) 
        {
            yield return new WaitForSeconds(seconds);

            // Wait for this screens slide animation to play out before calling the callback
            yield return new WaitForSeconds(0.16f);

            // Stop any ongoing animations on this screen
            iTween.Stop(gameObject, true);

            if (_bSkippingQuestion)
            {
                App.Flow.Question.Skip(this);
            }
            else
            {
                if ( onContinue != null )
                {
                    onContinue( this );
                }
            }

            _bSkippingQuestion = false;
        }

        // Called when the current question was skipped e.g. due to a service being unavailable
        public void SkipQuestion()
        {
            _bSkippingQuestion = true;

            // Fade out this screen - App.Flow.Question.Skip is called when fadeout is complete
            Hide();
        }

        public override void Show(bool forceShow = false)
        {
            AnimationComp.AnimateIn(gameObject);
        }

        public override void Hide(bool forceHide = false)
        {
            AnimationComp.AnimateOut(gameObject);

            StartCoroutine(WaitForSomeTimeThenDisappear(AnimationComp.DissappearAnimDuration));
        }
	}
}
