/*
 * Reveals the answer to a multiple-choice question as a fixed sequence of steps driven by OnNext.
 * Step 0 resets stars and points, step 1 plays a right or wrong sound and shows the correct answer
 * and stars, step 2 shows the points, and step 3 awards score and may reveal the show-answer and
 * replay buttons. Any later step hides the screen. Steps 0 to 2 schedule the next step after
 * nextStepDelay; step 3 waits for OnTap_Next. Each step is reported to PlayerScoreSmall. The
 * replay and show-answer buttons play audio with an in-screen progress bar, or video through
 * VideoManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using Jalvanor.Parakeet.Flow;
using Jalvanor.Parakeet.Utils;
using Jalvanor.Parakeet.Core.Data;

using Jalvanor.Thylacine.Commons.Util;
using Jalvanor.Thylacine.Commons.Managers;

namespace Jalvanor.Parakeet.UI
{
	/// <summary>
	/// For question types: [ Multiple Text Answer ]
	/// 
	/// steps:  0, display correct answer
	///         1, display right amount of stars
	///         2, display score to give 
	///         3, display player's new score
	///         4, show next question     
	/// </summary>
	public class MultipleText_Answer : ScreenRenderer 
	{	
		/// <summary>
		/// Required: Show returns early without it, before the step sequence starts.
		/// </summary>
		public LocalizedText answerLabel;
        public GameObject replayButt;
        public GameObject nextStepButt;

        /// <summary>
        /// Optional; only when it is set does Show relabel the buttons for video or audio.
        /// </summary>
        public GameObject showAnswerButt;

		public StarsUtil stars;
		public AddScoreUtil pointsToAdd;

		/// <summary>
		/// Seconds between the automatic advances from step 0 to 1, 1 to 2, and 2 to 3.
		/// </summary>
		public float nextStepDelay = 3f;

        public UIAudioBar AudioBar;
        /// <summary>
        /// Starts at -1 in Show; each OnNext increments it before choosing a case.
        /// </summary>
        private int step;
		/// <summary>
		/// The pending auto-advance, kept so that an early tap can cancel it.
		/// </summary>
		private ICoroutineHandle routineHandle;

        /// <summary>
        /// True when the question has a full-version resource; step 3 shows the show-answer button
        /// only then.
        /// </summary>
        private bool RequiresAnswer
        {
            get
            {
                return App.Flow.Question.question.resourceFullVersion.IsNotNullOrEmpty();
            }
        }

        /// <summary>
        /// True when the question has a teaser resource; it gates the replay button, which is also
        /// considered only when RequiresAnswer holds.
        /// </summary>
        private bool RequiresReplay
        {
            get
            {
                return App.Flow.Question.question.resource.IsNotNullOrEmpty();
            }
        }

        public GameObject ButtonPanel;

        public Button nextBtn;
        
        /// <summary>
        /// Polled by PlayAudioInScreen and set by the download callbacks; both are reset at the
        /// start of each play.
        /// </summary>
        private bool audioIsReady, audioFailed;
        /// <summary>
        /// Clip length in seconds, used to turn frame time into bar progress.
        /// </summary>
        private float clipDuration;
        
        private void Update()
        {
            // Mute audio in-game
            if (App.Flow.Question.question.questionType == QuestionType.MultipleAudio && AudioManager.Singleton != null)
            {
                if (AudioManager.Singleton.isPlaying() && Audio.Singleton.Music.Muted == false)
                {
                    Debug.Log("Muting audio");
                    Audio.Singleton.Music.Muted = true;
                }
                else if (!AudioManager.Singleton.isPlaying() && Audio.Singleton.Music.Muted)
                {
                    Audio.Singleton.Music.Muted = false;
                }
            }
        }

		public override void Show(bool force = false)
		{
            // Runs before the shown check, so a repeated Show still restores the button panel
            // after an interrupted audio play.
            AudioBar.gameObject.SetActive(false);
            ButtonPanel.SetActive(true);

            if (shown && !force) {
				return;
			}
			
			shown = true;

			App.UI.HUDMenu.RequestShow();
			App.UI.PlayerScoreSmall.RequestShow();
			App.UI.HideOthers(this);

            // Control buttons visibility

			if(showAnswerButt != null) 
			{
                UnityEngine.UI.Button nextStepButtButton = nextStepButt.GetComponent<UnityEngine.UI.Button>();
                
                showAnswerButt.gameObject.SetActive(true);
				replayButt.SetActive(true);

                // The step button is disabled while the labels change and re-enabled after; both
                // buttons end up hidden and reappear only at step 3.
                if (nextStepButtButton != null)
                {
                    nextStepButtButton.interactable = false;
                }

                //Change text of buttons when its a video or audio question
                if(App.Flow.Question.question.questionType == QuestionType.MultipleVideo)
				{
					showAnswerButt.GetComponentInChildren<LocalizedText>().LocalizedCustomText = "video.showanswer";
					replayButt.GetComponentInChildren<LocalizedText>().LocalizedCustomText = "video.replay";
				}
				else if(App.Flow.Question.question.questionType == QuestionType.MultipleAudio)
				{
					showAnswerButt.GetComponentInChildren<LocalizedText>().LocalizedCustomText = "audio.showanswer";
					replayButt.GetComponentInChildren<LocalizedText>().LocalizedCustomText = "audio.replay";
				}

                showAnswerButt.gameObject.SetActive(false);
                replayButt.SetActive(false);

                if (nextStepButtButton != null)
                {
                    nextStepButtButton.interactable = true;
                }
			}
            
			// Returning here leaves shown set to true without animating or starting the steps.
			if(answerLabel == null) 
			{
				Debug.LogError("MultipleText_Answer:Show : Missing reference to answer label. Cannot show anything.");
				return;
			}
			
			AnimationComp.AnimateIn(gameObject);
			
			// Set to -1 so that the first OnNext lands on case 0.
			step = -1; 
			OnNext();
            // Reports step 0 again, after OnNext has already reported it.
            App.UI.PlayerScoreSmall.ShowNextStepMultipleAnswer(step);
		}

		public override void Hide(bool force = false)
		{
			// Stops audio and unmutes music before the shown check, so it runs even if the screen
			// is already hidden.
			if(App.Flow.Question.question.questionType == QuestionType.MultipleAudio && AudioManager.Singleton != null) {
				AudioManager.Singleton.Stop();
				Audio.Singleton.Music.Muted = false;
			}

			if(!shown && !force) {
				return;
			}
			
			shown = false;

			App.UI.PlayerScoreSmall.Hide();

			AnimationComp.AnimateOut(gameObject);

			StartCoroutine(WaitForSomeTimeThenDisappear(AnimationComp.DissappearAnimDuration));
		}
		
		public override void LoadData (QuestionFlow question)
		{
			// Stores into the global flow rather than a field; every other member here reads the
			// question from App.Flow.Question.
			App.Flow.Question = question;
		}

		IEnumerator OnCountdownNext (float delay)
		{
			yield return new WaitForSeconds(delay);
			OnNext();
		}

        /// <summary>
        /// A tap can advance before the delay runs out; OnNext cancels the pending timer.
        /// </summary>
        public void OnTap_Next()
        {
            Audio.Singleton.SFX.Play("Audio/Button");
            OnNext();
        }

		void OnNext ()
		{
			// Without this, a tap followed by the old timer would advance two steps.
			if(routineHandle != null) 
			{
				routineHandle.StopRoutine();
				routineHandle = null;
			}

			step ++;
			switch(step)
			{
			case 0: //animate correct answer sound in and show correct answer
                stars.SetStart();
                pointsToAdd.SetStart();
                answerLabel.LocalizedCustomText = "rightanswer";
                routineHandle = Coroutines.Singleton.StartRoutine(OnCountdownNext(nextStepDelay));
				break;

            case 1:
                //Audio right or wrong!
                if (App.PlayerMgr.CountRightPlayers() == App.PlayerMgr.players.Count)
                {
                    // Everybody is right
                    AudioClipsUtil.Instance.PlayClip(AudioClipsUtil.SoundType.EverybodyRight);
                }
                else if (App.PlayerMgr.CountRightPlayers() > 0)
                {
                    // One or more people are right
                    AudioClipsUtil.Instance.PlayClip(AudioClipsUtil.SoundType.RightAnswer);
                }
                else if (App.PlayerMgr.CountRightPlayers() == 0)
                {
                    //Everybody is wrong
                    AudioClipsUtil.Instance.PlayClip(AudioClipsUtil.SoundType.EverybodyWrong);
                }
                else
                {
                    //Single wrong answer
                    AudioClipsUtil.Instance.PlayClip(AudioClipsUtil.SoundType.WrongAnswer);
                }

                // Every correct answer overwrites the label, so with several correct answers the
                // last one is shown.
                for (int i = 0; i < App.Flow.Question.question.answers.Count; i++)
                {
                    if (App.Flow.Question.question.answers[i].isCorrect)
                    {
                        answerLabel.LocalizedCustomText = App.Flow.Question.question.answers[i].content;
                    }
                }

                if (stars != null)
                    stars.Show();

                routineHandle = Coroutines.Singleton.StartRoutine(OnCountdownNext(nextStepDelay));

                break;

            case 2: //add score to the screen

                if (pointsToAdd != null)
                    pointsToAdd.Show();

                routineHandle = Coroutines.Singleton.StartRoutine(OnCountdownNext(nextStepDelay));
			break;

            // No timer is scheduled here; the screen waits for OnTap_Next. Score is given in this
            // case, so it is awarded once per pass through the steps.
            case 3: //Show next step button

                if (App.PlayerMgr.CountRightPlayers() > 0)
                {
                    Audio.Singleton.SFX.Play("Audio/LPs");
                }

                Debug.Log("!!!!- Requires answer: "+ RequiresAnswer);
                if (RequiresAnswer)
                {
                    Debug.Log("!!!!- showAnswerButt: " + showAnswerButt);

                    if (showAnswerButt != null)
                    {
                        showAnswerButt.SetActive(true);
                    }

                    Debug.Log("!!!!- replayButt: "+ replayButt);
                    if (replayButt != null && RequiresReplay)
                    {
                        replayButt.SetActive(true);
                    }
                }

                App.PlayerMgr.GiveRightPlayersScore(App.QUESTIONSCORE);
                break;

            // Step 4 or any later step hides the screen.
            default:
                Hide();
            break;
			}
            // Reports every new step, including the one that hid the screen.
            App.UI.PlayerScoreSmall.ShowNextStepMultipleAnswer(step);
        }

        /// <summary>
        /// Plays the teaser resource: audio through the in-screen coroutine, video through
        /// VideoManager, and any other type shows the fragment popup.
        /// </summary>
        public void OnReplayButton()
        {
            Audio.Singleton.SFX.Play("Audio/Button");

            switch (App.Flow.Question.question.questionType) 
            {
                case QuestionType.MultipleAudio:

                    string resource = App.Backend.GetFullResourceURL(AssetType.Audio, App.Flow.Question.question.resource);
                    StartCoroutine(PlayAudioInScreen(resource));

                    break;
                case QuestionType.MultipleVideo:

                    string resourceV = App.Backend.GetFullResourceURL(AssetType.Video, App.Flow.Question.question.resource);
                    VideoManager.Singleton.Play(resourceV, 1);

                    break;
                default:
                    App.UI.DisplayFragment(ScreenPopup.ScreenPopupType.NONE, "@fragment", "");
                    break;
            }
        }

        /// <summary>
        /// Same routing as replay, but plays the full-version resource.
        /// </summary>
        public void OnShowAnswerButton()
        {
            Audio.Singleton.SFX.Play("Audio/Button");

            switch (App.Flow.Question.question.questionType)
            {
                case QuestionType.MultipleAudio:

                    string resource = App.Backend.GetFullResourceURL(AssetType.Audio, App.Flow.Question.question.resourceFullVersion);
                    StartCoroutine(PlayAudioInScreen(resource));

                    break;
                case QuestionType.MultipleVideo:

                    string resourceV = App.Backend.GetFullResourceURL(AssetType.Video, App.Flow.Question.question.resourceFullVersion);
                    VideoManager.Singleton.Play(resourceV, 1);

                    break;
                default:
                    App.UI.DisplayFragment(ScreenPopup.ScreenPopupType.NONE, "@fragment", "");
                    break;
            }
        }

        /// <summary>
        /// Disables next, mutes music and swaps the button panel for the progress bar. A local clip
        /// gives its length at once; a remote one is polled every 0.1 s until a callback sets a
        /// flag. Progress then grows by frame time over clip length, e.g. a 5 s clip at 50 fps adds
        /// 0.004 per frame, about 250 frames. The UI is restored at the end.
        /// </summary>
        IEnumerator PlayAudioInScreen(string resource)
        {
            nextBtn.interactable = false;
            audioIsReady = audioFailed = false;
            Audio.Singleton.Music.Muted = true;
            ButtonPanel.SetActive(false);
            AudioBar.gameObject.SetActive(true);


            if (App.Flow.Question.question.IsLocal)
            {
                // Plays the clip from Resources under LocalAudio, using the resource's file name
                // without its extension.
                clipDuration = AudioManager.Singleton.PlayFromResources("LocalAudio/" + System.IO.Path.GetFileNameWithoutExtension(resource)).length;
            }
            else
            {
                AudioManager.Singleton.Play(resource, DownloadFinished, DownloadFailed, 1);

                do
                {
                    yield return new WaitForSeconds(0.1f);
                }
                while (audioIsReady == false && audioFailed == false);
            }


            // On failure the bar is skipped, but the buttons, panel and music are still restored
            // below.
            if (audioFailed == false)
            {
                float progress = 0;

                while (progress <= 1)
                {
                    AudioBar.SetProgress(progress);
                    yield return null;
                    progress += Time.deltaTime / clipDuration;
                }
                AudioBar.SetProgress(1);
            }
            nextBtn.interactable = true;
            AudioBar.gameObject.SetActive(false);
            ButtonPanel.SetActive(true);
            Audio.Singleton.Music.Muted = false;
        }

        /// <summary>
        /// The clip length from the finished download sets the bar's duration.
        /// </summary>
        void DownloadFinished(WWW www)
        {
            clipDuration = www.audioClip.length;
            audioIsReady = true;
        }

        /// <summary>
        /// The error text is ignored; only the flag matters to the waiting coroutine.
        /// </summary>
        void DownloadFailed(string error)
        {
            audioFailed = true;
        }
    }
}
