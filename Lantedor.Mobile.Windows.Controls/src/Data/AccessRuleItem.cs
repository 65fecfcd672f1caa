using Lantedor.Mobile.Client;
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;
using Lantedor.Sdk.Rest.Client.Client.Queries;
using Lantedor.Sdk.Rest.Client.Helpers;

namespace Lantedor.Mobile.Windows.Controls.Data;

/// <summary>
/// Represents an access rule item with its associated <see cref="IAccessPointRuleEntity"/>.
/// </summary>
[Entity("AccessRules")]
public sealed class AccessRuleItem : EntityItem
{
    private static readonly IQueryFilter CardholdersQueryFilter = new QueryFilter { EntityTypes = { "Cardholders" } };

    /// <summary>
    /// Hard cast, so a non-access-rule entity throws InvalidCastException here instead of yielding
    /// null.
    /// </summary>
    public IAccessPointRuleEntity AccessRuleEntity => (IAccessPointRuleEntity)Entity;
    public Guid Id => AccessRuleEntity.Id;
    public object AccessPointRuleType => AccessRuleEntity.AccessPointRuleType;
    /// <summary>
    /// Defaults to true when the entity has no "IsDeletable" field, so only a field that is present
    /// can make the rule non-deletable.
    /// </summary>
    public bool IsDeletable => !AccessRuleEntity.HasField("IsDeletable") || AccessRuleEntity.IsDeletable;
    public bool IsDefaultRule => AccessRuleEntity.DefaultRule;

    /// <summary>
    /// Initializes a new instance of the <see cref="AccessRuleItem"/> class.
    /// </summary>
    /// <param name="entity">The entity representing the access rule.</param>
    public AccessRuleItem(IEntity entity) : base(entity)
    {
    }
}
