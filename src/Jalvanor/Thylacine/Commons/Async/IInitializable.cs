/*
 * Marks an object that initializes itself, as ProgressReporter does.
 */
namespace Jalvanor.Thylacine.Commons.Async
{
	public interface IInitializable
	{
	}
}
