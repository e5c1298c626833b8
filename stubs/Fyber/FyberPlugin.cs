// Stand-in for Fyber's Unity plug-in namespace (FyberPlugin): the scripts only import it, so it holds no members.
namespace FyberPlugin
{
    internal static class NamespaceMarker
    {
    }
}
