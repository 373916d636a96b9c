/*
 * Marks an object whose status can be asked for; IServerBackend builds on it.
 */
namespace Jalvanor.Thylacine.Getter
{
	public interface IStatusGetter
	{
	}
}
