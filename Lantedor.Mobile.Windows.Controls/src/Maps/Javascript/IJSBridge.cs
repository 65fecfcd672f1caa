/*
 * Lists the map events that script code raises into native code. Ids, cluster ids and tracking
 * state arrive as strings, and zoom arrives as a double.
 */
namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript
{
    public interface IJSBridge
    {
        string Prefix { get; }

        public void InvokeProviderLoaded();
        public void InvokeMapObjectViewSelected(string id);
        public void InvokeLoaded();
        public void InvokeMarkerAdded(string id);
        public void InvokeGeolocationTrackingChanged(string tracking, double zoomLevel);
        public void InvokeClusterClicked(string ids);
    }
}
