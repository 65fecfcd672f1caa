using Microsoft.Maui.Controls;

namespace Lantedor.Mobile.Interfaces.Data;

/// <summary>
/// Defines the behavior for a view model that represents a datum.
/// </summary>
public interface IDatumViewModel
{
  /// <summary>
  /// Gets the datum represented by the view model.
  /// </summary>
  IDatum Datum { get; }

  /// <summary>
  /// Gets the description of the datum.
  /// </summary>
  string Description { get; }

  /// <summary>
  /// Gets the icon representing the datum.
  /// </summary>
  ImageSource Icon { get; }

  /// <summary>
  /// Gets the title of the datum.
  /// </summary>
  string Title { get; }

  /// <summary>
  /// Gets the list of field values associated with the datum.
  /// </summary>
  IList<FieldValue> Values { get; }
}
