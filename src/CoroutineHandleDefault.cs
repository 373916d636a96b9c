/*
 * The handle of one routine on the shared runner, kept as a component on the routine's owner. It
 * reports Running until the routine ends or is stopped; stopping it, or disabling or destroying its
 * object, stops the routine. The component removes itself once the routine is over.
 */
using System.Collections;
using UnityEngine;

public class CoroutineHandleDefault : MonoBehaviour, ICoroutineHandle
{
	private MonoBehaviour runner;
	private IEnumerator wrapper;

	public bool Running { get; private set; }

	public Coroutine Coroutine { get; private set; }

	public void Run(MonoBehaviour host, IEnumerator routine)
	{
		runner = host;
		wrapper = Wrap(routine);
		Running = true;
		Coroutine = runner.StartCoroutine(wrapper);
	}

	public void StopRoutine()
	{
		if(Running && runner != null)
		{
			runner.StopCoroutine(wrapper);
		}
		Running = false;
		Destroy(this);
	}

	private IEnumerator Wrap(IEnumerator routine)
	{
		while(routine.MoveNext())
		{
			yield return routine.Current;
		}
		Running = false;
		Destroy(this);
	}

	private void OnDisable()
	{
		StopRoutine();
	}
}
