/*
 * Keeps a snapshot of its object's world position and rotation and its local scale; Store takes
 * it.
 */
using UnityEngine;

namespace Jalvanor.Turtle.Core.Util
{
	public class StateStorage : MonoBehaviour
	{
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 localScale;

		public void Store()
		{
			position = transform.position;
			rotation = transform.rotation;
			localScale = transform.localScale;
		}
	}
}
