// Stands in for the CommunityToolkit.Maui package, which NuGet does not serve here.
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Behaviors")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Converters")]
[assembly: XmlnsDefinition("http://schemas.microsoft.com/dotnet/2022/maui/toolkit", "CommunityToolkit.Maui.Views")]

namespace CommunityToolkit.Maui;

/// <summary>
/// Builder hook for the toolkit.
/// </summary>
public static class AppBuilderExtensions
{
    /// <summary>
    /// The toolkit's views here are plain MAUI elements with no handlers of their own, so there is
    /// nothing to register.
    /// </summary>
    public static MauiAppBuilder UseMauiCommunityToolkit(this MauiAppBuilder builder) => builder;
}
