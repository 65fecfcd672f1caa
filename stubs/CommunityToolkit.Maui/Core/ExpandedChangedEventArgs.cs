// Stands in for the CommunityToolkit.Maui package, which NuGet does not serve here.
namespace CommunityToolkit.Maui.Core;

/// <summary>
/// Carries the new expanded state of an expander.
/// </summary>
public class ExpandedChangedEventArgs : EventArgs
{
    public ExpandedChangedEventArgs(bool isExpanded)
    {
        IsExpanded = isExpanded;
    }

    public bool IsExpanded { get; }
}
