using Lantedor.Plugins.Correlation.DatumVisualization;
using Lantedor.Mobile.Interfaces.Data;

namespace Lantedor.Mobile.Interfaces.Services;

/// <summary>
/// Defines the behavior for a service that formats datum information for display.
/// </summary>
public interface IDatumFormattingService : IDisposable
{
  /// <summary>
  /// Builds a list of map object views for the specified datums using the associated DC definition.
  /// </summary>
  /// <param name="datums">The list of datums to build map object views for.</param>
  /// <returns>A list of map object views.</returns>
  IList<object> BuildMapObjectViews(IList<IDatum> datums);

  /// <summary>
  /// Gets the icon for the specified datum.
  /// </summary>
  /// <param name="datum">The datum to get the icon for.</param>
  /// <returns>The datum icon.</returns>
  DatumIcon GetIcon(IDatum datum);

  /// <summary>
  /// Gets the letter for the specified datum.
  /// </summary>
  /// <param name="datum">The datum to get the letter for.</param>
  /// <returns>The letter representing the datum.</returns>
  string GetLetter(IDatum datum);

  /// <summary>
  /// Gets the details for the specified datum.
  /// </summary>
  /// <param name="datum">The datum to get the details for.</param>
  /// <returns>A tuple containing the details of the datum.</returns>
  (FieldValue Title, FieldValue Description) GetDetails(IDatum datum);

  /// <summary>
  /// Gets the view for the specified datum asynchronously.
  /// </summary>
  /// <param name="datum">The datum to get the view for.</param>
  /// <param name="cancellation">The cancellation token.</param>
  /// <returns>A task that represents the asynchronous operation. The task result contains a tuple containing the title, description, and a list of FieldValue of the datum view.</returns>
  Task<(FieldValue Title, FieldValue Description, List<FieldValue> Values)> GetViewForDatumAsync(IDatum datum, CancellationToken cancellation = default);

  /// <summary>
  /// Localizes the specified value asynchronously.
  /// </summary>
  /// <param name="value">The value to localize.</param>
  /// <param name="cancellation">The cancellation token.</param>
  /// <returns>A task that represents the asynchronous operation. The task result contains the localized value.</returns>
  Task<string> LocalizeAsync(string value, CancellationToken cancellation = default);
}
