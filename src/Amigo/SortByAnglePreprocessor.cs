/*
 * Reorders a stroke's points by their angle around a pivot. The pivot takes the centroid's x and
 * lies one unit below the smallest y of all the points. The method then places the points in
 * increasing angle order, taking them from an unchanged copy.
 */
using UnityEngine;

namespace Amigo
{
	public class SortByAnglePreprocessor : IPreprocessor {
		
		public static readonly string NAME = "SortByAngle";
		
		public SortByAnglePreprocessor() : base(NAME)
		{
			
		}
		#region implemented abstract members of IPreprocessor
		public override bool processExample (Gesture parent, GestureExample example)
		{
			// The copy keeps the original order so that moved points are read from it, not from
			// the array being overwritten.
			Vector3 [] withOutSort = new Vector3[example.points.Length];
			example.points.CopyTo(withOutSort, 0);
			
			Vector3 center = Toolkit.Centroid(example.points);

			Vector3 topLeft = example.points[0];
			for(int a=1; a<example.points.Length; a++)
			{
				if(example.points[a].y < topLeft.y)
				{
					topLeft = example.points[a];
				}
			}
			
			// With the pivot below every point, each p.y - center.y is at least 1, so every angle
			// from Atan2 lies between 0 and 180 degrees.
			center.y = topLeft.y - 1;
			
			float[] angles = new float[example.points.Length];
			
			for(int a=0; a<example.points.Length; a++)
			{
				Vector3 p = example.points[a];
				
				float angle = (float)System.Math.Atan2(-(center.y - p.y), -(center.x - p.x));
				angles[a] = angle * Mathf.Rad2Deg;
			}
			
			// Selection by repeated minimum: each pass takes the smallest unused angle and marks
			// it float.MaxValue, which is quadratic in the point count.
			for(int a=0; a<example.points.Length; a++)
			{
				float min = float.MaxValue;
				int idx = -1;
				
				for(int b=0; b<angles.Length; b++)
				{
					if(angles[b] < min)
					{
						min = angles[b];
						idx = b;
					}
				}
				example.points[a] = withOutSort[idx];
				angles[idx] = float.MaxValue;
			}
			return true;
		}
		#endregion
	}
}
