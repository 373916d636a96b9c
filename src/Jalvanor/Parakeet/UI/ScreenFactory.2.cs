/*
 * Declares a sealed IScreenFactory implementation that holds a volatile static field for its
 * single instance.
 */
using Jalvanor.Thylacine.Commons.Managers;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Parakeet.Core.DataManagers;
using Jalvanor.Parakeet.UI.ContentManagers;


using Jalvanor.Thylacine.Commons.Async;
using Jalvanor.Parakeet.Backend;
using AiurUnityClient.Src.Tools.Logger;

namespace Jalvanor.Parakeet.UI
{
	/// <summary>
	/// 	This is a factory singleton for your logic
	/// 
	/// 	You ask it for a ScreenModel for each screen position
	/// </summary>
	public sealed class ScreenFactory : IScreenFactory
	{

		/// <summary>
		/// Being volatile, a value written here by one thread is seen by other threads without
		/// stale caching.
		/// </summary>
		volatile static ScreenFactory _Instance;

		public void ScreenModelResetAll()
		{

		}

	}

}
