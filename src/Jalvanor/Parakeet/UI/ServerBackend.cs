/*
 * Declares the callback shape for keyed read results, and a sealed backend derived from
 * AbstractStatusGetter that holds a key-to-text cache and creates its own UIConfigDataHelper when
 * it is constructed.
 */
using System.Collections.Generic;
using AiurUnityClient.Src;
using Jalvanor.Parakeet.Backend;
using Jalvanor.Parakeet.Core.Data;
using Jalvanor.Thylacine.Commons.Async;
using Jalvanor.Thylacine.Commons.Managers;

namespace Jalvanor.Parakeet.UI
{
	public delegate void ReadCallBack(string key, string result, ResultType resultType);

	public sealed class ServerBackend : AbstractStatusGetter, IServerBackend
	{
		/// <summary>
		/// 	Cache the already read files.
		/// </summary>
		Dictionary<string, string> cache = new Dictionary<string, string>();

		readonly UIConfigDataHelper configDataHelper;

		accessoryScreenModel accessoryScreenModel;

		public ServerBackend()
		{
			configDataHelper = new UIConfigDataHelper();
		}
	}
}
