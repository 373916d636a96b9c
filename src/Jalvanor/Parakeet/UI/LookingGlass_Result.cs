namespace Jalvanor.Parakeet.UI
{
    using System.Collections;
    using Jalvanor.Parakeet.Utils;
    using Jalvanor.Parakeet.Flow;
    using Jalvanor.Thylacine.Commons.Managers;
    using UnityEngine;
    using UnityEngine.UI;

    /// <summary>
    /// Component for Looking Glass game end game screen.
    /// Only for step 2, that shows at the end of the game.
    /// </summary>
    public class LookingGlass_Result : ScreenRenderer
    {
        /// <summary>
        /// Underlying question
        /// </summary>
        protected QuestionFlow qflow;

        /// <summary>
        /// Stars representing amount of stars to give at the result screen
        /// </summary>
        public StarsUtil stars;

        /// <summary>
        /// Points to add to shown on screen
        /// </summary>
        public AddScoreUtil pointsToAdd;

        /// <summary>
        /// The label.
        /// </summary>
        public Text Label;

        /// <summary>
        /// The next button.
        /// </summary>
        public Button NextButton;

        /// <summary>
        /// Did user find the record
        /// </summary>
        public static bool FoundRecord = false;

        /// <summary>
        /// The current step.
        /// </summary>
        private int currentStep;

        /// <summary>
        /// Loads the data.
        /// </summary>
        public override void LoadData(Flow.QuestionFlow question)
        {
            qflow = question;
        }

        /// <summary>
        /// Show the screen LookingGlass_Result
        /// </summary>
        /// <param name="force"></param>
        public override void Show(bool force = false)
        {
            if (shown && !force)
            {
                return;
            }
            shown = true;

            currentStep = 0;

            App.UI.HUDMenu.RequestShow();
            App.UI.PlayerScoreSmall.RequestShow();

            App.UI.HideOthers(this);

            AnimationComp.AnimateIn(gameObject, false, iTween.EaseType.easeOutBack, true, true);

            NextState();
        }

        /// <summary>
        /// Override to hide screen LookingGlass_Result
        /// </summary>
        /// <param name="force">If set to <c>true</c> force.</param>
        public override void Hide(bool force = false)
        {
            shown = false;
            currentStep = 0;
            AnimationComp.AnimateOut(gameObject, false, iTween.EaseType.easeInBack, true, true);
            StartCoroutine(WaitForSomeTimeThenDisappear(AnimationComp.DissappearAnimDuration));
            App.UI.PlayerScoreSmall.Hide(false);
        }

        /// <summary>
        /// Sets the next state.
        /// </summary>
        public void NextState()
        {
            currentStep++;
            Debug.Log("LookingGlass_Result: current step = " + currentStep);
            switch (currentStep)
            {
                case 1:
                default:
                    currentStep = 1;

                    if (NextButton != null)
                        NextButton.interactable = false;

                    stars.SetStart();
                    pointsToAdd.SetStart();

                    App.PlayerMgr.CurrentPlayer.IsRight = FoundRecord;

                    if (FoundRecord)
                    {
                        Label.text = string.Format(LanguageManager.Singleton.GetValue("guessedIt.answer.correct"), App.QUESTIONSCORE);
                        AudioClipsUtil.Instance.PlayClip(AudioClipsUtil.SoundType.RightAnswer, false);
                    }
                    else
                    {
                        Label.text = string.Format(LanguageManager.Singleton.GetValue("guessedIt.answer.wrong"), App.QUESTIONSCORE);
                        AudioClipsUtil.Instance.PlayClip(AudioClipsUtil.SoundType.Jammer, false);
                    }

                    StartCoroutine(NextStepDelayedRoutine(2f));

                    break;
                case 2:

                    if (FoundRecord && pointsToAdd != null)
                    {
                        pointsToAdd.Show();
                    }
                    
                    StartCoroutine(NextStepDelayedRoutine(2f));

                    break;
                case 3:

                    if (NextButton != null)
                        NextButton.interactable = true;

                    App.PlayerMgr.GiveRightPlayersScore(App.QUESTIONSCORE);

                    if (App.PlayerMgr.CountRightPlayers() > 0)
                        Audio.Singleton.SFX.Play("Audio/LPs");

                    break;
                case 4:
                    Hide();
                    return;
            }

            App.UI.PlayerScoreSmall.ShowNextStepMultipleAnswer(currentStep);
        }

        /// <summary>
        /// Nexts the state of the step delayed routine.
        /// </summary>
        /// <returns>The step delayed routine.</returns>
        /// <param name="delay">Delay.</param>
        private IEnumerator NextStepDelayedRoutine(float delay)
        {
            yield return new WaitForSeconds(delay);
            NextState();
        }

        /// <summary>
        /// Raises the next button tapped event.
        /// Bound to the next button Tap. Proceeds to the next state
        /// </summary>
        public void OnNextButtonTapped()
        {
            Audio.Singleton.SFX.Play("Audio/Button");
            NextState();
        }
    }
}
