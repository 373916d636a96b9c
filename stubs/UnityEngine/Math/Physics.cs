// Stand-in for UnityEngine.Ray, RaycastHit, Physics and PrimitiveType (Unity engine, not here): no physics runs here, so rays hit nothing.
using System;

namespace UnityEngine
{
	public struct Ray
	{
		Vector3 m_Origin, m_Direction;
		public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }
		public override string ToString() { return "Origin: " + m_Origin + ", Dir: " + m_Direction; }
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
	}

	public class Physics
	{
		public static RaycastHit[] RaycastAll(Ray ray) { return Array.Empty<RaycastHit>(); }
	}

	public enum PrimitiveType { Quad = 5 }
}
