/*
 * Wraps a role entity as a list item; Role is null for entities that aren't an IRoleEntity.
 */
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Data;

[Entity("Roles")]
public class RoleItem : EntityItem
{
    public IRoleEntity Role => Entity as IRoleEntity;

    public RoleItem(IEntity entity) : base(entity)
    {
    }
}
