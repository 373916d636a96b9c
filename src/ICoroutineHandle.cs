/*
 * A routine started on the shared runner: whether it still runs, the Unity Coroutine to yield on
 * until it ends, and a way to stop it.
 */
using UnityEngine;

public interface ICoroutineHandle
{
	bool Running { get; }

	Coroutine Coroutine { get; }

	void StopRoutine();
}
