/*
 * Wraps a patroller entity as a favoritable list item; Patroller is null when the entity isn't an
 * IPatrollerEntity.
 */
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Data;

[Entity("Patrollers")]
public class PatrollerItem : EntityItem
{
    public override bool CanFavorite => true;
    public IPatrollerEntity Patroller => Entity as IPatrollerEntity;

    public PatrollerItem(IEntity entity) : base(entity)
    {
    }
}
