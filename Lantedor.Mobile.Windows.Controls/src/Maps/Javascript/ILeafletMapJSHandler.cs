using Lantedor.Client;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.MapProviders;
using Lantedor.Mobile.Windows.Controls.Maps.Javascript.Options;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.Windows.Controls.Maps.Javascript
{
    /// <summary>
    /// An interface to execute javascript on a leaflet map inside a webview
    /// </summary>
    public partial interface ILeafletMapJSHandler
    {
        #region Events

        #region CSharp=>JS Subscription

        /// <summary>
        /// This event occurs when the a map object is selected
        /// </summary>
        public EventHandler<Guid> MapObjectViewSelected { get; set; }

        /// <summary>
        /// Raised when the map reports a change in location tracking, with the watch flag and zoom
        /// level.
        /// </summary>
        public EventHandler<(bool, int)> GeolocationTrackingChanged { get; set; }

        /// <summary>
        /// This event occurs when the a map object has been added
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

        #endregion CSharp=>JS Subscription

        #endregion Events

        #region Functions

        /// <summary>
        /// Adds a new icon to be used for the markers
        /// </summary>
        /// <param name="key">Icon key</param>
        /// <param name="data">Base 64 icon data</param>
        void AddMapObjectIcon(string key, string data);

        /// <summary>
        /// Create the map object icons if they don't already exist
        /// </summary>
        void AddMapObjectViewIconsIfNotExist(IEnumerable<IMapObjectView> views);
        /// <summary>
        /// Add a map object type to the map
        /// </summary>
        public void AddMapObjectTypes(MapObjectType mapObjectType);

        /// <summary>
        /// Add map object types to the map
        /// </summary>
        /// <param name="mapObjectTypes">list of map object types</param>
        public void AddMapObjectTypes(IEnumerable<MapObjectType> mapObjectTypes);

        /// <summary>
        /// Add a map object marker to the map
        /// </summary>
        public void AddMapObjectToMap(LeafletMapObjectMarkerDataBase mapObjectData);

        /// <summary>
        /// Add map object markers to the map
        /// </summary>
        /// <param name="mapObjectData">list of leaflet map object data</param>
        public void AddMapObjectsToMap(IEnumerable<LeafletMapObjectMarkerDataBase> mapObjectData);

        /// <summary>
        /// Add or update a map object marker to the map
        /// </summary>
        public void AddOrUpdateMapObjects(LeafletMapObjectMarkerDataBase mapObjectData);

        /// <summary>
        /// Add or update map object markers to the map
        /// </summary>
        /// <param name="mapObjectData">list of leaflet map object data</param>
        public void AddOrUpdateMapObjects(IEnumerable<LeafletMapObjectMarkerDataBase> mapObjectData);

        /// <summary>
        /// Make the map object with the given id be the center of the map
        /// </summary>
        public void CenterMapObject(string id);

        /// <summary>
        /// Make the map object with the given id be the center of the map
        /// </summary>
        public void CenterMapObject(Guid id);

        /// <summary>
        /// Clear all the map objects
        /// </summary>
        /// <param name="clearPins">if pins should be cleared to</param>
        public void ClearAllItems(bool clearPins = true);

        /// <summary>
        /// Clear the map objects belonging to the given type id
        /// </summary>
        public void ClearItemsOfTypes(Guid typeId);

        /// <summary>
        /// Clear the map objects belonging to a collection of type ids
        /// </summary>
        /// <param name="typeIds">list of type id in guid string format</param>
        public void ClearItemsOfTypes(IEnumerable<string> typeIds);

        /// <summary>
        /// Clear the map objects belonging to a collection of type ids
        /// </summary>
        /// <param name="typeIds">list of type ids to clear</param>
        public void ClearItemsOfTypes(IEnumerable<Guid> typeIds);

        /// <summary>
        /// Clear all the map data (map objects, tiles)
        /// </summary>
        public void ClearMap();

        /// <summary>
        /// Clear the selection of the map
        /// </summary>
        public void ClearSelection();

        /// <summary>
        /// Set the center of the map and an optional zoom level
        /// </summary>
        public void CenterView(int? zoom = null, SetViewOptions options = null);

        /// <summary>
        /// Set the center of the map
        /// </summary>
        /// <param name="latitude">The latitude</param>
        /// <param name="longitude">The longitude</param>
        /// <param name="zoom">An optional zoom level</param>
        /// <param name="options">Options when moving and zooming</param>
        public void SetView(double latitude, double longitude, int? zoom = null, SetViewOptions options = null);

        /// <summary>
        /// Pan the map
        /// </summary>
        /// <param name="x">x coordinate</param>
        /// <param name="y">y coordinate</param>
        /// <param name="options">Options when moving and zooming</param>
        public void PanBy(double x, double y, ZoomPanOptions options = null);

        /// <summary>
        /// Get the coordinate at the center of the view
        /// </summary>
        public Task<GeoCoordinate> GetCenter();

        /// <summary>
        /// Get the bounds of the view
        /// </summary>
        /// <returns>Bounds bridge object</returns>
        public Task<(GeoCoordinate, GeoCoordinate)> GetBounds();

        /// <summary>
        /// Set the view of the map using given bounds.
        /// </summary>
        /// <param name="bounds">Bounds bridge object</param>
        /// <param name="fitBoundsOptions">Optional options arguments</param>
        public void FitBounds(double[,] bounds, FitBoundsOptions fitBoundsOptions = null);
        /// <summary>
        /// Sends south-west and north-east corners as [latitude, longitude] pairs.
        /// </summary>
        public void FitBounds(IBounds bounds, FitBoundsOptions fitBoundsOptions = null);

        /// <summary>
        /// Set the visibility of the map object type with the given type ids
        /// </summary>
        public void SetMapObjectTypesVisible(string id, bool visible);

        /// <summary>
        /// Set the visibility of the map object types with the given type ids
        /// </summary>
        public void SetMapObjectTypesVisible(Guid id, bool visible);

        /// <summary>
        /// Set the visibility of the map object types with the given type ids
        /// </summary>
        public void SetMapObjectTypesVisible(IEnumerable<string> ids, bool visible);

        /// <summary>
        /// Set the visibility of the map object types with the given type ids
        /// </summary>
        public void SetMapObjectTypesVisible(IEnumerable<Guid> ids, bool visible);

        /// <summary>
        /// Invoke this when the geolocation service discovers a new location
        /// </summary>
        /// <param name="location"></param>
        public void LeafletHandleGeolocationResponse(Microsoft.Maui.Devices.Sensors.Location location);

        /// <summary>
        /// Initialize the map
        /// </summary>
        /// <param name="uiOptions">user interface options</param>
        public void LoadMap(MapOptions uiOptions);

        /// <summary>
        /// Load a provider and returns a completion task object
        /// </summary>
        public Task LoadProviderAsync(MapProviderType providerInfoType, IMapProviderOptions providerOptions);

        /// <summary>
        /// Remove a map object with the given id
        /// </summary>
        public void RemoveItem(string id);

        /// <summary>
        /// Remove map objects with the given ids
        /// </summary>
        public void RemoveItems(IEnumerable<string> ids);

        /// <summary>
        /// Remove a map object with the given id
        /// </summary>
        public void RemoveItem(Guid id);

        /// <summary>
        /// Remove map objects with the given ids
        /// </summary>
        public void RemoveItems(IEnumerable<Guid> ids);

        /// <summary>
        /// Select the map object with the given id
        /// </summary>
        /// <param name="id">The map object id to be selected</param>
        /// <param name="emitMapObjectSelect">Whether or not to emit the event `mapobjectselect`</param>
        public void Select(string id, bool emitMapObjectSelect = true);

        /// <summary>
        /// Select the map object with the given id
        /// </summary>
        /// <param name="id">The map object id to be selected</param>
        /// <param name="emitMapObjectSelect">Whether or not to emit the event `mapobjectselect`</param>
        public void Select(Guid id, bool emitMapObjectSelect = true);

        /// <summary>
        /// Enable geolocation
        /// </summary>
        public void SetGeolocationEnabled(bool enabled, int zoomLevel);

        /// <summary>
        /// Update the geolocation marker visibility
        /// </summary>
        public void SetGeolocationMarkerVisible(bool visible);

        /// <summary>
        /// Start tracking the user location
        /// </summary>
        public void SetGeolocationTrackingEnabled(bool watch, int zoomLevel);

        /// <summary>
        /// Set the js handler that will execute javascripts on the hybrid webview
        /// </summary>
        /// <param name="jsHandler">The js handler</param>
        public void SetJSHandler(IJSHandler jsHandler);

        /// <summary>
        /// Change the visibility of the map object type with the given type name
        /// </summary>
        public void SetMapObjectTypeVisible(string type, bool visible);

        /// <summary>
        /// Update the geolocation marker on the map
        /// </summary>
        public void UpdateGeolocationMarkerPosition(double latitude, double longitude, double? heading, bool panToIt = false);

        /// <summary>
        /// Update the geolocation marker on the map
        /// </summary>
        public void UpdateGeolocationMarkerPosition(GeoCoordinate coord, double? heading, bool panToIt = false);

        /// <summary>
        /// Update a map object marker
        /// </summary>
        /// <param name="mapObjectData">map object data</param>
        public void UpdateMapObject(LeafletMapObjectMarkerDataBase mapObjectData);

        /// <summary>
        /// Update map objects markers
        /// </summary>
        /// <param name="mapObjectData">list of map objects data</param>
        public void UpdateMapObjects(IEnumerable<LeafletMapObjectMarkerDataBase> mapObjectData);

        /// <summary>
        /// Set the attribution (text at the bottom of the map) margins
        /// </summary>
        void SetAttributionMargins(AttributionMargin margin);

        /// <summary>
        /// Set the attribution (text at the bottom of the map) position
        /// </summary>
        void SetAttributionPosition(string position);

        /// <summary>
        /// Set the zoom
        /// </summary>
        /// <param name="zoom">The zoom level</param>
        /// <param name="options">Zooming options</param>
        void SetZoom(int zoom, ZoomPanOptions options = null);

        /// <summary>
        /// Zoom In
        /// </summary>
        /// <param name="delta">Delta argument</param>
        /// <param name="options">Options</param>
        void ZoomIn(int? delta = null, ZoomOptions options = null);

        /// <summary>
        /// Zoom Out
        /// </summary>
        void ZoomOut();

        /// <summary>
        /// Update the current provider options
        /// </summary>
        void UpdateCurrentProviderOptions(IMapProviderOptions providerOptions);

        /// <summary>
        /// Invoke from the JS: a provider has been loaded
        /// </summary>
        public void InvokeProviderLoaded();

        /// <summary>
        /// Returns null for null input so that the argument is dropped from the call.
        /// </summary>
        public string ConvertToJson(object parameter);

        #endregion Functions
    }
}
