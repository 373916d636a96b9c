using System.Collections;
using System.Collections.Generic;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Utils;
using Jalvanor.Thylacine.Commons.Util;
using UnityEngine;
using UnityEngine.UI;

namespace Jalvanor.Parakeet.UI.HUD
{

	[RequireComponent(typeof(AnimationUtil))]
	public class PlayerScoreSmall : IUIElement
	{

		// the prefab of the playerscore that should be instantiated.
		public GameObject prefabPlayerScore;

		// reference to the horizontal layout group.
		private HorizontalLayoutGroup layoutGroup;

		// a list of used playerscores so mean easing can be done in a loop.
		private List<PlayerScoreUtil> _playerScores = new List<PlayerScoreUtil>();

		// the reset still to come after the last hide.
		private Coroutine _resetRoutine;

		/// <summary>
		/// Instantiate a score for each chosen player and parent it onto the horizontal list.
		/// </summary>
		/// <param name="force">Use force to reshow it form scratch if it is already active.</param>
		public override void Show(bool force = false)
		{

			// exit if already active
			if (shown && !force) return;
			shown = true;

			// a reset still to come would destroy the new scores: reset now instead.
			if (_resetRoutine != null)
			{
				StopCoroutine(_resetRoutine);
				_resetRoutine = null;
				for (var index = transform.childCount - 1; index >= 0; index--)
					Destroy(transform.GetChild(index).gameObject);
			}

			layoutGroup.enabled = false;
			
			_playerScores.Clear();
			
			foreach (var player in App.PlayerMgr.chosenPlayers.Values)
			{

				// instantiate the prefab and set it to the parent
				var score = Instantiate(prefabPlayerScore);
				score.transform.SetParent(transform);
				
				var playerScore = score.GetComponent<PlayerScoreUtil>();
				if (playerScore != null)
				{
					playerScore.player = player;
					playerScore.Show();
				}
				
				_playerScores.Add(playerScore);
				
				// set local scale to 1,1,1 to prevent prefab mess
				score.transform.localScale = Vector3.one;

			}
			
			layoutGroup.enabled = true;

			// after a frame, disable the layout and animate
			StartCoroutine(DisableLayoutAfterFrameAndAnimate());
			
		}

		/// <summary>
		/// Hide the player scores and destroy them in their animations-hide-time.
		/// </summary>
		/// <param name="force">Use force to make sure the animation starts from scratch if it's already beging shown.</param>
		public override void Hide(bool force = false)
		{

			// exit if it's already hidding
			if (!shown && !force) return;
			shown = false;

			// hide them all
			for (var index = 0; index < transform.childCount; index++)
			{
				var child = transform.GetChild(index);
				child.gameObject.MoveTo(new Vector3(child.localPosition.x, animationComp.OffscreenPositions[0].y, child.localPosition.z))
					.EaseType(iTween.EaseType.easeInBack).Delay(index * animationComp._delay / 2.0f).Time(animationComp._animationDuration / 2.0f).IsLocal().Execute();
				child.gameObject.RotateTo(animationComp.OffscreenRotations[0].eulerAngles)
					.EaseType(iTween.EaseType.easeInBack).Delay(index * animationComp._delay / 2.0f).Time(animationComp._animationDuration / 2.0f).IsLocal().Execute();
				child.gameObject.ScaleTo(animationComp.OffscreenScales[0])
					.EaseType(iTween.EaseType.easeInBack).Delay(index * animationComp._delay / 2.0f).Time(animationComp._animationDuration / 2.0f).IsLocal().Execute();
			}

			// destroy all objects after some hide-time
			_resetRoutine = StartCoroutine(WaitForSomeTimeAndReset(AnimationComp._animationDuration + transform.childCount * AnimationComp._delay));

		}

		private IEnumerator DisableLayoutAfterFrameAndAnimate()
		{
			
			yield return new WaitForEndOfFrame();
			
			layoutGroup.enabled = false;
			AnimationComp.AnimateToParentY(gameObject, iTween.EaseType.easeOutBack, true, true, true);
			
			yield return new WaitForSeconds(AnimationComp._animationDuration + 0.5f);
			
			layoutGroup.enabled = true;	
			
		}

		/// <summary>
		/// Stops the animations of the parent and destroys the childs.
		/// </summary>
		/// <param name="seconds">Amount of seconds to wait.</param>
		private IEnumerator WaitForSomeTimeAndReset(float seconds)
		{
			yield return new WaitForSeconds(seconds);

			// cancel animations if any
			iTween.Stop(gameObject, true);

			// destroy all players because we want a complete reset
			for (var index = transform.childCount - 1; index >= 0; index--)
				Destroy(transform.GetChild(index).gameObject);
		}

		public void ShowNextStepMultipleAnswer(int step)
		{
			foreach(PlayerScoreUtil score in _playerScores)
			{
				switch (step)
				{
				case 0:
					if(App.Flow.Question.question.questionType == QuestionType.ChallengePlayer)
					{
						if(App.PlayerMgr.challengedPlayer == score.player)
						{
							score.SetDisplay(PlayerScoreUtil.DisplayComponent.ANSWER);
						}
						else
						{
							score.SetDisplay(PlayerScoreUtil.DisplayComponent.NONE);
						}
					}
					else
					{
						score.SetDisplay(PlayerScoreUtil.DisplayComponent.ANSWER);
					}
					break;
				case 1:
					if(App.Flow.Question.question.questionType == QuestionType.ChallengePlayer)
					{
						if((App.PlayerMgr.challengedPlayer == score.player && App.PlayerMgr.challengedPlayer.IsRight) ||
							(App.PlayerMgr.challengedPlayer != score.player && !App.PlayerMgr.challengedPlayer.IsRight))
						{
							score.player.IsRight = true;
							score.SetDisplay(PlayerScoreUtil.DisplayComponent.STARS);
						}
						else if(App.PlayerMgr.challengedPlayer == score.player)
						{
							score.SetDisplay(PlayerScoreUtil.DisplayComponent.ANSWER);
						}
						else
						{
							score.SetDisplay(PlayerScoreUtil.DisplayComponent.POINTS);
						}
					}
					else
					{
						score.SetDisplay(PlayerScoreUtil.DisplayComponent.ANSWER | PlayerScoreUtil.DisplayComponent.POINTS);
					}
					break;
				case 2:
					score.SetDisplay(PlayerScoreUtil.DisplayComponent.POINTS);
					break;
				case 3:
					score.SetDisplay(PlayerScoreUtil.DisplayComponent.NONE);
					break;
				}
			}
		}

		public void ShowNextStepRightOrWrong(int step)
		{
			foreach(PlayerScoreUtil score in _playerScores)
			{
				switch (step)
				{
				case 2:
					score.SetDisplay(PlayerScoreUtil.DisplayComponent.NONE);
					break;
				default:
					score.SetDisplay(PlayerScoreUtil.DisplayComponent.POINTS);
					break;
				}
			}
		}

		protected void OnEnable()
		{
			layoutGroup = GetComponent<HorizontalLayoutGroup>();
		}

	}	
}
