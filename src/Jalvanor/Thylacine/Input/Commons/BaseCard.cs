/*
 * Maps two screen points onto a card whose two reference points are known in card coordinates,
 * deriving its rotation, scale and anchored position in screen and world space. A caller may set
 * Camera (Camera.main is the fallback), then calls CalculateTransform with the two points and
 * reads the results through the properties. The point order is settled on the first call and kept
 * until Reset clears it. DebugDraw draws the computed corner and card outline.
 */
using Jalvanor.Thylacine.Commons;
using UnityEngine;

namespace Jalvanor.Thylacine.Input.Commons
{
    public class BaseCard
    {
        // Card information
        public readonly float cardWidth;
        public readonly float cardHeight;
        // Transform calculation data
        protected readonly Vector2 basePoint1;
        protected readonly Vector2 basePoint2;
        /// <summary>
        /// Angle in radians of the line from basePoint1 to basePoint2; it is subtracted from the
        /// measured angle so that a card lying as the base points do reads an angle of zero.
        /// </summary>
        protected readonly float baseAngle;
        // Transform calculation variables
        protected Camera camera;
        /// <summary>
        /// Null means the point order is not yet decided.
        /// </summary>
        protected bool? inverted;
        protected float angle;
        protected Vector2 position = Vector2.zero;
        protected Vector2 worldPosition = Vector2.zero;
        protected float scale = 1f;
        protected float worldScale = 1f;

        public BaseCard(float cardWidth, float cardHeight, Vector2 basePoint1, Vector2 basePoint2)
        {
            this.cardWidth = cardWidth;
            this.cardHeight = cardHeight;
            this.basePoint1 = basePoint1;
            this.basePoint2 = basePoint2;

            this.baseAngle = Mathf.Atan2(basePoint2.y - basePoint1.y, basePoint2.x - basePoint1.x);

            // With this default, WorldPosition is the midpoint of the card's bottom edge.
            Anchor = TextAnchor.LowerCenter;
        }

        public Camera Camera {
            get { return this.camera; }
            set { this.camera = value; }
        }
        public bool? Inverted { get { return this.inverted; } }
        public float Angle { get { return this.angle; } }
        public float AngleDeg { get { return this.angle * Mathf.Rad2Deg; } }
        public Vector2 Position { get { return this.position; } }
        public Vector2 WorldPosition { get { return this.worldPosition; } }
        public float Scale { get { return this.scale; } }
        public float WorldScale { get { return this.worldScale; } }
        public TextAnchor Anchor { get; set; }

        public virtual void Reset()
        {
            this.inverted = null;
            this.angle = 0f;
            this.position = Vector2.zero;
            this.worldPosition = Vector2.zero;
            this.scale = 1f;
            this.worldScale = 1f;
        }        

        public void CalculateTransform(Vector2 p1, Vector2 p2)
        {
            // IsInverted runs only while the flag is null, so later frames keep the first order
            // even if the points cross.
            this.inverted = this.inverted ?? Util.IsInverted(p1, p2);
            // Swapping makes the first argument always stand for basePoint1.
            if (this.inverted.Value)
            {
                this.DoTransformCalculation(p2, p1);
            }
            else
            {
                this.DoTransformCalculation(p1, p2);
            }
        }

        protected void DoTransformCalculation(Vector2 p1, Vector2 p2)
        {
            this.DoTransformCalculation(p1, p2, this.camera);
        }

        protected void DoTransformCalculation(Vector2 p1, Vector2 p2, Camera cam)
        {
            if (cam == null) { cam = Camera.main; }

            // For example, base points (0,0) and (10,0) give baseAngle 0; screen points (100,100)
            // and (100,150) give atan2(50,0) = π/2, an angle of 90 degrees.
            this.angle = Mathf.Atan2(p2.y - p1.y, p2.x - p1.x) - this.baseAngle;

            Vector2 worldP1 = cam.ScreenToWorldPoint(p1);
            Vector2 worldP2 = cam.ScreenToWorldPoint(p2);

            // Ratio of the screen distance to the base distance: a base distance of 10 and a
            // screen distance of 50 give scale 5.
            this.scale = Vector2.Distance(p1, p2) / Vector2.Distance(basePoint1, basePoint2);
            // Uses the world-space distance of the same two points, multiplied by cardWidth.
            this.worldScale = Vector2.Distance(worldP1, worldP2) / Vector2.Distance(basePoint1, basePoint2) * this.cardWidth;            

            // Lower-left corner of the card in screen space, found by removing the scaled, rotated
            // basePoint1 from p1. With basePoint1 (2,0), scale 5 and angle 0, the corner is p1
            // minus (10,0).
            this.position = p1 - Util.RotatePoint(basePoint1 * scale, angle);

            // This local shadows the field, so the field keeps the corner while the local becomes
            // the anchor point.
            Vector2 position = this.position; // default/bottom-left
            // Each case adds the anchor's card-space offset from the corner, scaled and then
            // rotated. LowerLeft and any anchor not listed keep the corner.
            switch (this.Anchor){
                case TextAnchor.LowerLeft:
                    break;
                case TextAnchor.LowerCenter:
                    position = this.position + Util.RotatePoint((new Vector2(this.cardWidth, 0)/2f) * this.scale, this.angle);
                    break;
                case TextAnchor.LowerRight:
                    position = this.position + Util.RotatePoint(new Vector2(this.cardWidth, 0) * this.scale, this.angle);
                    break;
                case TextAnchor.MiddleLeft:
                    position = this.position + Util.RotatePoint((new Vector2(0, this.cardHeight)/2f) * this.scale, this.angle);
                    break;
                case TextAnchor.MiddleCenter:
                    position = this.position + Util.RotatePoint((new Vector2(this.cardWidth, this.cardHeight) / 2f) * this.scale, this.angle);
                    break;
                case TextAnchor.MiddleRight:
                    position = this.position + Util.RotatePoint(new Vector2(this.cardWidth, this.cardHeight/2f) * this.scale, this.angle);
                    break;
                case TextAnchor.UpperLeft:
                    position = this.position + Util.RotatePoint(new Vector2(0, this.cardHeight) * this.scale, this.angle);
                    break;
                case TextAnchor.UpperCenter:
                    position = this.position + Util.RotatePoint((new Vector2(this.cardWidth/2f, this.cardHeight)) * this.scale, this.angle);
                    break;
                case TextAnchor.UpperRight:
                    position = this.position + Util.RotatePoint(new Vector2(this.cardWidth, this.cardHeight) * this.scale, this.angle);
                    break;
            }
            // The Vector2 widens to a Vector3 with z of zero before it is passed to
            // ScreenToWorldPoint.
            this.worldPosition = cam.ScreenToWorldPoint(position);
        }

        public virtual void DebugDraw(float t)
        {
            // The cyan 20 by 20 square marks the corner. The red rectangle has the card's scaled
            // size, is centred on the card's middle and turns by the same angle. Both last t
            // seconds.
            BaseCard.DrawRect(this.position, new Vector2(20, 20), Color.cyan, this.angle, t);
            Vector2 center = this.position + Util.RotatePoint((new Vector2(this.cardWidth, this.cardHeight) / 2f) * this.scale, this.angle);
            BaseCard.DrawRect(center, new Vector2(this.cardWidth * this.scale, this.cardHeight * this.scale), Color.red, this.angle, t);
        }

        protected static void DrawRect(Vector2 pos, Vector2 size, Color c, float t)
        {
            DrawRect(pos, size, c, 0, t);
        }

        protected static void DrawRect(Vector2 pos, Vector2 size, Color c, float angle, float t)
        {
            // The corners are built axis-aligned around pos and then rotated about pos, so the
            // rectangle turns about its centre.
            Vector2 p1 = new Vector2(pos.x - size.x / 2, pos.y - size.y / 2);
            Vector2 p2 = new Vector2(pos.x + size.x / 2, pos.y - size.y / 2);
            Vector2 p3 = new Vector2(pos.x + size.x / 2, pos.y + size.y / 2);
            Vector2 p4 = new Vector2(pos.x - size.x / 2, pos.y + size.y / 2);
            p1 = Util.RotatePoint(p1, angle, pos);
            p2 = Util.RotatePoint(p2, angle, pos);
            p3 = Util.RotatePoint(p3, angle, pos);
            p4 = Util.RotatePoint(p4, angle, pos);
            DrawLine(p1, p2, c, t);
            DrawLine(p2, p3, c, t);
            DrawLine(p3, p4, c, t);
            DrawLine(p4, p1, c, t);
        }

        protected static void DrawLine(Vector2 p1, Vector2 p2, Color c, float t)
        {
            Debug.DrawLine(p1, p2, c, t);
            Jalvanor.Thylacine.Commons.Util.Line.DrawScreen(p1, p2, c, t);
        }
    }
}
