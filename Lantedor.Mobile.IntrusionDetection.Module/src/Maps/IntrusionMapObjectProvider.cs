/*
 * Builds the map's intrusion pins: it reads the map entity through an entity monitor that is
 * created on the first query, keeps the linked area and device map objects, and downloads their
 * entities in one batch. Each object whose entity comes back with an allowed type becomes a map
 * object stamped with this provider's id. The synchronizer then follows the result so the pins
 * track live states. ClearAsync stops that following and resets the monitor, and disposal releases
 * both.
 */
using Lantedor.Mobile.Interface;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Mobile.IntrusionDetection.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Enumerations;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.Components.Maps;
using Microsoft.Extensions.Logging;

namespace Lantedor.Mobile.IntrusionDetection.Maps;

/// <summary>
/// Gives the intrusion areas and the intrusion panel inputs and outputs placed on a map, and keeps
/// the entities they show followed so that their pins follow the live states.
/// </summary>
internal sealed class IntrusionMapObjectProvider : MapObjectProviderBase
{
    /// <summary>
    /// Stamped as ProviderId on every object made here, which is how Provided recognises them.
    /// </summary>
    private static readonly Guid ComponentId = new("{2F7CE22F-988B-4F8A-9B34-0745CC337BA5}");

    private readonly IWorkspaceSecurityCenterClient _scClient;
    private readonly IIntrusionEntityDownloader _intrusionEntityDownloader;
    private readonly IIntrusionDetectionMapObjectViewSynchronizer _synchronizer;
    private readonly ILogger _logger;
    /// <summary>
    /// Created lazily by the first query and kept afterwards; ClearAsync resets it rather than
    /// dropping it.
    /// </summary>
    private IEntityCacheTask _cacheTask;

    public IntrusionMapObjectProvider(
        IWorkspaceSecurityCenterClient scClient,
        IAllowedEntityTypeService allowedEntityTypeService,
        IIntrusionEntityDownloader intrusionEntityDownloader,
        IIntrusionDetectionMapObjectViewSynchronizer synchronizer,
        ILogger<IntrusionMapObjectProvider> logger)
        : base(allowedEntityTypeService)
    {
        _scClient = scClient;
        _intrusionEntityDownloader = intrusionEntityDownloader;
        _synchronizer = synchronizer;
        _logger = logger;
    }

    /// <inheritdoc />
    public override Guid UniqueId => ComponentId;

    /// <inheritdoc />
    public override bool RequiresGeoReference => false;

    /// <inheritdoc />
    protected override ISet<string> SupportedEntityTypes => new HashSet<string> { "IntrusionAreas", "Devices" };

    /// <summary>
    /// Gets whether an entity map object was made by this provider.
    /// </summary>
    public static bool Provided(IEntityMapObject mapObject) => mapObject?.ProviderId == ComponentId;

    /// <summary>
    /// Areas and devices of the map whose entity is an intrusion area, input or output; other
    /// devices are left to the other providers.
    /// </summary>
    protected override async Task<IList<IMapObject>> PerformQueryAsync(MapContext context, CancellationToken token = default)
    {
        var result = new List<IMapObject>();
        // ??= builds the monitor only once, so later queries reuse the same cache.
        _cacheTask ??= _scClient.BuildEntityMonitor();

        // A missing map or a cancelled token gives an empty list, not an exception.
        var map = await _cacheTask.GetEntityAsync<IMobileMapEntity>(context.MapId, true);
        if (map is null || token.IsCancellationRequested)
        {
            return result;
        }

        // Objects without a link, or of any other type such as a camera, are dropped here.
        var mapObjects = (await map.GetMapObjectsAsync(true))
            .Where(mapObject => mapObject.Link.HasValue && (mapObject.Type == EntityTypeId.IntrusionArea || mapObject.Type == EntityTypeId.Device))
            .ToList();
        if (mapObjects.Count == 0 || token.IsCancellationRequested)
        {
            return result;
        }

        // The download keeps only intrusion entities, wrapped with their states.
        var entities = new Dictionary<Guid, IEntity>();
        // Distinct lets several pins of one entity share a single download; the indexer overwrites
        // a repeated id instead of throwing.
        foreach (var entity in await _intrusionEntityDownloader.GetEntitiesAsync(mapObjects.Select(mapObject => mapObject.Link.Value).Distinct()))
        {
            entities[entity.Id] = entity;
        }

        var allowedEntityTypes = AllowedEntityTypes;
        foreach (var mapObject in mapObjects)
        {
            // Skipped when the download did not return the entity or its type is not allowed.
            if (!entities.TryGetValue(mapObject.Link.Value, out var entity) || !allowedEntityTypes.Contains(entity.EntityType))
            {
                continue;
            }

            // Two pins linked to the same entity give two map objects with the same entity id.
            EntityMapObject intrusionMapObject = entity is IDeviceEntity
                ? new DeviceMapObject(UniqueId, mapObject, entity.Id)
                : new EntityMapObject(UniqueId, mapObject, entity.Id);
            intrusionMapObject.SetEntity(entity);
            result.Add(intrusionMapObject);
        }

        // A tracking failure is only logged, so the pins are still returned, just without live
        // updates.
        try
        {
            await _synchronizer.KeepTrackOfAsync(result);
        }
        catch (Exception exception)
        {
            _logger.LogError(exception, "The states of the intrusion map objects could not be followed");
        }

        return result;
    }

    /// <inheritdoc />
    public override async Task ClearAsync()
    {
        await _synchronizer.StopKeepingTrackOfAllAsync();
        // Null when no query has run yet, so there is nothing to reset.
        if (_cacheTask is not null)
        {
            await _cacheTask.ResetAsync();
        }
    }

    /// <inheritdoc />
    protected override void Dispose(bool isDisposing)
    {
        if (isDisposing)
        {
            _cacheTask?.Dispose();
            _synchronizer.Dispose();
        }

        base.Dispose(isDisposing);
    }
}
