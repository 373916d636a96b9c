/*
 * Keeps config in PlayerPrefs under the given key: raw text as it is, and key-value pairs as the
 * JSON text of ConfigDataHelperJSON. A key that holds nothing loads as empty text or an empty
 * dictionary.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Managers
{
	public class ConfigProviderPlayerPrefs : IConfigProvider
	{
		private readonly IConfigDataHelper _helper = new ConfigDataHelperJSON();

		public ConfigProviderPlayerPrefs(string name)
		{
			URL = name;
		}

		public string URL { get; set; }

		public Dictionary<string, string> Load(string key)
		{
			string raw = LoadString(key);
			return string.IsNullOrEmpty(raw) ? new Dictionary<string, string>() : _helper.ParseFrom(raw) ?? new Dictionary<string, string>();
		}

		public string LoadString(string key)
		{
			return PlayerPrefs.GetString(key, string.Empty);
		}

		public void Store(Dictionary<string, string> data, string key)
		{
			StoreString(_helper.ParseTo(data), key);
		}

		public void StoreString(string data, string key)
		{
			PlayerPrefs.SetString(key, data);
		}
	}
}
