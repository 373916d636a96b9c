/*
 * Runs routines on a hidden host object that is kept through scene loads and made again if it was
 * destroyed. Each routine gets a CoroutineHandleDefault on its owner, or on the host when it has
 * none; disabling or destroying the owner stops the routine, as it would a coroutine of the owner.
 */
using System.Collections;
using Jalvanor.Thylacine.Commons.Managers;
using UnityEngine;

public class CoroutinesDefault
{
	private CoroutineInstance host;

	public ICoroutineHandle StartRoutine(IEnumerator routine, GameObject owner = null)
	{
		if(host == null)
		{
			GameObject hostObject = new GameObject("__Coroutines__");
			hostObject.hideFlags = HideFlags.HideInHierarchy;
			GameObject.DontDestroyOnLoad(hostObject);
			host = hostObject.AddComponent<CoroutineInstance>();
		}

		CoroutineHandleDefault handle = (owner != null ? owner : host.gameObject).AddComponent<CoroutineHandleDefault>();
		handle.Run(host, routine);
		return handle;
	}
}
