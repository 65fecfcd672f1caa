/*
 * Wraps a server entity as a list item; Server is null for entities that aren't an IServerEntity.
 */
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Data;

[Entity("Servers")]
public class ServerItem : EntityItem
{
    public IServerEntity Server => Entity as IServerEntity;

    public ServerItem(IEntity entity) : base(entity)
    {
    }
}
