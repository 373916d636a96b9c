/*
 * Rotates a stroke about its centroid direction. It turns the points back by the angle that the
 * line from the first point to the centroid makes with the x axis, converted to degrees for
 * Toolkit.RotateBy, so that this line ends along the x axis.
 */
using UnityEngine;


namespace Amigo
{
	public class RotateToZeroPreprocessor : IPreprocessor {

public static readonly string NAME = "RotateToZero";

#region IPreprocessor implementation
public RotateToZeroPreprocessor() : base(NAME)
{
}	

public override bool processExample(Gesture parent, GestureExample example) {
	
	Vector3 centroid = Toolkit.Centroid(example.points);
	Vector3 base1 = example.points[0];
	
	float angle = Mathf.Atan2(centroid.y - base1.y, centroid.x - base1.x);
	example.points = Toolkit.RotateBy(example.points, -angle * Mathf.Rad2Deg);
	
	return true;
}

#endregion
}
}
