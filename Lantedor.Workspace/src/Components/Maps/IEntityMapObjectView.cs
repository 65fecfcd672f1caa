namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// The view of a map object that stands for an entity.
/// </summary>
public interface IEntityMapObjectView : IMapObjectView
{
    /// <summary>Gets the identifier of the entity.</summary>
    Guid EntityId { get; }

    /// <summary>Fetches the entity of the map object.</summary>
    Task PrefetchEntity();
}
