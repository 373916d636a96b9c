/*
 * Rescales a stroke so that its bounding box fits maxSide, which is 250 by default. A stroke that
 * Toolkit.Is1D reports as one-dimensional, with 0.3 as its parameter, keeps its aspect ratio. Any
 * other stroke is stretched to a square box.
 */
using UnityEngine;

namespace Amigo
{
public class ScalePreprocessor : IPreprocessor {

	public static readonly string NAME = "Scale";
	
	public float maxSide;

	public ScalePreprocessor (float maxSide) : base(NAME)
	{
		this.maxSide = maxSide;
	}
	
	public ScalePreprocessor () : this(250)
	{
		
	}

	public override bool processExample(Gesture parent, GestureExample example) {
		
		if(Toolkit.Is1D(example.points, .3))
		{
			ScaleUniform(example);
		}
		else
		{
			ScaleNonUniform(example);
		}
		
		return true;
	}
	
	/// <summary>
	/// Example: a 100 by 20 box scales both axes by 250/100 = 2.5. Coordinates are multiplied, not
	/// shifted, so the box origin scales too.
	/// </summary>
	protected void ScaleUniform (GestureExample example)
	{
		Rect bb = Toolkit.BoundingBox(example.points);
		
		for(int a=0; a<example.points.Length; a++)
		{
		    example.points[a].x = example.points[a].x * (maxSide / Mathf.Max(bb.width, bb.height));
		    example.points[a].y = example.points[a].y * (maxSide / Mathf.Max(bb.width, bb.height));
		}
	}
	
	/// <summary>
	/// Example: a 100 by 50 box multiplies x by 2.5 and y by 5.
	/// </summary>
	protected void ScaleNonUniform (GestureExample example)
	{
		Rect bb = Toolkit.BoundingBox(example.points);
		
		for(int a=0; a<example.points.Length; a++)
		{
		    example.points[a].x = example.points[a].x * (maxSide / bb.width);
		    example.points[a].y = example.points[a].y * (maxSide / bb.height);
		}
	}
	
}
}
