/*
 * Returns copies of vectors with one component replaced, offset or scaled, so calls chain:
 * (0,0,0).x(1).yAdd(2) gives (1,2,0). The receiver is a struct copy and is never changed.
 */
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Util
{
	public static class VectorExtensions
	{
		public static Vector3 y( this Vector3 v, float val)
		{
			return new Vector3(v.x, val, v.z);
		}
		
		public static Vector3 x( this Vector3 v, float val)
		{
			return new Vector3(val, v.y, v.z);
		}
		
		public static Vector3 z( this Vector3 v, float val)
		{
			return new Vector3(v.x, v.y, val);
		}

		public static Vector2 x( this Vector2 v, float val)
		{
			return new Vector2(val, v.y);
		}

		public static Vector2 y( this Vector2 v, float val)
		{
			return new Vector2(v.x, val);
		}
		
		/// <summary>
		/// Drops z.
		/// </summary>
		public static Vector2 v2( this Vector3 v )
		{
			return new Vector2(v.x, v.y);
		}

		/// <summary>
		/// Sets z to 0, so v2 followed by v3 loses the original z.
		/// </summary>
		public static Vector3 v3( this Vector2 v )
		{
			return new Vector3(v.x, v.y, 0);
		}
		
		public static Vector3 yAdd( this Vector3 v, float val)
		{
			return new Vector3(v.x, v.y + val, v.z);
		}
		
		public static Vector3 xAdd( this Vector3 v, float val)
		{
			return new Vector3(v.x + val, v.y, v.z);
		}
		
		public static Vector3 zAdd( this Vector3 v, float val)
		{
			return new Vector3(v.x, v.y, v.z + val);
		}
		
		/// <summary>
		/// Only y is scaled; x and z are copied as they are.
		/// </summary>
		public static Vector3 yMul( this Vector3 v, float val)
		{
			return new Vector3(v.x, v.y * val, v.z);
		}
		
		public static Vector3 xMul( this Vector3 v, float val)
		{
			return new Vector3(v.x * val, v.y, v.z);
		}
		
		public static Vector3 zMul( this Vector3 v, float val)
		{
			return new Vector3(v.x, v.y, v.z * val);
		}
	}
}
