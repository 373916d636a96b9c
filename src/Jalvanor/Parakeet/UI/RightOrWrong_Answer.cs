using Jalvanor.Parakeet.Core.Data;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

#pragma warning disable 168
#pragma warning disable 219

using Jalvanor.Parakeet.Utils;
using Jalvanor.Thylacine.Commons.Managers;
using Jalvanor.Thylacine.Commons.Util;

/// <summary>
/// This is the Answer part of the "Right or Wrong" question type class.  The name of this can't be the better "Answer" because there is already
/// an "Answer" class.
/// 
/// Notes:
/// 1) Scene Related: This screen renderer must live in a scene or in a prefab.
/// 2) Coding Related: You do not need to instantiate this prefab.  The app creates them on its own with the " Answer" type is requested from the app.CreateScreen() function.
/// 
/// </summary>
namespace Jalvanor.Parakeet.UI
{
    public class RightOrWrong_Answer : ScreenRenderer
    {

        #region UnityEditor Accessible Variables
        public LocalizedText textPart;

        public GameObject answerPrompt;

        public StarsUtil stars;

        public AddScoreUtil scoreVisual;

        public float nextStepDelay = 3f;

        public Button nextButton;

        #endregion UnityEditor Accessible Variables

        #region Class Variables
        private int _step;

        private bool _answeredCorrectly;
		private ICoroutineHandle routineHandle;

        #endregion Class Variables



        #region Functions

        public override void LoadData(Flow.QuestionFlow question)
        {
            App.Flow.Question = question;
        }


        public override void Show(bool force = false)
        {
            if (shown && !force)
                return;
            shown = true;


            App.UI.HUDMenu.RequestShow();
            App.UI.PlayerScoreSmall.RequestShow();
            App.UI.HideOthers(this);

            AnimationComp.AnimateIn(gameObject, false, iTween.EaseType.easeOutBack);

            if (stars != null)
                stars.SetStart();

            if (scoreVisual != null)
                scoreVisual.SetStart();

            _step = -1;
            OnNext();
        }


        public override void Hide(bool force = false)
        {


            if (!shown && !force)
                return;
            shown = false;

            if (stars != null)
                stars.Hide(false);

            App.UI.PlayerScoreSmall.Hide(false);

            AnimationComp.AnimateOut(gameObject, false, iTween.EaseType.easeInBack);
            StartCoroutine(WaitForSomeTimeThenDisappear(AnimationComp.DissappearAnimDuration));
        }

        IEnumerator OnCountdownNext(float delay)
        {
            yield return new WaitForSeconds(delay);
            OnNext();
        }


        public void OnTap_Next()
        {
            Audio.Singleton.SFX.Play("Audio/Button");
            OnNext();
		}

		void OnNext(){
			// Ensure any delayed calls to OnNext are stopped
			if (routineHandle != null) {
				routineHandle.StopRoutine ();
				routineHandle = null;
			}

            _step++;

            switch (_step)
            {
		case 0:
			if (textPart != null) textPart.LocalizedCustomText = "rightanswer"; // Visa "Het goede antwoord is"
			if (answerPrompt != null)
				answerPrompt.SetActive (false);
			break;
		case 1:
			if (textPart != null) textPart.LocalizedCustomText = App.Flow.Question.question.answers.Find(a => a.isCorrect).content; // Zet het goede antwoord
			if (answerPrompt != null)
				answerPrompt.SetActive (false);
			if (answerPrompt != null)
				answerPrompt.SetActive (true);
			if (nextButton != null)
				nextButton.interactable = false;
			break;
		case 2:
			if (!_answeredCorrectly) { OnNext (); return; } // Hack to skip a step
			if(_answeredCorrectly){	
					Audio.Singleton.SFX.Play("Audio/LPs");
				}
			if (answerPrompt != null)
				answerPrompt.SetActive (false);
			if (stars != null)
				stars.Show (false); // Laat het aantal gekregen sterren zien (animatie + geluid)
			if (scoreVisual != null)
				scoreVisual.Show (false); // Laat de score toename zien (animatie + geluid)
			if (textPart != null)textPart.LocalizedCustomText = string.Format(LanguageManager.Singleton.GetValue(_answeredCorrectly ? "guessedIt.answer.correct" : "guessedIt.answer.wrong"), App.QUESTIONSCORE);
			if (nextButton != null)
				nextButton.interactable = true;
			App.PlayerMgr.GivePlayingPlayersScore(App.QUESTIONSCORE);
			if(_answeredCorrectly)
			{
				AudioClipsUtil.Instance.PlayClip(AudioClipsUtil.SoundType.RightAnswer);	
			}
			else
			{
				AudioClipsUtil.Instance.PlayClip(AudioClipsUtil.SoundType.WrongAnswer);
			}
			break;
		case 3:
			if (_answeredCorrectly) { OnNext (); return; } // Hack to skip last step
				//Hier wordt de NextButton interactable
				if (nextButton != null)
				nextButton.interactable = true;
				// Eindresults laten zien
				if (answerPrompt != null)
					answerPrompt.SetActive (false);
					if (textPart != null)textPart.LocalizedCustomText = string.Format(LanguageManager.Singleton.GetValue(_answeredCorrectly ? "guessedIt.answer.correct" : "guessedIt.answer.wrong"), App.QUESTIONSCORE);
				break;
		default:
			Hide (false);
			break;
		}
		App.UI.PlayerScoreSmall.ShowNextStepRightOrWrong(_step);
	}


		public void OnTapButton(bool yes){
			Audio.Singleton.SFX.Play("Audio/Button");
			_answeredCorrectly = yes;

			if (_answeredCorrectly) {	
				Audio.Singleton.SFX.Play ("Audio/Correct");
			} else {
				Audio.Singleton.SFX.Play ("Audio/Wrong");
			}

			if (_answeredCorrectly)
				App.PlayerMgr.PlayingPlayersAreRight ();// De playing players zijn schuldig, of onschuldig
			OnNext ();
		}


        #endregion Functions
    }
}
