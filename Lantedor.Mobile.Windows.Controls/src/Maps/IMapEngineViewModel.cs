using System.ComponentModel;
using Lantedor.Client;
using Lantedor.Mobile.Core.Commands;
using Lantedor.Mobile.Core.Geolocation;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Windows.Controls.Maps;

/// <summary>
/// The MapEngine ViewModel interface
/// </summary>
/// <seealso cref="Lantedor.Workspace.Components.Maps.IMapControl" />
public interface IMapEngineViewModel : IMapControl
{
    IEnumerable<IMapObjectView> Views { get; }
    /// <summary>
    /// Gets or sets the width of the map.
    /// </summary>
    /// <value>
    /// The width of the map.
    /// </value>
    double MapWidth { get; set; }
    /// <summary>
    /// Gets or sets the height of the map.
    /// </summary>
    /// <value>
    /// The height of the map.
    /// </value>
    double MapHeight { get; set; }
    /// <summary>
    /// Gets or sets the type of the map.
    /// </summary>
    /// <value>
    /// The type of the map.
    /// </value>
    MapType MapType { get; set; }
    /// <summary>
    /// Gets the center.
    /// </summary>
    /// <value>
    /// The center.
    /// </value>
    GeoCoordinate Center { get; }
    /// <summary>
    /// Gets or sets the max zoom.
    /// </summary>
    /// <value>
    /// The max zoom.
    /// </value>
    int MaxZoom { get; set; }
    /// <summary>
    /// Gets or sets the geolocation mode.
    /// </summary>
    /// <value>
    /// The geolocation mode.
    /// </value>
    GeolocationMode GeolocationMode { get; set; }
    /// <summary>
    /// Gets or sets the geolocation mode before it gets disabled (no permission).
    /// </summary>
    /// <value>
    /// The geolocation mode before it gets disabled (no permission).
    /// </value>
    GeolocationMode GeolocationModeBeforeDisabled { get; set; }

    /// <summary>
    /// Read-only; ExecuteToggleTrackingCommand switches it.
    /// </summary>
    bool IsTrackingModeEnabled { get; }

    /// <summary>
    /// GeolocationModeBeforeDisabled keeps the mode in use before this permission was lost, so
    /// RestoreGeolocationMode can bring it back.
    /// </summary>
    bool HasLocationPermission { get; set; }
    /// <summary>
    /// Gets a value indicating whether this instance can zoom in.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance can zoom in; otherwise, <c>false</c>.
    /// </value>
    bool CanZoomIn { get; }
    /// <summary>
    /// Gets a value indicating whether this instance can zoom out.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance can zoom out; otherwise, <c>false</c>.
    /// </value>
    bool CanZoomOut { get; }
    /// <summary>
    /// Gets the zoom in command.
    /// </summary>
    /// <value>
    /// The zoom in command.
    /// </value>
    IActionCommand ZoomInCommand { get; }
    /// <summary>
    /// Gets the zoom out command.
    /// </summary>
    /// <value>
    /// The zoom out command.
    /// </value>
    IActionCommand ZoomOutCommand { get; }

    /// <summary>
    /// This redeclares ViewChanged and PropertyChanged on the view model interface itself.
    /// </summary>
    event EventHandler<IBounds>? ViewChanged;
    event PropertyChangedEventHandler? PropertyChanged;
    /// <summary>
    /// Adds the specified view.
    /// </summary>
    /// <param name="view">The view.</param>
    void Add(IMapObjectView view);
    /// <summary>
    /// Bulk forms of Add and Remove accept any sequence.
    /// </summary>
    void Add(IEnumerable<IMapObjectView> views);
    void Clear();
    void InsertLayers(IEnumerable<IMapLayer> layers);
    void SetView(GeoCoordinate coordinate, int? zoomLevel = null);
    Task SetViewAsync(GeoCoordinate coordinate, int? zoomLevel = null);
    /// <summary>
    /// Padding here is a ratio, unlike the engine's absolute bottom padding.
    /// </summary>
    void CenterMapObjectView(IMapObject locatable, double bottomPaddingRatio = 0);
    /// <summary>
    /// Keeps the object in the upper half of the map, leaving the lower half free.
    /// </summary>
    void CenterMapObjectInTopHalf(IMapObject locatable);
    void Remove(IMapObjectView view);
    void Remove(IEnumerable<IMapObjectView> views);
    void SetMapId(Guid mapId);
    /// <summary>
    /// Awaitable, so callers can wait until the selection is cleared.
    /// </summary>
    Task Unselect(IMapObject view);
    void ExecuteToggleTrackingCommand();
    IEnumerable<MapType> SupportedMapTypes { get; }
    /// <summary>
    /// Restores the geolocation mode.
    /// Check previous geolocation mode and accessibility rights.
    /// </summary>
    void RestoreGeolocationMode(bool hasSelectedItem, bool previewMode);
    /// <summary>
    /// Passing false for animated jumps to the area without animating.
    /// </summary>
    void ShowViewArea(IBounds viewArea, bool animated);
    Task CheckTrackingStatusAsync();
}
