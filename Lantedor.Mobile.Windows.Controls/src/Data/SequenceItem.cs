/*
 * Wraps a sequence entity as a list item that allows favorites and cameras; Sequence is null for
 * entities that aren't an ISequenceEntity.
 */
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Data;

[Entity("Sequences")]
public class SequenceItem : EntityItem
{
    public ISequenceEntity Sequence => Entity as ISequenceEntity;
    
    public override bool CanFavorite => true;
    public override bool SupportsCameras => true;

    public SequenceItem(IEntity entity) : base(entity)
    {
    }
}
