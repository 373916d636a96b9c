/*
 * Holds match results, where a Score links an amount to a gesture and the example that matched
 * best. ScoreList keeps its scores sorted by amount, from high to low by default, and re-sorts
 * after every Add, dropping the last score beyond its maximum count.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Amigo
{

public class Score
{
	public Gesture gesture;
	public GestureExample bestExample;
	
	public float amount;
	
	public Score(float amount) : this(amount, null, null)
	{
		
	}
	
	public Score(float amount, Gesture gesture, GestureExample bestExample)
	{
		this.amount = amount;
		this.gesture = gesture;
		this.bestExample = bestExample;
	}
}

public class ScoreList {
	
	public Gesture input;
	
	public List<Score> scores = new List<Score>();
	
	/// <summary>
	/// Decides the sort direction for both Add and Sort.
	/// </summary>
	protected ScoreComparer comparer;
	protected int maxScoreCount;

	public ScoreList() : this(10, false)
	{
	}
	
	public ScoreList(int maxScoreCount) : this(maxScoreCount, false)
	{
	}
	
	public ScoreList (int maxScoreCount, bool lowTohigh)
	{
		if(maxScoreCount < 1)
		{
			maxScoreCount = 1;
		}
		this.maxScoreCount = maxScoreCount;
		comparer = new ScoreComparer();
		// With lowTohigh false, the highest amount comes first, which suits Recognizer's 1-is-best
		// scores.
		comparer.lowToHigh = lowTohigh;
	}
	
	public void Print()
	{
		foreach(Score s in scores)
		{
			Debug.Log("score: " + s.amount + " -> " + s.gesture.mainName);
		}
	}

	public void Add(Score score)
	{
		scores.Add(score);
		// Sorting on every Add keeps the list ordered between calls, at the cost of one sort per
		// insert.
		scores.Sort(comparer);
		if(scores.Count > maxScoreCount)
		{
			scores.RemoveAt(maxScoreCount);
		}
	}
	
	public void Sort()
	{
		scores.Sort(comparer);
	}
	
	protected class ScoreComparer : Comparer<Score>
	{
		public bool lowToHigh = true;
		
		#region IComparer<Score> implementation
		/// <summary>
		/// Compares only amount; equal amounts return 0, and List.Sort does not keep their
		/// insertion order. Example, high to low: x = 0.9 and y = 0.7 give a diff of 0.2 and a
		/// result of -1, so 0.9 comes first.
		/// </summary>
		public override int Compare (Score x, Score y)
		{
			float diff = x.amount - y.amount;

			if(diff == 0)
			{
				return 0;
			}
			
			if(lowToHigh)
			{
				if(diff < 0)
				{
					return -1;
				}
				return 1;
			}
			else // high to low
			{
				if(diff < 0)
				{
					return 1;
				}
				return -1;
			}
		}
		#endregion
	}
}
}
