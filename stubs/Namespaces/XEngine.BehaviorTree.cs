// Stand-in for the XEngine.BehaviorTree namespace: the game only names it in a `using`, nothing in it is used.
namespace XEngine.BehaviorTree
{
    internal static class NamespaceMarker
    {
    }
}
