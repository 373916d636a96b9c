/*
 * Creates the shared CoroutinesDefault on first access; Change swaps it, and passing null makes
 * the next access create a fresh one.
 */
using UnityEngine;

public class Coroutines
{	
	private static CoroutinesDefault _instance = null;
	public static CoroutinesDefault Singleton
	{
		get
		{
			if(_instance == null)
			{
				_instance = new CoroutinesDefault();
			}
			
			return _instance;
		}
	}
	
	public static void Change(CoroutinesDefault newInstance)
	{
		_instance = newInstance;
	}
}
