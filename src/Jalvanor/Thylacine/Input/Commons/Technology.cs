/*
 * Card input technologies whose values are powers of two, so each takes its own bit.
 */
namespace Jalvanor.Thylacine.Input.Commons
{
	public enum Technology
	{
		None = 0,
		TouchCode = 1,
		TapCode = 2,
		XRay = 4,
		AugmentedReality = 8
	}
}
