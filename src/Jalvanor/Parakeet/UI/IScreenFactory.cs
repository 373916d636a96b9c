/*
 * The interface that ScreenFactory implements; it declares no members.
 */
namespace Jalvanor.Parakeet.UI
{
    public interface IScreenFactory
    {
    }
}
