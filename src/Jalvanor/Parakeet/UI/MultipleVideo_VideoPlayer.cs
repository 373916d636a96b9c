// 'MultipleVideo_VideoPlayer' screen class
using System.Collections;

using UnityEngine;

using UnityEngine.UI;

using Jalvanor.Thylacine.Commons.Util;

using Jalvanor.Thylacine.Commons.Managers;

using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Flow;

// Tip: it is best practice to declare every namespace for all variable types belonging to other namespaces or dll
// This makes a very clean codebase!

using Jalvanor.Parakeet.Utils;

namespace Jalvanor.Parakeet.UI
{
	/// <summary>
	/// 'MultipleVideo_VideoPlayer' screen class.
	/// </summary>
	[RequireComponent(typeof(AnimationUtil))]
	public class MultipleVideo_VideoPlayer : ScreenRenderer
	{
		#region Properties

		public Button skipQuestionButton;

		protected string _url = string.Empty;

		protected float _skipMaxTime = 20;
		
		//Play Button
		public Button playButton;
		
		//Replay Button
		public Button replayButton;
		
		//Go to Question Button
		public Button questionButton;
		
		//Text instructions
		public Text text;
		
		//Loading Indicator
		public Image loadingIndicator;
		
		protected QuestionFlow _qflow;
		
		protected bool _bAlreadyPlayedVideo;
		
		protected float _skipTimer;
		
		private Animator anim;
		
		private int animPlaying = Animator.StringToHash ("playing");
		
		private bool isReplay;

		/// <summary>
		/// Rotation speed.
		/// </summary>
		public float rotationSpeed = 1f;

		#endregion


		/// <summary>
		/// Called on script loading, before Start()
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			
			
			if(skipQuestionButton == null)
			{
				Debug.LogWarning("WARNING: MultipleVideo_VideoPlayer.cs: Awake(): Parameter 'skipQuestionButton' was not set! Using default...");
				skipQuestionButton = transform.FindChild("Video").FindChild("Button").GetComponent<Button>();
			}
			
			
			//Initial setup
			if (playButton == null)
			{
				Debug.LogWarning("WARNING: MultipleVideo_VideoPlayer.cs: Awake(): Parameter 'playButton' was not set! Using default...");
				playButton = transform.FindChild("Button_PlayVideo").GetComponent<Button>();
			}
			
			//Initial setup
			if (replayButton == null)
			{
				Debug.LogWarning("WARNING: MultipleVideo_VideoPlayer.cs: Awake(): Parameter 'replayButton' was not set! Using default...");
				replayButton = transform.FindChild("Button_ReplayVideo").GetComponent<Button>();
			}
			
			//Initial setup
			if (questionButton == null)
			{
				Debug.LogWarning("WARNING: MultipleVideo_VideoPlayer.cs: Awake(): Parameter 'questionButton' was not set! Using default...");
				questionButton = transform.FindChild("Button_ToQuestion").GetComponent<Button>();
			}

			if (text == null)
			{
				Debug.LogWarning("WARNING: MultipleVideo_VideoPlayer.cs: Awake(): Parameter 'text' was not set! Using default...");
				text = transform.FindChild("Video").FindChild("Text").GetComponent<Text>();
			}
			
			anim = GetComponent<Animator>();
		}


		/// <summary>
		/// Respective update loop
		/// </summary>
		private void Update()
		{
			//if the video is downloading, we should show a nice loading message
			if(VideoManager.Singleton.bDownloading)
			{
				text.text = string.Empty;
				loadingIndicator.rectTransform.localEulerAngles = Vector3.forward * Time.timeSinceLevelLoad * -50 * rotationSpeed;
				loadingIndicator.gameObject.SetActive(true);
				anim.SetBool(animPlaying, true);
			}
			else
			{
				text.text = LanguageManager.Singleton.GetValue(_bAlreadyPlayedVideo ? "video.instructions" : "video.fragment");
				loadingIndicator.gameObject.SetActive(false);
				anim.SetBool(animPlaying, false);
			}
				
			if(VideoManager.Singleton.bSkipTimerStarted)
			{
				//time to display the skip button
				_skipTimer += Time.deltaTime;
				if(_skipTimer >= _skipMaxTime)
					skipQuestionButton.gameObject.SetActive(true);
			}
			else
				_skipTimer = 0;
		}


		public override void LoadData(QuestionFlow question)
		{	
			_qflow = question;
		}


		public override void Show(bool force = false)
		{
			if (shown && !force)
				return;
			shown = true;

			App.UI.HUDMenu.RequestShow();

			App.UI.HideOthers(this);

			playButton.gameObject.SetActive(true);
			replayButton.gameObject.SetActive(false);
			questionButton.gameObject.SetActive(false);
			skipQuestionButton.gameObject.SetActive(false);
			_skipTimer = 0;
			_url = string.Empty;

			_bAlreadyPlayedVideo = false;

			AnimationComp.AnimateIn(gameObject);

			AudioClipsUtil.Instance.PlayClip(AudioClipsUtil.SoundType.VideoFragment, false);
		}


		public override void Hide(bool force = false)
		{
			if (!shown && !force)
				return;
			shown = false;
			ConnectivityManager.OnInternetCheckComplete -= HandleOnInternetCheckComplete;
			
			AnimationComp.AnimateOut(gameObject);
			
			StartCoroutine(WaitForSomeTimeThenDisappear(AnimationComp.DissappearAnimDuration));
		}

		/// <summary>
		/// Callback for when playing the Video
		/// </summary>
		public void OnTap_Play()
		{
			Audio.Singleton.SFX.Play("Audio/Button");

			PlayIfInternetAvailable();
		}

		/// <summary>
		/// Callback for when replaying the Video
		/// </summary>
		public void OnTap_Replay()
		{
			isReplay = true;
			OnTap_Play();
		}

		/// <summary>
		/// Callback for when returning to the Question screen
		/// </summary>
		public void OnTap_ToQuestion()
		{
			Audio.Singleton.SFX.Play("Audio/Button");

			Hide();
		}

		public void DismissErrorPopup(int buttonIndex)
		{
			SkipQuestion();
		}

		#region Helper Methods

		/// <summary>
		/// Checks if the player has internet connection, and if he does play the video, otherwise throw a popup
		/// </summary>
		private void PlayIfInternetAvailable()
		{
			ConnectivityManager.OnInternetCheckComplete -= HandleOnInternetCheckComplete;
			ConnectivityManager.OnInternetCheckComplete += HandleOnInternetCheckComplete;
			ConnectivityManager.Singleton.CheckForInternetConnectionAsync();
		}

		void HandleOnInternetCheckComplete()
		{
			ConnectivityManager.OnInternetCheckComplete -= HandleOnInternetCheckComplete;

			if (_bAlreadyPlayedVideo && !isReplay)
				return;
			isReplay = false;

			Question question = _qflow.question;

			if (question.IsLocal)
			{
				string path = System.IO.Path.Combine(Application.streamingAssetsPath, "LocalMovies/" + question.resource);

				Debug.Log("'Playing' movie at path: " + path);

				if (!Handheld.PlayFullScreenMovie(path))
				{
					App.UI.DisplayPopup("video.error.nodevice.title", "video.error.nodevice.message", DismissErrorPopup, null, "button.ok");
				}

				_bAlreadyPlayedVideo = true;
				StartCoroutine(WaitAndChangeButtons());
			}
			else if (ConnectivityManager.Singleton.Connectivity)
			{
				if (_url == string.Empty)
				{
					_url = App.Backend.GetFullResourceURL(AssetType.Video, _qflow.question.resource);
					Debug.Log(_url);
				}

				VideoManager.Singleton.Play(_url, 1);
				StartCoroutine(WaitAndChangeButtons());
			}
			else
			{
				App.UI.DisplayPopup("media.error.nointernet.title", "media.error.nointernet.message", DismissErrorPopup, null, "button.ok");
			}
		}

		/// <summary>
		/// Controls the changing of the Buttons according to choosed state (when replay or not)
		/// </summary>
		IEnumerator WaitAndChangeButtons()
		{
			yield return new WaitForSeconds(0.5f);
			
			while (VideoManager.Singleton.bDownloading)
				yield return new WaitForEndOfFrame();
		
			playButton.gameObject.SetActive(false);
			replayButton.gameObject.SetActive(true);
			questionButton.gameObject.SetActive(true);

			_bAlreadyPlayedVideo = true;
		}
		#endregion
	}
}
