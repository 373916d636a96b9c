/*
 * Runs the answer panel shown during a question, where players answer either by tapping buttons or
 * by holding a card that the TouchCodeProcessor tracks, depending on the app's card setting. Show
 * picks the input mode through ButtonsOrCards and animates the panel in. Hide slides each child
 * offscreen, stops card tracking and later stops the leftover tweens.
 */
using System.Collections;
using System.Collections.Generic;
using Jalvanor.Parakeet.Core;
using Jalvanor.Parakeet.iCards.TouchCode;
using Jalvanor.Parakeet.Utils;
using Jalvanor.Thylacine.Commons.Managers;
using Jalvanor.Thylacine.Commons.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Jalvanor.Parakeet.UI.HUD
{
	/// <summary>
	/// RequireComponent keeps both components on the object, so the GetComponent fallback in Start
	/// and the AnimationComp lookup find them.
	/// </summary>
	[RequireComponent(typeof(TouchCodeProcessor))]
	[RequireComponent(typeof(AnimationUtil))]
	public class TouchcodePanel : IUIElement
	{

		public Image placeCard;
		public TouchCodeProcessor processor;

		public List<Button> answerButtons = new List<Button>();

		void Awake()
		{
			if (placeCard == null)
			{
				Debug.LogError("TouchCodePanel::Awake(): Parameter 'placeCard' was not set! Using default...");
				// The fallback walks the child path Card_Background/Icon_HoldCardHere, so renaming
				// either child breaks this lookup.
				placeCard = transform.FindChild("Card_Background").FindChild("Icon_HoldCardHere").GetComponent<Image>();
			}
			
		}

		void Start()
		{
			if (processor == null)
			{
				processor = gameObject.GetComponent<TouchCodeProcessor>();
			}
		}

		public override void Show(bool force = false)
		{
			shown = true;
			ButtonsOrCards();
			AnimationComp.AnimateIn(gameObject, false, iTween.EaseType.easeOutBack);

			
			if (DebugUtil.debug)
			{
				Debugging.DebugMenu.bShowTouch = true;
			}
		}

		public override void Hide(bool force = false)
		{
			if (!shown && !force) return;
			shown = false;

			// Tween children in sequence.
			for(int i=0; i<transform.childCount; i++)
			{
				// Child i takes offscreen entry i+1, so OffscreenPositions must hold at least
				// childCount+1 entries.
				transform.GetChild(i).gameObject.MoveTo(AnimationComp.OffscreenPositions[i + 1])
					.Time(AnimationComp._animationDuration)
					.EaseType(iTween.EaseType.easeInBack)
					.IsLocal(true)
					.Execute();
			}

			processor.StopCodeTracking();

			if (DebugUtil.debug)
			{
				Debugging.DebugMenu.bShowTouch = false;
			}

			// For example, a duration of 0.5 with 3 children gives 0.5 + 1.8 = 2.3 seconds before
			// StopTweens runs.
			StartCoroutine(StopTweens(AnimationComp._animationDuration + transform.childCount * 0.6f));
		}

		public void OnTap_AnswerButton(Button sender)
		{
			Audio.Singleton.SFX.Play("Audio/Button");

			// The tapped button's position in answerButtons picks the answer at the same index, so
			// the list order must match the order of the answers.
			App.PlayerMgr.PlayerAnswered(App.Flow.Question.question.answers[answerButtons.FindIndex(button => button == sender)]);
		}

		IEnumerator StopTweens(float seconds)
		{
			yield return new WaitForSeconds(seconds);

			for (int i = 0; i < transform.childCount; i++)
			{
				iTween.Stop(transform.GetChild(i).gameObject);
			}
		}

		public void ButtonsOrCards()
		{
			if (App.Singleton.bUsingCards)
			{
				foreach (Button button in answerButtons)
				{
					button.gameObject.SetActive(false);
				}
				placeCard.gameObject.SetActive(true);
				processor.StartCodeTracking();
			}
			else
			{
				foreach (Button button in answerButtons)
				{
					button.gameObject.SetActive(true);
				}
				placeCard.gameObject.SetActive(false);
				processor.StopCodeTracking();
			}
		}
	}
}
