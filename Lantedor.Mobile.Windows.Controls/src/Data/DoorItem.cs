/*
 * Wraps a door entity as a list item that allows favorites, actions and cameras; Door is null when
 * the entity isn't an IDoorEntity.
 */
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Data;

[Entity("Doors")]
public class DoorItem : EntityItem
{
    public override bool CanFavorite => true;
    public override bool SupportsActions => true;
    public override bool SupportsCameras => true;
    public IDoorEntity Door => Entity as IDoorEntity;

    public DoorItem(IEntity entity) : base(entity)
    {
    }
}
