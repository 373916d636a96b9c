/*
 * Timed countdown screen for a charades round. Show starts a looping countdown sound, resets the
 * clock and collects the timer bar's direct children as steps, with their images hidden. Update
 * adds frame time and lights the next step once the elapsed fraction reaches that step's share. It
 * also prints whole seconds left and calls Hide when maxTime runs out. Hide stops the sound before
 * its shown guard.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Flow;
using Jalvanor.Parakeet.Utils;
using Jalvanor.Thylacine.Commons.Managers;

namespace Jalvanor.Parakeet.UI
{
	public class Charades_Countdown : ScreenRenderer {

		public GameObject 		timerBar		= null;
		/// <summary>
		/// Countdown length in seconds; Update divides by it.
		/// </summary>
		public float			maxTime			= 5;
		
		protected int 			_currentStep 	= 0;
		public Text 			timeSeconds 	= null;
		protected float 		_time 			= 0;
		protected QuestionFlow 	_qflow 			= null;
		

		AudioTrack timerAudioTrack = null;

		// Cached graphics components
		protected List< GameObject > _timeSteps	= new List< GameObject >();

		protected override void Awake() 
		{
			base.Awake();
		}

		public void Update()
		{
			_time += Time.deltaTime;
			if( _time < maxTime )
			{
				float percent = _time / maxTime;
				// A step lights once elapsed time reaches its share. With 10 steps and maxTime 5,
				// step 3 lights when the fraction reaches 0.3, that is at 1.5 s. _currentStep
				// cannot reach the step count inside this branch, because that step's share would
				// be 1 while the fraction stays below 1.
				float stepPercent = _currentStep * 1.0f / _timeSteps.Count;
				
				if( percent >= stepPercent )
				{
					Image image = _timeSteps[_currentStep].gameObject.GetComponent<Image>();
					if( image != null )
						image.enabled = true;
					
					++_currentStep;
				}
				
				// Adding 1 before truncating counts down from maxTime to 1. With maxTime 5, _time
				// 0.2 gives (int)5.8 = 5 and _time 4.9 gives (int)1.1 = 1.
				timeSeconds.text = "" + ( (int)( maxTime - _time + 1 ) ) + "";
				return;
			}
			Hide();
		}

		// Loading and Rendering
		public override void LoadData(QuestionFlow question) 
		{
			_qflow = question;
		}
		public override void Show(bool force = false) 
		{			
			if( shown && !force)
				return;
			
			shown = true;

			timerAudioTrack = Audio.Singleton.SFX.Play("Audio/Countdown", false) as AudioTrack;
			// Looping keeps the sound going for the whole countdown until Hide stops it.
			timerAudioTrack.Loop = true;
			
			// Show other screens
			App.UI.HUDMenu							.RequestShow();
			App.UI.PlayerIndicators					.RequestShow();
			
			App.UI.HideOthers( this );
			
			_time 		= 0;
			_currentStep= 0;

			// Steps are rebuilt on every Show from the timer bar's direct children, in hierarchy
			// order, and all start with their images disabled.
			_timeSteps.Clear();
			foreach( Transform step in timerBar.transform )
			{
				_timeSteps.Add( step.gameObject );

				Image image = step.gameObject.GetComponent<Image>();
				if( image != null )
					image.enabled = false;
			}
			
			AnimationComp.AnimateIn(this.gameObject, false, iTween.EaseType.easeOutBack);
		}
		public override void Hide( bool force = false ) 
		{		
			// The sound is stopped before the shown check, so even a Hide that returns early
			// silences it.
			if( timerAudioTrack != null )
			{
				timerAudioTrack.Stop();
				timerAudioTrack = null;
			}
			
			if( !shown && !force)
				return;
			
			shown = false;
			
			AnimationComp.AnimateOut(this.gameObject, false, iTween.EaseType.easeInBack);
			
			StartCoroutine( WaitForSomeTimeThenDisappear( AnimationComp.DissappearAnimDuration ) );
		}
	}
}
