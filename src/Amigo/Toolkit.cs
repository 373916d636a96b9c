using UnityEngine;
namespace Amigo
{
	public class Toolkit
	{
        /// <summary>
        /// Calculate centroid of given point set.
        /// </summary>
        /// <param name="points">Points to calculate the centroid of</param>
        /// <returns>Centroid.</returns>
        public static Vector3 Centroid(Vector3[] points)
        {
            float cx = 0, cy = 0, cz = 0;
            foreach (var p in points)
            {
                cx += p.x; cy += p.y; cz += p.z;
            }
            var n = points.Length;
            cx /= n;
            cy /= n;
            cz /= n;
            return new Vector3(cx, cy, cz);
        }

        /// <summary>
        /// Rotate a 2D point set by given amount (degree).
        /// </summary>
        /// <param name="points">Points to be rotated</param>
        /// <param name="angle">Angle in degree.</param>
        /// <returns>New points array with rotated points.</returns>
        public static Vector3[] RotateBy(Vector3[] points, float angle)
        {
            Vector3[] npoints = new Vector3[points.Length];
            int i = 0;

            Vector3 c = Centroid(points);
            float cos = Mathf.Cos(Mathf.Deg2Rad * angle);
            float sin = Mathf.Sin(Mathf.Deg2Rad * angle);

            // Rotate all the points

            float newX, newY;
            Vector3 p;
            float px, py;
            float cx = c.x;
            float cy = c.y;

            for (int j = 0; j < points.Length; j++)
            {
                p = points[j];
                px = p.x;
                py = p.y;
                newX = ((px - cx) * cos) - ((py - cy) * sin) + cx;
                newY = ((px - cx) * sin) + ((py - cy) * cos) + cy;

                npoints[i].x = newX;
                npoints[i].y = newY;
                i++;
            }

            return npoints;
        }

        /// <summary>
        /// Returns true if the given points can be approximated by a 1D line.
        /// 
        /// Algorithm: Get the angle between the centroid and the first point.
        /// Points are translated by this angle around the centroid.
        /// The bounding box of points after the rotation is then taken, returning
        /// true if the width/height ratio is less or equal than the given threshold.
        /// </summary>
        /// <param name="points">Kinect points, 2D vectors only!</param>
        /// <param name="treshold">Return true below this value.</param>
        /// <returns>True if the given point set can be approximated by a 1D line.</returns>
        public static bool Is1D(Vector3[] points, double treshold)
        {
            Vector3 c = Centroid(points);
            Vector3 pt = points[0];

            float a = Mathf.Atan2(c.y - pt.y, c.x - pt.x);
            Vector3[] raw = Toolkit.RotateBy(points, -a * Mathf.Rad2Deg);
            Rect r = Toolkit.BoundingBox(raw);

            return Mathf.Min(r.width / r.height, r.height / r.width) <= treshold;
        }

        /// <summary>
        /// Euclidean distance from points1 to points2.
        /// </summary>
        /// <param name="points1">First set of points.</param>
        /// <param name="points2">Second set of points.</param>
        /// <returns>Euclidean distance between the two point sets.</returns>
        public static float MeanDistanceBetween(Vector3[] points1, Vector3[] points2)
        {
            if (points1.Length != points2.Length)
            {
                Debug.Log("AmigoToolkit::MeanDistanceBetween : point vectors are not of equal size! " + points1.Length + " != " + points2.Length);
                return 0;
            }

            float dist = 0;

            for (int i = 0; i < points1.Length; i++)
            {
                dist += Vector3.Distance(points1[i], points2[i]);
            }

            return dist / points1.Length;
        }

        /// <summary>
        /// Obtain path length.
        /// </summary>
        /// <param name="points">Path points.</param>
        /// <returns>Path length.</returns>
        public static float PathLength(Vector3[] points)
        {
            float sum = 0;
            for (int i = 0; i < points.Length - 1; i++)
            {
                sum += Vector3.Distance(points[i], points[i + 1]);
            }

            return sum;
        }

        /// <summary>
        /// Calculate the bounding box of the given point set.
        /// </summary>
        /// <param name="points">Points to calculate the bounding box of.</param>
        /// <returns>Bounding box width and height.</returns>
        public static Rect BoundingBox(Vector3[] points)
        {
            float minX = float.MaxValue;
            float maxX = float.MinValue;
            float minY = float.MaxValue;
            float maxY = float.MinValue;

            foreach (Vector3 p in points)
            {
                if (p.x < minX)
                    minX = p.x;
                if (p.x > maxX)
                    maxX = p.x;
                if (p.y < minY)
                    minY = p.y;
                if (p.y > maxY)
                    maxY = p.y;
            }

            return new Rect(minX, minY, maxX - minX, maxY - minY);
        }
	}
}
