/*
 * Wraps an entity tagged "Applications"; Application casts it to an application entity, giving
 * null for any other kind.
 */
using Lantedor.Mobile.Client;
using Lantedor.Mobile.Windows.Controls.Attributes;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Data;

[Entity("Applications")]
public class ApplicationItem : EntityItem
{
    public IApplicationEntity? Application => Entity as IApplicationEntity;

    public ApplicationItem(IEntity entity) : base(entity)
    {
    }
}
