// Stand-in for the AiurUnityClient plug-in (not here): only the names the game's using lines and ILoggerContainer need.
namespace AiurUnityClient.Src
{
    public class Logger
    {
    }
}

namespace AiurUnityClient.Src.Tools.Logger
{
    // Named in a using only: an empty namespace does not reach the compiled assembly, so one internal type keeps it.
    internal static class NamespaceMarker { }
}
