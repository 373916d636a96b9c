/*
 * Searches a transform hierarchy by name and builds a slash-separated path. The downward searches
 * use GetComponentsInChildren with inactive objects included, and that list holds root itself, so
 * root can match its own name. FindParentRecursively walks up through parents only and never tests
 * root.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Util
{
	public static class TransformExtensions2
	{
		public static List<Transform> FindChildrenRecursively( this Transform root, string name )
		{
			List<Transform> children = new List<Transform>();

			Component[] transforms = root.GetComponentsInChildren(typeof(Transform), true);
			
			foreach(Transform t in transforms) {
				if(t.name == name) {
					children.Add(t);
				}
			}

			return children;
		}

		public static Transform FindChildRecursively( this Transform root, string name )
		{
			Component[] transforms = root.GetComponentsInChildren(typeof(Transform), true);
			
			foreach(Transform t in transforms) {
				if(t.name == name) {
					// Returns the first match in the order GetComponentsInChildren gives.
					return t;
				}
			}

			return null;
		}

		public static Transform FindParentRecursively( this Transform root, string name )
		{
			if(root.parent != null)
			{
				if(root.parent.name == name)
				{
					return root.parent;
				}
				else
				{
					return FindParentRecursively(root.parent, name);
				}
			}
			else
			{
				return null;
			}
		}
		
		/// <summary>
		/// Example: Arm under Body under the top object Robot gives "/Robot/Body/Arm".
		/// </summary>
		public static string Path( this Transform root )
		{
			string path = "/" + root.name;
			
			while(root.transform.parent != null) {
				root = root.transform.parent;
				path = "/" + root.name + path;
			}
			
			return path;
		}

		public static T GetComponentOnChild<T>(this Transform parent, string childName) where T : Component
		{
			// FindChild looks only under this parent, unlike the recursive searches above, and a
			// missing child gives null instead of an error.
			Transform child = parent.FindChild(childName);
			
			if(child == null)
			{
				return null;
			}
			
			return child.GetComponent<T>();
		}
	}
}
