namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// Defines the base properties and behavior for a selectable item.
/// </summary>
public interface IListBaseItem
{
  /// <summary>
  /// Gets the name of the item in the list.
  /// </summary>
  string Name { get; }

  /// <summary>
  /// Gets or sets a value indicating whether the item in the list is selected.
  /// </summary>
  bool IsSelected { get; set; }

  /// <summary>
  /// Gets a value indicating whether the item in the list is selectable.
  /// </summary>
  bool IsSelectable { get; }

  /// <summary>
  /// Gets or sets a value indicating whether the item in the list is multi-selected.
  /// </summary>
  bool IsMultiSelected { get; set; }

  /// <summary>
  /// Gets or sets a value indicating whether the item in the list is multi-selectable.
  /// </summary>
  bool IsMultiSelectable { get; set; }
}
