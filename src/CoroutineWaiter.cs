/*
 * Collects coroutine handles and then runs one routine on the shared runner that ends once none of
 * the collected handles reports Running.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineWaiter
{
	protected bool started = false;
	protected List<ICoroutineHandle> routines = new List<ICoroutineHandle>();
	
	public CoroutineWaiter()
	{}
	
	public void Add(ICoroutineHandle routine)
	{
		if(started)
		{
			Debug.LogError("CoroutineWaiter:Add : cannot add routines to already started waiter!");
			return;
		}
		
		routines.Add(routine);
	}
		
	public ICoroutineHandle Start()
    {
        return Coroutines.Singleton.StartRoutine(WaitRoutine());
    }

    protected IEnumerator WaitRoutine()
    {        
		bool go = true;
		while(go)
		{
			// The wait lasts at least one frame, even with no routines added, because the frame is
			// yielded before the first check.
			yield return null;
			go = false;
			for(int i = 0; i < routines.Count; i++)
			{
				if(routines[i].Running)
				{
					go = true;
					break;
				}
			}
		}
    }
}
