/*
 * Shows the charades prompt for the loaded question. The text combines the question content with a
 * gesture or hum wording. That choice uses the same check on the next question flow's types as the
 * instructions screen. The start button hides the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Flow;
using Jalvanor.Thylacine.Commons.Managers;

namespace Jalvanor.Parakeet.UI
{
	public class Charades_Question : ScreenRenderer 
	{
		public LocalizedText	questionLocalizedText = null;
		
		protected QuestionFlow 	_qFlow	= null;

		protected override void Awake() 
		{
			base.Awake();

			if( this.questionLocalizedText == null )
			{
				Debug.LogWarning( "WARNING (Charades_Question::Awake()) - Parameter 'questionLocalizedText' was not assigned! Assigning default state..." );

				// Fallback lookup by fixed child path; it throws if the hierarchy differs.
				this.questionLocalizedText = transform.FindChild( "Question" ).FindChild( "Text" ).GetComponent<LocalizedText>();
			}
		}

		// Loading and Rendering
		public override void LoadData(QuestionFlow question) 
		{
			_qFlow = question;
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
			
			string actionText = string.Empty;
			// The wording is decided from App.Flow.Category.nextQuestionFlow, while the content
			// comes from the flow stored by LoadData.
			if( App.Flow.Category.nextQuestionFlow.question.types.Contains( QuestionModifier.Gesture.ToString() ) )
			{
				actionText = LanguageManager.Singleton.GetValue( "charades.togesture" );
			}
			else
			{
				actionText = LanguageManager.Singleton.GetValue( "charades.tohum" );
			}

			// The localized template receives the question content as {0} and the action wording
			// as {1}.
			this.questionLocalizedText.LocalizedCustomText = string.Format( LanguageManager.Singleton.GetValue( "charades.question" ), _qFlow.question.content, actionText );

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
			Hide();
		}
	}
}
