/*
 * Base for the preprocessing steps. A subclass supplies processExample for a single example.
 * processGesture applies it to every example of a gesture, drops the examples it rejects, and
 * reports whether any examples remain.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Amigo
{
public abstract class IPreprocessor {
	
	public string type = string.Empty;
	
	public IPreprocessor(string type)
	{
		this.type = type;
	}

	public bool processGesture(Gesture gesture)
	{
		// Rejected examples are collected and removed after the loop, because removing from a List
		// while a foreach enumerates it throws an InvalidOperationException.
		List<GestureExample> expendables = new List<GestureExample>();
		
		foreach(GestureExample e in gesture.examples)
		{
			bool success = processExample(gesture, e);
			
			if(success == false)
			{
				Debug.LogWarning("AmigoIPreprocessor:processGesture : discarding example from training set");
				
				expendables.Add(e);
			}
		}
		
		foreach(GestureExample e in expendables)
		{
			gesture.examples.Remove(e);
		}
		
		// Returns false when every example was discarded, so an empty gesture counts as rejected.
		return gesture.examples.Count > 0;
	}
	
	public abstract bool processExample(Gesture parent, GestureExample example);
}
}
