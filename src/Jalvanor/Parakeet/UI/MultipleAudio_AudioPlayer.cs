/*
 * Plays a question's audio clip in a Unity screen. Show starts downloading the clip's URL through
 * AudioManager and resets the buttons. Update then polls AudioManager every frame to size the
 * progress bar, show download or cache text, toggle play and pause, count the skip timer and mute
 * game music while the clip plays. Play runs an async internet check, and its handler plays a
 * bundled resource, streams the URL, or shows an error popup that skips the question. LoadData
 * must run before Show, because Show reads qflow.question.resource.
 */
using UnityEngine;
using UnityEngine.UI;

using Jalvanor.Parakeet.Utils;
using Jalvanor.Parakeet.Flow;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Thylacine.Commons.Managers;

namespace Jalvanor.Parakeet.UI
{
	public class MultipleAudio_AudioPlayer : ScreenRenderer 
	{	
		/// <summary>
		/// Set by Pause and cleared by Replay, Stop and the play handler; while true, Update shows
		/// the play button instead of pause.
		/// </summary>
		public bool _bPaused;

		public Button skipQuestionButton;
		public Button pauseButton;
		public Button playButton;
		public Button replayButton;
		public Button listenToButton;

		public RectTransform timerBar;
		public RectTransform timerBar_Background;

		public Text text;

		/// <summary>
		/// Seconds the skip timer must accumulate before the skip button is shown.
		/// </summary>
		protected float _skipMaxTime = 10f;
		/// <summary>
		/// Stays false until a play or replay has started; while false, Update shows the
		/// "audio.fragment" prompt instead of download status and buttons.
		/// </summary>
		protected bool _bAlreadyPlayedAudio;
		protected float _skipTimer;
		
		/// <summary>
		/// Width bounds for the progress bar, captured in Awake: the maximum is the background's
		/// width and the minimum is the foreground's starting width.
		/// </summary>
		protected float _timerBar_MaxWidth;
		protected float _timerBar_MinWidth;

		protected QuestionFlow qflow;
		protected string _url;


        private Animator anim;
        private int animPlaying = Animator.StringToHash("playing");


		/// <summary>
		/// Each reference left unset in the inspector is looked up by child path, mostly under the
		/// "Audio" child; listenToButton sits directly under this object.
		/// </summary>
		protected override void Awake() 
		{
			base.Awake();

			if(skipQuestionButton == null) 
			{
				Debug.LogWarning("WARNING: MultipleAudio_AudioPlayer.cs: Awake(): Parameter 'skipQuestionButton' was not set! Using default...");
				skipQuestionButton = transform.FindChild("Audio").FindChild("Button").GetComponent<Button>();
			}

			if(pauseButton == null) 
			{
				Debug.LogWarning("WARNING: MultipleAudio_AudioPlayer.cs: Awake(): Parameter 'pauseButton' was not set! Using default...");
				pauseButton = transform.FindChild("Audio").FindChild("Button_Pause").GetComponent<Button>();
			}

			if(playButton == null) 
			{
				Debug.LogWarning("WARNING: MultipleAudio_AudioPlayer.cs: Awake(): Parameter 'playButton' was not set! Using default...");
				playButton = transform.FindChild("Audio").FindChild("Button_Play").GetComponent<Button>();
			}

			if(replayButton == null) 
			{
				Debug.LogWarning("WARNING: MultipleAudio_AudioPlayer.cs: Awake(): Parameter 'replayButton' was not set! Using default...");
				replayButton = transform.FindChild("Audio").FindChild("Button_Replay").GetComponent<Button>();
			}

			if(listenToButton == null) 
			{
				Debug.LogWarning("WARNING: MultipleAudio_AudioPlayer.cs: Awake(): Parameter 'listenToButton' was not set! Using default...");
				listenToButton = transform.FindChild("Button_ListenTo").GetComponent<Button>();
			}

			if(timerBar == null) 
			{
				Debug.LogWarning("WARNING: MultipleAudio_AudioPlayer.cs: Awake(): Parameter 'timerBar' was not set! Using default...");
				timerBar = transform.FindChild("Audio").FindChild("Time_Foreground").GetComponent<RectTransform>();
			}

			if(timerBar_Background == null) 
			{
				Debug.LogWarning("WARNING: MultipleAudio_AudioPlayer.cs: Awake(): Parameter 'timerBar_Background' was not set! Using default...");
				timerBar_Background = transform.FindChild("Audio").FindChild("Time_Background").GetComponent<RectTransform>();
			}

			// Read only after both RectTransforms are resolved above, so these lines must stay
			// below the timerBar fallbacks.
			_timerBar_MaxWidth = timerBar_Background.sizeDelta.x;
			_timerBar_MinWidth = timerBar.sizeDelta.x;

			if(text == null) 
			{
				Debug.LogWarning("WARNING: MultipleAudio_AudioPlayer.cs: Awake(): Parameter 'text' was not set! Using default...");
				text = transform.FindChild("Audio").FindChild("Text").GetComponent<Text>();
			}

            anim = GetComponent<Animator>();
        }

		private void Update() 
		{
			// Get audio played percentage
			float currentAudioPercentage = AudioManager.Singleton.GetCurrentTime() / AudioManager.Singleton.GetAudioLength();

			// Scales the played fraction to the background width, e.g. 3 s of a 12 s clip gives
			// 0.25, so a 400-wide background yields 100.
			float newWidth = _timerBar_MaxWidth * currentAudioPercentage;

			// Clamps to the starting width, e.g. with a minimum of 20 and 0.02 of 400 giving 8,
			// the bar stays at 20.
			if(newWidth > _timerBar_MinWidth)
			{
				timerBar.sizeDelta = new Vector2(newWidth, timerBar.sizeDelta.y);
			}
			else
			{
				timerBar.sizeDelta = new Vector2(_timerBar_MinWidth, timerBar.sizeDelta.y);
			}

			if(_bAlreadyPlayedAudio) 
			{
				// While a download runs, the bar is hidden and the text shows either the cache
				// lookup or the download percentage.
				if(AudioManager.Singleton.bDownloading) 
				{
					if(AudioManager.Singleton.bGoingThroughCache) {
						text.text = LanguageManager.Singleton.GetValue("media.lookingincache");
					}
					else
					{
						text.text = LanguageManager.Singleton.GetValue("media.downloading") + AudioManager.Singleton.GetCurrentDownloadProgress() + "%";
					}

					timerBar.gameObject.SetActive(false);
					timerBar_Background.gameObject.SetActive(false);
				}
				else
				{
					text.text = string.Empty;
					timerBar.gameObject.SetActive(true);
					timerBar_Background.gameObject.SetActive(true);

					// The play button shows when the clip is at its start or paused, and the
					// animator's "playing" flag follows the same choice.
					if(currentAudioPercentage == 0f || _bPaused)
                    {
                        playButton.gameObject.SetActive(true);
						pauseButton.gameObject.SetActive(false);
						anim.SetBool(animPlaying, false);
					}
					else
					{
						playButton.gameObject.SetActive(false);
						pauseButton.gameObject.SetActive(true);
                        anim.SetBool(animPlaying, true);
					}
				}
			}
			else 
			{
				text.text = LanguageManager.Singleton.GetValue("audio.fragment");
			}

			// COUNTDOWN SKIP TIMER
			if(AudioManager.Singleton.bSkipTimerStarted) 
			{
				// Counts up only while AudioManager reports the skip timer as started and resets
				// to zero otherwise; once shown, the skip button stays up until Show hides it.
				_skipTimer += Time.deltaTime;

				if(_skipTimer >= _skipMaxTime) 
				{
					skipQuestionButton.gameObject.SetActive(true);
				}
			}
			else
				_skipTimer = 0f;


            //Mute audio in-game
			if(App.Flow.Question.question.questionType == QuestionType.MultipleAudio && AudioManager.Singleton != null) 
			{
				// Mutes game music while the clip plays and unmutes it once playback stops,
				// checked every frame for MultipleAudio questions only.
				if(AudioManager.Singleton.isPlaying() && Audio.Singleton.Music.Muted == false)
				{
					Debug.Log("Muting audio");
					Audio.Singleton.Music.Muted = true;
				}
				else if(!AudioManager.Singleton.isPlaying() && Audio.Singleton.Music.Muted){
					Audio.Singleton.Music.Muted = false;
				}
			}
		}

		public override void LoadData(QuestionFlow question) 
		{
			qflow = question;
		}

		public override void Show(bool force = false)
		{
			if(shown && !force) {
				return;
			}

			shown = true;

			App.UI.HUDMenu.RequestShow();
			App.UI.HideOthers(this);

			// Download audio
			_url = App.Backend.GetFullResourceURL(AssetType.Audio, qflow.question.resource);
			Debug.Log(_url);
			AudioManager.Singleton.DownloadFromURL(_url, 1);

			// Resets per-question state so a previous question's played or paused state does not
			// leak into this one.
			_bAlreadyPlayedAudio = false;
			_bPaused = false;

			playButton.gameObject.SetActive(false);
			replayButton.gameObject.SetActive(false);
			pauseButton.gameObject.SetActive(false);
			listenToButton.gameObject.SetActive(true);
			timerBar.gameObject.SetActive(false);
			timerBar_Background.gameObject.SetActive(false);
			skipQuestionButton.gameObject.SetActive(false);
			_skipTimer = 0f;


			AnimationComp.AnimateIn(gameObject);

            AudioClipsUtil.Instance.PlayClip(AudioClipsUtil.SoundType.AudioFragment);
			
		}

		public override void Hide(bool force = false)
		{
			// Unsubscribes before the shown check, so even a repeated Hide drops a pending
			// internet-check callback.
			ConnectivityManager.OnInternetCheckComplete -= HandleOnInternetCheckComplete;

			if(App.Flow.Question.question.questionType == QuestionType.MultipleAudio && AudioManager.Singleton != null) 
			{
				AudioManager.Singleton.Stop();
				Audio.Singleton.Music.Muted = false;
			}

			if(!shown && !force) {
				return;
			}

			shown = false;

			// stop audio
			AudioManager.Singleton.Hide();

			AnimationComp.AnimateOut(gameObject, false);

			// The coroutine is given the disappear animation's duration, so it runs after
			// AnimateOut has had time to play.
			StartCoroutine(WaitForSomeTimeThenDisappear(AnimationComp.DissappearAnimDuration));
		}

		public void GoToQuestion() 
		{
			Audio.Singleton.SFX.Play("Audio/Button");
			Hide();
		}

		public void ListenTo() 
		{
			Play();
		}

		public void Pause() 
		{
			Audio.Singleton.SFX.Play("Audio/Button");
			_bPaused = true;
			AudioManager.Singleton.Pause();
		}

		/// <summary>
		/// Does not start audio directly; playback happens only when the async internet check
		/// completes.
		/// </summary>
		public void Play() 
		{
			Audio.Singleton.SFX.Play("Audio/Button");
			PlayIfInternetAvailable();
		}

		/// <summary>
		/// Restarts playback at once through AudioManager, with no internet check.
		/// </summary>
		public void Replay() 
		{
			Audio.Singleton.SFX.Play("Audio/Button");
			_bAlreadyPlayedAudio = true;
			_bPaused = false;
			AudioManager.Singleton.Replay();
		}

		public void Stop() 
		{
			_bPaused = false;
			AudioManager.Singleton.Stop();
		}

		/// <summary>
		/// The button index is ignored, so any button on the error popup skips the question.
		/// </summary>
		public void DismissErrorPopup(int buttonIndex) 
		{
			SkipQuestion();
		}

		#region internet
		private void PlayIfInternetAvailable() 
		{	
			// Removing before adding keeps one subscription, so repeated taps do not make one
			// check play the clip several times.
			ConnectivityManager.OnInternetCheckComplete -= HandleOnInternetCheckComplete;
			ConnectivityManager.OnInternetCheckComplete += HandleOnInternetCheckComplete;
			ConnectivityManager.Singleton.CheckForInternetConnectionAsync();
		}

		private void HandleOnInternetCheckComplete()
		{
			// One-shot handler: it detaches on its first call, so a later check made elsewhere
			// will not trigger playback.
			ConnectivityManager.OnInternetCheckComplete -= HandleOnInternetCheckComplete;

			// Check if audio is locally saved first
			if(qflow.question.IsLocal) 
			{
				_bPaused = false;
				_bAlreadyPlayedAudio = true;
				AudioManager.Singleton.PlayFromResources("LocalAudio/" + qflow.question.resource.Replace(".mp3", string.Empty));

				replayButton.gameObject.SetActive(true);
				listenToButton.gameObject.SetActive(false);
			}
			else if(ConnectivityManager.Singleton.Connectivity) 
			{
				_bPaused = false;
				_bAlreadyPlayedAudio = true;
				// Streams the URL built in Show.
				AudioManager.Singleton.Play(_url, 1);

				replayButton.gameObject.SetActive(true);
				listenToButton.gameObject.SetActive(false);
			}
			else 
			{
				// No internet and no downloaded file
				App.UI.DisplayPopup("media.error.nointernet.title", 
				                    "media.error.nointernet.message",
				                    DismissErrorPopup,
				                    null,
				                    new string[]{ "button.ok" });
			}
		}
		#endregion
	}
}
