using Lantedor.Workspace.Components.Maps;

namespace Lantedor.Workspace.Events;

/// <summary>
/// A state change of an entity, for the map views of that entity.
/// </summary>
public sealed class EntityStateUiPayload : StateUiPayload
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EntityStateUiPayload"/> class.
    /// </summary>
    public EntityStateUiPayload(Guid entityId, IStateUiData data)
        : base(entityId, data)
    {
    }

    /// <inheritdoc />
    public override IEnumerable<IEntityMapObjectView> FilterViews(IEnumerable<IEntityMapObjectView> views)
    {
        return views?.Where(view => view.EntityId == Identifier).ToList();
    }
}
