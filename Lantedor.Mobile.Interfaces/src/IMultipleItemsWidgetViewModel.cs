using Lantedor.Mobile.Core.Mvvm;
using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.Interfaces;

/// <summary>
/// Defines the behavior for a widget containing multiple items view model.
/// </summary>
public interface IMultipleItemsWidgetViewModel : IWidgetViewModel, IDestructible
{
  /// <summary>
  /// Gets the number of items in the backing collection.
  /// </summary>
  int ItemsCount { get; }

  /// <summary>
  /// Adds a managed item with the specified entities privileges asynchronously.
  /// </summary>
  /// <param name="managedItem">The managed item to add.</param>
  /// <param name="entitiesPrivileges">The entities privileges to associate with the managed item.</param>
  /// <returns>The task representing the asynchronous operation.</returns>
  Task AddManagedItem(object managedItem, IEntitiesPrivileges entitiesPrivileges);

  /// <summary>
  /// Determines whether the collection contains the specified item asynchronously.
  /// </summary>
  /// <param name="item">The item to search for.</param>
  /// <returns>Whether the item is contained in the collection.</returns>
  Task<bool> Contains(object item);
}
