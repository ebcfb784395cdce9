// Stand-in for the Tangzx.ABSystem namespace (an AssetBundle system): the game only names it in a `using`, nothing in it is used.
namespace Tangzx.ABSystem
{
    internal static class NamespaceMarker
    {
    }
}
