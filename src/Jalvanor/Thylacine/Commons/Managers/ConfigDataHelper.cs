/*
 * Two interchangeable IConfigDataHelper formats that turn a flat string-to-string settings
 * dictionary into XML or JSON text and back. Each carries its own file extension.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Jalvanor.Thylacine.Commons.Managers {
	public class ConfigDataHelperXML : IConfigDataHelper {

		/// <summary>
		/// The extension is static, so setting FileExtension on one instance changes it for every
		/// instance of that class.
		/// </summary>
		[SerializeField]
		public static string fileExtension = ".xml";
		public virtual string FileExtension {
			get { return fileExtension; }
			set { fileExtension = value; }
		}

		public Dictionary<string,string> ParseFrom( string rawdata ) {
			return TinyXmlReader.DictionaryFromXMLString(rawdata);
		}

		public string ParseTo( Dictionary<string,string> data ) {
			// The XML root element is named Config.
			return TinyXmlReader.DictionaryToXMLString( data, "Config");
		}
	}

	public class ConfigDataHelperJSON : IConfigDataHelper {
		[SerializeField]
		public static string fileExtension = ".json";
		public virtual string FileExtension {
			get { return fileExtension; }
			set { fileExtension = value; }
		}

		public Dictionary<string,string> ParseFrom( string rawdata ) {
			JSONObject jo = new JSONObject(rawdata, -2, false, false);
			return jo.ToDictionary();
		}

		public string ParseTo( Dictionary<string,string> data ) {
			JSONObject jo = new JSONObject(data);
			return jo.Print(true);
		}
	}


}
