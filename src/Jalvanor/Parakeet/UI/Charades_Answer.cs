/*
 * Reveals the correct answer of a charades question and lets players confirm whether it was
 * guessed. Show writes the content of the first answer marked isCorrect. Confirming with yes
 * awards App.QUESTIONSCORE to the playing players. Either choice plays a sound and hides the
 * screen.
 */
using UnityEngine;
using UnityEngine.UI;

using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Flow;

namespace Jalvanor.Parakeet.UI
{
	public class Charades_Answer : ScreenRenderer 
	{
		public Text	answerText;

		protected QuestionFlow 	_qflow = null;

		protected override void Awake() 
		{
			base.Awake();
			
			if( this.answerText == null )
			{
				Debug.LogWarning( "WARNING (Charades_Answer::Awake()) - Parameter 'answerText' was not assigned! Using default..." );
				
				// Fallback lookup by fixed child path; it throws if any of the named children is
				// missing.
				this.answerText = transform.FindChild( "Image_RightAnswerBackground" ).FindChild( "Answer" ).FindChild( "Text" ).GetComponent<Text>();
			}
		}

		// Loading and Rendering
		public override void LoadData( QuestionFlow question ) 
		{
			_qflow = question;
		}
		public override void Show( bool force = false ) 
		{			
			if( shown && !force)
				return;
			
			shown = true;
			
			// Show other screens
			App.UI.HUDMenu							.RequestShow ();
			App.UI.PlayerScoreSmall					.RequestShow();
			
			App.UI.HideOthers( this );

			// The text is cleared first. If no answer is marked correct, Find returns null and
			// reading content throws. The empty catch then leaves the text blank instead of
			// stopping Show.
			this.answerText.text = string.Empty;
			try
			{
				this.answerText.text = _qflow.question.answers.Find( (Answer answer) => 
				{
					return answer.isCorrect;
				}).content;
			}
			catch( System.Exception ) { }
			
			AnimationComp.AnimateIn(this.gameObject, false, iTween.EaseType.easeOutBack);
		}
		public override void Hide( bool force = false ) 
		{		
			if( !shown && !force)
				return;

			shown = false;
			
			// Hides the small score panel that Show requested, since it is not part of HideOthers
			// here.
			App.UI.PlayerScoreSmall.Hide();

			AnimationComp.AnimateOut(this.gameObject, false, iTween.EaseType.easeInBack);
			
			StartCoroutine( WaitForSomeTimeThenDisappear( AnimationComp.DissappearAnimDuration ) );
		}

		/// <summary>
		/// The yes flag comes from the tapped button: true awards the score, false only plays the
		/// jammer sound.
		/// </summary>
		public void OnTapButton( bool yes )
		{
			if( yes )
			{
				App.PlayerMgr.GivePlayingPlayersScore( App.QUESTIONSCORE );

				AudioClipsUtil.Instance.PlayClip( AudioClipsUtil.SoundType.RightAnswer );
			}
			else
			{
				AudioClipsUtil.Instance.PlayClip( AudioClipsUtil.SoundType.Jammer );
			}

			Hide();
		}
	}
}
