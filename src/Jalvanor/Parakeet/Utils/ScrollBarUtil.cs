/*
 * Keeps a Scrollbar on the same GameObject in step with a linked ScrollRect, and hides the bar
 * when the content fits. On each enable, OnEnable adds a temporary ContentSizeFitter to the
 * content and starts a coroutine. The coroutine waits out two frames of layout, destroys the
 * fitter, compares the content to the viewport and resets the bar. After that, the Scrollbar's
 * value-changed event calls OnScrollPosChanged, which moves the ScrollRect.
 */
using UnityEngine;
using System.Collections;

namespace Jalvanor.Parakeet.Utils {

    /// <summary>
    /// Fixes ScrollRects and Scrollbar and links them together (see iCards_PopUp_Loader for example). 
    /// </summary>
    public class ScrollBarUtil : MonoBehaviour {

        // Raw data
        public UnityEngine.UI.ScrollRect targetRect;
        UnityEngine.UI.Scrollbar _scrollBar;
        UnityEngine.UI.ContentSizeFitter _contentFitter;

        // Constructor
        public ScrollBarUtil() { }

        // Use this for initialization
        void OnEnable() {
    
            // The lookup is done once and kept across later enables; without a Scrollbar the
            // method returns before any fitter is added.
            if (_scrollBar == null) {
                _scrollBar = gameObject.GetComponent<UnityEngine.UI.Scrollbar>();
                if (_scrollBar == null) {
                    Debug.LogError("ScrollBarUtil:Start : Missing scrollbar on " + gameObject.name + ".");
                    return;
                }
            }

            if (targetRect == null)
                Debug.LogWarning("ScrollBarUtil:Start : Missing scroll rect on " + gameObject.name + ".");

            // Add a fitter to update the scrollView. It will be removed later.
            if (targetRect != null) {
                _contentFitter = targetRect.content.gameObject.AddComponent<UnityEngine.UI.ContentSizeFitter>();
                _contentFitter.verticalFit = UnityEngine.UI.ContentSizeFitter.FitMode.PreferredSize;

                StartCoroutine(DisableContentFitterAndContinue());
            }
        }

        // Callback from the scrollbar in editor (UI Scrollbar component -> UI Slider Event). Assigned function must be public void (script, float).
        public void OnScrollPosChanged(float newValue) {
            if (targetRect == null)
                return;

            switch (_scrollBar.direction) {
                case UnityEngine.UI.Scrollbar.Direction.BottomToTop:
                    targetRect.verticalNormalizedPosition = newValue;
                    break;
                    
                case UnityEngine.UI.Scrollbar.Direction.TopToBottom:
                    // Top-to-bottom and right-to-left bars run opposite to the ScrollRect's
                    // normalized axis, so the value is inverted: a bar value of 0.25 becomes
                    // position 0.75.
                    targetRect.verticalNormalizedPosition = 1-newValue;
                    break;
                    
                case UnityEngine.UI.Scrollbar.Direction.LeftToRight:
                    targetRect.horizontalNormalizedPosition = newValue;
                    break;
                    
                case UnityEngine.UI.Scrollbar.Direction.RightToLeft:
                    targetRect.horizontalNormalizedPosition = 1-newValue;
                    break;
            }
        }

        // Wait for a few frames to get the proper ScrollRect bounds (they're not updated automatically)
        IEnumerator DisableContentFitterAndContinue() {
            // Disabling and re-enabling the fitter across two end-of-frame waits marks the layout
            // for rebuild again, so the content rect read below holds the fitted size.
            _contentFitter.enabled = false;
            yield return new WaitForEndOfFrame();
            _contentFitter.enabled = true;
            yield return new WaitForEndOfFrame();

            Destroy(_contentFitter); // Destroy

            // Check if whole content can fit in the ScollRect's viewport
            bool showBar = false;
            // The bar is needed only when the content's height (width for horizontal bars) exceeds
            // the rect of the ScrollRect's RectTransform; equal sizes hide it.
            if (_scrollBar.direction == UnityEngine.UI.Scrollbar.Direction.BottomToTop || _scrollBar.direction == UnityEngine.UI.Scrollbar.Direction.TopToBottom)
                showBar = targetRect.content.rect.height > targetRect.GetComponent<RectTransform>().rect.height;
            else if (_scrollBar.direction == UnityEngine.UI.Scrollbar.Direction.LeftToRight || _scrollBar.direction == UnityEngine.UI.Scrollbar.Direction.RightToLeft)
                showBar = targetRect.content.rect.width > targetRect.GetComponent<RectTransform>().rect.width;

            _scrollBar.interactable = showBar;
            // Disabling every Image under the scrollbar, handle included, hides it without
            // deactivating the GameObject, so this component and its callback stay live.
            UnityEngine.UI.Image[] imageComps = _scrollBar.GetComponentsInChildren<UnityEngine.UI.Image>();
            foreach (UnityEngine.UI.Image img in imageComps)
                img.enabled = showBar;

            // Force 0,0 scroll position
            if (showBar) {
                // When the value-changed event reaches OnScrollPosChanged, value 1 on
                // bottom-to-top and value 0 on top-to-bottom both give vertical position 1 (the
                // top); value 0 on left-to-right and value 1 on right-to-left both give horizontal
                // position 0 (the left end).
                if (_scrollBar.direction == UnityEngine.UI.Scrollbar.Direction.BottomToTop || _scrollBar.direction == UnityEngine.UI.Scrollbar.Direction.RightToLeft)
                    _scrollBar.value = 1;
                else if (_scrollBar.direction == UnityEngine.UI.Scrollbar.Direction.TopToBottom || _scrollBar.direction == UnityEngine.UI.Scrollbar.Direction.LeftToRight)
                    _scrollBar.value = 0;
            }
        }
    }
}
