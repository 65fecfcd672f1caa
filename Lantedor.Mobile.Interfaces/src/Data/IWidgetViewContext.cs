using Lantedor.Client.Enums;
using Lantedor.Sdk.Rest.Client.Client.Interfaces;

namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// Defines the context for a widget view, including the managed items, page context, and entity cache.
/// </summary>
public interface IWidgetViewContext
{
  /// <summary>
  /// Gets or initializes a value indicating whether the widget is a subwidget.
  /// </summary>
  bool IsSubwidget { get; init; }

  /// <summary>
  /// Gets the list of managed items.
  /// </summary>
  IList<object> ManagedItems { get; }

  /// <summary>
  /// Gets the unique identifier of the page context.
  /// </summary>
  Guid? PageContext { get; }

  /// <summary>
  /// Gets the entity cache task for operations.
  /// </summary>
  IEntityCacheTask EntityCache { get; }

  /// <summary>
  /// Gets or initializes the user task purpose.
  /// </summary>
  UserTaskPurpose? TaskPurpose { get; init; }
}
