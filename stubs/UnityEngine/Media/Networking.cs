// Stand-in for Unity's UnityEngine.Networking namespace (Unity engine, not here): named in a using only, so it just has to exist.
namespace UnityEngine.Networking
{
    internal static class NamespaceMarker { }
}
