/*
 * Wraps a partition entity. Unlike the as-casts in the other items, PartitionEntity uses a direct
 * cast, so it, Id and IsDeletable throw InvalidCastException for other entity types.
 */
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Data;

[Entity("Partitions")]
public sealed class PartitionItem : EntityItem
{
    public IPartitionEntity PartitionEntity => (IPartitionEntity)Entity;
    public Guid Id => PartitionEntity.Id;
    public bool IsDeletable => PartitionEntity.IsDeletable;

    public PartitionItem(IEntity entity) : base(entity)
    {

    }

}
