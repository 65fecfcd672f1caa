using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Mobile.Interfaces.Services;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// Base of the map object providers: it gives objects only for the entity types that the user may
/// see and that the map's filter keeps, and only on the maps the provider works on.
/// </summary>
public abstract class MapObjectProviderBase : IMapObjectProvider
{
    private readonly IAllowedEntityTypeService _allowedEntityTypeService;
    private ISet<string> _filter;

    protected MapObjectProviderBase(IAllowedEntityTypeService allowedEntityTypeService)
    {
        _allowedEntityTypeService = allowedEntityTypeService;
    }

    /// <inheritdoc />
    public event EventHandler<InvalidatedEventArgs> Invalidated;

    /// <inheritdoc />
    public abstract Guid UniqueId { get; }

    /// <inheritdoc />
    public virtual int Priority => 0;

    /// <inheritdoc />
    public abstract bool RequiresGeoReference { get; }

    /// <summary>Gets the entity type names the provider gives.</summary>
    protected abstract ISet<string> SupportedEntityTypes { get; }

    /// <summary>
    /// Gets the entity type names given now: those the user may see, kept by the map's filter.
    /// </summary>
    protected ISet<string> AllowedEntityTypes
    {
        get
        {
            var allowed = new HashSet<string>(GetSupportedEntityTypes());
            var filter = _filter;
            if (filter is not null)
                allowed.IntersectWith(filter);

            return allowed;
        }
    }

    /// <inheritdoc />
    public IEnumerable<string> GetSupportedEntityTypes()
    {
        var supported = SupportedEntityTypes ?? new HashSet<string>();
        return _allowedEntityTypeService?.RetrieveFrom(supported) ?? supported;
    }

    /// <inheritdoc />
    public void UpdateAllowedEntityType(ISet<string> entityTypes) => _filter = entityTypes is null ? null : new HashSet<string>(entityTypes);

    /// <inheritdoc />
    public virtual bool IsSupported(IMapContext context)
    {
        if (context is not null && RequiresGeoReference && !context.IsGeoReferenced)
            return false;

        return AllowedEntityTypes.Count > 0;
    }

    /// <inheritdoc />
    public Task<IList<IMapObject>> QueryAsync(MapContext context, CancellationToken token = default)
        => IsSupported(context) ? PerformQueryAsync(context, token) : Task.FromResult<IList<IMapObject>>(new List<IMapObject>());

    /// <inheritdoc />
    public Task<IEnumerable<MapObjectMapSearcherResult>> SearchAsync(MapSearcherContext context, CancellationToken token = default)
        => IsSupported(context) ? PerformSearchAsync(context, token) : Task.FromResult(Enumerable.Empty<MapObjectMapSearcherResult>());

    /// <inheritdoc />
    public virtual Task ClearAsync() => Task.CompletedTask;

    /// <summary>Gets the map objects of the map.</summary>
    protected abstract Task<IList<IMapObject>> PerformQueryAsync(MapContext context, CancellationToken token = default);

    /// <summary>Finds the map objects matching a search; by default the provider finds none.</summary>
    protected virtual Task<IEnumerable<MapObjectMapSearcherResult>> PerformSearchAsync(MapSearcherContext context, CancellationToken token = default)
        => Task.FromResult(Enumerable.Empty<MapObjectMapSearcherResult>());

    /// <summary>Tells the map that objects of the provider changed.</summary>
    protected void FireInvalidate(InvalidatedEventArgs args) => Invalidated?.Invoke(this, args);

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    protected virtual void Dispose(bool isDisposing)
    {
        if (isDisposing)
            Invalidated = null;
    }
}
