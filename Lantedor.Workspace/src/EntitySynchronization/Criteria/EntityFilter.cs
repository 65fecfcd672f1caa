using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.EntitySynchronization.Criteria;

/// <summary>
/// Sorts entities by the criteria registered with <see cref="CanMatch"/>.
/// </summary>
public abstract class EntityFilter
{
    private readonly List<EntityCriteria> _criteria = new();

    /// <summary>
    /// Registers criteria the filter sorts by.
    /// </summary>
    protected void CanMatch(EntityCriteria criteria)
    {
        if (!_criteria.Contains(criteria))
        {
            _criteria.Add(criteria);
        }
    }

    /// <summary>
    /// Groups the entities by the first registered criteria they match. Every registered criteria
    /// has an entry, empty when nothing matches; entities matching none are left out.
    /// </summary>
    protected IDictionary<EntityCriteria, IList<IEntity>> FilterAndGroup(IEnumerable<IEntity> entities)
    {
        var groups = _criteria.ToDictionary(criteria => criteria, _ => (IList<IEntity>)new List<IEntity>());
        foreach (var entity in entities ?? Enumerable.Empty<IEntity>())
        {
            var criteria = _criteria.FirstOrDefault(c => c.Matches(entity));
            if (criteria != null)
            {
                groups[criteria].Add(entity);
            }
        }

        return groups;
    }

    /// <summary>
    /// Keeps the entities that match any registered criteria, in their order.
    /// </summary>
    protected IEnumerable<IEntity> Filter(IEnumerable<IEntity> entities)
    {
        return (entities ?? Enumerable.Empty<IEntity>()).Where(entity => _criteria.Any(c => c.Matches(entity))).ToList();
    }
}
