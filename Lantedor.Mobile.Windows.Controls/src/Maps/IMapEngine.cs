using Lantedor.Client;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Maps;

/// <summary>
/// Interface IMapEngine
/// </summary>
public interface IMapEngine : IMapListener
{
    event EventHandler Loaded;
    Guid MapId { get; }
    IBounds ViewArea { get; }
    int MaxZoom { get; set; }
    event EventHandler<IBounds> ViewChanged;
    /// <summary>
    /// Occurs when an item gets selected in the map.
    /// </summary>
    event EventHandler<EntitySelectedEventArg> ItemSelected;
    /// <summary>
    /// Synchronous and awaitable forms of the same move. Passing false for animated jumps straight
    /// to the bounds.
    /// </summary>
    void MoveToRegion(IBounds bounds, bool animated);
    Task MoveToRegionAsync(IBounds bounds, bool animated);
    void SetView(GeoCoordinate coordinate, int? zoomLevel = null);
    /// <summary>
    /// The padding here is an absolute amount, whereas the view model's counterpart takes a ratio.
    /// </summary>
    void CenterMapObjectView(IMapObject locatable, double bottomPadding = 0);
    void Zoom(bool zoomingIn);
}
