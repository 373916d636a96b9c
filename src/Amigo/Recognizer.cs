/*
 * Matches an input stroke against trained gestures. Train runs each gesture through the
 * preprocessor chain and keeps those accepted and not already trained. Recognize runs the same
 * chain on the input. It then compares the input's first example with every example of each
 * gesture that has the same stroke count. Each comparison searches rotations of ±45 degrees for
 * the smallest mean point distance. Each gesture's best distance becomes a score between 0 and 1,
 * and the scores are sorted from best to worst.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Amigo
{
public class Recognizer {
		
	/// <summary>
	/// The golden ratio conjugate, about 0.618, used to place the probe angles of the golden
	/// section search.
	/// </summary>
	public static readonly float PHI = (float)(0.5 * (-1.0 + Mathf.Sqrt(5f)));
	public static readonly float ANGLE_RANGE = 45;
	/// <summary>
	/// The search ends once the angle bracket is at most 2 degrees wide.
	/// </summary>
	public static readonly float ANGLE_PRECISION = 2;
	/// <summary>
	/// About 176.78, half the diagonal of a 250 by 250 box. This matches ScalePreprocessor's
	/// default side, so a distance of this size gives a score of 0.
	/// </summary>
	public static readonly float HALFDIAGONAL = (float)(0.5 * Mathf.Sqrt(250*250 + 250*250));

	public PreprocessorChain preprocessorChain;
	
	public List<Gesture> trainedGestures = new List<Gesture>();
	
	/// <summary>
	/// An empty subName matches the first gesture with that mainName, whatever its subName.
	/// </summary>
	public Gesture FindTrainedGesture(string mainName, string subName = "")
	{
		foreach(Gesture g in trainedGestures)
		{
			if(g.mainName == mainName)
			{
				if(!string.IsNullOrEmpty(subName))
				{
					if(g.subName == subName)
					{
						return g;
					}
				}
				else
				{
					return g;
				}
			}
		}
		return null;
	}
	
	/// <summary>
	/// Removes rejected gestures and duplicates from the caller's list itself, then appends what
	/// remains. The duplicate check only looks at gestures already trained, so two equal names in
	/// the same list are both added.
	/// </summary>
	public void Train(List<Gesture> gestures)
	{
		if(preprocessorChain == null)
		{
			StandardPreprocessorChain();
		}

		List<Gesture> expendables = new List<Gesture>();
		
		foreach(Gesture g in gestures)
		{
			bool success = preprocessorChain.Process(g);

			if(success == false)
			{
				expendables.Add(g);
			}
			else
			{
				if(FindTrainedGesture(g.mainName, g.subName) != null)
				{
					expendables.Add(g);
					Debug.LogWarning("Gesture " + g.mainName + "_" + g.subName + " was already in the trained gestures. Not adding again!");
				}
			}
		}
		
		foreach(Gesture g in expendables)
		{
			Debug.LogWarning("Gesture " + g.mainName + "_" + g.subName + " was invalid. Not using as trained gesture!");
			gestures.Remove(g);
		}
		
		trainedGestures.AddRange(gestures);
	}
	
	protected void StandardPreprocessorChain()
	{
		preprocessorChain = new PreprocessorChain();
		preprocessorChain.Add(new ResamplePreprocessor());
		preprocessorChain.Add(new ScalePreprocessor());
		preprocessorChain.Add(new TranslateToOriginPreprocessor());
	}
	
	public ScoreList Recognize(Gesture input)
	{
		if(preprocessorChain == null)
		{
			StandardPreprocessorChain();
		}
		
		// An input that has already gone through a chain is compared as it is.
		if(input.usedPreprocessorChain == null)
		{
			bool success = preprocessorChain.Process(input);
			if(success == false)
			{
				return null;
			}
		}
		
		ScoreList result = new ScoreList();
		
		// Only the first example of the input is compared.
		GestureExample points = input.examples[0];
		GestureExample bestExample = null;
		float dist  = float.MaxValue;
		float d = 0; 
		float score = 0;
		
		
		foreach(Gesture g in trainedGestures)
		{
			if(g.numberOfStrokes != input.numberOfStrokes)
			{
				continue;
			}
			// The best distance is reset for each gesture so that scores do not leak between
			// gestures.
			dist = float.MaxValue;

			foreach(GestureExample e in g.examples)
			{
				d = DistanceAtBestAngle(points, e, -ANGLE_RANGE,ANGLE_RANGE, ANGLE_PRECISION);
				if(d < dist)
				{
					dist = d;
					bestExample = e;
				}
			}
			// Example: a best distance of 17.68 gives 1 - 17.68/176.78 = 0.9.
			score = 1 - dist / HALFDIAGONAL;
		
			result.Add(new Score(score, g, bestExample));
		}

		result.input = input;
		result.Sort();
		
		return result;
	}
	
	/// <summary>
	/// Golden section search over angles a to b in degrees. It assumes the distance has a single
	/// minimum in the range. Each step narrows the bracket by about 0.618 and reuses one earlier
	/// probe. For ±45 degrees with a threshold of 2, this takes about eight narrowing steps.
	/// </summary>
	public float DistanceAtBestAngle(GestureExample points, GestureExample example, float a, float b, float threshold)
	{
		float x1 = PHI * a + (1.0f - PHI) * b;
		float f1 = DistanceAtAngle(points, example, x1);
		float x2 = (1.0f - PHI) * a + PHI * b;
		float f2 = DistanceAtAngle(points, example, x2);
		
		while (Mathf.Abs(b - a) > threshold)
		{
		    if (f1 < f2) {
		      b = x2;
		      x2 = x1;
		      f2 = f1;
		      x1 = PHI * a + (1.0f - PHI) * b;
		      f1 = DistanceAtAngle(points, example, x1);
		    } else {
		      a = x1;
		      x1 = x2;
		      f1 = f2;
		      x2 = (1.0f - PHI) * a + PHI * b;
		      f2 = DistanceAtAngle(points, example, x2);
		    }
		}
		// Returns the smaller of the last two probe distances, not the distance at the bracket
		// midpoint.
		return Mathf.Min(f1, f2);
	}
	
	public float DistanceAtAngle (GestureExample points, GestureExample example, float angle)
	{
		Vector3[] newPoints = Toolkit.RotateBy(points.points, angle);
		float dist = Toolkit.MeanDistanceBetween(newPoints, example.points);
		
		newPoints = null;
		return dist;
	}
}
}
