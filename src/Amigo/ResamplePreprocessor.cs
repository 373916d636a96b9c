/*
 * Resamples a stroke to numPoints points, spaced equally along its path. The method walks the
 * original segments and accumulates their lengths. Each time the accumulated length reaches one
 * interval, it interpolates a new point. It then continues from that point along the same segment.
 */
using UnityEngine;

namespace Amigo
{
public class ResamplePreprocessor : IPreprocessor {
	
	public static readonly string NAME = "Resample";
	
	public int numPoints = -1;
	
	public ResamplePreprocessor(int numPoints) : base (NAME)
	{
		this.numPoints = numPoints;
	}
	
	public ResamplePreprocessor () : this(GestureExample.NUM_POINTS)
	{
	}
	
	public override bool processExample(Gesture parent, GestureExample example) {

		// Example: a path 310 long resampled to 32 points gives 31 intervals of 10.
		float I = Toolkit.PathLength(example.points) / (numPoints-1); // interval length
		
		float D = 0;
		float d = 0; 
		float x = 0; 
		float y = 0;
		
		Vector3[] newPoints = new Vector3[numPoints];

		Vector3[] thePoints = example.points;
		
		newPoints[0] = thePoints[0];
		int newPointsCount = 1;
		
		Vector3 p1;
		Vector3 p2;
		
		// iterate
		for(int a=0;a<thePoints.Length-1;a++)
		{
			p1 = thePoints[a];
			p2 = thePoints[a + 1];
			
			d = Vector3.Distance(p1, p2);
			
			if( (D + d) >= I )
			{
				// (I-D)/d is the fraction of the current segment needed to complete the interval.
				x = p1.x + ((I-D)/d) * (p2.x-p1.x);
				y = p1.y + ((I-D)/d) * (p2.y-p1.y);
				
				if(newPointsCount >= numPoints)
				{
					Debug.Log("Newpoints is too big (" + newPointsCount + ") at index " + a);
				}
				
				// Only x and y are copied into newPoints, so the resampled points keep z at 0.
				Vector3 p3 = new Vector3(x, y, p1.z);
				newPoints[newPointsCount].x = p3.x;
				newPoints[newPointsCount].y = p3.y;
				newPointsCount++;

				// The new point replaces the segment start and the index is stepped back. The rest
				// of the same segment is then measured from the new point, and the input array is
				// changed in place.
				thePoints[a] = p3;
				a--;

				D = 0;
				continue;
			}
			else
			{
				D += d;
			}
		}
		
		// Floating rounding can leave the last slot unfilled; the final original point then fills
		// it.
		if(newPointsCount == numPoints - 1)
		{
			newPoints[newPointsCount] = thePoints[thePoints.Length-1];
		}
		
		example.points = newPoints;
		
		return true;
	
	}
}
}
