/*
 * Finds the first T below comp but skips comp's own object. Each direct child in turn is asked
 * through GetComponentInChildren, which also checks that child, and the search stops at the first
 * hit. It returns null when nothing matches.
 */
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Util
{
	public static class ComponentExtensions
	{
		public static T GetComponentInChildrenReal<T>(this Component comp) where T : Component
		{
			T component = null;
			foreach (Transform transform in comp.transform) {
				component = (T)transform.GetComponentInChildren(typeof(T));
				if(component != null) {
					break;
				}
			}
			return component;
		}
	}
}
