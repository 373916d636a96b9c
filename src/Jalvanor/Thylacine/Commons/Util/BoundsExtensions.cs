/*
 * Converts bounds and 2D colliders to rects and bounds, and finds a scale that fits a width and
 * height into bounds while keeping their aspect ratio.
 */
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Util
{
	public static class BoundsExtensions
	{
		public static Rect ToRectXY(this Bounds bounds)
		{
			// The rect's x and y hold the centre, not the corner.
			return new Rect(bounds.center.x, bounds.center.y, bounds.size.x, bounds.size.y);
		}

		public static Bounds Bounds( this BoxCollider2D collider )
		{
			return new Bounds(collider.center, collider.size);
		}
		
		public static Vector3 GetFittingScale (this Bounds bounds, float width, float height)
		{
			Vector3 scale = Vector3.zero;
			
			if(width < bounds.size.x && height < bounds.size.y) {
				// the given size fits inside the bounds, return it as it is
				scale = scale.x(width).y(height);
			} else {
				// Example: bounds 4x2 and a request of 8x2 give ratios 0.5 and 1, so 0.5 wins and
				// the result is 4x1.
				float ratioWidth = bounds.size.x / width;
				float ratioHeight = bounds.size.y / height;

				float ratio = Mathf.Min(ratioWidth, ratioHeight);

				scale = scale.x(width * ratio).y(height * ratio);
			}
			
			return scale;
		}
	}
}
