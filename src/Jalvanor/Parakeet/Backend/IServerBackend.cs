/*
 * Makes a server backend a status getter while adding no members of its own.
 */
using AiurUnityClient.Src;
using Jalvanor.Thylacine.Commons.Managers;
using Jalvanor.Thylacine.Getter;

namespace Jalvanor.Parakeet.Backend
{

	public interface IServerBackend : IStatusGetter{



	}


}
