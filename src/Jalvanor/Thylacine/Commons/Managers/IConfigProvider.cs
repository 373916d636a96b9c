/*
 * Loads and stores config under a key, either as key-value pairs or as raw text, with a settable
 * URL.
 */
using System.Collections.Generic;

namespace Jalvanor.Thylacine.Commons.Managers
{
	public interface IConfigProvider
	{
		string URL { get; set; }

		Dictionary<string, string> Load(string key);

		string LoadString(string key);

		void Store(Dictionary<string, string> data, string key);

		void StoreString(string data, string key);
	}
}
