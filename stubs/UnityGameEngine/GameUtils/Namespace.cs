// Stand-in of the engine (Unity and the maker's engine layer): the game's files import this namespace and use nothing in it.
namespace UnityGameEngine.GameUtils
{
    internal static class NamespaceMarker
    {
    }
}
