/*
 * Receives calls from the JavaScript in the Leaflet map page and forwards them as typed events.
 * Each exported method parses its string or number arguments and invokes the matching delegate on
 * LeafletMapJSHandler. The handler is assigned after construction, and until it is set, or when a
 * delegate is unset, calls are dropped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Webkit;
using Lantedor.Client;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript;
using Java.Interop;
using Microsoft.Extensions.Logging;

namespace Lantedor.SecurityCenterMobile.Android.Renderers.Maps.Leaflet
{
    public class JSBridge : Java.Lang.Object, IJSBridge
    {
        /// <summary>
        /// Matches the "jsBridge" name under which LeafletMapControlHandler registers this object,
        /// so page scripts call e.g. jsBridge.invokeLoaded().
        /// </summary>
        public string Prefix => "jsBridge.";

        public ILeafletMapJSHandler LeafletMapJSHandler { get; set; }

        private readonly IThreadService _threadService;
        private readonly ILogger _logger;

        public JSBridge()
        {
            _threadService = InstanceResolver.Resolve<IThreadService>();
            _logger = InstanceResolver.Resolve<ILogger<JSBridge>>();
        }

        /// <summary>
        /// JavascriptInterface plus Export make the method visible to page scripts under the
        /// exported name; Android runs these calls on a WebView background thread, not the UI
        /// thread.
        /// </summary>
        [JavascriptInterface]
        [Export("invokeClusterClicked")]
        public void InvokeClusterClicked(string ids)
        {
            // Ids arrive comma-separated; unparsable pieces are skipped, so "g1,,bad,g2" gives two
            // Guids.
            var clusteredIds = new List<Guid>();

            foreach (string id in ids.Split(','))
            {
                if (Guid.TryParse(id, out var guid))
                {
                    clusteredIds.Add(guid);
                }
            }

            // A string with no valid id raises no event.
            if (clusteredIds.Any())
            {
                LeafletMapJSHandler?.ClusterClicked?.Invoke(this, clusteredIds);
            }
        }

        [JavascriptInterface]
        [Export("invokeGeolocationTrackingChanged")]
        public void InvokeGeolocationTrackingChanged(string tracking, double zoomLevel)
        {
            // Convert.ToInt32 rounds the zoom to nearest, ties to even: 12.5 becomes 12 and 13.5
            // becomes 14.
            LeafletMapJSHandler?.GeolocationTrackingChanged?.Invoke(this, (JSBridgeHelper.GetBool(tracking), Convert.ToInt32(zoomLevel)));
        }

        [JavascriptInterface]
        [Export("invokeMarkerAdded")]
        public void InvokeMarkerAdded(string id)
        {
            var guid = JSBridgeHelper.GetId(id);

            LeafletMapJSHandler?.MarkerAdded?.Invoke(this, guid);
        }

        [JavascriptInterface]
        [Export("invokeLoaded")]
        public void InvokeLoaded()
        {
            LeafletMapJSHandler?.Loaded?.Invoke(this, null);
        }

        [JavascriptInterface]
        [Export("invokeViewChangedCallback")]
        public void InvokeViewChangedCallback(string bboxCoordinates, double zoom)
        {
            // The box string is split into south-west and north-east corners by JSBridgeHelper;
            // zoom is rounded the same way as in InvokeGeolocationTrackingChanged.
            var box = JSBridgeHelper.GetBoundsFromBox(bboxCoordinates);

            LeafletMapJSHandler?.ViewChanged?.Invoke(this, (box.southWest, box.northEast, Convert.ToInt32(zoom)));
        }

        [JavascriptInterface]
        [Export("invokeMapObjectViewSelected")]
        public void InvokeMapObjectViewSelected(string id)
        {
            var guid = JSBridgeHelper.GetId(id);

            LeafletMapJSHandler?.MapObjectViewSelected?.Invoke(this, guid);
        }

        private void RunOnUIThread(Action action)
        {
            _threadService.InvokeOnMainThread(() =>
            {
                try
                {
                    action.Invoke();
                }
                catch(Exception ex)
                {
                    _logger.LogError(ex, "Exception occured while trying to execute javascript code in the webview");
                }
            });
        }
    }
}
