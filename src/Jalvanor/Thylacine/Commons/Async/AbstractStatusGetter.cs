/*
 * Base class of status getters such as ServerBackend.
 */
using Jalvanor.Thylacine.Getter;

namespace Jalvanor.Thylacine.Commons.Async
{
	public abstract class AbstractStatusGetter : IStatusGetter
	{
	}
}
