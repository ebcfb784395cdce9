// Stand-in for DOTween's DG.Tweening.Plugins.Options namespace: the game only names it in a `using`, nothing in it is used.
namespace DG.Tweening.Plugins.Options
{
    internal static class NamespaceMarker
    {
    }
}
