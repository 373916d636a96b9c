// Stand-in for the AiurUnityClient plug-in (not here): only the names the game's using lines and ILoggerContainer need.
namespace AiurUnityClient.Src
{
    public class Logger
    {
    }
}

namespace AiurUnityClient.Src.Tools.Logger
{
    public enum LogLevel { Debug, Info, Warning, Error }
}
