/*
 * Wraps an entity tagged "CardholderGroups"; CardholderGroup gives null when the entity isn't a
 * cardholder group.
 */
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Data;

[Entity("CardholderGroups")]
public class CardholderGroupItem : EntityItem
{
    public ICardholderGroupEntity? CardholderGroup => Entity as ICardholderGroupEntity;

    public CardholderGroupItem(IEntity entity) : base(entity)
    {
    }
}
