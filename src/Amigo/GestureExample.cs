/*
 * Holds one stroke as an array of points; the constructor fills it with NUM_POINTS zero vectors,
 * and print logs every point as one string.
 */
using UnityEngine;

namespace Amigo
{
	public class GestureExample
	{
		public static readonly int NUM_POINTS = 32;

		public Vector3[] points;
		
		public GestureExample()
		{
			points = new Vector3[NUM_POINTS];
		}
		
		public void print()
		{
			string s = string.Empty;
			for(int a=0; a<points.Length; a++)
			{
				s += points[a].ToString();
			}
			Debug.Log(s);
		}
	}
}
