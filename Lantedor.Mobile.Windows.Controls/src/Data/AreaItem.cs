/*
 * Wraps an area entity as an item that can be favorited and selected.
 */
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Data;

[Entity("Areas")]
public class AreaItem : EntityItem
{
    public override bool CanFavorite => true;
    public override bool IsSelectable => true;

    public IAreaEntity? Area => Entity as IAreaEntity;

    /// <summary>
    /// Link holds the map id; Guid.Empty means the area has no map, which HasMap tests for.
    /// </summary>
    public Guid MapId => (Entity as IAreaEntity)?.Link ?? Guid.Empty;

    public bool HasMap => Entity is IAreaEntity area && area.Link != Guid.Empty;

    public AreaItem(IEntity entity) : base(entity)
    {
    }
}
