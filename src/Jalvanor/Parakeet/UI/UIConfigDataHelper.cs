/*
 * The config data helper of the UI backend: key-value config text in the JSON form.
 */
using Jalvanor.Thylacine.Commons.Managers;

namespace Jalvanor.Parakeet.UI
{
	public class UIConfigDataHelper : ConfigDataHelperJSON
	{
	}
}
