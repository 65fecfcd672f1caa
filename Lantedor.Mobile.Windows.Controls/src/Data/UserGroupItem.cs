/*
 * Wraps a user group entity as a list item; UserGroup is null for entities that aren't an
 * IUserGroupEntity.
 */
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Mobile.Windows.Controls.Helpers;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Data;

[Entity("UserGroups")]
public class UserGroupItem : EntityItem
{
    public IUserGroupEntity UserGroup => Entity as IUserGroupEntity;

    public UserGroupItem(IEntity entity) : base(entity)
    {
    }
}
