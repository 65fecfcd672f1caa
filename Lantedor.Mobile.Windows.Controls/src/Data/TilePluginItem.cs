/*
 * Wraps a tile plugin entity as a favoritable list item; TilePlugin is null when the wrapped
 * entity isn't an ITilePluginEntity.
 */
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Mobile.Windows.Controls.Helpers;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Data;

[Entity("TilePlugins")]
public class TilePluginItem : EntityItem
{
    public ITilePluginEntity TilePlugin => Entity as ITilePluginEntity;
    public override bool CanFavorite => true;

    public TilePluginItem(IEntity entity) : base(entity)
    {
    }
}
