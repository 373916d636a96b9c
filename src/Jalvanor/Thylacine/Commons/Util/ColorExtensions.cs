/*
 * Returns copies of colours with one channel replaced, or with every channel blended toward a
 * target colour, alpha included.
 */
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Util
{
	public static class ColorExtensions
	{
		public static Color r( this Color c, float val)
		{
			return new Color(val, c.g, c.b, c.a);
		}
		
		public static Color g( this Color c, float val)
		{
			return new Color(c.r, val, c.b, c.a);
		}
		
		public static Color b( this Color c, float val)
		{
			return new Color(c.r, c.g, val, c.a);
		}
		
		public static Color a( this Color c, float val)
		{
			return new Color(c.r, c.g, c.b, val);
		}

		/// <summary>
		/// Mathf.Lerp clamps percentage to 0 to 1, so each channel stays between the two colours;
		/// black to white at 0.25 gives grey 0.25 with alpha 1.
		/// </summary>
		public static Color Lerp( this Color c, Color target, float percentage )
		{
			Color ret = new Color();

			ret.r = Mathf.Lerp(c.r, target.r, percentage);
			ret.g = Mathf.Lerp(c.g, target.g, percentage);
			ret.b = Mathf.Lerp(c.b, target.b, percentage);
			ret.a = Mathf.Lerp(c.a, target.a, percentage);

			return ret;
		}
	}
}
