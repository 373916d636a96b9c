/*
 * Anchor names a point of an object's rectangle (a corner, an edge middle or the centre);
 * OtherAnchor names that point on another object, shifted by an offset, for AnchorControl to line
 * up with.
 */
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Util
{
	public class Anchor
	{
		public TextAnchor anchor;

		public Anchor(TextAnchor anchor)
		{
			this.anchor = anchor;
		}
	}

	public class OtherAnchor : Anchor
	{
		public GameObject target;
		public Vector2 offset;

		public OtherAnchor(GameObject target) : this(target, TextAnchor.MiddleCenter, Vector2.zero)
		{
		}

		public OtherAnchor(GameObject target, TextAnchor anchor, Vector2 offset) : base(anchor)
		{
			this.target = target;
			this.offset = offset;
		}
	}
}
