/*
 * Runs the magnifier game: it builds two matching picture grids, a grayscale small one and a
 * full-colour zoomed one, and moves the ZoomImage lens to follow the card that the XRay tracker
 * reports. Initialize binds the tracker events and must run before anything else; Start and
 * GenerateGrid both call it when it has not run yet. GenerateGrid fills both grids through
 * XRayGridBuilder and stores the sought picture, which StartTracking requires. OnBegan and
 * XRay_OnChanged turn each tracker update into a lens position for ZoomImage.SetMaskPos, and
 * StopTracking clears the small grid before stopping the tracker.
 */
using Jalvanor.Parakeet.UI;
using Jalvanor.Thylacine.Commons.Util;
using Jalvanor.Thylacine.Input.XRay;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Jalvanor.Parakeet.Utils;

namespace Jalvanor.Parakeet.iCards.Xray
{
    public class XRayBehaviour : MonoBehaviour
    {
        public GameObject prefabImageObj;
        public GameObject imageUiObject;
        public GameObject zoomedImageUiObject;
        public ZoomImage maskedImage;
        public Material GrayscaleMaterial;
        public Image[] ValidImages;


        /// <summary>
        /// Card size and both base points are handed unchanged to XRay.Initialize and share its
        /// units; the default points sit 0.75 in from each side edge of a 6-wide card, at height
        /// 0.75.
        /// </summary>
        public float cardWidth = 6.0f;
        public float cardHeight = 9.0f;
        public Vector2 basePoint0 = new Vector2(0.75f, 0.75f);
        public Vector2 basePoint1 = new Vector2(5.25f, 0.75f);

        /// <summary>
        /// Only the direction of this vector is used, since OnBegan normalises it and scales it by
        /// the tracked scale, so (0, 6) acts as (0, 1).
        /// </summary>
        public Vector2 relBaseMaskPos = new Vector2(0f, 6f); // careful with determining where the base card's position is!

        public float debugWidth = 20f;
        public float debugHeight = 20f;
        public List<Color> touchColors = new List<Color>();

        public Vector2 dimensions = Vector2.zero;
        public Vector2 smallVersionSize = new Vector2(64f, 64f);
        public Vector2 bigVersionSize = new Vector2(128f, 128f);

        private Vector2 _relativeMaskPos = Vector2.zero;
        private int _currentCol = 0;
        private XRayGridBuilder _gridBuilder = new XRayGridBuilder();
        private ImageData _wantedImage;
        /// <summary>
        /// Start and GenerateGrid check this flag so that neither runs Initialize, and with it the
        /// event subscriptions, a second time.
        /// </summary>
        private bool _initialized = false;

        void Start()
        {
            if (!_initialized)
            {
                Initialize();
            }
        }

        void OnDestroy()
        {
            // Unbind event first
            XRay.OnChanged -= XRay_OnChanged;
            XRay.OnBegan -= OnBegan;

            // Terminate tracking LAST
            XRay.Terminate();
        }

        public void Initialize()
        {
            GridLayoutGroup grid = imageUiObject.GetComponent<GridLayoutGroup>();
            if (grid == null)
            {
                grid = imageUiObject.AddComponent<GridLayoutGroup>();
            }

            GridLayoutGroup zoomedGrid = zoomedImageUiObject.GetComponent<GridLayoutGroup>();
            if (zoomedGrid == null)
            {
                zoomedGrid = zoomedImageUiObject.AddComponent<GridLayoutGroup>();
            }

            if (_gridBuilder == null)
            {
                _gridBuilder = new XRayGridBuilder();
            }
            
            XRay.OnChanged += XRay_OnChanged;

            // Initialize tracking
            XRay.OnBegan += OnBegan;
            XRay.Initialize(cardWidth, cardHeight, basePoint0, basePoint1);

            // XRay.BaseCard is read after XRay.Initialize; ZoomImage.SetMaskPos later uses its
            // size, scale and angle.
            XRay.BaseCard.Anchor = TextAnchor.MiddleCenter;
            _initialized = true;
        }

        public bool GenerateGrid(ImageList newList, ImageData wantedImage)
        {
            if (!_initialized)
            {
                Initialize();
            }

            // A null or empty list returns false before anything is stored, so StartTracking will
            // still refuse to run.
            if (newList == null || newList.imageDatas.Count == 0)
            {
                Debug.LogWarning("XRayBehaviour:StartTracking : Invalid or empty list of image data. Cannot create grid or start XRay.");
                return false;
            }

            _wantedImage = wantedImage;

            // BuildGrid deals this many entries.
            int maxImages = 768;
            _gridBuilder.BuildGrid(newList, _wantedImage, maxImages);

            // put the wanted image into the grid at a random valid spot
            int index = imageUiObject.transform.FindChild(ValidImages[UnityEngine.Random.Range(0, ValidImages.Length)].gameObject.name).GetSiblingIndex();
            // Keeps the index inside the built list: with 30 entries, a sibling index of 40
            // becomes 29.
            index = Mathf.Clamp(index, 0, _gridBuilder._usedImages.Count - 1);
            _gridBuilder._usedImages[index] = wantedImage;

            // The small grid gets the grayscale material; the zoomed grid gets none, the only case
            // in which PopulateImageParent adds the WantedImage markers the lens looks for.
            _gridBuilder.PopulateImageParent(imageUiObject.transform, GrayscaleMaterial);
            _gridBuilder.PopulateImageParent(zoomedImageUiObject.transform);

            return true;
        }

        public void StartTracking()
        {
            if (_wantedImage == null)
            {
                Debug.LogWarning("XRayBehaviour:StartTracking : Cannot track yet because no wanted image is set. Please call XrayBehaviour::GenerateGrid first.");
                return;
            }
            XRay.StartTracking();
        }

        public void StopTracking()
        {
            // destroy children
            for (int i = imageUiObject.transform.childCount - 1; i >= 0; i--)
            {
                Destroy(imageUiObject.transform.GetChild(i).gameObject);
            }
            XRay.StopTracking();
        }

        private void OnBegan(Vector2 pos, float angle, float scale)
        {
            // The offset is the normalised relBaseMaskPos times scale, rotated about z by angle:
            // with scale 100 and angle 90, (0, 100) becomes (-100, 0), so the lens lands 100 units
            // left of pos.
            Vector2 newPos = pos + relBaseMaskPos.normalized * scale;
            Vector2 relativePos = newPos - pos;

            Vector3 maskRelativePos = Quaternion.Euler(0.0f, 0.0f, angle) * relativePos;
            _relativeMaskPos = pos + new Vector2(maskRelativePos.x, maskRelativePos.y);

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
                // Later updates send the tracked position itself; SetMaskPos then adds its own
                // offset from the card's size and angle.
                _relativeMaskPos = pos;

                maskedImage.SetMaskPos(_relativeMaskPos, angle);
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
