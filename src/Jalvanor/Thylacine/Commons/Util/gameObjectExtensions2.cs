/*
 * GetComponentOnObject ignores its receiver and searches the whole scene with GameObject.Find,
 * which finds only active objects. FindChild wraps Transform.FindChild and returns null when the
 * child is missing.
 */
using UnityEngine;
namespace Jalvanor.Thylacine.Commons.Util
{
	public static class GameObjectExtensions2
	{
		public static T GetComponentOnObject<T>(this GameObject unnecessary, string objectName) where T : Component
		{
			GameObject child = GameObject.Find(objectName);
			
			if(child == null)
			{
				return null;
			}
			
			return child.GetComponent<T>();
		}
		
		public static GameObject FindChild(this GameObject parent, string childName)
		{
			Transform child = parent.transform.FindChild(childName);
			
			if(child == null)
			{
				return null;
			}
			
			return child.gameObject;
		}
	}
}
