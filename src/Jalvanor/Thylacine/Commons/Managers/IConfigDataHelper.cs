/*
 * Converts config text into key-value pairs and back, with a settable file extension.
 */
using System.Collections.Generic;

namespace Jalvanor.Thylacine.Commons.Managers
{
	public interface IConfigDataHelper
	{
		string FileExtension { get; set; }

		Dictionary<string, string> ParseFrom(string rawdata);

		string ParseTo(Dictionary<string, string> data);
	}
}
