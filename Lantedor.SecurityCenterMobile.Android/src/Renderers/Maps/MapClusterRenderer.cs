/*
 * Customizes the Google Maps cluster renderer used by ExtendedMapHandler. Single items get their
 * marker options from the handler and are recorded in the handler's Markers map once drawn. Groups
 * are drawn as clusters only when they reach MinClusterSize, and all cluster icons share one fixed
 * color.
 */
using System;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Gms.Maps.Utils.Clustering;
using Android.Gms.Maps.Utils.Clustering.View;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.SecurityCenterMobile.Android.Handlers;
using Lantedor.Workspace;
using Math = System.Math;
using Object = Java.Lang.Object;
using Microsoft.Extensions.Logging;

namespace Lantedor.SecurityCenterMobile.Android.Renderers.Maps
{
    internal sealed class MapClusterRenderer : DefaultClusterRenderer
    {
        private readonly ExtendedMapHandler _handler;
        private readonly ILogger _logger;

        /// <summary>
        /// The max zoom level of the map at which to start clustering.
        /// </summary>
        public int MaxZoomLevelToCluster { get; set; }

        protected override int GetColor(int clusterSize)
        {
            // #CC828282
            return Convert.ToInt32("CC828282", 16);
        }

        public MapClusterRenderer(ExtendedMapHandler extendedMapHandler, int minClusterSize)
          : base(extendedMapHandler.Context, extendedMapHandler.Map, extendedMapHandler.ClusterManager)
        {
            _handler = extendedMapHandler;
            _logger = InstanceResolver.Resolve<ILogger<MapClusterRenderer>>();

            // Can't have a min cluster size of 0, ever
            MinClusterSize = Math.Max(minClusterSize,AdvancedSettingDefinitions.MinClusterSize.DefaultValue);
        }

        /// <summary>
        /// Being async void, this cannot pass exceptions to the renderer, so failures from filling
        /// options or the base call are logged here.
        /// </summary>
        protected override async void OnBeforeClusterItemRendered(Object cluster, MarkerOptions markerOptions)
        {
            try
            {
                if (cluster is ClusterItem clusterItem)
                {
                    await _handler.FillMarkerOptions(clusterItem.View, markerOptions);
                }

                base.OnBeforeClusterItemRendered(cluster, markerOptions);
            }
            catch(Exception e)
            {
                _logger.LogError(e, "An error has occurred when pre-rendering cluster items");
            }
        }

        protected override void OnClusterItemRendered(Object cluster, Marker marker)
        {
            // A view seen before gets its entry overwritten, so Markers always holds the marker
            // most recently drawn for that view.
            if (cluster is ClusterItem clusterItem && !_handler.Markers.TryAdd(clusterItem.View, marker))
            {
                _handler.Markers[clusterItem.View] = marker;
            }

            base.OnClusterItemRendered(cluster, marker);
        }

        protected override void OnClusterRendered(ICluster cluster, Marker marker)
        {
            base.OnClusterRendered(cluster, marker);
        }

        protected override void OnBeforeClusterRendered(ICluster cluster, MarkerOptions markerOptions)
        {
            base.OnBeforeClusterRendered(cluster, markerOptions);
        }

        protected override bool ShouldRenderAsCluster(ICluster cluster)
        {
            // With MinClusterSize 4, a group of 3 items is drawn as three single markers.
            return cluster.Size >= MinClusterSize;
        }
    }
}
