/*
 * Drives one player slot on the player-selection screen, where a null assignedPlayer means the
 * slot is empty. Tapping the icon slides the slot to the shared gotoPosition and fills in a
 * default name. After the move it gives focus to the name field. Finishing the edit adds or
 * renames the player through App.PlayerMgr, then slides the slot back to localStartPos. Only one
 * slot is open at a time: each slot claims or releases PlayerSelection.ActivePlayerIndicator and
 * disables or re-enables its sibling slots. Empty slots show a prompt text and pulse.
 */
using System;
using Jalvanor.Parakeet.Core.Data;
using UnityEngine;
using UnityEngine.UI;
using Jalvanor.Thylacine.Commons.Managers;
using Jalvanor.Thylacine.Commons.Util;

namespace Jalvanor.Parakeet.UI
{
    public class PlayerSelection_Indicator : MonoBehaviour
    {
        public int id;
        public Player assignedPlayer;

        public Button IconButton;
        public InputField Label;

        [SerializeField]
        private Vector3 localStartPos;
        
        /// <summary>
        /// Found in OnEnable with FindObjectOfType, so a PlayerSelection must exist in the scene
        /// before this object is enabled; every other method relies on it.
        /// </summary>
        private PlayerSelection playerSelection;

        void OnEnable()
        {
            playerSelection = FindObjectOfType<PlayerSelection>();

			// Needs playerSelection resolved first, because it can restart the pulse and reads
			// IsSet.
			CheckIfDeselected();

            IconButton.interactable = true;
            Label.interactable = false;
        }

        /// <summary>
        /// True once ApplyPlayer has created or kept a player; OnDeleteTapped and Clear set it back
        /// to false.
        /// </summary>
        public bool IsSet
        {
            get { return assignedPlayer != null; }
        }

        /// <summary>
        /// The getter and setter touch different things: the getter reads IconButton.interactable,
        /// while the setter activates or deactivates the whole GameObject.
        /// </summary>
        public bool Interactable
        {
            set
            {
                if (value)
                {
                    EnableInteraction();
                }
                else
                {
                    DisableInteraction();
                }
            }
            get { return IconButton.interactable; }
        }

        public bool IsSelected
        {
            get { return playerSelection.ActivePlayerIndicator == this && playerSelection.ActivePlayerIndicator != null; }
            // Claims the shared slot only when it is free, and releases it only when this
            // indicator holds it, so one indicator cannot clear another's selection.
            private set
            {
                if (value)
                {
                    if (playerSelection.ActivePlayerIndicator == null)
                    {
                        playerSelection.ActivePlayerIndicator = this;
                    }
                }
                else
                {
                    if (playerSelection.ActivePlayerIndicator == this)
                    {
                        playerSelection.ActivePlayerIndicator = null;
                    }
                }
            }
        }

        public void EnableInteraction()
        {
            gameObject.SetActive(true);
        }

        public void DisableInteraction()
        {
            gameObject.SetActive(false);
        }

        public void OnHideTapped()
        {
            ApplyPlayer();
        }

        public void OnDeleteTapped()
        {
            // After this, ApplyPlayer's Contains check fails for the null player, so the next
            // confirmed name adds a fresh player instead of renaming.
            App.PlayerMgr.RemovePlayer(assignedPlayer);
            assignedPlayer = null;
            Label.text = string.Empty;
            Hide();
        }

        public void OnIconTapped()
        {
            Audio.Singleton.SFX.Play("Audio/Button");

			// A second tap on an already open slot confirms the current label instead of reopening
			// it.
			if (IsSelected)
            {
                ApplyPlayer();
                return;
            }

            Show();
        }

        public void OnLabelFinished()
        {
            // An unchanged name skips ApplyPlayer and its name check, and just closes after 0.3 s.
            if (assignedPlayer == null || assignedPlayer.id != Label.text)
            {
                ApplyPlayer();
            }
            else
            {
                Invoke("Hide", 0.3f);
            }

            Label.interactable = false;
            // Invoke calls methods by their string name, so renaming EnableIconDelayed, Hide or
            // FocusLabel silently stops these delayed calls.
            Invoke("EnableIconDelayed", 0.5f);
        }

        private void EnableIconDelayed()
        {
            IconButton.interactable = true;
        }
        

        public void Clear()
        {
            assignedPlayer = null;
            Label.text = "Kies";
        }

        void ApplyPlayer()
        {
            // When ContainsName reports true, nothing is applied and the slot stays open.
            // FocusLabel is passed as both callbacks, with the int overload used where the
            // callback takes an int.
            if (App.PlayerMgr.ContainsName(this, Label.text, true, FocusLabel, FocusLabel))
                return;

            // An existing player is renamed in place and keeps its data; otherwise a new player is
            // added under this slot's id.
            if (App.PlayerMgr.players.Contains(assignedPlayer))
            {
                assignedPlayer.id = Label.text;
            }
            else
            {
                assignedPlayer = App.PlayerMgr.AddPlayer(Label.text, id);
            }

            Hide();
        }

        private void FocusLabel(int i)
        {
            FocusLabel();
        }

        private void FocusLabel()
        {
            IconButton.interactable = false;
            Label.interactable = true;
            Label.Select();

            // Re-shows the shared buttons only now that the label is editable, using IsSet to
            // decide which variant appears.
            playerSelection.SetButtonVisibility(IsSet, true);
        }



        void Show()
        {
            // Stops the idle pulse and any earlier move so they do not fight the slide.
            gameObject.StopTweens();
            var time = 0.6f;

            gameObject.MoveTo(playerSelection.gotoPosition).IsLocal(true).Time(time).Execute();

            if (!IsSet)
            {
                // The default name numbers the next player, e.g. with 2 players already added the
                // format gets 3.
                Label.text = string.Format(LanguageManager.Singleton.GetValue("playerselection.defaultplayername"), App.PlayerMgr.players.Count + 1);
            }

            IsSelected = true;
            playerSelection.SetButtonVisibility(false, false);
            playerSelection.DisableAllIndicators(this);

		    // Focus waits until the 0.6 s move has finished, plus 0.1 s.
		    Invoke("FocusLabel", time + 0.1f);
        }

        void Hide()
        {
            gameObject.MoveTo(localStartPos).IsLocal(true).Time(0.3f).Execute();

            IsSelected = false;

            playerSelection.SetButtonVisibility(false, false);
            playerSelection.CheckStartGameButton();

            if (playerSelection.ActivePlayerIndicator == this)
            {
                playerSelection.ActivePlayerIndicator = null;
            }

            playerSelection.EnableAllIndicators();

            // If the slot is still empty, the prompt text and pulse return.
            CheckIfDeselected();
        }

        void CheckIfDeselected()
        {
            if (!IsSet)
            {
                Label.text = LanguageManager.Singleton.GetValue("playerselection.select");
                Pulse();
            }
            else
            {
                transform.localScale = Vector3.one;
            }
        }

        void Pulse()
        {
            // Returns early if a ScaleTo tween is already running, so repeated Hide/OnEnable calls
            // do not stack pulses.
            foreach (var tween in gameObject.tweeners().tweeners)
            {
                if (tween.type == iTweener.TweenType.ScaleTo)
                    return;
            }

            // Loops back and forth between the current scale and 0.9 over 2 s until StopTweens is
            // called.
            gameObject.ScaleTo(Vector3.one * 0.9f).Looptype(iTween.LoopType.pingPong).Time(2f).Execute();
        }
    }
}
