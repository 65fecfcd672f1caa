namespace Lantedor.Workspace.Components.Maps.Views;

/// <summary>
/// A view whose pin is crossed out while its device is bypassed.
/// </summary>
public interface IBypassableMapObjectView : IMapObjectView
{
    bool IsBypassed { get; set; }
}
