using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Workspace.Services;

/// <summary>
/// Draws the pins of the map objects.
/// </summary>
public interface IPinIconService
{
    Task<IPinIcon> GetPinIconAsync(IMapObjectView view, double scale);

    IPinIcon GetPinIcon(IMapObjectView view, double scale);
}
