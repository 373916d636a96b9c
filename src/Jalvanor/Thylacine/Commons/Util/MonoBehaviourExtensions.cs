/*
 * Turns off a MonoBehaviour after a delay by running a coroutine on that same component. The
 * helper's routine waits delay seconds, then clears enabled only if the component still exists.
 */
using System.Collections;
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Util
{
	public class MonoBehaviourExtensionsHelper
	{
		public IEnumerator DisableRoutine(MonoBehaviour c, float delay)
		{
			yield return new WaitForSeconds(delay);
			if (c != null) { c.enabled = false; }
		}
	}

	public static class MonoBehaviourExtensions
	{
		public static void Disable(this MonoBehaviour component, float delay = 0f)
		{
			MonoBehaviourExtensionsHelper generator = new MonoBehaviourExtensionsHelper();
			component.StartCoroutine(generator.DisableRoutine(component, delay));
		}
	}
}
