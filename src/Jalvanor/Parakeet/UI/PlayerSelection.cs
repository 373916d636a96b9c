//
// Player Selection screen class
//

using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using Jalvanor.Parakeet.Core;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Flow;
using Jalvanor.Thylacine.Commons.Managers;
using Jalvanor.Parakeet.UI.HUD;

namespace Jalvanor.Parakeet.UI
{
	public class PlayerSelection : ScreenRenderer
	{
		#region Properties

		//Button for deleting a player
		public Button buttonDeletePlayer;

		//Button for starting the game
		public Button buttonStartGame;

		//Button for going back from create/edit player states
		public Button buttonBack;

		//Stores the current active player indicator
		private PlayerSelection_Indicator activePlayerIndicator;
		
		//This value is used to keep incrementing the position of every circle indicator
		public float counter = 1;

		//List with all indicators
		public List<PlayerSelection_Indicator> allIndicators = new List<PlayerSelection_Indicator>();

		//Pulse strength
		public Vector2 pulseStrength = new Vector2(20, 20);
		
		//Move position
		public Vector3 gotoPosition = new Vector3();
		
		//Reset position
		public Vector3 originalPosition = new Vector3();

		#endregion

		#region Getters/Setters

		/// <summary>
		/// Gets the active player indicator.
		/// </summary>
		/// <value>The active player indicator.</value>
		public PlayerSelection_Indicator ActivePlayerIndicator
		{
			get { return activePlayerIndicator; }
			set { activePlayerIndicator = value; }
		}

		#endregion

		#region Overrides

		protected void OnDisable()
		{
		}

		/// <summary>
		/// Called on script loading, before Start()
		/// </summary>
		protected override void Awake()
		{
			//Adjust controllers in the background
			BackGroundControl bg = GameObject.FindObjectOfType<BackGroundControl>();
			if (bg != null)
			{
				bg.StopTheParty();
			}
			
			//Initial setup of player indicators
			if (allIndicators.Count == 0)
			{
				Debug.LogError("PlayerSelection::Awake(): No indicators were found! Cannot continue like this!");
				return;
			}

			for (int i = 0; i < allIndicators.Count; i++)
			{
				allIndicators[i].id = i;
			}
			
			//Initial setup
			if (buttonDeletePlayer == null)
			{
				Debug.LogError("PlayerSelection::Awake(): Parameter 'buttonDeletePlayer' was not set! Using default...");
				buttonDeletePlayer = transform.FindChild("Button_DeletePlayer").GetComponent<Button>();
			}
			
				
			//Initial setup		
			if (buttonStartGame == null)
			{
				Debug.LogError("PlayerSelection::Awake(): Parameter 'buttonStartGame' was not set! Using default...");
				buttonStartGame = transform.FindChild("Button_StartGame").GetComponent<Button>();
			}

			//Initial setup
			if (buttonBack == null)
			{
				Debug.LogError("PlayerSelection::Awake(): Parameter 'buttonBack' was not set! Using default...");
				buttonBack = transform.FindChild("Button_Back").GetComponent<Button>();
			}

			base.Awake();
		}

		#endregion

		/// <summary>
		/// Pass in the values to set the visibility of buttons
		/// </summary>
		public void SetButtonVisibility(bool delete, bool back)
		{
			buttonDeletePlayer.gameObject.SetActive(delete);
			buttonBack.gameObject.SetActive(back);

			CheckStartGameButton();
		}

		//Check to see wether or not to display the start button
		public void CheckStartGameButton()
		{
			if (ActivePlayerIndicator != null){
				buttonStartGame.gameObject.SetActive(false);
			}else{
				buttonStartGame.gameObject.SetActive(App.PlayerMgr.players.Count >= 2);
			}
		}

		/// <summary>
		/// Disables the interactions of all indicators.
		/// </summary>
		/// <param name="exception">Exception.</param>
		public void DisableAllIndicators(PlayerSelection_Indicator exception = null)
		{
			foreach (var t in allIndicators)
				t.Interactable = t == exception;
		}

		/// <summary>
		/// Enables the interactions of all indicators.
		/// </summary>
		/// <param name="exception">Exception.</param>
		public void EnableAllIndicators(PlayerSelection_Indicator exception = null)
		{
			foreach (var t in allIndicators)
				t.Interactable = t != exception;
		}

		#region ScreenRenderer Methods

		/// <summary>
		/// How to populate the UI with initial data
		/// </summary>
		/// <param name="question"> a reference to the question that must be used to populate UI</param>
		public override void LoadData(QuestionFlow question)
		{
		}

		/// <summary>
		/// Called when screen gets activated for display in game
		/// </summary>
		public override void Show(bool force = false)
		{
			shown = true;

			App.UI.HideOthers(this);

			App.UI.HUDMenu.RequestShow();
			
			AnimationComp.AnimateIn(gameObject);

			iTween.Stop(buttonDeletePlayer.gameObject);
			buttonDeletePlayer.gameObject.SetActive(false);
			iTween.Stop(buttonStartGame.gameObject);
			buttonStartGame.gameObject.SetActive(false);
			iTween.Stop(buttonBack.gameObject);
			buttonBack.gameObject.SetActive(false);

			foreach(var indicator in allIndicators)
				indicator.Clear();

			CheckStartGameButton();
		}

		/// <summary>
		/// Called when screen gets removed from display
		/// </summary>
		public override void Hide(bool force = false)
		{
			if (!shown && !force)
				return;
			shown = false;
			
			AnimationComp.AnimateOut(gameObject);

			StartCoroutine(ContinueAndDestroy(AnimationComp.DissappearAnimDuration));
		}

		#endregion

		#region Button Callbacks

		/// <summary>
		/// Callback for when pressing the button delete player
		/// </summary>
		public void OnTap_ButtonDeletePlayer()
		{
			Audio.Singleton.SFX.Play("Audio/Button");

			if (ActivePlayerIndicator != null)
				ActivePlayerIndicator.OnDeleteTapped();

			CheckStartGameButton();
		}

		/// <summary>
		/// Callback for when pressing the button start game
		/// </summary>
		public void OnTap_StartGame()
		{
			StartCoroutine(StartGameRoutine());
		}

		private IEnumerator StartGameRoutine()
		{
			Audio.Singleton.SFX.Play("Audio/Button");
			
			buttonStartGame.interactable = false;		
			var clip = AudioClipsUtil.Instance.PlayClip(AudioClipsUtil.SoundType.StartGame, true);
			yield return new WaitForSeconds(clip.length);
			
			//First animate things out
			AnimationComp.AnimateOut(gameObject);
			
			buttonStartGame.gameObject.SetActive(false);
			
			yield return new WaitForSeconds(AnimationComp._animationDuration);
			
			buttonStartGame.interactable = true;
			
			App.PlayerMgr.ResetPlayerScores();
			
			//Reset the CHANGECATSCORE
			//This helps adjustment in synchronization between the multiplayer
			//Check App.Singleton:: ForceClearCategorySelection
			App.CHANGECATSCORE = App.DEFAULTCHANGECATSCORE;
			
			//Tell the background controller 
			BackGroundControl bg = GameObject.FindObjectOfType<BackGroundControl>();
			Audio.Singleton.Music.Play("Audio/Quiz_Background", true);
			if (bg != null)
			{
				bg.StartTheParty();
				yield return new WaitForSeconds(bg.AnimationDuration);
			}
			
			Hide();
		}


		/// <summary>
		/// Callback for when pressing the button go back
		/// </summary>
		public void OnTap_Back()
		{
			Audio.Singleton.SFX.Play("Audio/Button");

			if (ActivePlayerIndicator != null)
				ActivePlayerIndicator.OnHideTapped();
		}

		/// <summary>
		/// Wait for delay before selecting this player name.
		/// </summary>
		private IEnumerator EnableDelayed(InputField field, float delay)
		{
			field.text = string.Format(LanguageManager.Singleton.GetValue("playerselection.defaultplayername"), App.PlayerMgr.players.Count + 1);
			yield return new WaitForSeconds(delay);
			field.Select();
		}

		/// <summary>
		/// Handles delete button taps.
		/// </summary>
		public void HandleTap_Delete()
		{
			if(ActivePlayerIndicator != null)
				ActivePlayerIndicator.OnDeleteTapped();
		}

		/// <summary>
		/// Checks if there is player with given name.
		/// </summary>
		/// <returns><c>true</c>, if give player name exists, <c>false</c> otherwise.</returns>
		private bool DoesNameExist(PlayerSelection_Indicator sender, string playerName, bool showPopup = true)
		{
			//Handle nulls
			if (string.IsNullOrEmpty(playerName))
			{
				App.UI.DisplayPopup("playerselection.error.missingName.title", "playerselection.error.missingName.description", null, null, "Ok");
				return true;
			}

			//Handle errors
			Player found = null;
			try
			{
				found = App.PlayerMgr.players.Find(player => player.id == playerName);
			}
			catch (System.Exception)
			{

			}

			//Handle existing name
			if(found != null && found != sender.assignedPlayer && showPopup)
			{
				string msg = LanguageManager.Singleton.GetValue("playerselection.error.samename.description");
				string completeMsg = string.Format(msg, playerName); 
				App.UI.DisplayPopup("playerselection.error.samename.title", completeMsg, null, null, "Ok");
			}


			//Return result
			return found != null && found != sender.assignedPlayer;
		}

		/// <summary>
		/// Moves the clicked indicator to new position and disables all the others.
		/// </summary> 
		private void Move(PlayerSelection_Indicator indicator, Vector3 newPosition)
		{


			StartCoroutine(DisableIndicator(indicator, AnimationComp.AppearAnimDuration));
		}
	
		/// <summary>
		/// Resets position of clicked indictor and enables all others.
		/// </summary> 
		private void ResetPosition(PlayerSelection_Indicator indicator)
		{


			StartCoroutine(DisableIndicator(indicator, AnimationComp.DissappearAnimDuration));
		}

		/// <summary>
		/// Sets the active state of other indicators.
		/// Also makes sure that there is none active.
		/// </summary>
		private void SetOthersActive(PlayerSelection_Indicator currentIndicator, bool active)
		{
			//Make shure that all are not active
			if(active)
			{
				activePlayerIndicator = null;
			}

			//Set state to others
			foreach(var indicator in allIndicators)
			{
				if (indicator != currentIndicator )
					indicator.gameObject.SetActive(active);
			}
		}


		/// <summary>
		/// Gives others time to do the animation.
		/// </summary>
		private IEnumerator DisableIndicator(PlayerSelection_Indicator indicator, float delay)
		{
			indicator.GetComponent<Button>().interactable = false;
			yield return new WaitForSeconds(delay);
			indicator.GetComponent<Button>().interactable = true;
		}

		/// <summary>
		/// Continues and destroys screen.
		/// </summary>
		private IEnumerator ContinueAndDestroy(float seconds)
		{	
			yield return new WaitForSeconds(seconds);

			//Disable other HUD indicators
			Transform indicators = GameObject.FindObjectOfType<NewPlayerIndicators>().transform;
			foreach (Transform child in indicators)
				child.gameObject.SetActive(false);
			
			App.UI.ScreenFactory.DestroyScreen(this);
			App.Singleton.chosenCategory = -1;
			App.UI.ScreenFactory.CreateScreen(ScreenType.ChooseCategory).Show();

			App.PlayerMgr.InitializePlayerDoQuestionPercentages();

			iTween.Stop(gameObject);
		}

		#endregion
	}
}
