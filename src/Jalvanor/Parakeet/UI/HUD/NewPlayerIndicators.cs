/*
 * Shows one indicator per chosen player on the HUD and grows the current player's indicator when
 * play starts. NewPlayerIndicators finds each player's indicator among its children by matching
 * PlayerIndicator ids, orders and shows them on Show, and on Hide switches them off and, after a
 * delay, shrinks any that are still active. It keeps indicators in two lists, used and unused,
 * each sorted by id through IndicatorComparer, so NextIndicator and PreviousIndicator can step
 * through free indicators in id order. PlayerIndicator tweens its own size between 128 and 256.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Utils;
using UnityEngine;
using UnityEngine.Events;
using Jalvanor.Thylacine.Commons.Util;
using UnityEngine.UI;
using Jalvanor.Thylacine.Commons.Managers;

namespace Jalvanor.Parakeet.UI.HUD
{
    [RequireComponent(typeof(AnimationUtil))]
    public class NewPlayerIndicators : IUIElement
    {
        /// <summary>
        /// Set once the current player's indicator has been activated, and cleared by the delayed
        /// cleanup after Hide so the next Show can activate it again.
        /// </summary>
        protected bool _bFirstPlayerActivated = false;
        protected float _screenCenterX;
        public float bigWidth = 256f;
        public float smallWidth = 128f;

        public IndicatorComparer indicatorComparer = new IndicatorComparer();
        /// <summary>
        /// allIndicators is the full set. Start puts each one into unusedIndicators, and
        /// UseIndicator and UnuseIndicator then move indicators between the two lists.
        /// </summary>
        public List<PlayerIndicator> allIndicators = new List<PlayerIndicator>();
        public List<PlayerIndicator> usedIndicators = new List<PlayerIndicator>();
        public List<PlayerIndicator> unusedIndicators = new List<PlayerIndicator>();

        void Start()
        {
            _screenCenterX = Screen.width / 2f;

            foreach(PlayerIndicator ind in allIndicators)
            {
                // UnuseIndicator returns any indicator already listed as used, and the Contains
                // check keeps an indicator from being added to the unused list twice.
                UnuseIndicator(ind);
                if (!unusedIndicators.Contains(ind))
                    unusedIndicators.Add(ind);
            }
            // Sorted by ascending id so NextIndicator and PreviousIndicator walk the ids in order.
            unusedIndicators.Sort(indicatorComparer);
         }

        public override void Show(bool force = false)
        {
            if (shown && !force) {
                return;
            }
            shown = true;

            int i = 0;
            // i counts players in the dictionary's enumeration order, and SetSiblingIndex(i) moves
            // each matching child to that position, so the layout follows the same order.
            foreach (KeyValuePair<int, Player> player in App.PlayerMgr.chosenPlayers) {
                Transform indicator = null;
                foreach (Transform tr in this.transform) {
                    // If several children share an id, the last one found wins.
                    if (tr.GetComponent<PlayerIndicator>() != null && tr.GetComponent<PlayerIndicator>().id == player.Value.indicator.id) {
                        indicator = tr;
                    }
                }
                if (indicator != null) {
                    indicator.SetSiblingIndex(i);
                    // Only the current player's indicator is activated, and only if no activation
                    // has happened since the last Hide's cleanup.
                    ShowPlayer(player.Value, 0f, 0f, (!_bFirstPlayerActivated && App.PlayerMgr.CurrentPlayer.indicator.id == indicator.GetComponent<PlayerIndicator>().id));
                }
                i++;
            }

            // Slot 0 of the animation data holds the panel's own positions.
            this.gameObject.MoveTo(AnimationComp.OnscreenPositions[0]).Time(AnimationComp.AppearAnimDuration).Delay(AnimationComp.AppearDelay[0]).IsLocal(true).Execute();
        }

        /// <summary>
        /// Override of Hide(bool).
        /// Hides UI-elements. Positions of children must already be set!
        /// </summary>
        public override void Hide(bool force = false)
        {
            if (!shown && !force) {
                return;
            }
            shown = false;
            int i = 0;
            foreach (KeyValuePair<int, Player> player in App.PlayerMgr.chosenPlayers) {
                HidePlayer(player.Value, i * AnimationComp._delay);
                i++;

            }

            // The cleanup waits half the animation duration plus one stagger step for each child
            // after the first; for example, a duration of 1, a delay of 0.1 and 5 children give
            // 0.5 + 0.4 = 0.9 seconds.
            StartCoroutine(DisableIconsAfterSomeTime(AnimationComp._animationDuration / 2 + AnimationComp._delay * (transform.childCount - 1)));
            this.gameObject.MoveTo(AnimationComp.OffscreenPositions[0]).Time(AnimationComp.DissappearAnimDuration).Delay(AnimationComp.DissapearDelay[0]).IsLocal(true).Execute();

            // Every indicator snaps back to 128 by 128 at once, whether or not it belongs to a
            // chosen player.
            foreach (PlayerIndicator indi in allIndicators)
            {
                indi.InstantDeactivate();
            }
        }

        public void HidePlayer(Player player, float delay = 0f)
        {
            Transform indicator = null;
            foreach (Transform tr in this.transform) {
                if (tr.GetComponent<PlayerIndicator>() != null && tr.GetComponent<PlayerIndicator>().id == player.indicator.id) {
                    indicator = tr;
                }
            }
            if (indicator != null) {
                indicator.gameObject.SetActive(false);
            }
        }

        public void ShowPlayer(Player player, float delay = 0f, float activationDelay = 0f, bool activate = false)
        {
            Transform indicator = null;
            foreach (Transform tr in this.transform) {
                if (tr.GetComponent<PlayerIndicator>() != null && tr.GetComponent<PlayerIndicator>().id == player.indicator.id) {
                    indicator = tr;
                }
            }
            if (indicator != null) {
                indicator.gameObject.SetActive(true);
                if (activate) {
                    int i = 0;
                    // Finds this player's dictionary key by id; if no entry matches, key 0 is
                    // passed on.
                    foreach (KeyValuePair<int, Player> pair in App.PlayerMgr.chosenPlayers) {
                        if (pair.Value.id == player.id) {
                            i = pair.Key;
                        }
                    }
                    // The coroutine runs on this component, so disabling this object stops an
                    // activation that is still pending.
                    StartCoroutine(App.PlayerMgr.ActivatePlayerAfter(i, activationDelay));
                    _bFirstPlayerActivated = true;
                }
            }
        }

        public void HideCurrentPlayer(float delay = 0f)
        {
            HidePlayer(App.PlayerMgr.CurrentPlayer, delay);
        }

        public void ShowCurrentPlayer(float delay = 0f, float activationDelay = 0f, bool activate = false)
        {
            ShowPlayer(App.PlayerMgr.CurrentPlayer, delay, activationDelay, activate);
        }

        public void ActivatingPlayer(PlayerIndicator indicator)
        {
        }

        /// <summary>
        /// Works like ShowPlayer without activation: it only switches the indicator object on.
        /// </summary>
        public void ActivateIconOfPlayer(Player player)
        {
            Transform indicator = null;
            foreach (Transform tr in this.transform) {
                if (tr.GetComponent<PlayerIndicator>() != null && tr.GetComponent<PlayerIndicator>().id == player.indicator.id) {
                    indicator = tr;
                }
            }
            if (indicator != null) {
                indicator.gameObject.SetActive(true);
            }
        }

        public void UseIndicator(PlayerIndicator indicator)
        {
            // Only an indicator that is currently free moves to the used list, so repeated calls
            // neither duplicate it nor add unknown ones. Both lists are re-sorted by id
            // afterwards.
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
            // The inverse of UseIndicator, with the same guard and the same re-sort.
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
            PlayerIndicator next = null;

            // The current indicator is released first, so it sits in the sorted free list and its
            // position there can be found.
            UnuseIndicator(currentIndicator);

            for (int i = 0; i < unusedIndicators.Count; i++)
            {
                if (unusedIndicators[i].id == currentIndicator.id)
                {
                    // Takes the following id and wraps to the start: with free ids [1, 3, 4],
                    // current 3 gives 4 and current 4 gives 1. If current is the only free
                    // indicator, it is returned again.
                    i++;
                    if (i >= unusedIndicators.Count)
                    {
                        i = 0;
                    }
                    next = unusedIndicators[i];
                    break;
                }
            }

            // If current was not found, next is still null. UseIndicator then does nothing because
            // Contains(null) is false, and null is returned.
            UseIndicator(next);
            return next;
        }

        public PlayerIndicator PreviousIndicator(PlayerIndicator currentIndicator)
        {
            PlayerIndicator previous = null;

            UnuseIndicator(currentIndicator);

            for (int i = 0; i < unusedIndicators.Count; i++)
            {
                if (unusedIndicators[i].id == currentIndicator.id)
                {
                    // The same walk run backwards: with free ids [1, 3, 4], current 3 gives 1 and
                    // current 1 wraps to 4.
                    i--;
                    if (i < 0)
                    {
                        i = unusedIndicators.Count - 1;
                    }
                    previous = unusedIndicators[i];
                    break;
                }
            }

            UseIndicator(previous);

            return previous;
        }

        private IEnumerator DisableIconsAfterSomeTime(float seconds)
        {
            yield return new WaitForSeconds(seconds);

            int i = 0;
            // Each child that is still active shrinks to 128 and is then disabled by its own
            // DisableAfter; GetComponent expects every child to carry a PlayerIndicator.
            while (i < transform.childCount) {
                Transform tr = transform.GetChild(i);
                if (tr.gameObject.activeSelf) {
                    tr.GetComponent<PlayerIndicator>().Deactivate(true);
                }
                i++;
            }

            // Allows the next Show to activate the current player's indicator again.
            _bFirstPlayerActivated = false;
        }
    }

    /// <summary>
    /// A single indicator whose tweened size is written to both its LayoutElement and its
    /// RectTransform.
    /// </summary>
    public class PlayerIndicator : MonoBehaviour
    {
        public delegate void MethodAfterMovement();

        public bool bShowing;
        public int id;
        public Player owner;
        public Color playerColor = Color.white;

        private bool _bBig;
        private bool _bSmall;
        private LayoutElement _myLayout;
        private RectTransform _myTransform;

        private float _animationTime = 0.5f;

        void Start()
        {
            // Activate, Deactivate, InstantDeactivate and the size updates use these cached
            // components, so none of them may run before Start.
            _myLayout = GetComponent<LayoutElement>();
            _myTransform = GetComponent<RectTransform>();
        }

        void Update()
        {
        }

        public void Paint()
        {
            // GUILayout calls are only valid while Unity is handling OnGUI, so Paint must be
            // called from an OnGUI method. Nothing is drawn unless the indicator is shown and has
            // an owner.
            if (bShowing && owner != null)
            {
                GUILayout.BeginVertical();
                GUILayout.TextField("Player " + owner.id);
                GUILayout.TextField("Score\n" + owner.Score);
                GUILayout.EndVertical();
            }
        }

        public void Hide()
        {
            bShowing = false;
        }

        public void Show()
        {
            bShowing = true;
        }

        public void Activate()
        {
            // Stopping earlier tweens first keeps a running shrink from fighting this grow.
            gameObject
                .StopTweens();
            // Both sizes tween from their current value to 256, starting after one animation time
            // (0.5 s) and lasting another 0.5 s. iTween calls UpdateHeight and UpdateWidth with
            // each value in between.
            gameObject.ValueTo(_myLayout.preferredHeight, 256f, "UpdateHeight").EaseType(iTween.EaseType.easeOutBack).Delay(_animationTime).Time(_animationTime)
                .Execute();
            gameObject.ValueTo(_myLayout.preferredWidth, 256f, "UpdateWidth").EaseType(iTween.EaseType.easeOutBack).Delay(_animationTime).Time(_animationTime)
                .Execute();

            App.UI.PlayerIndicators.ActivatingPlayer(this);
            _bBig = true;
            _bSmall = false;
            Audio.Singleton.SFX.Play("Audio/Player_Indicator");
        }

        public void InstantDeactivate()
        {
            // Sets the layout size with no tween; the RectTransform's sizeDelta is left unchanged.
            _myLayout.preferredHeight = 128f;
            _myLayout.preferredWidth = 128f;
        }

        public void Deactivate(bool disableAfter = false)
        {


            gameObject.StopTweens();
            // Shrinks to 128 over 0.5 seconds with no start delay.
            gameObject.ValueTo(_myLayout.preferredHeight, 128f, "UpdateHeight").EaseType(iTween.EaseType.easeInBack).Time(_animationTime).Execute();
            gameObject.ValueTo(_myLayout.preferredWidth, 128f, "UpdateWidth").EaseType(iTween.EaseType.easeInBack).Time(_animationTime).Execute();

            _bBig = false;
            _bSmall = true;

            if (disableAfter)
            {
                // Disabling waits the same 0.5 seconds that the shrink takes.
                StartCoroutine(DisableAfter(_animationTime));
            }


        }

        public void UpdateHeight(float height)
        {
            // Height goes to both the layout element and the RectTransform, so the layout group
            // and the rect agree during the tween.
            _myLayout.preferredHeight = height;
            _myTransform.sizeDelta = new Vector2(_myTransform.sizeDelta.x, height);
        }

        public void UpdateWidth(float width)
        {
            _myLayout.preferredWidth = width;
            _myTransform.sizeDelta = new Vector2(width, _myTransform.sizeDelta.y);
        }

        public IEnumerator DisableAfter(float seconds)
        {
            yield return new WaitForSeconds(seconds);
            // Stops any tween still running on this object before the object is switched off.
            iTween.Stop(gameObject);
            this.gameObject.SetActive(false);
        }
    }

    public class IndicatorComparer : IComparer<PlayerIndicator>
    {

        /// <summary>
        /// Orders indicators by ascending id, with null placed before any indicator.
        /// </summary>
        public int Compare(PlayerIndicator firstPlayer, PlayerIndicator secondPlayer)
        {
            if (firstPlayer == null)
            {
                if (secondPlayer == null)
                {
                    // Both a and b values are equal  
                    return 0;
                }
                else
                {
                    return -1;
                }
            }
            else
            {
                if (secondPlayer == null)
                {
                    return 1;
                }
                else
                {
                    // The comparison depends on the comparison of the player for the a and b values.  
                    if (firstPlayer.id >= secondPlayer.id)
                    {
                        return 1;
                    }
                    else
                    {
                        return -1;
                    }
                }
            }
        }
    }
}
