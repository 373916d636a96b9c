/*
 * Moves the magnified view and decides when the sought picture has been found. SetMaskPos runs on
 * every tracker update: it shifts the card point toward the card's upper middle, places and scales
 * this object inside its parent, scrolls the zoomed content to the same screen fraction and
 * raycasts the UI there. A WantedImage hit held for more than 0.8 seconds reports the find to
 * LookingGlass_Search and disables this component.
 */
using Jalvanor.Parakeet.UI;
using Jalvanor.Thylacine.Input.XRay;
using System.Collections.Generic;
using UnityEngine;


namespace Jalvanor.Parakeet.iCards.Xray
{
    public class ZoomImage : MonoBehaviour
    {

        /// <summary>
        /// Start falls back to the first child when this is unset; Update needs it to be set.
        /// </summary>
        public GameObject maskedImage; // invisible mask

        public UnityEngine.UI.ScrollRect scroll;
        private float time;

        // Use this for initialization
        void Start()
        {
            //We dont have the image, not possible to work with XRay!
            if (maskedImage == null)
            {
                Debug.Log("ZoomImage:Start => No masked image set, getting first child as maskedImage.");
                if (transform.childCount == 0)
                {
                    Debug.Log("ZoomImage:Start => So, no childs found... Great job on masking things.");
                }
                else
                {
                    maskedImage = transform.GetChild(0).gameObject;
                }
            }
        }

        protected void Update()
        {
            // The lens shows only while at least two touches are down; fewer touches also reset
            // the dwell timer.
            if (Input.touchCount < 2)
            {
                maskedImage.SetActive(false);
                time = 0f;
            }
            else
            {
                maskedImage.SetActive(true);
            }

        }

        private void CheckForImage(Vector2 screenPos)
        {

            UnityEngine.EventSystems.PointerEventData pointer = new UnityEngine.EventSystems.PointerEventData(UnityEngine.EventSystems.EventSystem.current);
            pointer.position = screenPos;

            List<UnityEngine.EventSystems.RaycastResult> raycastResult = new List<UnityEngine.EventSystems.RaycastResult>();
            UnityEngine.EventSystems.EventSystem.current.RaycastAll(pointer, raycastResult);
            bool imageFound = false;

            foreach (UnityEngine.EventSystems.RaycastResult result in raycastResult)
            {
                if (result.gameObject.GetComponent<WantedImage>() != null)
                {
                    imageFound = true;
                    // Time is added once per call: at 60 frames a second with one call per frame,
                    // about 49 calls in a row over the picture pass 0.8 seconds.
                    time += Time.deltaTime;
                    // check to see if the image is in the frame for long enough
                    if (time > 0.8f && enabled)
                    {
                        FindObjectOfType<LookingGlass_Search>().FoundImage();
                        this.enabled = false;
                    }
                    break;
                }
            }

            // Any call without a marked hit restarts the count, so the dwell must be unbroken.
            if (!imageFound)
            {
                time = 0f;
            }
        }


        public void SetMaskPos(Vector2 pos, float angle)
        {
            //Center the position, we won't always be looking at the bottom left corner
            if (scroll == null)
            {
                scroll = GetComponent<UnityEngine.UI.ScrollRect>();
            }
            float width = XRay.BaseCard.cardWidth * XRay.BaseCard.Scale;
            float height = XRay.BaseCard.cardHeight * XRay.BaseCard.Scale;
            // Shifts the point by half the scaled card width across and 80% of its height up,
            // turned by the card angle; a base card of width 6, height 9 and scale 50 gives (150,
            // 360) at angle 0.
            pos += new Vector2(width / 2f, height * 0.8f).Rotate(XRay.BaseCard.AngleDeg);

            //Lets try and determine the RectTransform pos
            RectTransform parent = this.transform.parent as RectTransform;
            Rect rect = parent.rect;
            Vector2 normalised = new Vector2(pos.x / Screen.width, pos.y / Screen.height);

            // Lerp clamps its fraction to 0–1, so a point off screen pins the view to the parent's
            // edge; the centre of a 1080 by 1920 screen maps to (rect.width/2, rect.height/2).
            Vector2 localPosition = new Vector2(Mathf.Lerp(0f, rect.width, normalised.x), Mathf.Lerp(0f, rect.height, normalised.y));

            float scale = width / Screen.width;
            transform.localPosition = localPosition;
            // Scale follows the card's on-screen width: 300 pixels on a 1080-wide screen gives
            // about 0.28, which times 5 is about 1.39.
            transform.localScale = Vector3.one * scale * 5;

            scroll.enabled = true;
            scroll.normalizedPosition = normalised;
            scroll.enabled = false;

            // The find test uses the shifted point, so the lens point, not the touch, has to rest
            // on the picture.
            CheckForImage(pos);
        }

        private void MoveMask(Vector2 distance)
        {
            Vector2 newPos = (Vector2)transform.position + distance;

            SetMaskPos(newPos, 0.0f);

        }
    }
}

public static class Vector2Extension
{
    /// <summary>
    /// Rotates counter-clockwise by the given degrees: (1, 0) turned by 90 becomes about (0, 1).
    /// </summary>
    public static Vector2 Rotate(this Vector2 v, float degrees)
    {
        float sin = Mathf.Sin(degrees * Mathf.Deg2Rad);
        float cos = Mathf.Cos(degrees * Mathf.Deg2Rad);

        float tx = v.x;
        float ty = v.y;
        v.x = (cos * tx) - (sin * ty);
        v.y = (sin * tx) + (cos * ty);
        return v;
    }
}
