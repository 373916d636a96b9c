/*
 * Instruction screen for a charades round. It names the acting player, who is the current player,
 * and the guessing player, who is the first entry of playersToPlay. Show copies each player's
 * indicator sprite onto that slot's Icon child. It chooses gesture or hum wording depending on
 * whether the next question flow's types include Gesture, and fills the formatted instruction
 * text. The start button only hides the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Flow;
using Jalvanor.Thylacine.Commons.Managers;

namespace Jalvanor.Parakeet.UI
{
	public class Charades_Instructions : ScreenRenderer {

		public GameObject 		ActingPlayer					= null;
		public GameObject 		GuessingPlayer					= null;
		
		public LocalizedText	instructionsLocalizedText		= null;

		protected QuestionFlow 	_qflow 	= null;

		protected override void Awake() 
		{
			base.Awake();

			if( this.instructionsLocalizedText == null )
			{
				Debug.LogWarning( "WARNING: Charades_Instructions: Awake(): Parameter 'instructionsLocalizedText' was not set! Using default..." );

				this.instructionsLocalizedText = transform.FindChild( "Text" ).GetComponent<LocalizedText>();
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
			App.UI.HUDMenu							.RequestShow ();

			App.UI.HideOthers( this );

			string actionText = string.Empty;

			// Without an acting slot the error is logged, actionText stays empty in the formatted
			// text, and no humming sound plays.
			if( ActingPlayer == null )
			{
				Debug.LogError( "Charades_Instructions:Show : " + this.name + " does not have an active player assigned. Cannot set indicator." );
			}
			else
			{
				ActingPlayer.transform.FindChild( "Icon" ).GetComponent<Image>().sprite = App.PlayerMgr.CurrentPlayer.indicator.GetComponent<Image>().sprite;
				
				// The mode comes from App.Flow.Category.nextQuestionFlow, not from the flow passed
				// to LoadData.
				if( App.Flow.Category.nextQuestionFlow.question.types.Contains( QuestionModifier.Gesture.ToString() ) )
				{
					actionText = LanguageManager.Singleton.GetValue( "charades.togesture" );
					// Sets a localization key, not display text.
					ActingPlayer .transform.FindChild( "Text" ).GetComponent<LocalizedText>().LocalizedCustomText = "charades.instructions.gesture";
				}
				else
				{
					actionText = LanguageManager.Singleton.GetValue( "charades.tohum" );
					ActingPlayer .transform.FindChild( "Text" ).GetComponent<LocalizedText>().LocalizedCustomText = "charades.instructions.hum";

					// Only the hum branch plays a sound.
					AudioClipsUtil.Instance.PlayClip( AudioClipsUtil.SoundType.Humming );
				}
			}
			if( GuessingPlayer == null )
			{
				Debug.LogError( "Charades_Instructions:Show : " + this.name + " does not have a guessing player assigned. Cannot set indicator." );
			}
			else
			{
				// Reads playersToPlay[0], so that list must not be empty when Show runs; the
				// format call below reads it too.
				GuessingPlayer.transform.FindChild( "Icon" ).GetComponent<Image>().sprite = App.PlayerMgr.playersToPlay[ 0 ].indicator.GetComponent<Image>().sprite;
			}

			// Format arguments in order: the current player's id, the action wording, the guessing
			// player's id, and the constant 20f.
			instructionsLocalizedText.LocalizedCustomText = string.Format( LanguageManager.Singleton.GetValue( "charades.instructions" ),
			                                                              App.PlayerMgr.CurrentPlayer.id,
			                                                              actionText,
			                                                              App.PlayerMgr.playersToPlay[ 0 ].id,
			                                                              20f );
			
			AnimationComp.AnimateIn(this.gameObject, false, iTween.EaseType.easeOutBack);
		}
		public override void Hide( bool force = false ) 
		{		
			if( !shown && !force)
				return;

			shown = false;
			
			AnimationComp.AnimateOut(this.gameObject, false, iTween.EaseType.easeInBack);
			
			StartCoroutine( WaitForSomeTimeThenDisappear( AnimationComp.DissappearAnimDuration ) );
		}

		public void OnTapStartButton()
		{
			Hide ();
		}
	}
}
