namespace Lantedor.Workspace.Events;

/// <summary>
/// The entities whose current state the map asks for.
/// </summary>
public sealed class EntityStateUIRequestData
{
    /// <summary>
    /// Initializes a new instance of the <see cref="EntityStateUIRequestData"/> class.
    /// </summary>
    public EntityStateUIRequestData(IList<Guid> entityIds)
    {
        EntityIds = entityIds;
    }

    /// <summary>
    /// Gets the entities.
    /// </summary>
    public IList<Guid> EntityIds { get; }
}
