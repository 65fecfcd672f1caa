/*
 * Declares how the map is moved to a new center coordinate. One overload also takes an optional
 * zoom level, and the other takes only view options.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Lantedor.Client;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.Options;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;
using Microsoft.Maui.Devices.Sensors;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript
{
    public partial interface ILeafletMapJSHandler
    {
        /// <summary>
        /// The zoom is nullable and defaults to null, so a caller can pass options and still leave
        /// the zoom unset.
        /// </summary>
        void SetView(GeoCoordinate center, int? zoom = null, SetViewOptions options = null);
        void SetView(GeoCoordinate center, SetViewOptions options = null);
    }
}
