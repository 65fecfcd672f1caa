/*
 * Extends the Google Maps ClusterManager so that reclustering is debounced, always runs on the
 * main thread with failures logged, and marker taps raise MarkerClicked. The debounce delay grows
 * with the marker count in the owning ExtendedMapHandler. When it grows, both the clustering
 * algorithm and the debouncer are replaced.
 */
using CommunityToolkit.Diagnostics;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Services;
using Lantedor.SecurityCenterMobile.Android.Handlers;
using Lantedor.Workspace;
using Lantedor.Sdk.Rest.Client.Helpers;
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Gms.Maps.Utils.Clustering;
using Android.Gms.Maps.Utils.Clustering.Algorithm;
using Microsoft.Extensions.Logging;

namespace Lantedor.SecurityCenterMobile.Android.Renderers.Maps
{
    internal sealed class MapClusterManager : ClusterManager
    {
        private Debouncer _debouncer;

        /// <summary>
        /// The cast assumes every item in the algorithm is a ClusterItem; enumerating throws
        /// otherwise.
        /// </summary>
        public IEnumerable<ClusterItem> ClusterItems =>
            Algorithm.Items.Cast<ClusterItem>();

        private const int DefaultDebounceTimeout = 500;
        private const int IncrementDebounceThreshold = 2500;

        private readonly ExtendedMapHandler _handler;
        private readonly IThreadService _threadService;
        private readonly ILogger _logger;

        public event EventHandler<Marker> MarkerClicked;

        private int _clusterDebounceTimeout = DefaultDebounceTimeout;

        public MapClusterManager(ExtendedMapHandler handler, Context context, GoogleMap map) : base(context, map)
        {
            _handler = handler;

            // Starts at 500 ms; Cluster replaces this debouncer when a longer delay is needed.
            _debouncer = new Debouncer(executeIfLastInvokeDelayed: true,
                OnPerformClustering,
                initialExecutionTimeDelayMs: _clusterDebounceTimeout);

            _threadService = InstanceResolver.Resolve<IThreadService>();
            _logger = InstanceResolver.Resolve<ILogger<MapClusterManager>>();
        }

        /// <summary>
        /// Triggers a clustering operation
        /// </summary>
        /// <param name="debounce">If true, the operation will be debounced</param>
        public void Cluster(bool debounce = true)
        {
            if (debounce)
            {
                // Delay is 500 ms per full block of 2500 markers plus one, capped at 3000: 2499
                // markers give 500, 2500 give 1000, 5000 give 1500, 12500 or more give 3000.
                int increasedDebounceTimeout = Math.Min(DefaultDebounceTimeout * (_handler.Markers.Count / IncrementDebounceThreshold + 1), 3000);
                
                // The delay only ever grows; a falling marker count keeps the longer timeout.
                if (_clusterDebounceTimeout < increasedDebounceTimeout)
                {
                    Algorithm =
                        new PreCachingAlgorithmDecorator(
                            new NonHierarchicalDistanceBasedAlgorithm());
                    
                    _clusterDebounceTimeout = increasedDebounceTimeout;

                    _debouncer?.Dispose();
                    
                    _debouncer = new Debouncer(executeIfLastInvokeDelayed: true,
                        OnPerformClustering,
                        initialExecutionTimeDelayMs: _clusterDebounceTimeout);
                }
                
                _debouncer?.Trigger();
            }
            else
            {
                // The non-debounced path still posts to the main thread, so clustering does not
                // happen before this call returns.
                OnPerformClustering();
            }
        }

        private void OnPerformClustering() =>
            _threadService.InvokeOnMainThread(() => 
            {
                try
                {
                    base.Cluster();
                }
                catch(Exception ex)
                {
                    _logger.LogError(ex, "Error occured when clustering");
                }
            });

        public override bool OnMarkerClick(Marker marker)
        {
            MarkerClicked?.Invoke(this, marker);

            // Subscribers are notified first, then the base result is returned to the map.
            return base.OnMarkerClick(marker);
        }
    }
}
