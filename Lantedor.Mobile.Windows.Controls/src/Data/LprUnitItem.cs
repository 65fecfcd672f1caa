/*
 * Wraps an ILprUnitEntity as a favoritable list item; LprUnit is null when the entity is of
 * another type.
 */
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Data;

[Entity("LprUnits")]
public class LprUnitItem : EntityItem
{
    public override bool CanFavorite => true;
    public ILprUnitEntity LprUnit => Entity as ILprUnitEntity;

    public LprUnitItem(IEntity entity) : base(entity)
    {
    }
}
