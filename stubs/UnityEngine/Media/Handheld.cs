// Stand-in for Unity's Handheld, Caching and AssetBundle (Unity engine, not here): a movie is only logged; the cache is always ready.
namespace UnityEngine
{
    public class Handheld
    {
        public static bool PlayFullScreenMovie(string path)
        {
            Debug.Log("PlayFullScreenMovie " + path);
            return true;
        }
    }

    public sealed class Caching
    {
        public static bool ready => true;
    }

    public sealed class AssetBundle : Object
    {
        internal AssetBundle() { }
    }
}
