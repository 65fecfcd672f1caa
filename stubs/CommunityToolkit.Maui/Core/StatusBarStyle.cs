// Stands in for the CommunityToolkit.Maui package, which NuGet does not serve here.
namespace CommunityToolkit.Maui.Core;

/// <summary>
/// Colour of the status bar's text and icons.
/// </summary>
public enum StatusBarStyle
{
    Default,
    LightContent,
    DarkContent
}
