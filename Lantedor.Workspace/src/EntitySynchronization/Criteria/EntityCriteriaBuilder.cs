namespace Lantedor.Workspace.EntitySynchronization.Criteria;

/// <summary>
/// Builds <see cref="EntityCriteria"/>.
/// </summary>
public sealed class EntityCriteriaBuilder
{
    private readonly Dictionary<string, string> _properties = new();

    /// <summary>
    /// Adds a property that may have any value.
    /// </summary>
    public EntityCriteriaBuilder WithProperty(string propertyName)
    {
        _properties.TryAdd(propertyName, null);
        return this;
    }

    /// <summary>
    /// Adds a property that must have the given value.
    /// </summary>
    public EntityCriteriaBuilder WithPropertyValue(string propertyName, string value)
    {
        _properties[propertyName] = value;
        return this;
    }

    /// <summary>
    /// Builds the criteria.
    /// </summary>
    public EntityCriteria Build() => new(_properties);
}
