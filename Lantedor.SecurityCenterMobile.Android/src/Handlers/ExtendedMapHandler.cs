/*
 * Links a shared map engine to the Android Google Maps view. It draws markers, polygons, clustered
 * items, a route line and a search pin from map object views, and sends clicks back to the engine.
 * Setup needs two events: the map-ready callback and the first global layout after the view
 * attaches to a window. Each calls Init, and only the later one, with a map present and no cluster
 * manager yet, wires events and creates the cluster manager. Views given to Add become cluster
 * items or entries in Markers and _polygons, where removal, selection and clicks look them up.
 * Updated events from views are gathered in a locked list and flushed by a debouncer that applies
 * the changes on the main thread.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Android.Gms.Maps;
using Android.Gms.Maps.Model;
using Android.Gms.Maps.Utils.Clustering;
using Android.Views;
using CommunityToolkit.Diagnostics;
using Lantedor.Client;
using Lantedor.Mobile.Core.Container;
using Lantedor.Mobile.Core.Geolocation;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Windows.Controls.Extended;
using Lantedor.Mobile.Windows.Controls.Interfaces;
using Lantedor.Mobile.Windows.Controls.Maps;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;
using Lantedor.SecurityCenterMobile.Android.Renderers.Maps;
using Lantedor.Workspace.Components.Maps;
using Lantedor.Workspace.Services;
using Microsoft.Extensions.Logging;
using Microsoft.Maui.Controls.Compatibility.Platform.Android;
using Microsoft.Maui.Maps.Handlers;
using SkiaSharp.Views.Android;
using ExtendedMapControl = Lantedor.Mobile.Windows.Controls.Extended.ExtendedMapControl;

namespace Lantedor.SecurityCenterMobile.Android.Handlers
{
    public sealed class ExtendedMapHandler : MapHandler, IMapListener
    {
        /// <summary>
        /// Both field handles are looked up once per type, by name, through reflection.
        /// DisconnectHandler uses them to read the base handler's map-ready object and set that
        /// object's handler reference to null.
        /// </summary>
        private static System.Reflection.FieldInfo _mapReadyFieldInfo = typeof(MapHandler).GetField("_mapReady", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
        private static System.Reflection.FieldInfo _handlerFieldInfo = _mapReadyFieldInfo.FieldType?.GetField("_handler", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly);
        /// <summary>
        /// Created once by Init. It stays null until the map and layout are both ready, and Init
        /// treats a non-null value as proof that setup already ran.
        /// </summary>
        internal MapClusterManager ClusterManager { get; private set; }
        /// <summary>
        /// Non-clustered markers keyed by their view. UpdateMarker, Select, Unselect,
        /// OnMapMarkerClick and the invalidation flush all find markers only through this
        /// dictionary.
        /// </summary>
        internal Dictionary<IMapObjectView, Marker> Markers { get; } = new Dictionary<IMapObjectView, Marker>();
        private readonly MapCallbackHandler _mapCallbackHandler;
        private readonly Debouncer _invalidatesDebouncer;
        private readonly Dictionary<IMapObjectView, Polygon> _polygons = new Dictionary<IMapObjectView, Polygon>();
        /// <summary>
        /// Views whose Updated event fired since the last flush. It is shared between the event
        /// raiser's thread and the debouncer callback, so every access in this class is under a
        /// lock on the list itself.
        /// </summary>
        private readonly List<IMapObjectView> _viewInvalidates = new List<IMapObjectView>();
        private readonly IThreadService _threadService;
        private readonly ILogger _logger;

        private ExtendedMapControl _extendedMap;
        private IExtendedMapEngine _extendedMapEngine;
        private MapClusterRenderer _clusterRenderer;
        private Marker _searchMarker;
        /// <summary>
        /// Set at the end of DisconnectHandler and never set back to false in this class. Once
        /// true, Add, Remove, Clear, AddRoute, the search pin methods and Init return early.
        /// </summary>
        private bool _isDisconnected;
        /// <summary>
        /// Becomes true on the first global layout after the view attaches to a window; Init does
        /// nothing before that.
        /// </summary>
        private bool _layoutReady;
        private IPinIconService _pinIconService;
        /// <summary>
        /// Icon scale for the marker of the engine's current selection; every other marker is drawn
        /// at 1.
        /// </summary>
        private const double SelectionScale = 1.3;
        private ViewTreeObserver _viewTreeObserver;

        public ExtendedMapHandler()
        {
            _pinIconService = InstanceResolver.Resolve<IPinIconService>();
            _threadService = InstanceResolver.Resolve<IThreadService>();
            _logger = InstanceResolver.Resolve<ILogger<ExtendedMapHandler>>();
            // OnMapObjectViewUpdated triggers this for every Updated event, and it calls
            // OnPerformInvalidates to flush the batched views.
            _invalidatesDebouncer = new Debouncer(true, OnPerformInvalidates, 500, 5000);
            // Receives this handler; it is passed to GetMapAsync and later set as the cluster
            // click listener in Init.
            _mapCallbackHandler = new MapCallbackHandler(this);
        }

        /// <summary>
        /// Attach and detach events drive the layout half of setup, and GetMapAsync drives the
        /// map-ready half. A touch-observing child view is added last so the map's touches also
        /// pass through it.
        /// </summary>
        protected override void ConnectHandler(MapView platformView)
        {
            base.ConnectHandler(platformView);

            platformView.ViewAttachedToWindow += OnViewAttachedToWindow;
            platformView.ViewDetachedFromWindow += OnViewDetachedFromWindow;

            platformView.GetMapAsync(_mapCallbackHandler);

            var dispatchTouchView = new DispatchTouchView(platformView.Context) { OnDispatchTouch = OnMapTouch };

            platformView.AddView(dispatchTouchView);
        }

        /// <summary>
        /// Unhooks window, layout and engine events before the base disconnect. ViewChanged is
        /// unhooked only when Init has assigned the engine.
        /// </summary>
        protected override void DisconnectHandler(MapView platformView)
        {
            platformView.ViewAttachedToWindow -= OnViewAttachedToWindow;
            platformView.ViewDetachedFromWindow -= OnViewDetachedFromWindow;

            if (_extendedMapEngine is not null)
            {
                _extendedMapEngine.ViewChanged -= OnMapViewChanged;
            }
            UnsubscribeFromGlobalLayout();

            // Workaround: reset internal _handler field of the base handler's map-ready callback
            var mapReady = _mapReadyFieldInfo.GetValue(this);
            _handlerFieldInfo.SetValue(mapReady, null);

            base.DisconnectHandler(platformView);

            // Set only after the base disconnect has finished, so every guarded method runs
            // normally until then.
            _isDisconnected = true;
        }

        /// <summary>
        /// If the first layout has not happened yet, Init returns here and OnGlobalLayout calls it
        /// again later.
        /// </summary>
        public void OnMapReady(GoogleMap map)
        {
            Init();
        }

        public void Add(IMapObjectView view)
        {
            Add(new List<IMapObjectView> { view });
        }

        /// <summary>
        /// Runs as async void, so errors are logged rather than rethrown. A view goes to the
        /// cluster manager only when clustering is enabled and its MapObject is an
        /// IClusterableMapObject whose IsClusterable is true. Otherwise it becomes a polygon
        /// (IPolygonMapObjectView) or a marker.
        /// </summary>
        public async void Add(IEnumerable<IMapObjectView> views)
        {
            try
            {
                if (Map is null || views is null || _isDisconnected)
                {
                    return;
                }
                // Views are subscribed before drawing so that later changes go through the
                // debouncer; Remove unsubscribes them.
                foreach (var view in views)
                {
                    view.Updated += OnMapObjectViewUpdated;
                }
                List<IMapObjectView> clusterableViews = new List<IMapObjectView>();
                List<IMapObjectView> nonClusterableViews = new List<IMapObjectView>();

                // A null engine, as before Init, counts as clustering off.
                var clusteringEnabled = _extendedMapEngine?.EnableClustering is true;

                foreach (IMapObjectView view in views)
                {
                    var isClusterable = false;
                    if (clusteringEnabled)
                    {
                        if (view.MapObject is IClusterableMapObject clusterableMapObject)
                        {
                            isClusterable = clusterableMapObject.IsClusterable;
                        }
                    }

                    if (isClusterable)
                    {
                        clusterableViews.Add(view);
                    }
                    else
                    {
                        nonClusterableViews.Add(view);
                    }
                }

                //  Handle clustering
                if (ClusterManager is not null && clusterableViews.Count > 0)
                {
                    // Clusterable views get no Markers entry in this method. They are only added
                    // as ClusterItems, followed by one Cluster(true) call for the whole batch.
                    foreach (IMapObjectView view in clusterableViews)
                    {
                        ClusterItem clusterItem = new ClusterItem(view);

                        ClusterManager.AddItem(clusterItem);
                    }

                    ClusterManager.Cluster(true);
                }

                //  Handle non-clustering
                if (nonClusterableViews.Count > 0)
                {
                    foreach (var view in nonClusterableViews)
                    {
                        //  Special case for polygone
                        if (view is IPolygonMapObjectView polygone)
                        {
                            AddPolygon(polygone);
                        }
                        else
                        {
                            var markerOptions = new MarkerOptions();
                            // Awaited per view, so markers are created one at a time in input
                            // order, each after its icon is fetched and any entity prefetch
                            // finishes.
                            await FillMarkerOptions(view, markerOptions);

                            var marker = Map.AddMarker(markerOptions);
                            if (marker is not null)
                            {
                                // If the same view is added twice, TryAdd keeps the first marker
                                // in the dictionary.
                                Markers.TryAdd(view, marker);
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                _logger.LogError(e, "An error has occurred while adding map views");
            }
        }

        /// <summary>
        /// Empties the cluster manager and then removes every shape from the GoogleMap, including
        /// routes and the search pin marker.
        /// </summary>
        public void Clear()
        {
            if (_isDisconnected)
            {
                return;
            }
            try
            {
                ClusterManager?.ClearItems();
                Map?.Clear();
            }
            catch (Java.Lang.IllegalArgumentException)
            {
                // Ignore exception
            }
        }

        public void Remove(IMapObjectView view)
        {
            Remove(new List<IMapObjectView> { view });
        }

        /// <summary>
        /// Does nothing until Init has created the cluster manager. Matching cluster items are
        /// removed and the map is reclustered once. Then each view is unsubscribed, and its marker
        /// and polygon, if present, are taken off both the map and the dictionaries.
        /// </summary>
        public void Remove(IEnumerable<IMapObjectView> views)
        {
            if (Map is null || views is null || ClusterManager is null || _isDisconnected)
            {
                return;
            }

            //  Remove cluster items
            var clusterItems = ClusterManager.ClusterItems.Where(item => (views.Contains(item.View))).ToList();
            if (clusterItems.Count > 0)
            {
                foreach (var item in clusterItems)
                {
                    ClusterManager.RemoveItem(item);
                }

                ClusterManager.Cluster(true);
            }

            //  Remove other views
            foreach (var view in views)
            {
                view.Updated -= OnMapObjectViewUpdated;
                // The exception is caught per view, so a failure on one view's shapes does not
                // stop the rest of the batch.
                try
                {
                    if (Markers.Remove(view, out var marker))
                    {
                        marker.Remove();
                    }
                    if (_polygons.Remove(view, out var polygon))
                    {
                        polygon.Remove();
                    }
                }
                catch (Java.Lang.IllegalArgumentException)
                {
                    // Ignore exception    
                }
            }
        }

        /// <summary>
        /// Draws a polyline through the points in list order, and Guard throws if Map is null. The
        /// polyline is not stored, so only Clear takes it off the map.
        /// </summary>
        public void AddRoute(IList<GeoCoordinate> points)
        {
            if (_isDisconnected)
            {
                return;
            }

            Guard.IsNotNull(Map);
            var polylineOptions = new PolylineOptions();
            polylineOptions.InvokeColor(0x66FF0000);
            foreach (var coordinate in points)
            {
                polylineOptions.Add(new LatLng(coordinate.Latitude, coordinate.Longitude));
            }
            Map.AddPolyline(polylineOptions);
        }

        /// <summary>
        /// Replaces any earlier search pin and first sets the engine's geolocation mode to Off. The
        /// pin's Title and Description become the marker's info window title and snippet. If Map is
        /// null, _searchMarker stays null.
        /// </summary>
        public void SetSearchPin(SearchPinInfo pin)
        {
            if (_isDisconnected)
            {
                return;
            }

            ClearSearchPin();
            _extendedMapEngine?.ForwardGeolocationMode(GeolocationMode.Off);

            var markerOptions = new MarkerOptions();
            markerOptions.SetPosition(new LatLng(pin.Location.Latitude, pin.Location.Longitude));
            markerOptions.SetTitle(pin.Title);
            markerOptions.SetSnippet(pin.Description);
            _searchMarker = Map?.AddMarker(markerOptions);
        }

        public void ClearSearchPin()
        {
            if (_isDisconnected)
            {
                return;
            }

            if (_searchMarker != null)
            {
                _searchMarker.Remove();
                _searchMarker = null;
            }
        }

        /// <summary>
        /// Finds the marker whose view holds this exact object (reference equality on the
        /// interface) and redraws its icon. GetMarkerScale then gives 1.3 if the engine's
        /// CurrentSelection is this object. With no match, the default pair has a null Key and
        /// UpdateMarker returns.
        /// </summary>
        public async Task Select(IMapObject mapObject)
        {
            try
            {
                var mapObjectView = Markers.FirstOrDefault(x => x.Key.MapObject == mapObject).Key;
                await UpdateMarker(mapObjectView);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error occured when selecting map object");
            }
        }

        /// <summary>
        /// Same lookup as Select. The redrawn icon uses scale 1 once the engine's current selection
        /// is another object or null.
        /// </summary>
        public async Task Unselect(IMapObject mapObject)
        {
            try
            {
                var mapObjectView = Markers.FirstOrDefault(x => x.Key.MapObject == mapObject).Key;
                await UpdateMarker(mapObjectView);
            }
            catch (Exception e)
            {
                _logger.LogError(e, "Error occured when unselecting map object");
            }
        }

        /// <summary>
        /// Explodes only clusters at or under the engine's limit. For example, with a limit of 5, a
        /// 4-item cluster explodes and a 6-item one does not. With no engine, the lifted comparison
        /// against null is false. Returning false does not report the click as consumed.
        /// </summary>
        public bool OnClusterClick(ICluster cluster)
        {
            var itemCount = cluster.Items.Count;
            if (itemCount <= _extendedMapEngine?.MaxItemsUnderClusterToExplode)
            {
                ExplodeCluster(cluster);
            }
            return false;
        }

        public void SetGeolocationMode(GeolocationMode mode)
        {
            //	NOOP
        }

        /// <summary>
        /// Called on the debouncer's thread. The pending list is swapped out under the lock, so
        /// updates that arrive during processing start the next batch. The markers, polygons and
        /// cluster items are then read on the main thread, where they are changed.
        /// </summary>
        private void OnPerformInvalidates()
        {
            var viewInvalidates = new List<IMapObjectView>();
            lock (_viewInvalidates)
            {
                viewInvalidates.AddRange(_viewInvalidates);
                _viewInvalidates.Clear();
            }

            // Filled during the first main-thread call and run in a second one, after every view
            // has been examined.
            var actionsToRunOnMainThread = new List<Action>();

            _threadService.InvokeOnMainThread(() =>
            {
            // The cluster item is looked up now, so each queued action works on the item found at
            // this point.
            foreach (var view in viewInvalidates)
            {
                //  Update markers
                var clusterItem = ClusterManager?.ClusterItems.FirstOrDefault(item => item.View == view);
                if (Markers.TryGetValue(view, out var marker))
                {
                    actionsToRunOnMainThread.Add(async () =>
                    {
                        try
                        {
                            // A view with both a marker and a cluster item: the item and marker
                            // are removed and a new ClusterItem for the view is added.
                            if (clusterItem != null)
                            {
                                ClusterManager?.RemoveItem(clusterItem);
                                
                                marker.Remove();
                                
                                ClusterManager?.AddItem(new ClusterItem(view));
                            }
                            else
                            {
                                // Plain marker: moved to the object's current coordinates, then
                                // its icon is redrawn for the current selection state.
                                var mapObject = view.MapObject;
                                if (mapObject is not null)
                                {
                                    marker.Position = new LatLng(mapObject.Latitude, mapObject.Longitude);

                                    await UpdateMarker(view);
                                }
                            }
                        }
                        catch (Java.Lang.IllegalArgumentException)
                        {
                            //	Ignore exception
                        }
                    });
                }
                else if (clusterItem is not null)
                {
                    // Clustered view without a marker: its item is swapped for a new ClusterItem
                    // built from the same view.
                    actionsToRunOnMainThread.Add(() =>
                    {
                        ClusterManager?.RemoveItem(clusterItem);
                        ClusterManager?.AddItem(new ClusterItem(view));
                    });
                }

                //  Update polygons
                if (_polygons.TryGetValue(view, out var polygon))
                {
                    // Only fill and stroke colours are refreshed; the points and stroke width stay
                    // as first drawn.
                    actionsToRunOnMainThread.Add(() =>
                                                {
                                                    var polygonView = view as IPolygonMapObjectView;
                                                    if (polygonView is not null)
                                                    {
                                                        polygon.FillColor = CreatePolygonViewColor(polygonView);
                                                        polygon.StrokeColor = polygonView.BorderColor.ToAndroid();
                                                    }
                                                });
                }
            }

            // All queued actions run together, followed by one Cluster(false) call when the engine
            // has clustering enabled.
            if (actionsToRunOnMainThread.Any())
            {
                _threadService.InvokeOnMainThread(() =>
                {
                    actionsToRunOnMainThread.ForEach(item => item());

                    var clusteringEnabled = _extendedMapEngine?.EnableClustering is true;
                    if (clusteringEnabled)
                    {
                        ClusterManager?.Cluster(false);
                    }
                });
            }
            });
        }

        /// <summary>
        /// Sets the position from the map object, the icon from the pin service at the selection
        /// scale, and the anchor from the returned icon. The info window is anchored at the icon's
        /// top centre (0.5, 0). Entity views then prefetch their entity, so Add places the marker
        /// only after that completes.
        /// </summary>
        internal async Task FillMarkerOptions(IMapObjectView view, MarkerOptions markerOptions)
        {
            var mapObject = view.MapObject;
            markerOptions.SetPosition(new LatLng(mapObject.Latitude, mapObject.Longitude));

            var scale = GetMarkerScale(view);
            var pinIcon = await _pinIconService.GetPinIconAsync(view, scale);
            var bitmapDescriptor = BitmapDescriptorFactory.FromBitmap(pinIcon.Bitmap.ToBitmap());

            markerOptions.SetIcon(bitmapDescriptor);
            markerOptions.Anchor(pinIcon.AnchorX, pinIcon.AnchorY);
            markerOptions.InfoWindowAnchor(0.5f, 0f);

            if (view is IEntityMapObjectView entityMapObjectView)
            {
                await entityMapObjectView.PrefetchEntity();
            }
        }

        /// <summary>
        /// Redraws only the icon and anchor, leaving position alone. Null views and views with no
        /// entry in Markers are ignored.
        /// </summary>
        private async Task UpdateMarker(IMapObjectView mapObjectView)
        {
            if (mapObjectView == null)
            {
                return;
            }

            if (!Markers.TryGetValue(mapObjectView, out var marker))
            {
                return;
            }

            var scale = GetMarkerScale(mapObjectView);
            var pinIcon = await _pinIconService.GetPinIconAsync(mapObjectView, scale);
            var bitmapDescriptor = BitmapDescriptorFactory.FromBitmap(pinIcon.Bitmap.ToBitmap());

            marker.SetIcon(bitmapDescriptor);
            marker.SetAnchor(pinIcon.AnchorX, pinIcon.AnchorY);
        }

        /// <summary>
        /// For example, with CurrentSelection set to object A, A's marker is drawn at 1.3 and all
        /// others at 1. With no engine or no selection, every marker is 1.
        /// </summary>
        private double GetMarkerScale(IMapObjectView view)
        {
            var currentSelection = _extendedMapEngine?.CurrentSelection;
            if (currentSelection is not null
                && view.MapObject == currentSelection)
            {
                return SelectionScale;
            }

            return 1f;
        }

        /// <summary>
        /// Any touch reaching the map view stops user tracking in the engine.
        /// </summary>
        private void OnMapTouch()
        {
            _extendedMapEngine?.UserInteractionDisableUserTracking();
        }

        /// <summary>
        /// The ClusterManager check limits setup to one run. Init binds to the engine that is the
        /// control's BindingContext and throws if there is none. It then turns off the toolbar and
        /// location UI, and sets the cluster manager, renderer and click listeners.
        /// </summary>
        private void Init()
        {
            if (_isDisconnected || !_layoutReady || Map is null || ClusterManager is not null)
            {
                return;
            }

            _extendedMap = VirtualView as ExtendedMapControl;
            _extendedMapEngine = _extendedMap?.BindingContext as IExtendedMapEngine;
            Guard.IsNotNull(_extendedMapEngine, nameof(_extendedMapEngine));

            Map.MapClick += OnMapClick;
            Map.MapLongClick += OnMapLongClick;
            Map.CameraIdle += OnMapCameraIdle;
            Map.UiSettings.MapToolbarEnabled = false;
            Map.UiSettings.MyLocationButtonEnabled = false;
            Map.MyLocationEnabled = false;
            _extendedMapEngine.ViewChanged += OnMapViewChanged;
            _extendedMapEngine.SetListener(this);

            ClusterManager = new MapClusterManager(this, Context, Map);
            ClusterManager.MarkerClicked += OnMapMarkerClick;

            _clusterRenderer = new MapClusterRenderer(this, _extendedMapEngine.MinClusterSize);
            // The cluster manager itself, not this handler, is the map's info-window and marker
            // click listener.
            Map.SetOnInfoWindowClickListener(ClusterManager);
            Map.SetOnMarkerClickListener(ClusterManager);
            Map.PolygonClick += OnPolygonClick;
            ClusterManager.Renderer = _clusterRenderer;
            ClusterManager.SetOnClusterClickListener(_mapCallbackHandler);
        }

        /// <summary>
        /// Only BorderThickness.Left is used as the stroke width. Polygons are made clickable so
        /// OnPolygonClick can match them by Id, and TryAdd keeps the first polygon when a view
        /// repeats.
        /// </summary>
        private void AddPolygon(IPolygonMapObjectView polygonView)
        {
            if (polygonView is null)
            {
                return;
            }

            Guard.IsNotNull(Map);
            var polygonOptions = new PolygonOptions();
            polygonOptions.InvokeFillColor(CreatePolygonViewColor(polygonView));
            polygonOptions.InvokeStrokeColor(polygonView.BorderColor.ToAndroid());
            polygonOptions.InvokeStrokeWidth((float)polygonView.BorderThickness.Left);
            foreach (var coordinate in polygonView.Points)
            {
                polygonOptions.Add(new LatLng(coordinate.Latitude, coordinate.Longitude));
            }

            var polygon = Map.AddPolygon(polygonOptions);
            polygon.Clickable = true;
            _polygons.TryAdd(polygonView, polygon);
        }

        /// <summary>
        /// Alpha is opacity times tint alpha times 255. For example, Opacity 0.5 and a tint alpha
        /// of 1 give 127.5, which the byte cast truncates to 127.
        /// </summary>
        private int CreatePolygonViewColor(IPolygonMapObjectView polygonView)
        {
            var color = ((IMapObjectView)polygonView).TintColor.ToAndroid();
            color.A = (byte)(polygonView.Opacity * ((IMapObjectView)polygonView).TintColor.Alpha * 255);
            return color;
        }

        private void OnMapClick(object sender, GoogleMap.MapClickEventArgs e)
        {
            if (_extendedMapEngine is not null)
            {
                var coordinates = e.Point;
                _extendedMapEngine.RaiseMapClick(new GeoCoordinate(coordinates.Latitude, coordinates.Longitude));
            }
        }

        private void OnMapLongClick(object sender, GoogleMap.MapLongClickEventArgs e)
        {
            if (_extendedMapEngine is not null)
            {
                var coordinates = e.Point;
                _extendedMapEngine.RaiseMapLongClick(new GeoCoordinate(coordinates.Latitude, coordinates.Longitude));
            }
        }

        /// <summary>
        /// Finds the view by polygon Id and hands its object to PerformSelectUnselect. Because this
        /// method is async void, errors are logged here.
        /// </summary>
        private async void OnPolygonClick(object sender, GoogleMap.PolygonClickEventArgs polygonClickEventArgs)
        {
            var mapObjectView = _polygons.FirstOrDefault(item => item.Value.Id == polygonClickEventArgs.Polygon.Id).Key;

            if (mapObjectView is not null && _extendedMapEngine is not null)
            {
                try
                {
                    if (mapObjectView is not null)
                    {
                        await PerformSelectUnselect(mapObjectView.MapObject);
                    }
                }
                catch (Exception e)
                {
                    _logger.LogError(e, "Error occured when clicking on Map Polygon");
                }
            }
        }

        /// <summary>
        /// Selects through the engine, then redraws the old selection. For example, if A is current
        /// and B is clicked, the engine selects B and Unselect(A) redraws A at scale 1. Clicking A
        /// again while A is current leaves nothing to unselect.
        /// </summary>
        private async Task PerformSelectUnselect(IMapObject mapObjectToSelect)
        {
            if (_extendedMapEngine is null)
            {
                return;
            }

            var currentSelection = _extendedMapEngine.CurrentSelection;
            var itemToUnselect = currentSelection != null && currentSelection != mapObjectToSelect ? currentSelection : null;

            await ((IMapListener)_extendedMapEngine).Select(mapObjectToSelect);

            if (itemToUnselect != null)
            {
                await Unselect(itemToUnselect);
            }
        }

        /// <summary>
        /// The search marker toggles its info window. Any other marker is matched by Id with a
        /// linear scan of Markers, and the first match is sent to PerformSelectUnselect. Markers
        /// not found there get no action.
        /// </summary>
        private async void OnMapMarkerClick(object sender, Marker marker)
        {
            var markerId = marker.Id;
            if (_searchMarker is not null && markerId == _searchMarker.Id)
            {
                if (marker is not null && marker.IsInfoWindowShown)
                {
                    marker.HideInfoWindow();
                }
                else
                {
                    marker.ShowInfoWindow();
                }
            }
            else if (_extendedMapEngine is not null)
            {
                //  Handle single markers
                foreach (var item in Markers)
                {
                    if (item.Value.Id == markerId)
                    {
                        try
                        {
                            await PerformSelectUnselect(item.Key.MapObject);
                            return;
                        }
                        catch (Exception e)
                        {
                            _logger.LogError(e, "Error occured when clicking on map marker");
                            return;
                        }
                    }
                }
            }
        }

        private void OnMapCameraIdle(object sender, EventArgs e)
        {
            ClusterManager?.OnCameraIdle();
        }

        private void OnMapViewChanged(object sender, IBounds e)
        {
            ClusterManager?.Cluster(true);
        }

        /// <summary>
        /// Passes the MapObjects of every ClusterItem in the cluster to the engine's ExposeItems;
        /// items of other types are skipped.
        /// </summary>
        private void ExplodeCluster(ICluster cluster)
        {
            Guard.IsNotNull(_extendedMapEngine, nameof(_extendedMapEngine));

            var list = new List<IMapObject>();

            foreach (var item in cluster.Items)
            {
                if (item is ClusterItem clusterItem)
                {
                    var mapObjectView = clusterItem.View;
                    list.Add(mapObjectView.MapObject);
                }
            }

            _extendedMapEngine.ExposeItems(list);
        }

        /// <summary>
        /// Runs on whatever thread raises Updated. A view already pending is not added again, so it
        /// is processed once per batch, but every event still triggers the debouncer.
        /// </summary>
        private void OnMapObjectViewUpdated(object sender, EventArgs e)
        {
            var mapObjectView = sender as IMapObjectView;
            if (mapObjectView is not null)
            {
                lock (_viewInvalidates)
                {
                    if (!_viewInvalidates.Contains(mapObjectView))
                    {
                        _viewInvalidates.Add(mapObjectView);
                    }

                    _invalidatesDebouncer.Trigger();
                }
            }
        }

        /// <summary>
        /// Attach supplies the observer that the one-shot layout subscription needs.
        /// </summary>
        private void OnViewAttachedToWindow(object sender, View.ViewAttachedToWindowEventArgs viewAttachedToWindowEventArgs)
        {
            _viewTreeObserver = viewAttachedToWindowEventArgs.AttachedView.ViewTreeObserver;
            SubscribeToGlobalLayout();
        }

        private void OnViewDetachedFromWindow(object sender, View.ViewDetachedFromWindowEventArgs e)
        {
            UnsubscribeFromGlobalLayout();
            _viewTreeObserver = null;
        }

        /// <summary>
        /// Unsubscribes itself first, so only the first layout after attaching sets _layoutReady
        /// and calls Init.
        /// </summary>
        private void OnGlobalLayout(object sender, EventArgs e)
        {
            UnsubscribeFromGlobalLayout();
            _layoutReady = true;
            Init();
        }

        private void SubscribeToGlobalLayout()
        {
            if (_viewTreeObserver != null)
            {
                _viewTreeObserver.GlobalLayout += OnGlobalLayout;
            }
        }

        private void UnsubscribeFromGlobalLayout()
        {
            if (_viewTreeObserver != null)
            {
                _viewTreeObserver.GlobalLayout -= OnGlobalLayout;
            }
        }

        /// <summary>
        /// Observes touches without handling them: the callback runs before normal dispatch, and
        /// the base result is returned unchanged.
        /// </summary>
        private class DispatchTouchView : View
        {
            public Action OnDispatchTouch { get; set; }

            public DispatchTouchView(global::Android.Content.Context context) : base(context)
            {
            }

            public override bool DispatchTouchEvent(MotionEvent e)
            {
                OnDispatchTouch?.Invoke();
                return base.DispatchTouchEvent(e);
            }
        }
    }
}
