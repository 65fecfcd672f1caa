using Lantedor.Mobile.Interfaces.Maps;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// A map object that stands for a Security Center entity; the entity is fetched on demand.
/// </summary>
public interface IEntityMapObject : ISourceMapObject
{
    /// <summary>Raised once the entity was fetched.</summary>
    event EventHandler Prefetched;

    /// <summary>Gets the identifier of the entity.</summary>
    Guid EntityId { get; }

    /// <summary>Gets the entity, or null until fetched.</summary>
    IEntity Entity { get; }

    /// <summary>Gets the name shown for the object before its entity is fetched.</summary>
    string Name { get; }

    /// <summary>Gets whether the entity was fetched.</summary>
    bool IsPrefetched { get; }

    /// <summary>Fetches the entity through the map service.</summary>
    Task PrefetchEntityAsync(IMapService mapService);

    /// <summary>Sets the entity the object stands for.</summary>
    void SetEntity(IEntity entity);
}
