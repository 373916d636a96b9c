/*
 * Keeps one RootCanvas reachable through Instance: the first to wake claims it, later copies
 * destroy themselves, and OnDestroy clears the slot only for the holder.
 */
using UnityEngine;

public class RootCanvas : MonoBehaviour
{
	private static RootCanvas instance = null;
	public static RootCanvas Instance
	{
		get
		{
			return instance;
		}
	}

	private void Awake()
	{
		if (instance == null)
		{
			instance = this;
		}
		else
		{
			Debug.LogWarning("Destroying root canvas because only one can exist at a time.");
			iTween.Stop(this.gameObject);
			GameObject.Destroy(this.gameObject);
		}
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}
}
