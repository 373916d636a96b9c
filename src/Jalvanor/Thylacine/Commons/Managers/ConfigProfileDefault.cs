/*
 * Keeps settings as string keys and string values in memory, filled from an ordered list of
 * providers and written back to all of them. Load merges each provider's dictionary in list order,
 * so a later provider wins for a shared key. The typed getters parse the stored strings, fall back
 * to PlayerPrefs for keys that are not in memory, and otherwise return the caller's default.
 * Setters and Remove change values and raise a change flag; Store writes only while that flag is
 * set and then clears it. Loading does not raise the flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Jalvanor.Thylacine.Commons.Managers;

namespace Jalvanor.Thylacine.Commons.Managers
{
	public class ConfigProfileDefault : IConfigProfile
	{
		// Internal vars
		[SerializeField]
		protected string		_name					= string.Empty;
		protected Dictionary<string, string> _data		= null;
		protected List<IConfigProvider>		_providers 	= null;
		protected bool						_changed	= false;
		
		// Constructor
		public ConfigProfileDefault(string name)
		{
			_name		= name;
			_data 		= new Dictionary<string, string>();
			_providers 	= new List<IConfigProvider>();
			// Starting as changed makes the first Store write the profile even when nothing was
			// set.
			_changed 	= true;
			Providers.Add(new ConfigProviderPlayerPrefs(name));
		}
		
		public ConfigProfileDefault(string name, string path)
		{
			_name		= name;
			_data 		= new Dictionary<string, string>();
			_providers 	= new List<IConfigProvider>();
			_changed 	= false;		
			Providers.Add(new ConfigProviderPlayerPrefs(name));
		}
		
		public ConfigProfileDefault(string name, IConfigProvider provider)
		{
			_name		= name;
			_data 		= new Dictionary<string, string>();
			_providers 	= new List<IConfigProvider>();
			_changed 	= false;
			Providers.Add(provider);
		}
		
		/// <summary>
		/// The caller's list object is kept as it is, so later edits to that list change which
		/// providers this profile uses.
		/// </summary>
		public ConfigProfileDefault(string name, List<IConfigProvider> providers)
		{
			_name		= name;
			_data 		= new Dictionary<string, string>();
			_changed 	= false;
			_providers 	= providers;
		}
		
		// Properties		
		public virtual string Name 
		{ 
			get { return _name; }
			set { _name = value; _changed = true;  }
		}

		public Dictionary<string, string> Data
		{
			get { return _data; }
			set { _data = value; _changed = true; }
		}

		public List<IConfigProvider> Providers
		{
			get { return _providers; }	
			set { _providers = value; _changed = true; }
		}
				
		// Methods
		// Data loading and storage
		public void Load()
		{	
			foreach(IConfigProvider provider in Providers)
			{
				// A null entry ends the loop, so providers listed after it are not loaded.
				if(provider == null)
				{
					break;
				}
				
				// Get info from provider that might be new
				Dictionary<string, string> newData = provider.Load(Name);
				// Keys and Values of one dictionary enumerate in matching order, so index i pairs
				// each key with its value.
				List<string> keys 		= newData.Keys.ToList();
				List<string> values 	= newData.Values.ToList();
				
				// Override duplicated keys
				for(int i = 0; i < newData.Count; i++)
				{
					// Example: if the first provider gives volume=1 and the second gives volume=0,
					// the loop replaces the value and volume ends as "0".
					if(_data.ContainsKey(keys[i]))
					{
						_data[keys[i]] = values[i];
					}
					else
					{
						_data.Add(keys[i], values[i]);
					}
				}
			}
		}
		
		public void Store()
		{	
			// Skipping unchanged profiles avoids rewriting every provider when nothing was edited
			// since the last Store.
			if(!_changed)
			{
				return;
			}
			
			foreach(IConfigProvider provider in _providers)
			{
				provider.Store(Data, Name);
			}
			
			_changed = false;
		}

		// Data Manipulation		
		public void Clear()
		{
			Data = new Dictionary<string, string>();
			_changed = true;
		}

		public bool Exists(string key)
		{
			return _data.ContainsKey(key);
		}
		
		public void Remove(string key)
		{
			if(_data.ContainsKey(key))
			{
				_data.Remove(key);
				_changed = true;
			}
		}
			
		// Getters
		public bool GetBool(string key, bool defaultValue = false)
		{
			return Get(key, defaultValue);
		}
		
		public int GetInt(string key, int defaultValue = 0)
		{
			return Get(key, defaultValue);
		}
		
		public float GetFloat(string key, float defaultValue = 0.0f)
		{
			return Get(key, defaultValue);
		}

		public string GetString(string key, string defaultValue = "")
		{
			return Get(key, defaultValue);
		}

		public T Get<T>(string key, T defaultValue)
		{
			// Values in memory take priority over PlayerPrefs; int and float text that does not
			// parse throws instead of returning the default.
			if (_data.ContainsKey (key)) 
			{
				if (typeof(T) == typeof(bool)) {
					return (T)((object)StringToBool (_data [key], (bool)((object)defaultValue)));
				
				} else if (typeof(T) == typeof(int)) {
					return (T)((object)int.Parse (_data [key]));
				
				} else if (typeof(T) == typeof(float)) {
					return (T)((object)float.Parse (_data [key]));
				
				} else if (typeof(T) == typeof(string)) {
					return (T)((object)_data [key]);
				}
				// For any other T, the stored string is cast straight to T.
				return (T)((object)_data [key]);
			
			} else if (PlayerPrefs.HasKey (key)) 
			{
				if (typeof(T) == typeof(bool)) {
					return (T)((object)StringToBool (PlayerPrefs.GetString (key), (bool)((object)defaultValue)));

				} else if (typeof(T) == typeof(int)) {
					return (T)((object)PlayerPrefs.GetInt (key));

				} else if (typeof(T) == typeof(float)) {
					return (T)((object)PlayerPrefs.GetFloat (key));

				} else if (typeof(T) == typeof(string)) {
					return (T)((object)PlayerPrefs.GetString (key));
				}
				return (T)((object)PlayerPrefs.GetString (key));
			}

			else {
				return defaultValue;
			}
		}

		// Setters
		public void SetBool(string key, bool value, bool overwrite = true)
		{
			Set<bool>(key, value, overwrite);
		}
		
		public void SetInt(string key, int value, bool overwrite = true)
		{
			Set<int>(key, value, overwrite);
		}
		
		public void SetFloat(string key, float value, bool overwrite = true)
		{
			Set<float>(key, value, overwrite);
		}

		public void SetString(string key, string value, bool overwrite = true)
		{
			Set<string>(key, value, overwrite);
		}

		public void Set<T>(string key, T value, bool overwrite = true)
		{
			// With overwrite false, an existing key keeps its value and the flag stays unchanged;
			// for example, Set("a", 3, false) leaves "a"="5" as it is.
			if (_data.ContainsKey (key)) 
			{
				if(overwrite)
				{
					_data[key] = value.ToString();
					_changed = true;
				}
			} 
			else
			{
				_data.Add (key, value.ToString ());
				_changed = true;
			}
		}
		
		// Utility
		protected virtual bool StringToBool(string value, bool defaultValue)
		{
			// Matching is case-insensitive: "T", "1" or "TRUE" give true, and "f" or "0" give
			// false; any other text, such as "yes", returns defaultValue.
			string lowerStr = value.ToLower();
			bool result = defaultValue;
			switch(lowerStr) 
			{
			case "true":
			case "t":
			case "1":
				result = true;
				break;
				
			case "false":
			case "f":
			case "0":
				result = false;
				break;
			}
			
			return result;
		}
	}
}
