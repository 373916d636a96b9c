/*
 * Declares a contract for objects that hand out their Logger instance.
 */
using AiurUnityClient.Src;
using Jalvanor.Parakeet.UI;

namespace Jalvanor.Parakeet.UI
{
	public interface ILoggerContainer{

		Logger GetLogger();
	}
}
