/*
 * Music categories numbered 0 to 3, which CategoryModel matches; UNDEFINED is -1.
 */
namespace Jalvanor.Parakeet.Core.Data
{
	public enum Categories
	{
		UNDEFINED = -1,
		BigHits = 0,
		MNM1000 = 1,
		NinetiesNillies = 2,
		SingYourSong = 3
	}
}
