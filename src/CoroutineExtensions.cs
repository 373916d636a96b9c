/*
 * Adds GameObject helpers that start a routine through the shared runner with the object passed
 * along, and that stop and destroy the CoroutineHandleDefault components found on the object.
 */
using System.Collections;
using UnityEngine;

public static class CoroutineExtensions
{
    public static ICoroutineHandle StartCustomCoroutine(this GameObject go, IEnumerator routine)
    {
        return Coroutines.Singleton.StartRoutine(routine, go);
    }
	
	public static void StopCustomCoroutines(this GameObject go)
	{
		// Passing true also finds handles on inactive children.
		CoroutineHandleDefault[] handles = go.GetComponentsInChildren<CoroutineHandleDefault>(true);
		foreach(CoroutineHandleDefault handleObj in handles)
		{
			handleObj.StopRoutine();
			MonoBehaviour.Destroy(handleObj);
		}
	}
}
