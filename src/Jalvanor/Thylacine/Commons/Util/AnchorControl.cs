/*
 * Moves its object in x and y so that its anchor point lies on the other anchor's point plus the
 * offset. The points come from GetDataRect (left, top, right, bottom); an object without bounds
 * counts as a point at its position.
 */
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Util
{
	public class AnchorControl : MonoBehaviour
	{
		public Anchor anchor;
		public OtherAnchor otherAnchor;

		public void ForceUpdate()
		{
			Vector2 delta = Point(otherAnchor.target, otherAnchor.anchor) + otherAnchor.offset - Point(gameObject, anchor.anchor);
			transform.position += new Vector3(delta.x, delta.y, 0f);
		}

		private static Vector2 Point(GameObject go, TextAnchor a)
		{
			Vector4 r = go.GetDataRect(true, false);
			if (r == Vector4.zero)
			{
				Vector3 p = go.transform.position;
				r = new Vector4(p.x, p.y, p.x, p.y);
			}
			string n = a.ToString();
			float x = n.EndsWith("Left") ? r.x : n.EndsWith("Right") ? r.z : (r.x + r.z) / 2f;
			float y = n.StartsWith("Upper") ? r.y : n.StartsWith("Lower") ? r.w : (r.y + r.w) / 2f;
			return new Vector2(x, y);
		}
	}
}
