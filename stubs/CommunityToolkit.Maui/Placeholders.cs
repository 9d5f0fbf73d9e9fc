// Stands in for CommunityToolkit.Maui: namespaces the app imports without using any of their members.
namespace CommunityToolkit.Maui.Views
{
    internal static class NamespaceMarker { }
}

namespace CommunityToolkit.Maui.Storage
{
    internal static class NamespaceMarker { }
}

namespace CommunityToolkit.Maui.Core.Extensions
{
    internal static class NamespaceMarker { }
}

namespace CommunityToolkit.Maui.Core.Platform
{
    internal static class NamespaceMarker { }
}
