/*
 * Predicate over the seconds elapsed, returning whether a condition holds.
 */
namespace Jalvanor.Thylacine.Commons.Util
{
	public delegate bool Condition(float elapsedSeconds);
}
