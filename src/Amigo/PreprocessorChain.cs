/*
 * Runs an ordered list of preprocessors over a whole gesture, used for training and recognition,
 * or over one example. The order of Add calls is the order in which they run. Each step changes
 * the example points in place, so a later step sees the output of the earlier one.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Amigo
{
public class PreprocessorChain {
	
	public List<IPreprocessor> chain = new List<IPreprocessor>();
	
	public PreprocessorChain ()
	{
		
	}
	
	public void Add(IPreprocessor processor)
	{
		chain.Add(processor);
	}

	public bool Process(Gesture gesture)
	{
		// The gesture is marked before processing, even if a later step rejects it; Recognizer
		// uses this mark to skip reprocessing.
		gesture.usedPreprocessorChain = this;
		
		foreach(IPreprocessor p in chain)
		{
			bool success = p.processGesture(gesture);
			
			if(success == false)
			{
				Debug.LogWarning("AmigoPreprocessorChain:Process : preprocessor " + p.GetType() + " rejected " + gesture.mainName);
				// Processing stops at the first rejection, but examples already changed by earlier
				// steps stay changed.
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Unlike the gesture overload, nothing is discarded here; the first rejecting step makes the
	/// result false.
	/// </summary>
	public bool Process(Gesture parent, GestureExample example)
	{
		foreach(IPreprocessor p in chain)
		{
			bool success = p.processExample(parent, example);
			
			if(success == false)
			{
				Debug.LogWarning("AmigoPreprocessorChain:Process : preprocessor " + p.GetType() + " rejected provided example for gesture " + parent.mainName + "_" + parent.subName);
				return false;
			}
		}
		
		return true;
	}
	
	/// <summary>
	/// Matches on the type string passed to the IPreprocessor constructor, such as "Resample" or
	/// "Scale".
	/// </summary>
	public bool ContainsPreprocessor(string processorType)
	{
		foreach(IPreprocessor p in chain)
		{
			if(p.type == processorType)
			{
				return true;
			}
		}
		return false;
	}
}
}
