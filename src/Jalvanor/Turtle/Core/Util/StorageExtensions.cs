/*
 * Keeps a StateStorage component on an object to save and read back its transform state. Store
 * adds the component on first use and then calls its Store. The Stored getters fall back to the
 * live position, rotation and local scale when no component exists.
 */
using UnityEngine;

namespace Jalvanor.Turtle.Core.Util
{
	public static class StorageExtensions
	{
		// Store
		
		public static void Store( this Transform t)
		{
			StateStorage storage = t.GetComponent<StateStorage>();
			
			if(storage == null) {
				storage = t.gameObject.AddComponent<StateStorage>();
			}

			storage.Store();
		}
		
		// Recover
		
		public static Vector3 StoredPosition( this Transform t)
		{
			StateStorage storage = t.GetComponent<StateStorage>();
			
			if(storage == null) {
				return t.position;
			}
			
			return storage.position;
		}
		
		public static Quaternion StoredRotation( this Transform t)
		{
			StateStorage storage = t.GetComponent<StateStorage>();
			
			if(storage == null) {
				return t.rotation;
			}
			
			return storage.rotation;
		}
		
		public static Vector3 StoredScale( this Transform t)
		{
			StateStorage storage = t.GetComponent<StateStorage>();
			
			if(storage == null) {
				return t.localScale;
			}
			
			return storage.localScale;
		}
		
		// Revert
		
		public static StateStorage Revert( this Transform t)
		{
			StateStorage component = t.GetComponent<StateStorage>();
			
			if(component == null) {
				component = t.gameObject.AddComponent<StateStorage>();
				// Storing at once means a component made here has already had Store run on the
				// object's current state before it is returned.
				component.Store();
			}

			return component;
		}
	}
}
