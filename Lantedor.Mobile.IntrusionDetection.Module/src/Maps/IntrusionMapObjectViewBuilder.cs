using Lantedor.Mobile.IntrusionDetection.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Mobile.IntrusionDetection.Maps;

/// <summary>
/// Makes the views of the intrusion map objects: areas tinted by their alarm or arming state,
/// inputs with their type icon, state tint, bypass mark and alarm halo, outputs tinted by their
/// state. Other map objects are left to the other builders.
/// </summary>
internal sealed class IntrusionMapObjectViewBuilder : IMapObjectViewBuilder
{
    private static readonly Guid ComponentId = new("{C7B6C23A-8348-43C2-A83E-FA4EF7479C6B}");

    private readonly IMapService _mapService;
    private readonly IIntrusionEntityDownloader _intrusionEntityDownloader;
    private readonly IIntrusionEntityMapObjectView.Factory _viewFactory;

    public IntrusionMapObjectViewBuilder(IMapService mapService, IIntrusionEntityDownloader intrusionEntityDownloader, IIntrusionEntityMapObjectViewUpdater viewUpdater)
    {
        _mapService = mapService;
        _intrusionEntityDownloader = intrusionEntityDownloader;
        _viewFactory = new IIntrusionEntityMapObjectView.Factory(viewUpdater);
    }

    /// <inheritdoc />
    public Guid UniqueId => ComponentId;

    /// <inheritdoc />
    public int Priority => 50;

    /// <inheritdoc />
    public async Task<IList<IMapObjectView>> CreateViewsAsync(IEnumerable<IMapObject> mapObjects)
    {
        var views = new List<IMapObjectView>();
        var intrusionMapObjects = mapObjects.OfType<IEntityMapObject>().Where(IntrusionMapObjectProvider.Provided).ToList();
        if (intrusionMapObjects.Count == 0)
        {
            return views;
        }

        // The states are read again, so each view starts from the state the entity has now.
        var entities = new Dictionary<Guid, IEntity>();
        foreach (var entity in await _intrusionEntityDownloader.GetEntitiesAsync(intrusionMapObjects.Select(mapObject => mapObject.EntityId).Distinct()))
        {
            entities[entity.Id] = entity;
        }

        foreach (var mapObject in intrusionMapObjects)
        {
            if (entities.TryGetValue(mapObject.EntityId, out var entity))
            {
                views.Add(_viewFactory.CreateViewFor(_mapService, mapObject, entity));
            }
        }

        return views;
    }

    public void Dispose()
    {
    }
}
