/*
 * Drives the HUD row of player indicators, each a child transform carrying a PlayerIndicator. Show
 * parks every child at its offscreen pose, lines up the chosen players' indicators left to right
 * and slides them in with staggered delays, possibly activating the current player once. Hide
 * slides them out and later resets and deactivates every child. ActivatingPlayer shifts the row
 * sideways around the indicator being activated. The used/unused lists, filled in Start, let a
 * player cycle through free indicators with NextIndicator and PreviousIndicator.
 */
using System.Collections;
using System.Collections.Generic;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Utils;
using Jalvanor.Thylacine.Commons.Util;
using UnityEngine;

namespace Jalvanor.Parakeet.UI.HUD
{
	[RequireComponent(typeof(AnimationUtil))]
	public class PlayerIndicators : IUIElement
	{

		public float bigWidth = 256;
		public float smallWidth = 128;

		public IndicatorComparer indicatorComparer = new IndicatorComparer();

		/// <summary>
		/// allIndicators is the pool copied into unusedIndicators at Start; UseIndicator and
		/// UnuseIndicator then move an indicator between the other two lists and keep both sorted
		/// by indicatorComparer.
		/// </summary>
		public List<PlayerIndicator> allIndicators = new List<PlayerIndicator>();
		public List<PlayerIndicator> usedIndicators = new List<PlayerIndicator>();
		public List<PlayerIndicator> unusedIndicators = new List<PlayerIndicator>();

		/// <summary>
		/// Set when ShowPlayer triggers an activation and cleared by DisableIconsAfterSomeTime, so
		/// Show activates the current player at most once per show/hide cycle.
		/// </summary>
		protected bool _bFirstPlayerActivated;

		protected float _screenCenterX;

		private void Awake()
		{
		}

		private void Start()
		{
			_screenCenterX = Screen.width / 2.0f;
			// Every indicator starts out free; nothing is moved to usedIndicators until
			// UseIndicator is called.
			foreach (PlayerIndicator indicator in allIndicators)
				unusedIndicators.Add(indicator);
		}

		public override void Show(bool force = false)
		{
			// Without force, a second Show while already shown does nothing; with force the whole
			// row is reset and animated again.
			if (shown && !force) return;
			shown = true;

			// set once to the offscreen positions.
			for (int i = 0; i < transform.childCount; i++)
			{
				var child = transform.GetChild(i);
				// Child i reads entry i + 1 of the AnimationComp pose arrays; the same one-slot
				// offset is applied wherever a key or index selects a pose below.
				child.localPosition = AnimationComp.OffscreenPositions[i + 1];
				child.localRotation = AnimationComp.OffscreenRotations[i + 1];
				child.localScale = AnimationComp.OffscreenScales[i + 1];
			}
			
			int numberOfPlayers = App.PlayerMgr.chosenPlayers.Count;

			// move each player
			var startX = 0.0f;
			var index = 0;
			foreach (var chosenPlayer in App.PlayerMgr.chosenPlayers)
			{
				var key = chosenPlayer.Key;
				var player = chosenPlayer.Value;
				// The child at the player's key is only a fallback; the loop below replaces it
				// with the child whose indicator id matches the player's indicator, the last match
				// winning.
				var child = transform.GetChild(key);

				foreach(Transform indi in transform)
				{
					if(indi.GetComponent<PlayerIndicator>().id == player.indicator.id)
						child = indi;
				}

				// move the player to the right of previous player
				child.localPosition = new Vector3(startX, AnimationComp.OffscreenPositions[key + 1].y, AnimationComp.OffscreenPositions[key + 1].z);
				// Children are packed edge to edge: each one starts at the summed RectTransform
				// widths of those placed before it in chosenPlayers order, keeping the offscreen Y
				// and Z of the key's slot.
				startX += child.GetComponent<RectTransform>().sizeDelta.x;

				// With _delay 0.2, _animationDuration 1 and three players, slide-in delays are 0,
				// 0.2 and 0.4, and activation waits 1 + 2 × 0.2 × 3 = 2.2 s; only the child
				// matching CurrentPlayer's indicator is activated, and only if no activation
				// happened yet.
				ShowPlayer(player, index * AnimationComp._delay, AnimationComp._animationDuration + 2 * AnimationComp._delay * numberOfPlayers, !_bFirstPlayerActivated && App.PlayerMgr.CurrentPlayer.indicator.id == child.GetComponent<PlayerIndicator>().id);
				index++;
			}
		}

		public override void Hide(bool force = false)
		{
			if (!shown && !force) return;
			shown = false;

			int index = 0;
			foreach (var chosenPlayer in App.PlayerMgr.chosenPlayers)
			{
				var player = chosenPlayer.Value;
				HidePlayer(player, index * AnimationComp._delay);
				index++;
			}

			// The reset waits half the animation plus one _delay per child after the first,
			// matching the halved delays and durations HidePlayer uses.
			StartCoroutine(DisableIconsAfterSomeTime(AnimationComp._animationDuration / 2.0f + AnimationComp._delay * (transform.childCount - 1)));
		}

		public void HidePlayer(int playerIndex, float delay = 0.0f)
		{

			Transform child = transform.GetChild(playerIndex);

			// animate this player offscreen
			Vector3 offscreenPositionY = child.localPosition.y(AnimationComp.OffscreenPositions[playerIndex + 1].y);
			// Only Y changes; delay and duration are halved and easeInBack is used, so hiding runs
			// twice as fast as ShowPlayer.
			child.gameObject.MoveTo(offscreenPositionY)
				.Delay(delay / 2.0f)
				.Time(AnimationComp._animationDuration / 2.0f)
				.EaseType(iTween.EaseType.easeInBack)
				.IsLocal()
				.Execute();

		}

		public void HidePlayer(Player player, float delay = 0.0f)
		{

			// If no child matches the player's indicator id, child stays null and the MoveTo call
			// below throws.
			Transform child = null;
			foreach(Transform indi in transform)
			{
				if(indi.GetComponent<PlayerIndicator>().id == player.indicator.id)
					child = indi;
			}

			int index = 0;
			foreach (var chosenPlayer in App.PlayerMgr.chosenPlayers)
			{
				// The player's key in chosenPlayers picks the offscreen Y; a player not found
				// there uses key 0.
				if(chosenPlayer.Value.id == player.id)
					index = chosenPlayer.Key;
			}

			// animate this player offscreen
			Vector3 offscreenPositionY = child.localPosition.y(AnimationComp.OffscreenPositions[index + 1].y);
			child.gameObject.MoveTo(offscreenPositionY)
				.Delay(delay / 2.0f)
				.Time(AnimationComp._animationDuration / 2.0f)
				.EaseType(iTween.EaseType.easeInBack)
				.IsLocal()
				.Execute();

		}

		public void ShowPlayer(int playerIndex, float delay = 0.0f, float activationDelay = 0.0f, bool activate = false)
		{
			Transform child = transform.GetChild(playerIndex);
			child.gameObject.SetActive(true);
			// X and Z are kept from the current layout, so only the vertical slide happens here.
			Vector3 onscreenPositionY = new Vector3(child.localPosition.x, AnimationComp.OnscreenPositions[playerIndex + 1].y, child.localPosition.z);
			child.gameObject.MoveTo(onscreenPositionY)
				.Delay(delay)
				.Time(AnimationComp._animationDuration)
				.EaseType(iTween.EaseType.easeOutBack)
				.IsLocal()
				.Execute();

			// Activation is handed to PlayerMgr as a coroutine after activationDelay, counted from
			// now, not from the end of the slide.
			if (activate)
			{
				StartCoroutine(App.PlayerMgr.ActivatePlayerAfter(playerIndex, activationDelay));
				_bFirstPlayerActivated = true;
			}
		}

		public void ShowPlayer(Player player, float delay = 0.0f, float activationDelay = 0.0f, bool activate = false)
		{
			Transform child = null;
			foreach(Transform indi in transform)
			{
				if(indi.GetComponent<PlayerIndicator>().id == player.indicator.id)
					child = indi;
			}

			int index = 0;
			foreach (var chosenPlayer in App.PlayerMgr.chosenPlayers)
			{
				if(chosenPlayer.Value.id == player.id)
					index = chosenPlayer.Key;
			}

			child.gameObject.SetActive(true);
			Vector3 onscreenPositionY = child.localPosition.y(AnimationComp.OnscreenPositions[index + 1].y);
			child.gameObject.MoveTo(onscreenPositionY)
				.Delay(delay)
				.Time(AnimationComp._animationDuration)
				.EaseType(iTween.EaseType.easeOutBack)
				.IsLocal()
				.Execute();

			if (activate)
			{
				StartCoroutine(App.PlayerMgr.ActivatePlayerAfter(index, activationDelay));
				_bFirstPlayerActivated = true;
			}
		}

		public void HideCurrentPlayer(float delay = 0.0f)
		{
			try
			{
				// Any exception, including the null child from an unmatched indicator, is
				// swallowed, so calling this with no current player silently does nothing.
				var currentPlayer = App.PlayerMgr.players.Find(player => player == App.PlayerMgr.CurrentPlayer);
				HidePlayer(currentPlayer, delay);
			}
			catch (System.Exception)
			{
			}
		}

		public void ShowCurrentPlayer(float delay = 0.0f, float activationDelay = 0.0f, bool activate = false)
		{
			try
			{
				var currentPlayer = App.PlayerMgr.players.Find(player => player == App.PlayerMgr.CurrentPlayer);
				ShowPlayer(currentPlayer, delay, activationDelay, activate);
			}
			catch (System.Exception)
			{
			}
		}

		public void ActivatingPlayer(PlayerIndicator indicator)
		{

			// The activating indicator's local X becomes the leftward shift applied below.
			var indicatorPosition = indicator.transform.localPosition;
			var diffposition = new Vector3(indicatorPosition.x, 0, 0);

			// In a challenge question with a challenged player, only the challenged player's
			// indicator moves, shifted left by that X and raised to its onscreen Y; the rest of
			// the row is left untouched.
			if(App.Flow.Question.question.types.Contains(QuestionType.ChallengePlayer.ToString()) && App.PlayerMgr.challengedPlayer != null)
			{
				// This slot comes from the position in the players list, whereas the rest of the
				// class uses chosenPlayers keys.
				var challengedIndex = App.PlayerMgr.players.FindIndex(player => player.id == App.PlayerMgr.challengedPlayer.id);

				var challengedindicator = transform.GetChild(challengedIndex);

				foreach(Transform indi in transform)
				{
					if(indi.GetComponent<PlayerIndicator>().id == App.PlayerMgr.challengedPlayer.indicator.id)
						challengedindicator = indi;
				}

				var position = challengedindicator.localPosition;
				var onscreenPositionY = AnimationComp.OnscreenPositions[challengedIndex + 1];
				var onscreenPositionYAndDiff = position.y(onscreenPositionY.y) - diffposition;

				challengedindicator.gameObject.MoveTo(onscreenPositionYAndDiff)
					.EaseType(iTween.EaseType.easeOutBack).Delay(AnimationComp._animationDuration / 2.0f).Time(AnimationComp._animationDuration).IsLocal().Execute();

				return;
			}

			var shiftByDiff = false;

			var playerindex = 0;
			var diffindex = 0;
			foreach (var chosenPlayer in App.PlayerMgr.chosenPlayers)
			{
				var player = chosenPlayer.Value;

				// diffindex is the owner's position in chosenPlayers enumeration order, staying 0
				// if the owner is not among them.
				if(player == indicator.owner)
				{
					diffindex = playerindex;
					break;
				}

				playerindex++;
			}

			playerindex = 0;

			foreach (var chosenPlayer in App.PlayerMgr.chosenPlayers)
			{
				shiftByDiff = false;

				var key = chosenPlayer.Key;
				var player = chosenPlayer.Value;

				var child = transform.GetChild(key);

				foreach(Transform indi in transform)
				{
					if(indi.GetComponent<PlayerIndicator>().id == player.indicator.id)
						child = indi;
				}

				// Only when the activating indicator belongs to the first player (or no owner was
				// found) does every other indicator shift left; otherwise all indicators just
				// return to their onscreen Y.
				if(diffindex == 0 && playerindex != diffindex)
				{
					shiftByDiff = true;
				}

				var onscreenPositionY = AnimationComp.OnscreenPositions[key + 1];
				var onscreenPositionYAndDiff = (child.localPosition.y(onscreenPositionY.y)) - ((shiftByDiff == true) ? diffposition : Vector3.zero);
				child.gameObject.MoveTo(onscreenPositionYAndDiff)
					.EaseType(iTween.EaseType.easeOutBack).Delay(AnimationComp._animationDuration / 2.0f).Time(AnimationComp._animationDuration).IsLocal().Execute();

				playerindex ++;
			}

		}

		public void ActivateIconOfPlayer(int playerIndex)
		{
			var child = transform.GetChild(playerIndex);
			child.gameObject.SetActive(true);
		}

		public void ActivateIconOfPlayer(Player player)
		{

			Transform child = null;
			foreach(Transform indi in transform)
			{
				if(indi.GetComponent<PlayerIndicator>().id == player.indicator.id)
					child = indi;
			}

			child.gameObject.SetActive(true);
		}

		public void UseIndicator(PlayerIndicator indicator)
		{
			// Nothing changes unless the indicator is currently free; re-sorting both lists keeps
			// NextIndicator's neighbour lookup in comparer order.
			if (unusedIndicators.Contains(indicator))
			{
				unusedIndicators.Remove(indicator);
				usedIndicators.Add(indicator);

				unusedIndicators.Sort(indicatorComparer);
				usedIndicators.Sort(indicatorComparer);
			}
		}

		public void UnuseIndicator(PlayerIndicator indicator)
		{
			if (usedIndicators.Contains(indicator))
			{
				usedIndicators.Remove(indicator);
				unusedIndicators.Add(indicator);

				unusedIndicators.Sort(indicatorComparer);
				usedIndicators.Sort(indicatorComparer);
			}
		}

		public PlayerIndicator NextIndicator(PlayerIndicator currentIndicator)
		{

			PlayerIndicator nextIndicator = null;

			// Freeing the current indicator first puts it back in the sorted unused list, so its
			// own position there is the starting point.
			UnuseIndicator(currentIndicator);

			for (int i = 0; i < unusedIndicators.Count; i++)
			{
				if (unusedIndicators[i].id == currentIndicator.id)
				{
					// With unused sorted as [A, B, C], current B yields C and current C wraps to
					// A; if current is the only free one it is returned again. If current is in
					// neither list, the loop finds nothing and null is returned.
					i++;
					if (i >= unusedIndicators.Count) i = 0;

					nextIndicator = unusedIndicators[i];
					break;
				}
			}

			UseIndicator(nextIndicator);

			return nextIndicator;
		}

		public PlayerIndicator PreviousIndicator(PlayerIndicator currentIndicator)
		{
			PlayerIndicator previousIndicator = null;

			UnuseIndicator(currentIndicator);

			for (int i = 0; i < unusedIndicators.Count; i++)
			{
				if (unusedIndicators[i].id == currentIndicator.id)
				{
					i--;
					// Mirror of NextIndicator: with [A, B, C], current A wraps to C.
					if (i < 0) i = unusedIndicators.Count - 1;

					previousIndicator = unusedIndicators[i];
					break;
				}
			}

			UseIndicator(previousIndicator);

			return previousIndicator;
		}

		private IEnumerator DisableIconsAfterSomeTime(float seconds)
		{
			yield return new WaitForSeconds(seconds);
			for (int index = 0; index < transform.childCount; index++)
			{
				var child = transform.GetChild(index);
				child.localPosition = AnimationComp.OffscreenPositions[index + 1];
				child.localRotation = AnimationComp.OffscreenRotations[index + 1];
				child.localScale = AnimationComp.OffscreenScales[index + 1];
				// After the wait, every child is snapped back to its offscreen pose and active
				// ones are deactivated, readying the row for the next Show.
				if (child.gameObject.activeSelf) child.GetComponent<PlayerIndicator>().Deactivate(true);
			}
			
			_bFirstPlayerActivated = false;
		}

	}	
}
