/*
 * Shifts every point of a gesture example so that a target point becomes the origin, rewriting the
 * example's points array in place. The subclass sets the target to the example's own centroid
 * before each shift, which centres every example on zero.
 */
using System.Linq;
using UnityEngine;

namespace Amigo
{
    public class TranslatePreprocessor : IPreprocessor
    {
        public static readonly string NAME = "Translate";

        /// <summary>
        /// Public and mutable, because the centroid subclass overwrites it on every processExample
        /// call.
        /// </summary>
        public Vector3 target;

        public TranslatePreprocessor( Vector3 targetPoint ) : base(NAME)
        {
            target = targetPoint;
        }

        public override bool processExample(Gesture parent, GestureExample example)
        {
            // subtract the target from all points
            for (int i = 0; i < example.points.Length; i++)
            {
                // Vector3 is a struct, so p is a copy and the results must be written back into
                // the array element.
                Vector3 p = example.points[i];
                p.x = p.x - target.x;
                p.y = p.y - target.y;
                p.z = p.z - target.z;
                example.points[i].x = p.x;
                example.points[i].y = p.y;
                example.points[i].z = p.z;
            }

            return true;
        }
    }

    public class TranslateToOriginPreprocessor : TranslatePreprocessor
    {
        public TranslateToOriginPreprocessor() : base(new UnityEngine.Vector3()) { }

        public override bool processExample(Gesture parent, GestureExample example)
        {
            // For example, points (1,0,0) and (3,2,0) have centroid (2,1,0) and become (-1,-1,0)
            // and (1,1,0).
            target = Toolkit.Centroid(example.points);

            return base.processExample(parent, example);
        }
    }
}
