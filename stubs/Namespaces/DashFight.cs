// Stand-in for the DashFight namespace: the game only names it in a `using`, nothing in it is used.
namespace DashFight
{
    internal static class NamespaceMarker
    {
    }
}
