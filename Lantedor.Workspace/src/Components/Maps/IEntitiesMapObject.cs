using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.Components.Maps;

/// <summary>
/// A map object that stands for several entities (e.g. a phone and the user logged on it); all of
/// them are fetched together with the map object.
/// </summary>
public interface IEntitiesMapObject : IEntityMapObject
{
    /// <summary>Gets the identifiers of the entities.</summary>
    IList<Guid> EntitiesIds { get; }

    /// <summary>Gets the fetched entities.</summary>
    IList<IEntity> Entities { get; }
}
