/*
 * Creates view items for entities, one at a time or as a list, optionally marking each one
 * multi-selectable through a callback.
 */
using Lantedor.Mobile.Interfaces.Data;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Windows.Controls.Builders;
public interface IEntityItemBuilder
{
    IEntityItem? CreateEntityItem(IEntity entityItems, Func<IEntity, bool>? isMultiSelectableEvaluationFunc = null);
    IList<IEntityItem> CreateEntityItems(IEnumerable<IEntity> entityItems, Func<IEntity, bool>? isMultiSelectableEvaluationFunc = null);
}
