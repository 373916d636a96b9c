/*
 * String helpers written as extension methods.
 */
namespace Jalvanor.Thylacine.Commons.Util
{
	public static class StringExtensions
	{
		public static bool IsNotNullOrEmpty(this string s)
		{
			return !string.IsNullOrEmpty(s);
		}
	}
}
