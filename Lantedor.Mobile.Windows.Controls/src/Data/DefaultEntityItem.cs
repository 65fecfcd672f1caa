/*
 * Wraps any IEntity with only the members it inherits from EntityItem.
 */
namespace Lantedor.Mobile.Windows.Controls.Data;

using Lantedor.Sdk.Rest.Client.Client.Interfaces;

public sealed class DefaultEntityItem : EntityItem
{
    public DefaultEntityItem(IEntity entity) : base(entity) { }
}
