/*
 * Wraps a hotlist entity as a list item that keeps favoriting off and adds no capabilities.
 */
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Data;

[Entity("Hotlists")]
public class HotlistItem : EntityItem
{
    public override bool CanFavorite => false;

    public HotlistItem(IEntity entity) : base(entity)
    {
    }
}
