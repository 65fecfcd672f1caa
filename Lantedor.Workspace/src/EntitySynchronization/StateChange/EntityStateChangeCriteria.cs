using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Workspace.EntitySynchronization.Criteria;

namespace Lantedor.Workspace.EntitySynchronization.StateChange;

/// <summary>
/// Tells which changes of an entity matter: a change of one of the properties of the criteria.
/// </summary>
public sealed class EntityStateChangeCriteria
{
    private readonly EntityCriteria _criteria;

    /// <summary>
    /// Initializes a new instance of the <see cref="EntityStateChangeCriteria"/> class.
    /// </summary>
    public EntityStateChangeCriteria(EntityCriteria criteria)
    {
        _criteria = criteria;
    }

    /// <summary>
    /// Gets the properties, among those of the criteria, whose values differ between the states.
    /// Every property the new state has counts as changed when there is no old state.
    /// </summary>
    public ISet<string> GetChangedProperties(IEntity newState, IEntity oldState)
    {
        var changed = new HashSet<string>();
        if (newState == null)
        {
            return changed;
        }

        foreach (var property in _criteria.PropertyNames)
        {
            var hasNew = newState.HasField(property);
            var hasOld = oldState != null && oldState.HasField(property);
            if (!hasNew && !hasOld)
            {
                continue;
            }

            var newValue = hasNew ? newState.GetField(property) : null;
            var oldValue = hasOld ? oldState.GetField(property) : null;
            if (oldState == null || !string.Equals(newValue, oldValue, StringComparison.Ordinal))
            {
                changed.Add(property);
            }
        }

        return changed;
    }
}
