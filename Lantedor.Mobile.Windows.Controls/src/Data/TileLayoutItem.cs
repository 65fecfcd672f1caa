/*
 * Wraps a tile layout entity as a list item that allows favorites and cameras; TileLayout is null
 * for entities that aren't an ITileLayoutEntity.
 */
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Data;

[Entity("TileLayouts")]
public class TileLayoutItem : EntityItem
{
    public ITileLayoutEntity TileLayout => Entity as ITileLayoutEntity;
    
    public override bool CanFavorite => true;
    public override bool SupportsCameras => true;

    public TileLayoutItem(IEntity entity) : base(entity)
    {
    }
}
