/*
 * Callback receiving a 2D position, a rotation angle and a scale.
 */
using UnityEngine;

namespace Jalvanor.Thylacine.Input.XRay
{
	public delegate void TransformUpdate(Vector2 pos, float angle, float scale);
}
