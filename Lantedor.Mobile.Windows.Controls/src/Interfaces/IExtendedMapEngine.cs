/*
 * Extends the geolocating map engine contract with clustering settings, a current selection, click
 * and long-click forwarding, listener wiring, a location-permission event and a way to pass in the
 * geolocation mode.
 */
using Lantedor.Client;
using Lantedor.Mobile.Core.Geolocation;
using Lantedor.Mobile.Windows.Controls.Maps;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Interfaces;

public interface IExtendedMapEngine : IGeolocatingMapEngine
{
    event EventHandler<bool> OnUserLocationPermissionChanged;
    bool EnableClustering { get; }
    void UserInteractionDisableUserTracking();
    void SetListener(IMapListener listener);
    /// <summary>
    /// Both click methods take a geographic coordinate rather than a screen position.
    /// </summary>
    void RaiseMapClick(GeoCoordinate location);
    void RaiseMapLongClick(GeoCoordinate location);
    IMapObject CurrentSelection { get; }
    int MinClusterSize { get; }
    int MaxItemsUnderClusterToExplode { get; }
    void ExposeItems(List<IMapObject> items);
    /// <summary>
    /// Passes the geolocation mode chosen in the view model on to the engine.
    /// </summary>
    void ForwardGeolocationMode(GeolocationMode geolocationMode);
}
