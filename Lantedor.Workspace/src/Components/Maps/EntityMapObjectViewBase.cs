using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// Base of the views of map objects that stand for an entity: the pin starts with the icon and tint
/// the map service gives the entity type, and takes the entity's name once the entity is fetched.
/// </summary>
/// <typeparam name="T">The kind of entity map object drawn.</typeparam>
public abstract class EntityMapObjectViewBase<T> : MapObjectViewBase<T>, IEntityMapObjectView
    where T : class, IEntityMapObject
{
    protected EntityMapObjectViewBase(IMapService mapService, T entityMapObject)
        : base(entityMapObject)
    {
        MapService = mapService;

        if (entityMapObject is null)
            return;

        if (mapService is not null)
        {
            Icon = mapService.GetIcon(entityMapObject.Type, out var tintColor);
            TintColor = tintColor;
        }

        Name = NameOf(entityMapObject.Entity) ?? entityMapObject.Name;
        entityMapObject.Prefetched += OnMapObjectPrefetched;
    }

    /// <summary>Gets the map service the entity is fetched through.</summary>
    protected IMapService MapService { get; }

    /// <summary>Gets the entity, or null until fetched.</summary>
    public IEntity Entity => MapObject?.Entity;

    /// <inheritdoc />
    public Guid EntityId => MapObject?.EntityId ?? Guid.Empty;

    /// <inheritdoc />
    public Task PrefetchEntity() => MapObject?.PrefetchEntityAsync(MapService) ?? Task.CompletedTask;

    /// <summary>
    /// Called once the entity of the map object was fetched; shows the entity's name.
    /// </summary>
    protected virtual void OnEntityMapObjectPrefetched()
    {
        if (NameOf(Entity) is { } name)
        {
            Name = name;
        }

        RaiseUpdatedEvent();
    }

    /// <summary>
    /// Gets the name of an entity, or null when the entity or its name was not fetched.
    /// </summary>
    protected static string NameOf(IEntity entity)
    {
        try
        {
            return entity?.Name;
        }
        catch (FieldMissingException)
        {
            return null;
        }
    }

    private void OnMapObjectPrefetched(object sender, EventArgs e) => OnEntityMapObjectPrefetched();
}
