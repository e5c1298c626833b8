// Stand-in for the PlayFab SDK namespaces PlayFab.Json, PlayFab.ServerModels and PlayFab.CloudScriptModels,
// which the scripts only name in `using` lines; each holds an internal placeholder so the namespace exists.
namespace PlayFab.Json
{
    internal static class NamespacePlaceholder { }
}

namespace PlayFab.ServerModels
{
    internal static class NamespacePlaceholder { }
}

namespace PlayFab.CloudScriptModels
{
    internal static class NamespacePlaceholder { }
}
