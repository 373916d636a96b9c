/*
 * Holds one text value instead of a dictionary and exposes it only through the pseudo-key "data".
 * Load reads the string from the first provider in the list, and Store writes it to every provider
 * while the change flag is set. The dictionary-style and typed members only log an error and
 * return null, false or the given default, so only GetString("data") and SetString("data", ...)
 * carry data.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Jalvanor.Thylacine.Commons.Managers;

namespace Jalvanor.Thylacine.Commons.Managers
{
	public class ConfigProfileSingleString : IConfigProfile
	{
		// Internal vars	
		[SerializeField]
		protected string		   _name		= string.Empty;
		protected string _data				= string.Empty;
		protected List<IConfigProvider>		_providers 	= null;
		protected bool						_changed	= false;
		
		// Constructor
		public ConfigProfileSingleString(string name)
		{
			_name		= name;
			_providers 	= new List<IConfigProvider>();
			_changed 	= true;
			// Starting as changed makes the first Store write the value even if it was never set.
			Providers.Add(new ConfigProviderPlayerPrefs(name));
		}
		
		public ConfigProfileSingleString(string name, string path)
		{
			_name		= name;
			_providers 	= new List<IConfigProvider>();
			_changed 	= false;		
			Providers.Add(new ConfigProviderPlayerPrefs(name));
		}
		
		public ConfigProfileSingleString(string name, IConfigProvider provider)
		{
			_name		= name;
			_providers 	= new List<IConfigProvider>();
			_changed 	= false;
			Providers.Add(provider);
		}
		
		public ConfigProfileSingleString(string name, List<IConfigProvider> providers)
		{
			_name		= name;
			_changed 	= false;
			// The caller's list object is kept as it is, not copied.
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
			get 
			{ 
				Debug.LogError("ConfigProfileSingleString : Data : set : no data to get!"); 
				return null;
			}
			set 
			{ 
				Debug.LogError("ConfigProfileSingleString : Data : set : no data to set!"); 
			}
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
				if(provider == null)
				{
					// A null first entry means nothing is loaded and _data keeps its previous
					// value.
					break;
				}
				
				// Get info from provider that might be new
				_data = provider.LoadString(Name);
				// Only the first provider is read; any others are used only by Store.
				break;
			}
		}
		
		public void Store()
		{	
			if(!_changed)
			{
				return;
			}
			
			foreach(IConfigProvider provider in _providers)
			{
				provider.StoreString(_data, Name);
			}
			
			_changed = false;
		}

		// Data Manipulation		
		public void Clear()
		{
			_data = string.Empty;
			_changed = true;
		}

		public bool Exists(string key)
		{
			// Returns true for "data" even when the stored string is empty.
			if(key == "data")
			{
				return true;
			}
				
			return false;
		}
		
		public void Remove(string key)
		{
			Debug.LogError("ConfigProfileSingleString : Remove : cannot remove key, no dictionary profile!");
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
			// Any other key goes through Get, which logs an error and returns defaultValue.
			if(key == "data")
			{
				return _data;
			}
			
			return Get(key, defaultValue);
		}

		public T Get<T>(string key, T defaultValue)
		{
			Debug.LogError("ConfigProfileSingleString : Get : this profile only supports GetString(\"data\") ");
			
			return defaultValue;
		}

		// Setters
		public void SetBool(string key, bool value, bool overwrite = true)
		{
			// The bool, int and float setters reach Set<T>, which only logs, so they never change
			// _data.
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
			if(key == "data")
			{
				// An empty value is always replaced, and a non-empty one only when overwrite is
				// true; the flag is raised either way, so SetString("data", "x", false) on "abc"
				// keeps "abc" but still makes the next Store write it.
				if(!string.IsNullOrEmpty(_data) && overwrite)
				{
					_data = value;
				}
				else if(_data == string.Empty)
				{
					_data = value;
				}
				_changed = true;
			}
		}

		public void Set<T>(string key, T value, bool overwrite = true)
		{
			Debug.LogError("ConfigProfileSingleString : Set : this profile only supports SetString(\"data\") ");
		}
	}
}
