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
    /// <summary>
    /// Managed facade over the map script: events raised from script callbacks and commands sent as
    /// script calls.
    /// </summary>
    public interface ILeafletMapJSHandler
    {
        public EventHandler<Guid> MapObjectViewSelected { get; set; }

        /// <summary>
        /// The zoom level reported with a tracking change is an integer, unlike the double the
        /// bridge receives.
        /// </summary>
        public EventHandler<(bool enabled, int zoomLevel)> GeolocationTrackingChanged { get; set; }

        public EventHandler<Guid> MarkerAdded { get; set; }

        /// <summary>
        /// The view is reported as a center and one corner plus the integer zoom.
        /// </summary>
        public EventHandler<(GeoCoordinate center, GeoCoordinate corner, int zoom)> ViewChanged { get; set; }

        public EventHandler Loaded { get; set; }

        public EventHandler<IList<Guid>> ClusterClicked { get; set; }

        void SetGeolocationEnabled(bool enabled, int zoomLevel);
        void UpdateGeolocationMarkerPosition(double latitude, double longitude, double? heading, bool panToIt = false);
        void UpdateGeolocationMarkerPosition(GeoCoordinate coord, double? heading, bool panToIt = false);
        Task<GeoCoordinate> GetCenter();
        Task<(GeoCoordinate corner1, GeoCoordinate corner2)> GetBounds();
        void SetGeolocationTrackingEnabled(bool enabled, int zoomLevel);
        void SetGeolocationMarkerVisible(bool visible);
        /// <summary>
        /// A script handler must be set before any command is sent, because every command is run
        /// through it.
        /// </summary>
        void SetJSHandler(IJSHandler jsHandler);

        /// <summary>
        /// Pass false to emitMapObjectSelect to highlight an object without raising
        /// MapObjectViewSelected back to listeners.
        /// </summary>
        void Select(string id, bool emitMapObjectSelect = true);

        void Select(Guid id, bool emitMapObjectSelect = true);

        /// <summary>
        /// Icons already registered are skipped, so repeated calls for the same views do not add
        /// them again.
        /// </summary>
        void AddMapObjectViewIconsIfNotExist(IEnumerable<IMapObjectView> views);

        void AddMapObjectTypes(MapObjectType mapObjectType);

        void AddMapObjectTypes(IEnumerable<MapObjectType> mapObjectTypes);

        void AddMapObjectsToMap(IEnumerable<LeafletMapObjectMarkerDataBase> mapObjectDatas);

        /// <summary>
        /// Objects whose id already exists are updated and new ones are added.
        /// </summary>
        void AddOrUpdateMapObjects(LeafletMapObjectMarkerDataBase mapObject);

        void AddOrUpdateMapObjects(IEnumerable<LeafletMapObjectMarkerDataBase> mapObjectDatas);

        void AddMapObjectToMap(LeafletMapObjectMarkerDataBase mapObjectData);

        void CenterMapObject(string id);

        void CenterMapObject(Guid id);

        void ClearMap();

        void ClearSelection();

        void UpdateMapObjects(IEnumerable<LeafletMapObjectMarkerDataBase> mapObjectDatas);

        void UpdateMapObject(LeafletMapObjectMarkerDataBase mapObjectData);

        void SetAttributionMargins(AttributionMargin margin);

        void SetAttributionPosition(string position);

        void SetMapObjectTypeVisible(string type, bool visible);

        void RemoveItems(IEnumerable<string> ids);
        void RemoveItem(string id);
        void RemoveItems(IEnumerable<Guid> ids);
        void RemoveItem(Guid id);
        /// <summary>
        /// Pass false to clearPins to keep pins while removing the other items.
        /// </summary>
        void ClearAllItems(bool clearPins = true);

        void ClearItemsOfTypes(Guid typeId);

        void ClearItemsOfTypes(IEnumerable<string> typeIds);

        void ClearItemsOfTypes(IEnumerable<Guid> typeIds);

        /// <summary>
        /// The map must be loaded before a provider is loaded or objects are added.
        /// </summary>
        void LoadMap(MapOptions uiOptions);

        void LeafletHandleGeolocationResponse(Location location);

        Task LoadProviderAsync(MapProviderType providerInfoType, IMapProviderOptions providerOptions);

        /// <summary>
        /// A null zoom keeps the current zoom level.
        /// </summary>
        void CenterView(int? zoom = null, SetViewOptions options = null);
        void SetView(double latitude, double longitude, int? zoom = null, SetViewOptions options = null);
        void SetView(GeoCoordinate center, int? zoom = null, SetViewOptions options = null);
        void SetView(GeoCoordinate center, SetViewOptions options = null);

        void PanBy(double x, double y, ZoomPanOptions options = null);

        /// <summary>
        /// Bounds are given as a two-dimensional array of corner coordinates, the same shape
        /// GetBounds on the provider returns.
        /// </summary>
        void FitBounds(double[,] bounds, FitBoundsOptions fitBoundsOptions = null);
        void FitBounds(IBounds bounds, FitBoundsOptions fitBoundsOptions = null);

        void SetMapObjectTypesVisible(Guid id, bool visible);
        void SetMapObjectTypesVisible(string id, bool visible);
        void SetMapObjectTypesVisible(IEnumerable<string> ids, bool visible);
        void SetMapObjectTypesVisible(IEnumerable<Guid> ids, bool visible);

        void SetZoom(int zoom, ZoomPanOptions options = null);

        /// <summary>
        /// A null delta lets the script use its default zoom step.
        /// </summary>
        void ZoomIn(int? delta = null, ZoomOptions options = null);

        void ZoomOut();

        void AddMapObjectIcon(string key, string data);

        void InvokeProviderLoaded();

        /// <summary>
        /// Serializes a parameter the same way script arguments are serialized, so values match
        /// what the page parses.
        /// </summary>
        string ConvertToJson(Object parameter);
    }
}
