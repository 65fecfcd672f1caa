/*
 * A geolocating map engine that exposes a Leaflet JavaScript handler, accepts a handler and starts
 * loading the map.
 */
using Lantedor.Mobile.Windows.Controls.Maps;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript;

namespace Lantedor.Mobile.Windows.Controls.Interfaces;

public interface ILeafletMapEngine : IGeolocatingMapEngine
{
    ILeafletMapJSHandler LeafletMapJSHandler { get; }

    void SetHandler(IJSHandler handler);

    void BeginLoadMap();
}
