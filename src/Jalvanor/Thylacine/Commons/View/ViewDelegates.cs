/*
 * Delegates for accordion menu item clicks and for parameterless keyboard callbacks.
 */
namespace Jalvanor.Thylacine.Commons.View
{
	public delegate void ItemRendererClickHandler(object sender, AccordionMenuItemRenderer renderer);

	public delegate void KeyboardCallback();
}
