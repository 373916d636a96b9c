/*
 * Callback shape that receives the index of the button dismissing a popup.
 */
namespace Jalvanor.Parakeet.UI
{
	public delegate void DismissPopup(int buttonIndex);
}
