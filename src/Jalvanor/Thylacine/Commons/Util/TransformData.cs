/*
 * A snapshot of a Transform's pose, scale and parent, as TransformExtensions.ToData takes it.
 */
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Util
{
	public struct TransformData
	{
		public Vector3 position;
		public Vector3 lossyScale;
		public Quaternion rotation;
		public Vector3 localPosition;
		public Vector3 localScale;
		public Quaternion localRotation;
		public Transform parent;
	}
}
