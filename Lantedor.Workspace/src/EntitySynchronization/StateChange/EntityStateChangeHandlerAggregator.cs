using Lantedor.Workspace.EntitySynchronization.Criteria;

namespace Lantedor.Workspace.EntitySynchronization.StateChange;

/// <summary>
/// Hands each state change to the handlers registered for the criteria the entity matches.
/// </summary>
public abstract class EntityStateChangeHandlerAggregator
{
    private readonly List<(EntityCriteria Criteria, IEntityStateChangeHandler Handler)> _handlers = new();

    /// <summary>
    /// Registers a handler for the entities matching the criteria.
    /// </summary>
    protected void Register(EntityCriteria criteria, IEntityStateChangeHandler handler)
    {
        _handlers.Add((criteria, handler));
    }

    /// <summary>
    /// Hands the change to every handler whose criteria the entity matches.
    /// </summary>
    protected void OnStateChange(object sender, MeaningfulEntityStateChangeEventArgs eventArgs)
    {
        if (eventArgs?.Entity == null)
        {
            return;
        }

        foreach (var (criteria, handler) in _handlers)
        {
            if (criteria.Matches(eventArgs.Entity))
            {
                handler.OnEntityStateChange(eventArgs.Entity, eventArgs.ChangedProperties);
            }
        }
    }
}
