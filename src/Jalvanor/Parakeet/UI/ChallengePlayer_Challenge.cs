/*
 * Screen where the current player picks another player to challenge on the loaded question.
 * LoadData only stores the QuestionFlow, and Show reads it later. Show turns on one button for
 * each player other than the current one. It copies that player's indicator sprite onto the button
 * and stores the player id in the button's name. Tapping a button runs a coroutine that hides the
 * current player's indicator and passes the button name to PlayerMgr.ChallengePlayer. If that call
 * refuses, the indicator comes back and the screen stays open. Otherwise the current player is
 * shown again after a delay and the screen hides.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Flow;
using Jalvanor.Parakeet.Utils;
using Jalvanor.Thylacine.Commons.Managers;

namespace Jalvanor.Parakeet.UI
{
	public class ChallengePlayer_Challenge : ScreenRenderer 
	{
		/// <summary>
		/// Show indexes this list with one slot per non-current player, so it needs at least as
		/// many buttons as there are players minus one.
		/// </summary>
		public List< Button >	playerButtons	= new List< Button >();
		public Player 			chosenPlayer;
		public LocalizedText	questionText	= null;

		protected QuestionFlow 	_qflow 			= null;

		protected override void Awake()
		{
			base.Awake();
			
			if( this.questionText == null )
			{
				Debug.LogWarning( "WARNING: ChallengePlayer_Challenge.cs: Awake(): Parameter 'questionText' was not set! Using default..." );
				
				// Fallback lookup by fixed child path (Question/Text_Question); it throws if that
				// hierarchy is missing.
				this.questionText = transform.FindChild( "Question" ).FindChild( "Text_Question" ).GetComponent<LocalizedText>();
			}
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

			// Show other screens
			App.UI.HUDMenu							.RequestShow();
			App.UI.PlayerIndicators					.RequestShow();

			App.UI.HideOthers( this );

			// Every button is switched off first, so buttons left over from a previous showing
			// with more players stay hidden.
			foreach ( Button button in this.playerButtons ) 
				button.gameObject.SetActive( false );

			int counter = 0;
			foreach( Player player in App.PlayerMgr.players ) 
			{
				if( player == App.PlayerMgr.CurrentPlayer )
					continue;

				this.playerButtons[counter].gameObject.SetActive( true );
				// The button name carries the player id that TappedButton later hands to
				// ChallengePlayer.
				this.playerButtons[counter].name = player.id;
				this.playerButtons[counter].GetComponent<Image>().sprite = player.indicator.GetComponent<Image>().sprite;

				++counter;
			}
			
			Debug.LogWarning( _qflow.question.content );
			questionText.LocalizedCustomText = _qflow.question.content;
			
			AnimationComp.AnimateIn(this.gameObject, false, iTween.EaseType.easeOutBack);

			AudioClipsUtil.Instance.PlayClip( AudioClipsUtil.SoundType.Challenge );
		}
		public override void Hide( bool force = false ) 
		{		
			if( !shown && !force)
				return;

			shown = false;
			
			AnimationComp.AnimateOut(this.gameObject, false, iTween.EaseType.easeInBack);
			
			StartCoroutine( WaitForSomeTimeThenDisappear( AnimationComp.DissappearAnimDuration ) );
		}

		public void OnTapButton( Button button ) 
		{
			this.StartCoroutine( TappedButton( button ) );
		}
		IEnumerator TappedButton( Button button )
		{
			App.PlayerMgr.CurrentPlayer.indicator.Deactivate( false );
			
			App.UI.PlayerIndicators.HideCurrentPlayer( 0.0f );


			// On a refused challenge the indicator is restored and the coroutine ends without
			// hiding the screen, so the player can pick again.
			if( !App.PlayerMgr.ChallengePlayer( button.name ) )
			{
				// Show current player
				App.UI.PlayerIndicators.ShowCurrentPlayer( 0.0f, 0.0f, false );
				
				// Re-activate it.
				App.PlayerMgr.CurrentPlayer.indicator.Activate();
				
				yield break;
			}


			// The reveal delay grows with the number of chosen players. For example, with a
			// duration of 0.5, a delay of 0.2 and 3 chosen players, the current player reappears
			// after 0.5 + 0.2 * 3 = 1.1 s.
			App.UI.PlayerIndicators.ShowCurrentPlayer( 0.0f, AnimationComp._animationDuration + AnimationComp._delay * App.PlayerMgr.chosenPlayers.Count, true );

			Hide();
		}
	}
}
