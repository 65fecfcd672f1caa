/*
 * Wraps a map entity as a list item; Map is null for entities that aren't an IMapEntity.
 */
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Data;

[Entity("Maps")]
public class MapItem : EntityItem
{
    public IMapEntity Map => Entity as IMapEntity;

    public MapItem(IEntity entity) : base(entity)
    {
    }
}
