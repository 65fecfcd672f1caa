// Stands in for the CommunityToolkit.Maui package, which NuGet does not serve here.
namespace CommunityToolkit.Maui.Core;

/// <summary>
/// Where an expander's body opens relative to its header.
/// </summary>
public enum ExpandDirection
{
    Down,
    Up
}
