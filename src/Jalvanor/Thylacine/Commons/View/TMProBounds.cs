/*
 * Sets a TextMeshPro font size so the rendered text fits a target box, which is also drawn as an
 * editor gizmo. The first fit runs at the end of the first frame. While the component is enabled
 * it listens to LanguageManager.OnChange and fits again one frame after each change. GetTextScale
 * compares the width-to-height ratios of the box and the text to choose the limiting axis. A
 * TMProBoundsControl can set Controlled to keep its shared size from being overwritten.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Assertions;
using TMPro;
using Jalvanor.Thylacine.Commons.Managers;

namespace Jalvanor.Thylacine.Commons.View {
    [RequireComponent(typeof(TextMeshPro))]
    [ExecuteInEditMode]
    public class TMProBounds : MonoBehaviour {
        /// <summary>
        /// Set to true by a TMProBoundsControl that owns this text's size, and reset to false on
        /// every OnEnable.
        /// </summary>
        [HideInInspector] public bool Controlled = false;

        [HideInInspector] public TextMeshPro textMesh;
        /// <summary>
        /// The box is offset from the transform position. With a zero size the computed scale is 0,
        /// which is below 0.1, so the current font size is kept.
        /// </summary>
        [SerializeField] protected Bounds desiredBounds = new Bounds{center = Vector3.zero, size = Vector3.zero};

        protected IEnumerator Start() {
            // wait until end of frame to ensure ro settings are done!
            yield return new WaitForEndOfFrame();
            RescaleTextToBounds();
        }
        protected void OnEnable() {
            Jalvanor.Thylacine.Commons.Managers.LanguageManager.OnChange += DelayedRescale;
            textMesh = GetComponent<TextMeshPro>();
            Controlled = false;
        }
        protected void OnDisable() {
            Jalvanor.Thylacine.Commons.Managers.LanguageManager.OnChange -= DelayedRescale;

        }
        public void DelayedRescale() {
            StartCoroutine( ScaleNextFrame() );
        }
        public IEnumerator ScaleNextFrame()
        {
            // Yielding null puts the measurement one frame after the language change.
            yield return null;
            RescaleTextToBounds();
        }

        public virtual void RescaleTextToBounds() {
            float textScale = GetTextScale();

            // The scale is measured first, but a controlled text returns here without any size
            // change.
            if( Controlled ) return;

            // Results that are not a number (empty text in a zero-size box), infinite (text bounds
            // of zero on the chosen axis) or outside 0.1 to 999 keep the current size. For example,
            // text 4 units wide in a 2-unit-wide box at font size 10 gives 5, and 5 is applied.
            if( float.IsNaN(textScale) || textScale == float.PositiveInfinity || textScale == float.NegativeInfinity || textScale < 0.1f || textScale > 999f ) {
                Debug.Log ("!rescaling to " + textScale, this);
                textScale = textMesh.fontSize;
            } else {
                textScale = GetTextScale();
            }
            textMesh.fontSize = textScale;
        }

        protected void OnDrawGizmos() {
            // draw bounding box as a gizmo
            Gizmos.DrawWireCube (this.transform.position + desiredBounds.center, desiredBounds.size);
        }

        public float GetTextScale () {
            Bounds tbounds = textMesh.bounds;
            float scale = 1f;
            // A smaller box ratio means width limits the fit. For a 4x1 box (ratio 4), text 8x1
            // (ratio 8) scales by width: 4/8 = 0.5. Text 2x1 (ratio 2) scales by height: 1/1 = 1.
            if (desiredRatio < currentRatio) {
                scale = desiredBounds.size.x / tbounds.size.x;
            } else {
                scale = desiredBounds.size.y / tbounds.size.y;
            }
            return textMesh.fontSize * scale;

        }

        /// <summary>
        /// Moves the box center away from the text anchor. For example, TopLeft with a 4x2 box
        /// gives a center of (2,-1,0). Anchors not listed use the centered case.
        /// </summary>
        void UpdateBoundsCenter() {
            float width = desiredBounds.extents.x;
            float height = desiredBounds.extents.y;
            switch (textMesh.anchor) {
            default:
            case AnchorPositions.Center:
                desiredBounds.center = Vector3.zero;
                break;
            case AnchorPositions.Bottom:
                desiredBounds.center = new Vector3(0, height, 0);
                break;
            case AnchorPositions.BottomLeft:
                desiredBounds.center = new Vector3(width, height, 0);
                break;
            case AnchorPositions.BottomRight:
                desiredBounds.center = new Vector3(-width, height, 0);
                break;
            case AnchorPositions.Left:
                desiredBounds.center = new Vector3(width, 0, 0);
                break;
            case AnchorPositions.Right:
                desiredBounds.center = new Vector3(-width, 0, 0);
                break;
            case AnchorPositions.Top:
                desiredBounds.center = new Vector3(0, -height, 0);
                break;
            case AnchorPositions.TopLeft:
                desiredBounds.center = new Vector3(width, -height, 0);
                break;
            case AnchorPositions.TopRight:
                desiredBounds.center = new Vector3(-width, -height, 0);
                break;
            case AnchorPositions.BaseLine:
                desiredBounds.center = new Vector3(width, height, 0);
                break;
            }
        }

        void FitBounds() {
            desiredBounds.size = textMesh.bounds.size;
        }

        public Bounds DesiredBounds {
            get { return desiredBounds; }
            // Z is flattened to 0, and the center is then recomputed from the anchor, so any
            // center passed in is replaced.
            set {
                desiredBounds = value;
                var bs = desiredBounds.size;
                bs.z = 0;
                desiredBounds.size = bs;
                RescaleTextToBounds();
                UpdateBoundsCenter();
            }
        }

        /// <summary>
        /// Width over height, which is NaN when both are zero.
        /// </summary>
        public float desiredRatio {
            get { return desiredBounds.size.x / desiredBounds.size.y; }
        }
        public float currentRatio {
            get { return textMesh.bounds.size.x / textMesh.bounds.size.y; }
        }
    }


}
