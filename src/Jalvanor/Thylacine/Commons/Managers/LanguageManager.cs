/*
 * Translates interface text keys through the one string table in Resources/Localization/English
 * (a JSON object of key to text). A key the table does not hold comes back as it is, so text that
 * is already final passes through. OnChange is raised when the language changes.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Managers
{
	public class LanguageManager
	{
		public static event Action OnChange;

		private static LanguageManager singleton;
		private readonly Dictionary<string, string> table;

		private LanguageManager()
		{
			table = new JSONObject(Resources.Load<TextAsset>("Localization/English").text).ToDictionary();
		}

		public static LanguageManager Singleton
		{
			get
			{
				if(singleton == null)
				{
					singleton = new LanguageManager();
				}
				return singleton;
			}
		}

		public string GetValue(string key)
		{
			string value;
			return key != null && table.TryGetValue(key, out value) ? value : key;
		}
	}
}
