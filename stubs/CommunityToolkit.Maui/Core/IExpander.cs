// Stands in for the CommunityToolkit.Maui package, which NuGet does not serve here.
namespace CommunityToolkit.Maui.Core;

/// <summary>
/// An expander, told each time its expanded state changes.
/// </summary>
public interface IExpander
{
    /// <summary>
    /// Called after IsExpanded has changed.
    /// </summary>
    void ExpandedChanged(bool isExpanded);
}
