/*
 * Removes every child of an object and finds a descendant by name, including inactive ones.
 */
using UnityEngine;
using System;
using System.Collections.Generic;


namespace Jalvanor.Thylacine.Commons.Util {
/// <summary>
/// Game object util.
/// </summary>
	public class GameObjectUtil {

	/*
	 * Remove all children
	 */
		public static void RemoveAllChildren(GameObject obj)
		{
		  // Destroy is deferred until the end of the frame, so the children still appear under obj
		  // for the rest of this frame.
		  var toDestroy = new List<GameObject>();
		
		   foreach (Transform child in obj.transform)
		   {
		      toDestroy.Add(child.gameObject);
		   }
		
		   toDestroy.ForEach(child => GameObject.Destroy(child));
		}

		/*
		 * Find child with name
		 */
		
		public static GameObject FindChild(GameObject parent, String childName){
			// The result includes parent itself and inactive descendants, so a parent whose own
			// name matches is returned first.
			Component[] components = parent.GetComponentsInChildren(typeof(Transform), true);

			foreach(Component c in components){
				if(c.gameObject.name == childName)
					return c.gameObject;
			}
			return null;
		}

		private static Action<GameObject> du;
		
	}
}
