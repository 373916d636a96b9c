/*
 * Static 2D helpers for the card code: rotating a point about the origin or about an anchor, and
 * deciding whether two points arrive in swapped order.
 */
using UnityEngine;

namespace Jalvanor.Thylacine.Input.Commons
{
    public static class Util
    {
        public static bool editor = false;
        public static bool debug = false;

        /// <summary>
        /// The angle is in radians and turns counterclockwise, so (1,0) rotated by π/2 gives (0,1).
        /// </summary>
        public static Vector2 RotatePoint(Vector2 point, float angle)
        {
            float s = Mathf.Sin(angle);
            float c = Mathf.Cos(angle);
            return new Vector2(point.x * c - point.y * s, point.x * s + point.y * c);
        }

        public static Vector2 RotatePoint(Vector2 point, float angle, Vector2 anchor)
        {
            Vector2 p = RotatePoint(point - anchor, angle);
            p += anchor;
            return p;
        }

        public static bool IsInverted(Vector2 t1, Vector2 t2)
        {
            Vector2 d1 = t1 - t2;
            Vector2 d2 = t2 - t1;
            // Moving x back by 1 tells the two directions apart. For t1 (10,0) and t2 (0,0), a1 is
            // 0 and a2 is π, so the result is true. Equal points give π for both, so the result is
            // false.
            float a1 = Mathf.Atan2(d1.y, d1.x - 1f);
            float a2 = Mathf.Atan2(d2.y, d2.x - 1f);
            if (Mathf.Abs(a1) < Mathf.Abs(a2))
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
