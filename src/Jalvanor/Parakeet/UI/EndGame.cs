/*
 * Final screen that celebrates the winning player. Show tints the indicator, the text background
 * and every star with the winner's colour. It shrinks the three plates to zero and hides the
 * indicator and text at five times their size. It then schedules the plates at 0 s, the indicator
 * at 1.5 s and the text at 2 s. Hide animates out and then destroys the screen, creating a new
 * PlayerSelect screen if replay was tapped.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Jalvanor.Parakeet.Utils;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Flow;
using Jalvanor.Thylacine.Commons.Managers;
using Jalvanor.Thylacine.Commons.Util;

namespace Jalvanor.Parakeet.UI
{
	public class EndGame : ScreenRenderer 
	{
		public AnimationUtil	starContainer;
		public GameObject		plateOne;
		public GameObject		plateTwo;
		public GameObject		plateThree;
		public GameObject		playerIndicator;
		public Image			winningTextBackground;
		public GameObject		winningText;
		/// <summary>
		/// Set only by the replay button and read after destruction to decide whether a new
		/// PlayerSelect screen is created.
		/// </summary>
		protected bool			_bReplayGame	= false;

		/// <summary>
		/// All animation setup, scheduling and save clearing run before the shown guard, so they
		/// repeat even on a call while already shown. Only the HUD request, sound and analytics are
		/// guarded.
		/// </summary>
		public override void Show (bool forceShow = false)
		{
			playerIndicator.GetComponent<Image>().sprite = App.PlayerMgr.WinningPlayer.indicator.GetComponent<Image>().sprite;
			this.winningTextBackground.color = App.PlayerMgr.WinningPlayer.indicator.playerColor;

			for( int i = 0; i < this.starContainer.transform.childCount; ++i )
			{
				this.starContainer.transform.GetChild( i ).GetComponent<Image>().color = App.PlayerMgr.WinningPlayer.indicator.playerColor;
			}

			plateOne.transform.localScale = Vector3.zero;
			plateTwo.transform.localScale = Vector3.zero;
			plateThree.transform.localScale = Vector3.zero;
			
			playerIndicator.SetActive( false );
			// Starting at 5x makes the later ScaleTo(Vector3.one) shrink the indicator into place.
			playerIndicator.transform.localScale = new Vector3( 5.0f, 5.0f, 5.0f );

			this.winningText.SetActive( false );
			this.winningText.transform.localScale = new Vector3( 5, 5, 5 );
			
			// Invoke finds these methods by string name, so renaming one makes its call silently
			// do nothing.
			this.Invoke( "ScaleInPlates", 0.0f );
			
			this.Invoke( "ScaleInIndicator", 1.5f );
			
			this.Invoke( "ScaleInText", 2.0f );

			// The save file is cleared as soon as the end screen shows.
			App.Singleton.ClearSaveFile();

			if( shown && !forceShow )
				return;

			App.UI.HUDMenu							.RequestShow();
			App.UI.HideOthers( this );
		 
			shown = true;

			// Reset on each guarded show so only a tap during this showing triggers a replay.
			_bReplayGame = false;

			AudioClipsUtil.Instance.PlayClip( AudioClipsUtil.SoundType.EndGame );

            // Sends the elapsed seconds as a string label.
            Jalvanor.Turtle.Core.Util.AnalyticsUtil.TrackEvent( "App", "Game Finished", App.Singleton.ElapsedSeconds.ToString() );
		}
		public override void Hide (bool forceHide = false)
		{
			if( !shown && !forceHide )
				return;
			shown = false;

			
			AnimationComp.AnimateOut(this.gameObject, false, iTween.EaseType.easeInBack );			
			
			StartCoroutine( WaitForSomeTimeThenGetDestroyed( AnimationComp.DissappearAnimDuration ) );
		}

		// Loading and Rendering
		public override void LoadData(QuestionFlow question)
		{
		}

		// Animations
		private void ScaleInPlates()
		{
			// Plates start at 0, 0.5 and 1.0 s and each takes 0.4 s, so the last lands at 1.4 s,
			// just before the indicator at 1.5 s. Each impact sound is invoked at the same offset
			// as its plate.
			plateOne.ScaleTo( Vector3.one ).Time( 0.4f ).Execute();
			Invoke( "PlayPlateSound", 0.0f );

			plateTwo.ScaleTo( Vector3.one ).Delay( 0.5f ).Time( 0.4f ).Execute();
			Invoke( "PlayPlateSound", 0.5f );

			plateThree.ScaleTo( Vector3.one ).Delay( 1.0f ).Time( 0.4f ).Execute();
			Invoke( "PlayPlateSound", 1.0f );
		}
		private void PlayPlateSound()
		{
			Audio.Singleton.SFX.Play( "Audio/Impact" );
		}
		private void ScaleInIndicator()
		{
			playerIndicator.SetActive( true );
			playerIndicator.ScaleTo( Vector3.one ).Time( 0.5f ).EaseType( iTween.EaseType.easeOutBack ).Execute();
			Invoke( "PlayIndicatorSound", 0.0f );

			// The stars animate in together with the indicator.
			starContainer.AnimateIn(this.starContainer.gameObject, false, iTween.EaseType.easeOutBack);
		}
		private void PlayIndicatorSound()
		{
			Audio.Singleton.SFX.Play( "Audio/Applause" );
		}
		private void ScaleInText()
		{
			this.winningText.SetActive( true );
			this.winningText.ScaleTo( Vector3.one ).Time( 0.5f ).EaseType( iTween.EaseType.easeOutBack ).Execute();
		}

		// Callbacks
		public void OnTap_Replay() 
		{
			_bReplayGame = true;

			Hide();
		}

		/// <summary>
		/// Waits for the out animation, stops tweens on this object, and destroys the screen rather
		/// than deactivating it. Replay therefore always builds a fresh PlayerSelect screen.
		/// </summary>
		IEnumerator WaitForSomeTimeThenGetDestroyed( float seconds )
		{
			yield return new WaitForSeconds( seconds );

			iTween.Stop( this.gameObject, true );

			App.UI.ScreenFactory.DestroyScreen( this );

			if( _bReplayGame )
			{
				App.UI.ScreenFactory.CreateScreen( ScreenType.PlayerSelect ).Show();
			}
		}
	}
}
