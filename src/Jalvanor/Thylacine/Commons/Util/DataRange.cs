/*
 * Maps a value to a 0 to 1 fraction of a float range and back. from and to are kept as given, so a
 * range may run downwards. from always maps to 0 and to maps to 1, whichever is larger. Random
 * feeds a random fraction to ValueFromPercentage, and Contains tests strict inclusion.
 */
using System;
using UnityEngine;
namespace Jalvanor.Thylacine.Commons.Util
{
	[Serializable]
	public class DataRange
	{
		public float from;
		public float to;

		public DataRange(float from, float to)
		{
			this.from = from;
			this.to = to;
		}

		public float PercentageFromValue(float val)
		{
			// reference to know wether we should invert the valorization or normal valorization is fine
			bool invertedDataRange = from > to;
			
			// our rangeStart is whichever is lesser
			float rangeStart = from < to ? from : to;
			
			// our rangeEnd is whichever is greater
			float rangeEnd = from > to ? from : to;
			
			// range control, if val happens outside our set range, we return 1f or 0f
			if(!invertedDataRange)
			{
				if(val < rangeStart)
				{
					return 0f;
				}
				
				if(val > rangeEnd)
				{
					return 1f;
				}
			}
			else
			{
				// In a downward range, values above from lie before the start and give 0, and
				// values below to give 1.
				if(val > from)
				{
					return 0f;
				}
				if(val < to)
				{
					return 1f;
				}
			}
			
			// if we use negative numbers, work as if they were all positive
			float rangeOffset = Mathf.Abs(rangeStart);
			// Shifting start, end and value by the same amount cancels out in the subtractions
			// below.
			rangeStart += rangeOffset;
			rangeEnd += rangeOffset;
			val += rangeOffset;
			
			// the length of our range
			float rangeLength = (rangeEnd - rangeStart);
			// our val position in our range
			float itemInRange = (val - rangeStart);
			// the position the value is in
			float desiredPercentage = rangeLength == 0f ? 0f : itemInRange / rangeLength;
			
			// Example: from 10 to 20 with val 15 gives (15-10)/10 = 0.5; from 20 to 10 with val 12
			// gives 0.2, flipped to 0.8.
			desiredPercentage = invertedDataRange ? 1f - desiredPercentage : desiredPercentage;
			
			return desiredPercentage;
		}

		public float ValueFromPercentage(float percentage)
		{
			// force our percentage to between 0 and 1
			percentage = Mathf.Clamp01(percentage);
			
			// reference to know wether we should invert the valorization or normal valorization is fine
			bool invertedDataRange = (from) > (to);
			
			// our rangeStart is whichever is lesser
			float rangeStart = (invertedDataRange) ? to : from;
			
			// our rangeEnd is whichever is greater
			float rangeEnd = (invertedDataRange) ? from : to;
			
			// Flipping the fraction makes 0 land on from, the larger end. Example: from 20 to 10
			// at 0.25 becomes 0.75, and 10 + 0.75*10 = 17.5.
			percentage = (invertedDataRange) ? 1f - percentage : percentage;
			
			// if we use negative numbers, work as if they were all positive
			float rangeOffset = Mathf.Abs(rangeStart);
			rangeStart += rangeOffset;
			rangeEnd += rangeOffset;
			
			// the difference between our ranges
			// which equals the length of all the range
			float rangeLength = (rangeEnd - rangeStart);
			
			// multiply that length by our percentage
			float itemInRange = (percentage * rangeLength);
			
			// add the rangeStart to valorize it to our range
			itemInRange += rangeStart;
			
			// remove the offset
			itemInRange -= rangeOffset;
			
			return itemInRange;
		}

		public float Random()
		{
			// Random.value lies in 0 to 1, so the result always stays inside the range.
			return ValueFromPercentage(UnityEngine.Random.value);
		}

		public bool Contains(float value)
		{
			// our rangeStart is whichever is lesser
			float rangeStart = (from < to) ? from : to;
			
			// our rangeEnd is whichever is greater
			float rangeEnd = (from > to) ? from : to;
			
			// Both ends are excluded, so Contains(from) is false even though PercentageFromValue
			// accepts the ends.
			return value > rangeStart && value < rangeEnd;
		}
	}
}
