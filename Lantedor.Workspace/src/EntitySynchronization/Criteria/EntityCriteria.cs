using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Workspace.EntitySynchronization.Criteria;

/// <summary>
/// A set of entity properties, each with the value it must have or with any value. An entity
/// matches when it has every property with the value asked for.
/// </summary>
public sealed class EntityCriteria
{
    private readonly IReadOnlyDictionary<string, string> _properties;

    internal EntityCriteria(IDictionary<string, string> properties)
    {
        _properties = new Dictionary<string, string>(properties);
    }

    /// <summary>
    /// Gets the names of the properties the criteria look at.
    /// </summary>
    public IEnumerable<string> PropertyNames => _properties.Keys;

    /// <summary>
    /// Tells whether the entity has every property with the value asked for (any value when none
    /// was given).
    /// </summary>
    public bool Matches(IEntity entity)
    {
        if (entity == null)
        {
            return false;
        }

        foreach (var property in _properties)
        {
            if (!entity.HasField(property.Key))
            {
                return false;
            }

            if (property.Value != null && !string.Equals(entity.GetField(property.Key), property.Value, StringComparison.Ordinal))
            {
                return false;
            }
        }

        return true;
    }
}
