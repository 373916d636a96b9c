/*
 * The model behind an accessory screen; ServerBackend keeps one, and nothing reads it yet.
 */
namespace Jalvanor.Parakeet.UI
{
	public class accessoryScreenModel
	{
	}
}
