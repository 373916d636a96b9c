/*
 * Drives only the lens, with no grid. On Start it binds the XRay tracker events, initialises the
 * tracker with the card geometry and starts tracking at once. Every tracker update becomes a point
 * offset from the card and rotated by the card's angle, which is then handed to
 * ZoomImage.SetMaskPos. When DebugUtil.allowDebug is on, every update also draws outlines around
 * the current touches.
 */
using Jalvanor.Parakeet.UI;
using Jalvanor.Parakeet.Utils;
using Jalvanor.Thylacine.Commons.Util;
using Jalvanor.Thylacine.Input.XRay;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Jalvanor.Parakeet.iCards.Xray
{
    public class XRayImage : MonoBehaviour
    {
        public ZoomImage maskedImage;

        /// <summary>
        /// These values are read only in Start, where they go to XRay.Initialize, so changes made
        /// after Start do not reach the tracker.
        /// </summary>
        public float cardWidth = 6.0f;
        public float cardHeight = 9.0f;
        public Vector2 basePoint0 = new Vector2(0.75f, 0.75f);
        public Vector2 basePoint1 = new Vector2(5.25f, 0.75f);

        /// <summary>
        /// Only its direction counts: the vector is normalised and scaled by the tracked scale
        /// before it is rotated.
        /// </summary>
        public Vector2 relBaseMaskPos = new Vector2(0f, 6f); // careful with determining where the base card's position is!

        public float debugWidth = 20f;
        public float debugHeight = 20f;
        public List<Color> touchColors = new List<Color>();


        private Vector2 _relativeMaskPos = Vector2.zero;
        private int _currentCol = 0;

        // Use this for initialization
        void Start()
        {
            Thylacine.Input.XRay.XRay.OnChanged += XRay_OnChanged;

            // Initialize tracking
            Thylacine.Input.XRay.XRay.OnBegan += OnBegan;
            Thylacine.Input.XRay.XRay.Initialize(cardWidth, cardHeight, basePoint0, basePoint1);

            StartTracking();
        }

        void OnDestroy()
        {
            // Unbind event first
            Thylacine.Input.XRay.XRay.OnChanged -= XRay_OnChanged;
            Thylacine.Input.XRay.XRay.OnBegan -= OnBegan;

            // Terminate tracking LAST
            Thylacine.Input.XRay.XRay.Terminate();
        }

        public void StartTracking()
        {
            Thylacine.Input.XRay.XRay.StartTracking();
            Debug.Log("Tracking started.");
        }

        //Our Events
        private void OnBegan(Vector2 pos, float angle, float scale)
        {
            // The offset is relBaseMaskPos.normalized times scale, rotated about z by angle: scale
            // 80 at angle 0 gives (0, 80), so with the default vector the lens point sits 80 units
            // above pos.
            Vector2 newPos = pos + relBaseMaskPos.normalized * scale;
            Vector2 relativePos = newPos - pos;

            Vector3 maskRelativePos = Quaternion.Euler(0.0f, 0.0f, angle) * relativePos;
            _relativeMaskPos = pos + new Vector2(maskRelativePos.x, maskRelativePos.y);
            Debug.Log("Initial position: " + _relativeMaskPos);

            //We will try and set the position when we are ready
            if (maskedImage != null)
            {
                maskedImage.SetMaskPos(_relativeMaskPos, angle);
            }
        }

        private void XRay_OnChanged(Vector2 pos, float angle, float scale)
        {
            //We will try and set the position when we are ready
            if (maskedImage != null)
            {
                Vector2 newPos = pos + relBaseMaskPos.normalized * scale;
                Vector2 relativePos = newPos - pos;

                Vector3 maskRelativePos = Quaternion.Euler(0.0f, 0.0f, angle) * relativePos;
                // Every update applies the same rotated offset as OnBegan, so the lens keeps its
                // place relative to the card as it moves and turns.
                _relativeMaskPos = pos + new Vector2(maskRelativePos.x, maskRelativePos.y);

                maskedImage.SetMaskPos(_relativeMaskPos, angle);

                //Draw the touches if debugging is allowed
                if (DebugUtil.allowDebug)
                {
                    DrawDebugTouches(3f);
                }

            }
        }

        private void DrawDebugArea(Vector3[] points, Color color, float duration)
        {
            Line.DrawScreen(points[0], points[1], color, duration);
            Debug.DrawLine(points[0], points[1], color, duration);
            Line.DrawScreen(points[1], points[2], color, duration);
            Debug.DrawLine(points[1], points[2], color, duration);
            Line.DrawScreen(points[2], points[3], color, duration);
            Debug.DrawLine(points[2], points[3], color, duration);
            Line.DrawScreen(points[3], points[0], color, duration);
            Debug.DrawLine(points[3], points[0], color, duration);
        }

        private void DrawDebugTouches(float duration)
        {
            //Lets show the touches
            Vector2 lt = new Vector2(-debugWidth, debugHeight) / 2f;
            Vector2 lb = new Vector2(-debugWidth, -debugHeight) / 2f;
            Vector2 rt = new Vector2(debugWidth, debugHeight) / 2f;
            Vector2 rb = new Vector2(debugWidth, -debugHeight) / 2f;
            Vector3[] _points = new Vector3[4];

            //The debug’s value
            Color color = Color.red;
            // Red is the fallback when no colours are set; otherwise the colour advances one step
            // per call and wraps to the first.
            if (touchColors.Count > 0)
            {
                color = touchColors[_currentCol];
            }

            //Draw a square for each touch
            foreach (Touch touch in Input.touches)
            {
                _points[0] = touch.position + lb;
                _points[1] = touch.position + lt;
                _points[2] = touch.position + rt;
                _points[3] = touch.position + rb;
                DrawDebugArea(_points, color, duration);
            }

            //Iterate the color
            _currentCol++;
            if (_currentCol >= touchColors.Count)
            {
                _currentCol = 0;
            }
        }
    }
}
