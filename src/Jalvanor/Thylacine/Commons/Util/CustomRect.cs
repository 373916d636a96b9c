/*
 * A rectangle kept as its four edges, y pointing up; One is the unit square around the origin.
 */
using System;
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Util
{
	[Serializable]
	public struct CustomRect
	{
		public float left;
		public float top;
		public float right;
		public float bottom;

		public static CustomRect One
		{
			get { return new CustomRect { left = -0.5f, top = 0.5f, right = 0.5f, bottom = -0.5f }; }
		}

		public float Left { get { return left; } }
		public float Top { get { return top; } }
		public float Right { get { return right; } }
		public float Bottom { get { return bottom; } }
		public float Width { get { return right - left; } }
		public float Height { get { return top - bottom; } }
		public Vector2 Center { get { return new Vector2((left + right) / 2f, (top + bottom) / 2f); } }
	}
}
