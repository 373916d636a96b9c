/*
 * Starts two or three routines on the shared runner and returns the handle of a routine that
 * checks them each frame and ends when all of them have stopped. A separate helper waits a given
 * number of seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineUtil
{
	public CoroutineUtil ()
	{
	}
	
	// Wait for finish
	// 2
	public static ICoroutineHandle WaitForFinish(IEnumerator c1, IEnumerator c2)
	{
		// Both routines are started at once and run side by side; the returned handle tracks only
		// the waiting routine.
		return WaitForFinish(Coroutines.Singleton.StartRoutine(c1), Coroutines.Singleton.StartRoutine(c2));
	}
	
	public static ICoroutineHandle WaitForFinish(ICoroutineHandle c1, ICoroutineHandle c2)
	{
		return Coroutines.Singleton.StartRoutine(WaitForFinishRoutine(c1,c2));
	}
	
	protected static IEnumerator WaitForFinishRoutine(ICoroutineHandle c1, ICoroutineHandle c2)
	{
		// The condition is checked before the first yield, so if every handle has already stopped,
		// the waiter ends on its first step.
		while(c1.Running || c2.Running)
		{
			yield return null; 
		}
		
		yield break;
	}
	
	// 3
	public static ICoroutineHandle WaitForFinish(IEnumerator c1, IEnumerator c2, IEnumerator c3)
	{
		return WaitForFinish(Coroutines.Singleton.StartRoutine(c1), Coroutines.Singleton.StartRoutine(c2), Coroutines.Singleton.StartRoutine(c3));
	}
	
	public static ICoroutineHandle WaitForFinish(ICoroutineHandle c1, ICoroutineHandle c2, ICoroutineHandle c3)
	{
		return Coroutines.Singleton.StartRoutine(WaitForFinishRoutine(c1,c2,c3));
	}
	
	protected static IEnumerator WaitForFinishRoutine(ICoroutineHandle c1, ICoroutineHandle c2, ICoroutineHandle c3)
	{
		while(c1.Running || c2.Running || c3.Running)
		{
			yield return null; 
		}
		
		yield break;
	}

	
	// Delay
	public static IEnumerator DelayRoutine(float delay)
	{
		// A zero or negative delay ends at once without waiting even a frame.
		if(delay > 0.0f)
		{
			yield return new WaitForSeconds(delay);
		}
	}
}
