using Lantedor.Client;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// The control that draws the map on screen, as the map service drives it.
/// </summary>
public interface IMapControl
{
    /// <summary>Raised once the control is loaded.</summary>
    event EventHandler Loaded;

    /// <summary>Gets the map drawn.</summary>
    Guid MapId { get; }

    /// <summary>Gets the area in view.</summary>
    IBounds ViewArea { get; }

    /// <summary>Gets the map objects on the map.</summary>
    IList<IMapObject> MapObjects { get; }

    /// <summary>Gets whether the control draws texts written on the map.</summary>
    bool IsTextMapObjectSupported { get; }

    /// <summary>Gets whether the control draws ellipses.</summary>
    bool IsEllipseMapObjectSupported { get; }

    /// <summary>Draws directions between places.</summary>
    void AddDirections(Directions directions);

    /// <summary>Drops the search pin.</summary>
    void SetSearchPin(SearchPinInfo pin);

    /// <summary>Removes the search pin.</summary>
    void ClearSearchPin();

    /// <summary>Shows an area of the map.</summary>
    void MoveToRegion(IBounds viewArea, bool animated = true);

    /// <summary>Shows an area of the map and waits for it.</summary>
    Task MoveToRegionAsync(IBounds viewArea, bool animated = true);
}
