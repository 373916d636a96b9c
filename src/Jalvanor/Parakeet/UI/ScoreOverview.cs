using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Jalvanor.Parakeet.Core;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Utils;
using Jalvanor.Thylacine.Commons.Managers;
using Jalvanor.Thylacine.Commons.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Jalvanor.Parakeet.UI
{
	public class ScoreOverview : ScreenRenderer
	{

		#region PUBLIC VARS //******************************************************************

		// UI
		public Button buttonContinueQuiz;
		public Button buttonSelectCategory;
		public Button buttonMainMenu;
		public Button buttonNewGame;
		public Button buttonGoToEndGame;

		// Score Meters
		public GameObject blankMeterPrefab;
		public List<Sprite> coloredMeterPrefabs = new List<Sprite>();
		public float meterMaskMaxHeight = 693;
		public float meterMaskMinHeight = 60;
		public float animationStep;
		public float meterTotalToAnimate;
		public float indicatorStep;
		public float indicatorTotalToAnimate;
		public float indicatorOriginalY;
		public ScoreOverviewType screenType;

		#endregion



		#region PROTECTED VARS //***************************************************************

		protected bool _bCategory;
		protected bool _bMainMenu;
		protected bool _bNewGame;
		protected bool _bEndGame;
		protected float _winningScore;

		protected Dictionary<Player, ScoreMeter> scoreMeters = new Dictionary<Player, ScoreMeter>();

		#endregion

		/// <summary>
		/// Tracks the coroutine that is filling the score meter
		/// </summary>
		private List<Coroutine> _fillingScoresCoroutines = new List<Coroutine>();

		/// <summary>
		/// Tracks the loop playing while the score is filling up.
		/// </summary>
		private AudioTrack scoresAudioTrack = null;

		#region INITIALIZATION //***************************************************************
		protected override void Awake()
		{
			base.Awake();

			// Check if all the UI is set.
			if (buttonContinueQuiz == null)
			{
				Debug.LogError("ScoreOverview::Awake(): Parameter 'buttonContinueQuiz' was not set! Using default...");
				buttonContinueQuiz = transform.FindChild("Button_ContinueQuiz").GetComponent<Button>();
			}
			if (buttonSelectCategory == null)
			{
				Debug.LogError("ScoreOverview::Awake(): Parameter 'buttonSelectCategory' was not set! Using default...");
				buttonSelectCategory = transform.FindChild("Button_SelectCategory").GetComponent<Button>();
			}
			if (buttonMainMenu == null)
			{
				Debug.LogError("ScoreOverview::Awake(): Parameter 'buttonMainMenu' was not set! Using default...");
				buttonMainMenu = transform.FindChild("Button_MainMenu").GetComponent<Button>();
			}
			if (buttonNewGame == null)
			{
				Debug.LogError("ScoreOverview::Awake(): Parameter 'buttonNewGame' was not set! Using default...");
				buttonNewGame = transform.FindChild("Button_NewGame").GetComponent<Button>();
			}
			if (buttonGoToEndGame == null)
			{
				Debug.LogError("ScoreOverview::Awake(): Parameter 'buttonGoToEndGame' was not set! Using default...");
				buttonGoToEndGame = transform.FindChild("Button_GoToEndGame").GetComponent<Button>();
			}

			// Make sure the meter prefab is ok
			if (blankMeterPrefab == null)
			{
				Debug.LogError("ScoreOverview::Awake(): Parameter 'blankMeterPrefab' was not set! Cannot continue like this!");
				return;
			}
			if (coloredMeterPrefabs.Count == 0)
			{
				Debug.LogError("ScoreOverview::Awake(): No prefabs were assigned to 'coloredMeterPrefabs'! Cannot continue like this!");
				return;
			}
			// Configure the score meter animation values
			if (meterTotalToAnimate == 0)
			{
				meterTotalToAnimate = meterMaskMaxHeight - meterMaskMinHeight;
			}
			if (indicatorTotalToAnimate == 0)
			{
				indicatorTotalToAnimate = meterMaskMaxHeight - meterMaskMinHeight*2;
			}
			
		}

		/// <summary>
		/// This is called by UI2's ShowData() so that displays can set up what information they want to display
		/// </summary>
		/// <param name="question"></param>
		public override void LoadData(Flow.QuestionFlow question)
		{

		}

		#endregion

		#region PUBLIC SCREEN METHODS //********************************************************

		public override void Show(bool forceShow = false)
		{
			Debug.Log("Showing ScoreOverView");
			// Prevent showing twice and messing up stuffs
			if (shown && !forceShow) return;
			shown = true;

			// Hide the others ui first.
			if (screenType != ScoreOverviewType.ChangeCategory && screenType != ScoreOverviewType.InGame)
				App.UI.HideOthers(this);

			// Reset internally data.
			_bCategory = false;
			_bMainMenu = false;
			_bNewGame = false;
			_bEndGame = false;
			// Set as last sibling on the canvas
			this.transform.SetAsLastSibling();

			// Update internal params
			_winningScore = (App.PlayerMgr.WinningPlayer != null) ? App.PlayerMgr.WinningPlayer.Score : 0;
			animationStep = meterTotalToAnimate / App.TARGETSCORE;	// Meter animation depends on the target score
			indicatorStep = indicatorTotalToAnimate / App.TARGETSCORE;
			// Adjust the animation speed if the game is going towards the green zone. 
			if (_winningScore > 325)	// If the winning player gets close to the target score, speed it up!
			{
				animationStep *= 5;
				indicatorStep *= 5;
			}


			// Clear up the scores in the progress bars.
			foreach (ScoreMeter scoreMeter in scoreMeters.Values)
			{
				scoreMeter.Score = 0;
			}

			// Setup the buttons
			switch (screenType)
			{
				case ScoreOverviewType.ChangeCategory:
					buttonContinueQuiz.gameObject.SetActive(false);
					buttonMainMenu.gameObject.SetActive(false);
					buttonNewGame.gameObject.SetActive(false);
					buttonSelectCategory.gameObject.SetActive(true);
					buttonGoToEndGame.gameObject.SetActive(false);
					break;
				case ScoreOverviewType.EndGame:
					buttonContinueQuiz.gameObject.SetActive(false);
					buttonMainMenu.gameObject.SetActive(false);
					buttonNewGame.gameObject.SetActive(false);
					buttonSelectCategory.gameObject.SetActive(false);
					buttonGoToEndGame.gameObject.SetActive(true);
					break;
				case ScoreOverviewType.InGame:
				default:
					buttonContinueQuiz.gameObject.SetActive(true);
					buttonMainMenu.gameObject.SetActive(false);
					buttonNewGame.gameObject.SetActive(false);
					buttonSelectCategory.gameObject.SetActive(false);
					buttonGoToEndGame.gameObject.SetActive(false);
					break;
			}

			// Do slice-in animations.
			AnimationComp.AnimateIn(gameObject, false, iTween.EaseType.easeOutBack);
			// Slicing-in needs slicing-out first, else values on the position will mismatch. We delay the score filling.
			StartCoroutine(LetMetersFillUp(AnimationComp.AppearAnimDuration));	// Delay the 'fill up the meter' animation.
		}

		public override void Hide(bool forceHide = false)
		{
			///	Shutting up all of the sounds
			Audio.Singleton.SFX.StopAll();

			///	To cancel score filling if we are hiding the window already.
			foreach (Coroutine _fillingScoresCoroutine in _fillingScoresCoroutines)
			{
				StopCoroutine(_fillingScoresCoroutine);
			}
			_fillingScoresCoroutines.Clear();

			if (scoresAudioTrack != null)
			{
				scoresAudioTrack.Stop();
			}
			scoresAudioTrack = null;

			if (!shown && !forceHide) return;

			shown = false;
			App.UI.HUDMenu.scoreOverview = null;

			AnimationComp.AnimateOut(gameObject, false, iTween.EaseType.easeInBack);
			StartCoroutine(WaitForSomeTimeThenGetDestroyed(AnimationComp.DissappearAnimDuration));
		}

		#endregion


		#region BUTTON METHODS //**************************************************************
		/// <summary>
		/// Generic listener for the pressed button.
		/// </summary>
		public void OnTap_ContinueQuiz()
		{
			Audio.Singleton.SFX.Play("Audio/Button");

			Hide();
		}


		/// <summary>
		/// Generic listener for the pressed button.
		/// </summary>
		public void OnTap_GoToMainMenu()
		{
			Audio.Singleton.SFX.Play("Audio/Button");

			this._bMainMenu = true;
			Hide();
		}

		/// <summary>
		/// Generic listener for the pressed button.
		/// </summary>
		public void OnTap_NewGame()
		{
			Audio.Singleton.SFX.Play("Audio/Button");

			this._bNewGame = true;
			Hide();
		}

		/// <summary>
		/// Generic listener for the pressed button.
		/// </summary>
		public void OnTap_SelectCategory()
		{
			Audio.Singleton.SFX.Play("Audio/Button");

			this._bCategory = true;
			Hide();
		}

		/// <summary>
		/// Generic listener for the pressed button.
		/// </summary>
		public void OnTap_GoToEndGame()
		{
			Audio.Singleton.SFX.Play("Audio/Button");

			this._bEndGame = true;
			Hide();
		}
		#endregion

		#region COROUTINES //******************************************************************
		/// <summary>
		/// Gradually increments the meter instead of simply setting its scores value.
		/// </summary>
		/// <param name="delay"> Number of seconds to wait </param>
		/// <returns></returns>
		private IEnumerator LetMetersFillUp(float delay)
		{
			// Check if I have any outdated scoreMeters and delete them
			List<Player> metersToRemove = new List<Player>();
			foreach (KeyValuePair<Player, ScoreMeter> kvp in scoreMeters)
			{
				// If the player is not active anymore
				if (!App.PlayerMgr.players.Contains(kvp.Key))
				{
					metersToRemove.Add(kvp.Key);
				}
			}
			for (int i = metersToRemove.Count - 1; i >= 0; i--)
			{
				Destroy(scoreMeters[metersToRemove[i]].gameObject);
				scoreMeters.Remove(metersToRemove[i]);
			}

			// Create new scoremeters where needed.
			foreach (Player player in App.PlayerMgr.players)
			{
				if (!scoreMeters.ContainsKey(player))     // The player could actually already exist in the GUI
				{
					GameObject scoreMeterGameObject = (GameObject)Instantiate(blankMeterPrefab);
					scoreMeterGameObject.transform.localScale = Vector3.one;
					ScoreMeter scoreMeter = scoreMeterGameObject.GetComponent<ScoreMeter>();
					scoreMeter.Score = 0;
					scoreMeter.Color = player.indicator.playerColor;
					scoreMeter.playerIndicator.sprite = player.indicator.GetComponent<Image>().sprite;
					scoreMeter.fillImage.sprite = coloredMeterPrefabs[player.indicator.id-1];
					scoreMeter.transform.SetParent(transform.Find("LayoutGroup"));

					scoreMeters.Add(player, scoreMeter);
				}
			}

			// Animate each scoremeter in
			foreach (ScoreMeter scoreMeter in scoreMeters.Values)
			{
				scoreMeter.GetComponent<AnimationUtil>().AnimateIn(scoreMeter.gameObject, true, iTween.EaseType.easeOutBack, false, false, true);	// Force animation
			}

			// Wait for the animation to complete
			yield return new WaitForSeconds(AnimationComp.AppearAnimDuration);

			///	This is the safest way of doing it: I don't want animation coroutines to overlap
			if (shown)
			{
				///	There's a tricky bit of filling up the scores. If pretty much any score filler is playing a loop, any score ending now will stop that loop.
				///	That's why there's an 'alreadyPlayingSound' flag.
				bool alreadyPlayingSound = false;
				foreach (KeyValuePair<Player, ScoreMeter> kvPair in scoreMeters)
				{
					var player = kvPair.Key;
					var scoreMeter = kvPair.Value;

					///	A looping 'filling up' track.
					/// We pass it to the FillMeter coroutine, and the 'highscoring' one stops it.
					AudioTrack audioTrack = null;
					if (!alreadyPlayingSound && player.Score == App.PlayerMgr.HighestScore)
					{
						audioTrack = Audio.Singleton.SFX.Play("Audio/Score") as AudioTrack;
						audioTrack.Loop = true;

						scoresAudioTrack = audioTrack;
						alreadyPlayingSound = true;
					}

					/// The first coroutine which is a frame-by-frame score updater. It's very light on the main thread. The sounds aee also nicely handled internally.
					_fillingScoresCoroutines.Add(StartCoroutine(FillMeter(player, scoreMeter, audioTrack, (player.Score / App.TARGETSCORE * 5))));
				}
			}
		}

		/// <summary>
		///  Gradually fills up the scoremeter.
		/// </summary>
		/// <returns></returns>
		IEnumerator FillMeter(Jalvanor.Parakeet.Core.Data.Player player, ScoreMeter scoreMeter, AudioTrack track, float time)
		{
			for (float i = 0; i < time; i += Time.deltaTime)
			{
				scoreMeter.Score = (int)(player.Score * (i / time));
				yield return null;
			}
			scoreMeter.Score = (int)player.Score;

			///	If the scores is still playing, stopping it
			if (track != null)
			{
				track.Stop();
			};
			track = null;

			///	A sound of the fully filled up scoremeter
			if (player.Score >= App.TARGETSCORE)
			{
				Audio.Singleton.SFX.Play("Audio/Scores_Stop");
			}
			///	In case someone would stop right on 0 (not everyone answered)
			else if (player.Score>0)
			{
				///	Same as in several lines above.
				Audio.Singleton.SFX.Play("Audio/Scores_Stop");
			}
		}

		/// <summary>
		/// Waits the given number of seconds until the object is deleted.
		/// </summary>
		/// <returns>The for some time then.</returns>
		/// <param name="seconds">Seconds.</param>
		private IEnumerator WaitForSomeTimeThenGetDestroyed(float seconds)
		{
			yield return new WaitForSeconds(seconds);

			iTween.Stop(this.gameObject, true);
			App.UI.ScreenFactory.DestroyScreen(this);

			// Shouldn't be here, but since we are destroying it anyway, let's destroy this screen first.
			if (this._bCategory)
			{
				// Dealing with a new category.
				App.Singleton.chosenCategory = -1;
				App.UI.ScreenFactory.CreateScreen(ScreenType.ChooseCategory).Show();
			}
			else if (this._bMainMenu)
			{
				App.UI.ScreenFactory.CreateScreen(ScreenType.MainMenu).Show();
			}
			else if (this._bNewGame)
			{
				App.UI.ScreenFactory.CreateScreen(ScreenType.PlayerSelect).Show();
			}
			else if (this._bEndGame)
			{
				App.UI.ScreenFactory.CreateScreen(ScreenType.EndGame).Show();
			}
		}
		#endregion
	}

}
