using Lantedor.Client;
using Lantedor.Mobile.Core.Data;
using Lantedor.Mobile.Core.Services;
using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// The map of the app: what it shows, where it looks and what is selected.
/// </summary>
public interface IMapService
{
    /// <summary>Raised when an entity not on the map is asked to be selected.</summary>
    event EventHandler<Guid> SelectionTargetRequested;

    /// <summary>Raised when another map object was selected (or the selection was cleared).</summary>
    event EventHandler<IMapObject> SelectedLocatableObjectChanged;

    /// <summary>Raised when the selected map object was selected again.</summary>
    event EventHandler<IMapObject> SelectedLocatableObjectDidNotChange;

    /// <summary>Raised when map objects are asked to be shown together.</summary>
    event EventHandler<List<IMapObject>> ExposeItemsRequested;

    /// <summary>Raised when the map control is loaded.</summary>
    event EventHandler MapControlLoaded;

    /// <summary>Gets or sets the map shown and its area.</summary>
    IMapContext CurrentContext { get; set; }

    /// <summary>Gets or sets the context to come back to after a preview.</summary>
    IMapContext SavedContext { get; set; }

    /// <summary>Gets whether a map was shown.</summary>
    bool IsLoaded { get; }

    /// <summary>Gets whether street view can be shown on the device.</summary>
    bool SupportsStreetView { get; }

    /// <summary>Gets the selected map object.</summary>
    IMapObject SelectedLocatableObject { get; }

    /// <summary>Gets or sets the area shown for the last search result tapped.</summary>
    IBounds LastSearchResultTappedBounds { get; set; }

    Task<IBounds> GetMapDefaultViewAsync(Guid mapId);

    IEnumerable<string> GetSupportedMapObjectFromProviders();

    Task<Guid> GetAreaIdForCurrentMapAsync(CancellationToken cancellationToken = default);

    Task<Guid> GetCurrentMapParentAreaIdAsync();

    Task<IMapEntity> GetLastOrDefaultMapAsync(CancellationToken cancellationToken = default);

    /// <summary>
    /// Filters the map objects on the map control (of one provider, or all when null).
    /// </summary>
    Task<IEnumerable<IMapObject>> QueryCacheAsync(Func<IMapObject, bool> predicate,
                                                  Guid? providerId = null,
                                                  GeoCoordinate location = null,
                                                  int maxResults = int.MaxValue,
                                                  bool shouldPrefetchEntities = false,
                                                  CancellationToken cancellationToken = default);

    Task<Guid> GetMapIdAsync(CancellationToken cancellationToken = default);

    bool IsMapObjectTypeSupported(Guid mapObjectType);

    IBounds GetViewArea();

    /// <summary>Opens the map on an area.</summary>
    Task GoToAsync(IBounds viewArea, bool observeViewChanges = true);

    Task<T> PrefetchEntityAsync<T>(Guid entityId, params string[] fields)
        where T : class, IEntity;

    /// <summary>Gets the glyph and tint of the pins of a map object type.</summary>
    BufferedImage GetIcon(Guid type, out Color tintColor);

    /// <summary>Asks the map object providers for the objects of the map.</summary>
    Task<List<IMapObject>> QueryMapObjectsAsync(MapContext context, CancellationToken cancellationToken = default);

    Task SelectAsync(IMapObject mapObject);

    Task<bool> SelectAsync(object source);

    Task<bool> SelectAsync(GeoCoordinate location, Guid type);

    void ExposeItems(List<IMapObject> mapObjects);

    void SetSearchPin(SearchPinInfo pin);

    SearchPinInfo GetLastSearchPin();

    void ClearSearchPin();

    void SetViewArea(IBounds viewArea);

    Task SetViewAreaAsync(IBounds viewArea);

    Task ShowStreetView(INavigationService navigationService, GeoCoordinate location);

    /// <summary>Makes the views of map objects through the map object view builders.</summary>
    Task<IList<IMapObjectView>> CreateViews(IList<IMapObject> mapObjects);

    IEnumerable<IMapObject> FilterMapObjectsInBounds(IEnumerable<IMapObject> mapObjects, IBounds bounds, int maxItem);

    IMapEngineImplementation GetMapEngineForProvider(Guid providerId);

    /// <summary>Centres the map on an object without changing the selection.</summary>
    void CenterMapObjectFromWidget(IMapObject mapObject);
}
