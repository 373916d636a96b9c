/*
 * The interface ScreenFactory declares that it implements; no file of the project defined it, so it
 * stands here in its smallest form.
 */
namespace Jalvanor.Parakeet.UI
{
    public interface IScreenFactory
    {
    }
}
