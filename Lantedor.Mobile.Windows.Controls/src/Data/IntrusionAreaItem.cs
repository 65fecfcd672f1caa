/*
 * Wraps an intrusion area entity as a favoritable, selectable list item; AreaEntity is null when
 * the wrapped entity isn't an IIntrusionAreaEntity.
 */
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Data;

[Entity("IntrusionAreas")]
public class IntrusionAreaItem : EntityItem
{
    public override bool CanFavorite => true;
    public override bool IsSelectable => true;

    public IIntrusionAreaEntity AreaEntity => Entity as IIntrusionAreaEntity;

    public IntrusionAreaItem(IEntity entity) : base(entity)
    {
        
    }
}
