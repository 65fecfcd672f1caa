using Lantedor.Client;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Extensions;
using Lantedor.Mobile.Interfaces.Extensions;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.Options;
using Lantedor.Workspace.Components.Maps;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System.Globalization;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript
{
    /// <summary>
    /// An implementation of <see cref="ILeafletMapJSHandler"/> to execute javascript on a leaflet map inside a webview
    /// </summary>
    public class LeafletMapJSHandler : ILeafletMapJSHandler
    {
        #region Fields

        /// <summary>
        /// The js handler that will executed javascript
        /// </summary>
        private IJSHandler _jsHandler;

        /// <summary>
        /// The task completion source used to notify when a provider has been loaded
        /// </summary>
        private TaskCompletionSource<bool> _providerLoadedTaskCompletion;

        /// <summary>
        /// The genMap variable pointing to the javascript one
        /// </summary>
        private readonly string _genMap = "GenMap";
        /// <summary>
        /// Maps each icon to the hash code that is sent to the map as its key. Lock on this
        /// dictionary before reading or changing it.
        /// </summary>
        private readonly Dictionary<BufferedImage, int> _mapObjectIcons = new Dictionary<BufferedImage, int>();
        #endregion Fields

        #region Properties

        //C# => JS Subscription

        /// <summary>
        /// This event occurs when a map object is selected
        /// </summary>
        public EventHandler<Guid> MapObjectViewSelected { get; set; }

        /// <summary>
        /// Carries the tracking flag and the zoom level reported by the map.
        /// </summary>
        public EventHandler<(bool, int)> GeolocationTrackingChanged { get; set; }

        /// <summary>
        /// This event occurs when a map object has been added
        /// </summary>
        public EventHandler<Guid> MarkerAdded { get; set; }

        /// <summary>
        /// This event occurs when the map is loaded
        /// </summary>
        public EventHandler Loaded { get; set; }

        /// <summary>
        /// This event occurs when the view change (move, zoom)
        /// </summary>
        public EventHandler<(GeoCoordinate, GeoCoordinate, int)> ViewChanged { get; set; }

        /// <summary>
        /// This event occurs when the cluster is clicked
        /// </summary>
        public EventHandler<IList<Guid>> ClusterClicked { get; set; }

        #endregion Properties

        #region Functions

        //JS => C# Methods

        /// <summary>
        /// Adds a new icon to be used for the markers
        /// </summary>
        /// <param name="key">The icon key</param>
        /// <param name="data">The base64 string icon data</param>
        public void AddMapObjectIcon(string key, string data)
        {
            // Key and data are inserted between double quotes without escaping, so neither may
            // contain a double quote or a backslash.
            _jsHandler?.ExecuteRawJavascript($"{_genMap}.addMapObjectIcon(\"{key}\", \"{data}\")");
        }

        /// <summary>
        /// Create the map object icons if they don't already exist
        /// </summary>
        public void AddMapObjectViewIconsIfNotExist(IEnumerable<IMapObjectView> views)
        {
            lock (_mapObjectIcons)
            {
                // Views that opt out of name abbreviation are skipped. Views without the
                // abbreviation interface are included. Distinct keeps a shared icon from being
                // sent twice in one call.
                var icons = views
                    .Where(v => ((v as INameAbbreviationSupport)?.UseNameAbbreviationOnMapPin ?? true) && v.Icon is not null && !_mapObjectIcons.ContainsKey(v.Icon))
                    .Select(v => v.Icon)
                    .Distinct();

                foreach (var icon in icons)
                {
                    // The hash code is the key the map uses to look the icon up, so marker data
                    // must refer to icons by the same value.
                    var hashCode = icon.GetHashCode();

                    if (!_mapObjectIcons.ContainsKey(icon))
                    {
                        _mapObjectIcons.Add(icon, hashCode);
                    }

                    if (icon is not null)
                    {
                        // The icon is sent as a PNG data URL, so the map receives the image itself
                        // and not a path to it.
                        AddMapObjectIcon((hashCode).ToString(), "data:image/png;base64," + icon.ToBase64());
                    }
                }
            }
        }

        /// <summary>
        /// Add a map object types to the map
        /// </summary>
        public void AddMapObjectTypes(MapObjectType mapObjectType)
        {
            // ConvertToJson returns null for a null argument, and ExecuteJavascript then calls the
            // method with no arguments.
            _jsHandler?.ExecuteJavascript($"{_genMap}.addMapObjectTypes", ConvertToJson(mapObjectType));
        }

        /// <summary>
        /// Add map object types to the map
        /// </summary>
        /// <param name="mapObjectTypes">list of map object types</param>
        public void AddMapObjectTypes(IEnumerable<MapObjectType> mapObjectTypes)
        {
            _jsHandler?.ExecuteJavascript($"{_genMap}.addMapObjectTypes", ConvertToJson(mapObjectTypes));
        }

        /// <summary>
        /// Add a map object marker to the map
        /// </summary>
        public void AddMapObjectToMap(LeafletMapObjectMarkerDataBase mapObjectData)
        {
            _jsHandler?.ExecuteJavascript($"{_genMap}.addMapObjectToMap", ConvertToJson(mapObjectData));
        }

        /// <summary>
        /// Add map object markers to the map
        /// </summary>
        /// <param name="mapObjectData">list of leaflet map object data</param>
        public void AddMapObjectsToMap(IEnumerable<LeafletMapObjectMarkerDataBase> mapObjectData)
        {
            _jsHandler?.ExecuteJavascript($"{_genMap}.addMapObjectsToMap", ConvertToJson(mapObjectData));
        }

        /// <summary>
        /// Add or update a map object marker to the map
        /// </summary>
        public void AddOrUpdateMapObjects(LeafletMapObjectMarkerDataBase mapObjectData)
        {
            _jsHandler?.ExecuteJavascript($"{_genMap}.addOrUpdateMapObjects", ConvertToJson(mapObjectData));
        }

        /// <summary>
        /// Add or update map object markers to the map
        /// </summary>
        /// <param name="mapObjectData">iist of leaflet map object data</param>
        public void AddOrUpdateMapObjects(IEnumerable<LeafletMapObjectMarkerDataBase> mapObjectData)
        {
            _jsHandler?.ExecuteJavascript($"{_genMap}.addOrUpdateMapObjects", ConvertToJson(mapObjectData));
        }

        /// <summary>
        /// Make the map object with the given id be the center of the map
        /// </summary>
        public void CenterMapObject(string id)
        {
            // A string id is serialized as a quoted JSON string, for example "\"abc\"".
            _jsHandler?.ExecuteJavascript($"{_genMap}.centerMapObject", ConvertToJson(id));
        }

        public void CenterMapObject(Guid id)
        {
            _jsHandler?.ExecuteJavascript($"{_genMap}.centerMapObject", ConvertToJson(id));
        }

        /// <summary>
        /// Clear all the map objects
        /// </summary>
        /// <param name="clearPins">if pins should be cleared too</param>
        public void ClearAllItems(bool clearPins = true)
        {
            // Booleans are passed as the JavaScript literals true and false, not as JSON objects.
            _jsHandler?.ExecuteJavascript($"{_genMap}.clearAllItems", CSBoolToJSBool(clearPins));
        }

        /// <summary>
        /// Clear the map objects with the given type id
        /// </summary>
        public void ClearItemsOfTypes(Guid typeId)
        {
            _jsHandler?.ExecuteJavascript($"{_genMap}.clearItemsOfTypes", ConvertToJson(typeId));
        }

        /// <summary>
        /// Clear the map objects belonging to a collection of type ids
        /// </summary>
        /// <param name="typeIds">list of type id in guid string format</param>
        public void ClearItemsOfTypes(IEnumerable<string> typeIds)
        {
            _jsHandler?.ExecuteJavascript($"{_genMap}.clearItemsOfTypes", ConvertToJson(typeIds));
        }

        /// <summary>
        /// Clear the map objects belonging to a collection of type ids
        /// </summary>
        /// <param name="typeIds">list of type ids to clear</param>
        public void ClearItemsOfTypes(IEnumerable<Guid> typeIds)
        {
            _jsHandler?.ExecuteJavascript($"{_genMap}.clearItemsOfTypes", ConvertToJson(typeIds));
        }

        /// <summary>
        /// Clear all the map data (map objects, tiles)
        /// </summary>
        public void ClearMap()
        {
            _jsHandler?.ExecuteRawJavascript($"{_genMap}.clearMap()");
        }

        public void ClearSelection()
        {
            _jsHandler?.ExecuteRawJavascript($"{_genMap}.clearSelection()");
        }

        /// <summary>
        /// Set the center of the map and an optional zoom level
        /// </summary>
        public void CenterView(int? zoom = null, SetViewOptions options = null)
        {
            // The center is a JavaScript expression evaluated in the page, so it is passed as code
            // and not as JSON. A missing zoom is sent as the literal undefined, so options keep their
            // third-argument position.
            _jsHandler?.ExecuteJavascript(
                    $"{_genMap}.setView",
                    new List<object>
                    {
                        $"{_genMap}.toGreatMapProjection([0, 0])",
                        zoom.HasValue ? ConvertToJson(zoom) : "undefined",
                        ConvertToJson(options)
                    }
                );
        }

        /// <summary>
        /// Set the center of the view to be at the given latitude and longitude coordinates
        /// </summary>
        /// <param name="latitude">The latitude</param>
        /// <param name="longitude">The longitude</param>
        /// <param name="zoom">An optional zoom level</param>
        /// <param name="options">Options when moving and zooming</param>
        public void SetView(double latitude, double longitude, int? zoom = null, SetViewOptions options = null)
        {
            // A missing zoom is sent as the literal undefined, so options keep their
            // third-argument position. CenterView does the same.
            object zoomString = "undefined";

            if (zoom.HasValue)
            {
                zoomString = ConvertToJson(zoom);
            }

            _jsHandler?.ExecuteJavascript(
                    $"{_genMap}.setView",
                    new List<object>
                    {
                        FormattableString.Invariant($@"[{latitude}, {longitude}]"),
                        zoomString,
                        ConvertToJson(options)
                    }
                );
        }

        /// <summary>
        /// Set the center of the view to be at the given latitude and longitude coordinates
        /// </summary>
        /// <param name="zoom">An optional zoom level</param>
        /// <param name="geoCoordinate">a <see cref="Lantedor.Client.GeoCoordinate"/></param>
        /// <param name="options">Options when moving and zooming</param>
        public void SetView(GeoCoordinate geoCoordinate, int? zoom = null, SetViewOptions options = null)
        {
            SetView(geoCoordinate.Latitude, geoCoordinate.Longitude, zoom, options);
        }

        public void SetView(GeoCoordinate geoCoordinate, SetViewOptions options = null)
        {
            SetView(geoCoordinate.Latitude, geoCoordinate.Longitude, null, options);
        }

        /// <summary>
        /// Pan the map
        /// </summary>
        /// <param name="x">x coordinate</param>
        /// <param name="y">y coordinate</param>
        /// <param name="options">Options when moving and zooming</param>
        public void PanBy(double x, double y, ZoomPanOptions options = null)
        {
            // The offset is formatted with the invariant culture, just like in SetView.
            _jsHandler?.ExecuteJavascript(
                    $"{_genMap}.panBy",
                    new List<object>
                    {
                        FormattableString.Invariant($"[{x}, {y}]"),
                        ConvertToJson(options)
                    }
                );
        }

        /// <summary>
        /// Get the coordinate at the center of the view
        /// </summary>
        public Task<GeoCoordinate> GetCenter()
        {
            // The task only completes if the platform invokes the callback. When there is no JS
            // handler, the task never completes.
            var tcs = new TaskCompletionSource<GeoCoordinate>();

            void callback(string result)
            {
                // The result is null when the text is not in the "LatLng(lat, lng)" form.
                tcs.SetResult(JSBridgeHelper.GetCoordinateFromLatLng(result));
            }

            // toString() on the center yields the "LatLng(...)" text that GetCoordinateFromLatLng
            // parses.
            _jsHandler?.ExecuteRawJavascript($"{_genMap}.getCenter().toString()", callback);

            return tcs.Task;
        }

        /// <summary>
        /// Get the bounds of the view
        /// </summary>
        /// <returns>Bounds bridge object</returns>
        public Task<(GeoCoordinate, GeoCoordinate)> GetBounds()
        {
            var tcs = new TaskCompletionSource<(GeoCoordinate, GeoCoordinate)>();

            void callback(string result)
            {
                // The bounding-box string is in "west,south,east,north" order. Any other shape
                // gives (null, null).
                tcs.SetResult(JSBridgeHelper.GetBoundsFromBox(result));
            }

            _jsHandler?.ExecuteRawJavascript($"{_genMap}.getBounds().toBBoxString()", callback);

            return tcs.Task;
        }

        /// <summary>
        /// Set the view of the map using given bounds.
        /// </summary>
        /// <param name="bounds">Bounds bridge object</param>
        /// <param name="fitBoundsOptions">Optional options arguments</param>
        public void FitBounds(double[,] bounds, FitBoundsOptions fitBoundsOptions = null)
        {
            _jsHandler?.ExecuteJavascript($"{_genMap}.fitBounds",
                    new List<object>
                    {
                        ConvertToJson(bounds),
                        ConvertToJson(fitBoundsOptions)
                    }
                );
        }

        public void FitBounds(IBounds bounds, FitBoundsOptions fitBoundsOptions = null)
        {
            // Row 0 holds the south-west corner and row 1 the north-east corner, each as
            // [latitude, longitude].
            var posList = new double[,] {
                { bounds.Southwest.Latitude, bounds.Southwest.Longitude },
                { bounds.Northeast.Latitude, bounds.Northeast.Longitude }
            };
            FitBounds(posList, fitBoundsOptions);
        }

        /// <summary>
        /// Set the visibility of the map object type with the given type ids
        /// </summary>
        public void SetMapObjectTypesVisible(string id, bool visible)
        {
            _jsHandler?.ExecuteRawJavascript($"{_genMap}.setMapObjectTypesVisible({ConvertToJson(id)}, {CSBoolToJSBool(visible)})");
        }

        /// <summary>
        /// Set the visibility of the map object types with the given type ids
        /// </summary>
        public void SetMapObjectTypesVisible(Guid id, bool visible)
        {
            _jsHandler?.ExecuteRawJavascript($"{_genMap}.setMapObjectTypesVisible({ConvertToJson(id)}, {CSBoolToJSBool(visible)})");
        }

        /// <summary>
        /// Set the visibility of the map object types with the given type ids
        /// </summary>
        public void SetMapObjectTypesVisible(IEnumerable<string> ids, bool visible)
        {
            _jsHandler?.ExecuteRawJavascript($"{_genMap}.setMapObjectTypesVisible({ConvertToJson(ids)}, {CSBoolToJSBool(visible)})");
        }

        /// <summary>
        /// Set the visibility of the map object types with the given type ids
        /// </summary>
        public void SetMapObjectTypesVisible(IEnumerable<Guid> ids, bool visible)
        {
            _jsHandler?.ExecuteRawJavascript($"{_genMap}.setMapObjectTypesVisible({ConvertToJson(ids)}, {CSBoolToJSBool(visible)})");
        }

        public void LeafletHandleGeolocationResponse(Microsoft.Maui.Devices.Sensors.Location location)
        {
            // A null location is ignored, so the map keeps its last position.
            if (location == null) return;

            // This function is called when the geolocation service changed location
            // It will simulate a response through the leaflet map provider
            // This way leaflet will be able to update its geolocation circle accordingly.
            _jsHandler?.ExecuteRawJavascript(
                          FormattableString.Invariant($@"{_genMap}.leafletMap._handleGeolocationResponse({{
                coords: {{
                    latitude: {location.Latitude},
                    longitude: {location.Longitude},
                    accuracy: {location.Accuracy},
                    timestamp: {location.Timestamp.UtcTicks},
                    {(location.Course.HasValue ? FormattableString.Invariant($"heading: {location.Course}") : "")}
                }}
            }});"));
        }

        /// <summary>
        /// Initialize the map
        /// </summary>
        /// <param name="uiOptions">user interface options</param>
        public void LoadMap(MapOptions uiOptions)
        {
            // Assigns the page-wide GenMap variable. Every other call depends on it, so this must
            // run first. The event subscriptions follow right away.
            _jsHandler?.ExecuteRawJavascript($"{_genMap} = new GWM.Map('map', {ConvertToJson(uiOptions)})");
            SubscribeHandler();
        }

        /// <summary>
        /// Load a provider and returns a completion task object
        /// </summary>
        public Task LoadProviderAsync(MapProviderType providerInfoType, IMapProviderOptions providerOptions)
        {
            // Each load replaces the previous completion source. A pending earlier task then never
            // completes through this instance.
            _providerLoadedTaskCompletion = new TaskCompletionSource<bool>();

            // After the provider's promise resolves, the page calls the bridge to report it has
            // loaded. That call is expected to reach InvokeProviderLoaded.
            _jsHandler?.ExecuteRawJavascript($"{_genMap}.loadProviderAsync('{providerInfoType.ToText()}', {ConvertToJson(providerOptions)})", null, $"{_jsHandler?.Bridge.Prefix}invokeProviderLoaded();");

            return _providerLoadedTaskCompletion.Task;
        }

        /// <summary>
        /// Remove a map object with the given id
        /// </summary>
        public void RemoveItem(string id)
        {
            _jsHandler?.ExecuteJavascript($"{_genMap}.removeItem", ConvertToJson(id));
        }

        /// <summary>
        /// Remove map objects with the given ids
        /// </summary>
        public void RemoveItems(IEnumerable<string> ids)
        {
            _jsHandler?.ExecuteJavascript($"{_genMap}.removeItems", ConvertToJson(ids));
        }

        /// <summary>
        /// Remove a map object with the given id
        /// </summary>
        public void RemoveItem(Guid id)
        {
            _jsHandler?.ExecuteJavascript($"{_genMap}.removeItem", ConvertToJson(id));
        }

        /// <summary>
        /// Remove map objects with the given ids
        /// </summary>
        public void RemoveItems(IEnumerable<Guid> ids)
        {
            _jsHandler?.ExecuteJavascript($"{_genMap}.removeItems", ConvertToJson(ids));
        }

        /// <summary>
        /// Select the map object with the given id
        /// </summary>
        /// <param name="id">The map object id to be selected</param>
        /// <param name="emitMapObjectSelect">Whether or not to emit the event `mapobjectselect`</param>
        public void Select(string id, bool emitMapObjectSelect = true)
        {
            // The id is wrapped in double quotes without escaping.
            _jsHandler?.ExecuteJavascript($"{_genMap}.select", new List<object>() { $"\"{id}\"", CSBoolToJSBool(emitMapObjectSelect) });
        }

        public void Select(Guid id, bool emitMapObjectSelect = true)
        {
            _jsHandler?.ExecuteJavascript($"{_genMap}.select", new List<object>() { $"\"{id}\"", CSBoolToJSBool(emitMapObjectSelect) });
        }

        /// <summary>
        /// Enable geolocation
        /// </summary>
        public void SetGeolocationEnabled(bool enabled, int zoomLevel)
        {
            _jsHandler?.ExecuteJavascript($"{_genMap}.setGeolocationEnabled", new List<object>() { CSBoolToJSBool(enabled), ConvertToJson(zoomLevel) });
        }

        /// <summary>
        /// Set the geolocation marker visibility at that time
        /// </summary>
        public void SetGeolocationMarkerVisible(bool visible)
        {
            _jsHandler?.ExecuteJavascript($"{_genMap}.setGeolocationMarkerVisible", CSBoolToJSBool(visible));
        }

        /// <summary>
        /// Start tracking the user location
        /// </summary>
        public void SetGeolocationTrackingEnabled(bool watch, int zoomLevel)
        {
            _jsHandler?.ExecuteJavascript($"{_genMap}.setGeolocationTrackingEnabled", new List<object>() { CSBoolToJSBool(watch), ConvertToJson(zoomLevel) });
        }

        /// <summary>
        /// Set the js handler that will execute javascripts on the hybrid webview
        /// </summary>
        /// <param name="jsHandler">The js handler</param>
        public void SetJSHandler(IJSHandler jsHandler)
        {
            _jsHandler = jsHandler;
        }

        /// <summary>
        /// Change the visibility of the map object type with the given type name
        /// </summary>
        public void SetMapObjectTypeVisible(string type, bool visible)
        {
            // The type name is inserted between double quotes without escaping.
            _jsHandler?.ExecuteRawJavascript($"{_genMap}.setMapObjectTypeVisible(\"{type}\", {CSBoolToJSBool(visible)})");
        }

        /// <summary>
        /// Update the geolocation marker on the map
        /// </summary>
        public void UpdateGeolocationMarkerPosition(double latitude, double longitude, double? heading, bool panToIt = false)
        {
            // "undefined" stands for an unknown heading. Numbers use the invariant culture format.
            _jsHandler?.ExecuteRawJavascript(FormattableString.Invariant($"{_genMap}.updateGeolocationMarkerPosition({{lat: {latitude}, lng: {longitude}}}, {(heading.HasValue ? heading.Value.ToString(CultureInfo.InvariantCulture) : "undefined")}, {CSBoolToJSBool(panToIt)})"));
        }

        /// <summary>
        /// Update the geolocation marker on the map
        /// </summary>
        public void UpdateGeolocationMarkerPosition(GeoCoordinate coord, double? heading, bool panToIt = false)
        {
            UpdateGeolocationMarkerPosition(coord.Latitude, coord.Longitude, heading, panToIt);
        }

        /// <summary>
        /// Update a map object marker
        /// </summary>
        /// <param name="mapObjectData">map object data</param>
        public void UpdateMapObject(LeafletMapObjectMarkerDataBase mapObjectData)
        {
            _jsHandler?.ExecuteJavascript($"{_genMap}.updateMapObject", ConvertToJson(mapObjectData));
        }

        /// <summary>
        /// Update map objects markers
        /// </summary>
        /// <param name="mapObjectData">list of map objects data</param>
        public void UpdateMapObjects(IEnumerable<LeafletMapObjectMarkerDataBase> mapObjectData)
        {
            _jsHandler?.ExecuteJavascript($"{_genMap}.updateMapObjects", ConvertToJson(mapObjectData));
        }

        public void SetAttributionMargins(AttributionMargin margin)
        {
            _jsHandler?.ExecuteJavascript($"{_genMap}.setAttributionMargins", ConvertToJson(margin));
        }

        public void SetAttributionPosition(string position)
        {
            _jsHandler?.ExecuteJavascript($"{_genMap}.setAttributionPosition", ConvertToJson(position));
        }

        /// <summary>
        /// Set the zoom
        /// </summary>
        /// <param name="zoom">The zoom level</param>
        /// <param name="options">Zooming options</param>
        public void SetZoom(int zoom, ZoomPanOptions options = null)
        {
            _jsHandler?.ExecuteJavascript($"{_genMap}.setZoom", new List<object>() { ConvertToJson(zoom), ConvertToJson(options) });
        }

        /// <summary>
        /// Zoom In
        /// </summary>
        /// <param name="delta">The number of zoom levels to zoom the map by</param>
        /// <param name="options">Options</param>
        public void ZoomIn(int? delta = null, ZoomOptions options = null)
        {
            // A missing delta is sent as the literal undefined, so options keep their position.
            _jsHandler?.ExecuteJavascript($"{_genMap}.zoomIn", new List<object>() { delta.HasValue ? ConvertToJson(delta) : "undefined", ConvertToJson(options) });
        }

        /// <summary>
        /// Zoom Out
        /// </summary>
        public void ZoomOut()
        {
            _jsHandler?.ExecuteRawJavascript($"{_genMap}.zoomOut()");
        }

        public void UpdateCurrentProviderOptions(IMapProviderOptions providerOptions)
        {
            _jsHandler?.ExecuteJavascript($"{_genMap}.updateCurrentProviderOptions", ConvertToJson(providerOptions));
        }

        /// <summary>
        /// Invoke from the JS: a provider has been loaded
        /// </summary>
        public void InvokeProviderLoaded()
        {
            // SetResult throws if the current source has already completed, so a second call for
            // the same load throws.
            _providerLoadedTaskCompletion?.SetResult(true);
        }

        /// <summary>
        /// Uses camel-case names and leaves out null properties. Returns null, not "null", for a
        /// null argument, so callers drop the argument.
        /// </summary>
        public string ConvertToJson(object parameter)
        {
            string json = null;
            if (parameter is not null)
            {
                JsonSerializerSettings jsonSerializerSettings = new()
                {
                    ContractResolver = new CamelCasePropertyNamesContractResolver(),
                    NullValueHandling = NullValueHandling.Ignore
                };
                json = JsonConvert.SerializeObject(parameter, jsonSerializerSettings);
            }
            return json;
        }

        /// <summary>
        /// Add all the Javascript Event Handler
        /// </summary>
        private void SubscribeHandler()
        {
            if (_jsHandler is not null)
            {
                // Handlers are registered once per LoadMap. Calling LoadMap again registers them a
                // second time.
                _jsHandler.ExecuteJavascript($"{_genMap}.on",
                    new List<object>
                    {
                        "'mapobjectselect'",
                        CreateBridgeItemSelectedCallback()
                    });
                _jsHandler.ExecuteJavascript($"{_genMap}.on",
                    new List<object>
                    {
                        "'geolocationtrackingchange'",
                        CreateGeolocationTrackingChangedCallback()
                    });
                _jsHandler.ExecuteJavascript($"{_genMap}.on",
                    new List<object>
                    {
                        "'mapobjectshow'",
                        CreateMarkerAddedCallback()
                    });
                _jsHandler.ExecuteJavascript($"{_genMap}.on",
                    new List<object>
                    {
                        "'clusterclickmaxzoom'",
                        CreateClusterClickedCallback()
                    });
                // whenReady runs the loaded callback. It also fires if the map is already ready.
                _jsHandler.ExecuteJavascript($"{_genMap}.whenReady",
                    CreateLoadedCallback());
                // moveend, zoomend and resize all report the new bounds and zoom through one
                // callback.
                _jsHandler.ExecuteJavascript($"{_genMap}.on",
                    new List<object>
                    {
                        "'moveend'",
                        CreateAreaViewChangedCallback()
                    });
                _jsHandler.ExecuteJavascript($"{_genMap}.on",
                    new List<object>
                    {
                        "'zoomend'",
                        CreateAreaViewChangedCallback()
                    });
                _jsHandler.ExecuteJavascript($"{_genMap}.on",
                    new List<object>
                    {
                        "'resize'",
                        CreateAreaViewChangedCallback()
                    });
            }
        }

        /// <summary>
        /// Create the area view changed callback with the js bridge
        /// </summary>
        /// <returns>The callback</returns>
        private string CreateAreaViewChangedCallback()
        {
            // This callback refers to GenMap by name instead of through _genMap, so both must stay
            // the same.
            return CreateCallback("", $"invokeViewChangedCallback(GenMap.getBounds().toBBoxString(), GenMap.getZoom());");
        }

        /// <summary>
        /// Create the bridge item selected callback with the js bridge
        /// </summary>
        /// <returns>The callback</returns>
        private string CreateBridgeItemSelectedCallback()
        {
            return CreateCallback("event", "invokeMapObjectViewSelected(event.mapObjectView.id);");
        }

        /// <summary>
        /// Create the geolocation tracking changed callback with the js bridge
        /// </summary>
        /// <returns>The callback</returns>
        private string CreateGeolocationTrackingChangedCallback()
        {
            // The watch flag is sent as text, which the receiver is expected to parse with
            // GetBool.
            return CreateCallback("event", "invokeGeolocationTrackingChanged(event.watch.toString(), event.zoomLevel);");
        }

        /// <summary>
        /// Create the marker added callback with the js bridge
        /// </summary>
        /// <returns>The callback</returns>
        private string CreateMarkerAddedCallback()
        {
            return CreateCallback("event", "invokeMarkerAdded(event.mapObjectView.id);");
        }

        /// <summary>
        /// Create the ClusterClicked callback with the js bridge
        /// </summary>
        /// <returns>The callback</returns>
        private string CreateClusterClickedCallback()
        {
            // Marker ids arrive as a single comma-separated string.
            return CreateCallback("event", "invokeClusterClicked(event.markers.map(marker => marker.id).toString());");
        }

        /// <summary>
        /// Create the loaded callback with the js bridge
        /// </summary>
        /// <returns>The callback</returns>
        private string CreateLoadedCallback()
        {
            return CreateCallback("", "invokeLoaded();");
        }

        /// <summary>
        /// Create a callback with the js bridge
        /// </summary>
        /// <param name="parameterName">Parameter name</param>
        /// <param name="content">The content</param>
        /// <returns>A callback</returns>
        private string CreateCallback(string parameterName, string content)
        {
            // Builds an arrow function whose body calls the bridge, for example "(event) =>
            // {bridge.invokeMarkerAdded(event.mapObjectView.id);}" when the prefix is "bridge.".
            return $"({parameterName}) => {{{_jsHandler?.Bridge.Prefix}{content}}}";
        }

        private string CSBoolToJSBool(bool b)
        {
            // Gives "true" or "false", the JavaScript boolean literals.
            return b.ToString().ToLower();
        }

        #endregion Functions
    }
}
